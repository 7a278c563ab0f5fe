// Part of the stand-in of the host's API: the handler of the event raised when a command starts.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnActivateCommandEventHandler(string CommandName, NameValueMap Context);
}
