// Part of the stand-in of the host's API: the handler of the event raised after the user resets the ribbons.
namespace Inventor
{
    public delegate void UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler(NameValueMap Context);
}
