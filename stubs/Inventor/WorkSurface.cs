// Part of the stand-in of the host's API: a work surface.
namespace Inventor
{
    public interface WorkSurface
    {
        object Parent { get; }
    }
}
