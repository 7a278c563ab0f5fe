// Part of the stand-in of the host's API: a list of component occurrences.
using System.Collections;

namespace Inventor
{
    public interface ComponentOccurrencesEnumerator : IEnumerable
    {
        int Count { get; }
        ComponentOccurrence this[int Index] { get; }
    }
}
