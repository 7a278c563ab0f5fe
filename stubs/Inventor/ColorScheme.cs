// Part of the stand-in of the host's API: the colours of the active colour scheme.
namespace Inventor
{
    public interface ColorScheme
    {
        Color PrimarySelectColor { get; }
        Color SecondarySelectColor { get; }
    }
}
