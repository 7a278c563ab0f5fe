// Part of the stand-in of the host's API: a node of a browser pane.
namespace Inventor
{
    public interface BrowserNode
    {
        object BrowserNodeDefinition { get; }
    }
}
