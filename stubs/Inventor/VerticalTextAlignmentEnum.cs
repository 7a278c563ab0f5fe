// Part of the stand-in of the host's API: the vertical alignment of text graphics.
namespace Inventor
{
    public enum VerticalTextAlignmentEnum
    {
        kAlignTextTop,
        kAlignTextMiddle,
        kAlignTextBottom,
    }
}
