// Part of the stand-in of the host's API: the events of a document's browser panes.
namespace Inventor
{
    public interface BrowserPanesEvents
    {
        event BrowserPanesSink_OnBrowserNodeLabelEditEventHandler OnBrowserNodeLabelEdit;
    }
}
