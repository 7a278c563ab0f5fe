// Part of the stand-in of the host's API: the edges of a face.
using System.Collections;

namespace Inventor
{
    public interface Edges : IEnumerable
    {
    }
}
