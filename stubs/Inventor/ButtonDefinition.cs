// Part of the stand-in of the host's API: a command whose user interface is a button; the host raises
// OnExecute when the button is clicked or the definition is executed.
using stdole;

namespace Inventor
{
    public interface ButtonDefinition : ControlDefinition
    {
        event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;

        bool Pressed { get; set; }

        IPictureDisp StandardIcon { get; set; }

        IPictureDisp LargeIcon { get; set; }
    }
}
