// Part of the stand-in of the host's API: a work point.
namespace Inventor
{
    public interface WorkPoint
    {
        string Name { get; set; }
    }
}
