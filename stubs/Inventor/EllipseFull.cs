// Part of the stand-in of the host's API: a full ellipse.
namespace Inventor
{
    public interface EllipseFull
    {
        Point Center { get; }
        UnitVector Normal { get; }
    }
}
