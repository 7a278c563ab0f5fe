// Part of the stand-in of the host's API: the work axes of a component definition.
namespace Inventor
{
    public interface WorkAxes
    {
        WorkAxis AddFixed(Point Point, UnitVector Axis, bool Construction);
    }
}
