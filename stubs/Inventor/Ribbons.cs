// Part of the stand-in of the host's API: the host's ribbons (one per document kind), by internal name.
namespace Inventor
{
    public interface Ribbons
    {
        Ribbon this[object Index] { get; }
    }
}
