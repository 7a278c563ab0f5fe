// Part of the stand-in of the host's API: the handler of the event raised when the cursor hovers an entity.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnPreSelectEventHandler(ref object PreSelectEntity, out bool DoHighlight, ref ObjectCollection MorePreSelectEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);
}
