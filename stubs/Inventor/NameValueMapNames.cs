// Part of the stand-in of the host's API: the indexed Name property of a name-value map: Name[index] (1-based).
namespace Inventor
{
    public interface NameValueMapNames
    {
        string this[int Index] { get; }
    }
}
