// Part of the stand-in of the host's API: a collection of faces.
using System.Collections;

namespace Inventor
{
    public interface FaceCollection : IEnumerable
    {
        int Count { get; }
        object this[int Index] { get; }
        void Add(object Face);
    }
}
