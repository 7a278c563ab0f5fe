// Part of the stand-in of the host's API: a face seen through an occurrence in an assembly.
namespace Inventor
{
    public interface FaceProxy : Face
    {
        Face NativeObject { get; }
        ComponentOccurrence ContainingOccurrence { get; }
    }
}
