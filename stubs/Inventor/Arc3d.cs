// Part of the stand-in of the host's API: a circular arc.
namespace Inventor
{
    public interface Arc3d
    {
        Point Center { get; }
        UnitVector Normal { get; }
    }
}
