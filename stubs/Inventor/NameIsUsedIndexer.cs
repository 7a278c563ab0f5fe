// Part of the stand-in of the host's API: the indexed NameIsUsed property of attribute sets: NameIsUsed[name].
namespace Inventor
{
    public interface NameIsUsedIndexer
    {
        bool this[string Name] { get; }
    }
}
