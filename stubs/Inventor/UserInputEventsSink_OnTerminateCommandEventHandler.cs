// Part of the stand-in of the host's API: the handler of the event raised when a command ends.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnTerminateCommandEventHandler(string CommandName, NameValueMap Context);
}
