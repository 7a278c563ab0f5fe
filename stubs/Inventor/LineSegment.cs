// Part of the stand-in of the host's API: a line segment.
namespace Inventor
{
    public interface LineSegment
    {
        UnitVector Direction { get; }
    }
}
