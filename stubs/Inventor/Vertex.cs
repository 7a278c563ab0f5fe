// Part of the stand-in of the host's API: a vertex of a solid body.
namespace Inventor
{
    public interface Vertex
    {
        Point Point { get; }
        Faces Faces { get; }
    }
}
