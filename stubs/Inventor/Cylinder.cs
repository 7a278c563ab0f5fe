// Part of the stand-in of the host's API: a cylinder surface.
namespace Inventor
{
    public interface Cylinder
    {
        Point BasePoint { get; }
        UnitVector AxisVector { get; }
        SurfaceEvaluator Evaluator { get; }
    }
}
