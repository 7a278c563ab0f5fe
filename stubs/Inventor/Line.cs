// Part of the stand-in of the host's API: an infinite line.
namespace Inventor
{
    public interface Line
    {
        Point RootPoint { get; }
        UnitVector Direction { get; }
    }
}
