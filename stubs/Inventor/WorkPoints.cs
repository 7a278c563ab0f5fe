// Part of the stand-in of the host's API: the work points of a component definition.
namespace Inventor
{
    public interface WorkPoints
    {
        WorkPoint AddFixed(Point Point, bool Construction);
    }
}
