// Part of the stand-in of the host's API: a torus surface.
namespace Inventor
{
    public interface Torus
    {
        Point CenterPoint { get; }
        UnitVector AxisVector { get; }
        SurfaceEvaluator Evaluator { get; }
    }
}
