// Part of the stand-in of the host's API: a colour with opacity.
namespace Inventor
{
    public interface Color
    {
    }
}
