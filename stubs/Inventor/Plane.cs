// Part of the stand-in of the host's API: a plane surface.
namespace Inventor
{
    public interface Plane
    {
        UnitVector Normal { get; }
        SurfaceEvaluator Evaluator { get; }
        Point IntersectWithLine(Line Line, double Tolerance = 0);
    }
}
