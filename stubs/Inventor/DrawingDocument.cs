// Part of the stand-in of the host's API: a drawing document.
namespace Inventor
{
    public interface DrawingDocument
    {
        Parameters Parameters { get; }
    }
}
