// Part of the stand-in of the host's API: a solid or surface body.
namespace Inventor
{
    public interface SurfaceBody
    {
        object Parent { get; }
    }
}
