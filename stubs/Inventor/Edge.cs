// Part of the stand-in of the host's API: an edge of a solid body.
namespace Inventor
{
    public interface Edge
    {
        CurveTypeEnum GeometryType { get; }
        object Geometry { get; }
        CurveEvaluator Evaluator { get; }
        bool IsParamReversed { get; }
        Vertex StartVertex { get; }
        Vertex StopVertex { get; }
        Faces Faces { get; }
    }
}
