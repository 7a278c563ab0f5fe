// Part of the stand-in of the host's API: the faces of a body or of an edge or vertex.
using System.Collections;

namespace Inventor
{
    public interface Faces : IEnumerable
    {
        int Count { get; }
    }
}
