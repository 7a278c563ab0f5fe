// Part of the stand-in of the host's API: a transient 4x4 transformation matrix.
namespace Inventor
{
    public interface Matrix
    {
        void Invert();
    }
}
