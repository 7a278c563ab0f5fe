// Part of the stand-in of the host's API: the handler of the event raised when the cursor leaves a hovered entity.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnStopPreSelectEventHandler(Point ModelPosition, Point2d ViewPosition, View View);
}
