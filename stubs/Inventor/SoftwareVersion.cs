// Part of the stand-in of the host's API: the version of the running host or of the one a file was saved with.
namespace Inventor
{
    public interface SoftwareVersion
    {
        int Major { get; }
        string DisplayName { get; }
        string ProductName { get; }
        SoftwareProductEditionEnum ProductEdition { get; }
    }
}
