// Part of the stand-in of the host's API: a client feature seen through an occurrence in an assembly.
namespace Inventor
{
    public interface ClientFeatureProxy : ClientFeature
    {
        ClientFeature NativeObject { get; }
        ComponentOccurrence ContainingOccurrence { get; }
    }
}
