// Part of the stand-in of the host's API: the handler of the event raised when the context menu of a selection is built.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnLinearMarkingMenuEventHandler(ObjectsEnumerator SelectedEntities, SelectionDeviceEnum SelectionDevice, CommandControls LinearMenu, NameValueMap AdditionalInfo);
}
