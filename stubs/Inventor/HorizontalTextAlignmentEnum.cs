// Part of the stand-in of the host's API: the horizontal alignment of text graphics.
namespace Inventor
{
    public enum HorizontalTextAlignmentEnum
    {
        kAlignTextLeft,
        kAlignTextCenter,
        kAlignTextRight,
    }
}
