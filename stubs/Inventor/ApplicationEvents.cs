// Part of the stand-in of the host's API: the application's events (documents opened, activated, closed).
namespace Inventor
{
    public interface ApplicationEvents
    {
        event ApplicationEventsSink_OnOpenDocumentEventHandler OnOpenDocument;
        event ApplicationEventsSink_OnApplicationOptionChangeEventHandler OnApplicationOptionChange;
        event ApplicationEventsSink_OnActivateDocumentEventHandler OnActivateDocument;
    }
}
