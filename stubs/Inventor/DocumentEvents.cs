// Part of the stand-in of the host's API: the events of one document.
namespace Inventor
{
    public interface DocumentEvents
    {
        event DocumentEventsSink_OnCloseEventHandler OnClose;
    }
}
