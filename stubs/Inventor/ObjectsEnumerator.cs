// Part of the stand-in of the host's API: a read-only list of objects.
using System.Collections;

namespace Inventor
{
    public interface ObjectsEnumerator : IEnumerable
    {
        int Count { get; }
        object this[int Index] { get; }
    }
}
