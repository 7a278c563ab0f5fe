// Part of the stand-in of the host's API: a document's browser panes, their events and node icons.
namespace Inventor
{
    public interface BrowserPanes
    {
        BrowserPanesEvents BrowserPanesEvents { get; }
        ClientNodeResources ClientNodeResources { get; }
    }
}
