// Part of the stand-in of the host's API: the entities selected in a document (1-based).
namespace Inventor
{
    public interface SelectSet
    {
        int Count { get; }
        object this[int Index] { get; }
        void Select(object Entity);
        void Clear();
    }
}
