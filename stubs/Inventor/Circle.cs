// Part of the stand-in of the host's API: a full circle.
namespace Inventor
{
    public interface Circle
    {
        Point Center { get; }
        UnitVector Normal { get; }
    }
}
