// Part of the stand-in of the host's API: a set of entities shown highlighted in one colour.
namespace Inventor
{
    public interface HighlightSet
    {
        Color Color { get; set; }
        void AddItem(object Item);
        void Delete();
    }
}
