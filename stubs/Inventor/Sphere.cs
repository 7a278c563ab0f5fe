// Part of the stand-in of the host's API: a sphere surface.
namespace Inventor
{
    public interface Sphere
    {
    }
}
