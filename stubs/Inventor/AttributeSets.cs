// Part of the stand-in of the host's API: the attribute sets of an entity or document.
using System.Collections;

namespace Inventor
{
    public interface AttributeSets : IEnumerable
    {
        object Parent { get; }
        int Count { get; }
        AttributeSet this[object Index] { get; }
        NameIsUsedIndexer NameIsUsed { get; }
        AttributeSet Add(string AttributeSetName, bool CopyWithOwner = false);
    }
}
