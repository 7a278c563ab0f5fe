// Part of the stand-in of the host's API: a list of attribute sets found by the attribute manager.
using System.Collections;

namespace Inventor
{
    public interface AttributeSetsEnumerator : IEnumerable
    {
        int Count { get; }
    }
}
