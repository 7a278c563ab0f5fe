// Part of the stand-in of the host's API: the controls of a ribbon panel or menu.
using System.Collections;

namespace Inventor
{
    public interface CommandControls : IEnumerable
    {
        CommandControl AddButton(ButtonDefinition ButtonDefinition, bool UseLargeIcon, bool ShowText, string TargetControlInternalName, bool InsertBeforeTargetControl);
        CommandControl AddSeparator(string TargetControlInternalName = "", bool InsertBeforeTargetControl = false);
        CommandControl AddTogglePopup(ControlDefinition DisplayedControl, ObjectCollection ButtonDefinitions, bool UseLargeIcon = false, bool ShowText = false, string TargetControlInternalName = "", bool InsertBeforeTargetControl = false);
    }
}
