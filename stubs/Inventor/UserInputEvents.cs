// Part of the stand-in of the host's API: the events of the user's input (commands, preselection, context menu).
namespace Inventor
{
    public interface UserInputEvents
    {
        event UserInputEventsSink_OnActivateCommandEventHandler OnActivateCommand;
        event UserInputEventsSink_OnTerminateCommandEventHandler OnTerminateCommand;
        event UserInputEventsSink_OnPreSelectEventHandler OnPreSelect;
        event UserInputEventsSink_OnStopPreSelectEventHandler OnStopPreSelect;
        event UserInputEventsSink_OnLinearMarkingMenuEventHandler OnLinearMarkingMenu;
    }
}
