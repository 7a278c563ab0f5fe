// Part of the stand-in of the host's API: client graphics that show a body's surfaces.
namespace Inventor
{
    public interface SurfaceGraphics
    {
        Color Color { get; set; }
        bool BurnThrough { get; set; }
        void SetTransformBehavior(Point AnchorPoint, DisplayTransformBehaviorEnum Behavior, object PixelScale = null);
    }
}
