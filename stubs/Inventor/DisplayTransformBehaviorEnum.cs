// Part of the stand-in of the host's API: how client graphics keep their size or facing while the view changes.
namespace Inventor
{
    public enum DisplayTransformBehaviorEnum
    {
        kFrontFacing,
        kPixelScaling,
        kFrontFacingAndPixelScaling,
    }
}
