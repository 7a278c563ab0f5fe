// Part of the stand-in of the host's API: how an event handler handled the event.
namespace Inventor
{
    public enum HandlingCodeEnum
    {
        kEventNotHandled,
        kEventHandled,
        kEventCanceled,
    }
}
