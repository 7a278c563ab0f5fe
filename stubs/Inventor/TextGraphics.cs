// Part of the stand-in of the host's API: client graphics that show a text.
namespace Inventor
{
    public interface TextGraphics
    {
        string Text { get; set; }
        double FontSize { get; set; }
        bool Bold { get; set; }
        HorizontalTextAlignmentEnum HorizontalAlignment { get; set; }
        VerticalTextAlignmentEnum VerticalAlignment { get; set; }
        Point Anchor { get; set; }
        bool BurnThrough { get; set; }
        void PutTextColor(byte Red, byte Green, byte Blue);
        void SetTransformBehavior(Point AnchorPoint, DisplayTransformBehaviorEnum Behavior, object PixelScale = null);
    }
}
