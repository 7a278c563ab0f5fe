// Part of the stand-in of the host's API: an edge seen through an occurrence in an assembly.
namespace Inventor
{
    public interface EdgeProxy : Edge
    {
        Edge NativeObject { get; }
        ComponentOccurrence ContainingOccurrence { get; }
    }
}
