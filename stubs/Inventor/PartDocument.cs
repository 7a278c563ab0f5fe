// Part of the stand-in of the host's API: a part document.
namespace Inventor
{
    public interface PartDocument : Document
    {
        PartComponentDefinition ComponentDefinition { get; }
    }
}
