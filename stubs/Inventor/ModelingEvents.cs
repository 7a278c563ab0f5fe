// Part of the stand-in of the host's API: the events of modeling (deletes, feature changes, double-clicks).
namespace Inventor
{
    public interface ModelingEvents
    {
        event ModelingEventsSink_OnDeleteEventHandler OnDelete;
        event ModelingEventsSink_OnFeatureChangeEventHandler OnFeatureChange;
        event ModelingEventsSink_OnClientFeatureDoubleClickEventHandler OnClientFeatureDoubleClick;
    }
}
