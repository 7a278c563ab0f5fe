// Part of the stand-in of the host's API: a face of a solid body.
namespace Inventor
{
    public interface Face
    {
        object Geometry { get; }
        bool IsParamReversed { get; }
        Point PointOnFace { get; }
        SurfaceBody Parent { get; }
        Edges Edges { get; }
    }
}
