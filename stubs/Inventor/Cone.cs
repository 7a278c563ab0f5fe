// Part of the stand-in of the host's API: a cone surface.
namespace Inventor
{
    public interface Cone
    {
        Point BasePoint { get; }
        UnitVector AxisVector { get; }
        SurfaceEvaluator Evaluator { get; }
    }
}
