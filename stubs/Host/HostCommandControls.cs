// Part of the stand-in of the host program: the controls of a ribbon panel or a menu (buttons, separators,
// toggle popups), each recorded with the definitions it shows.
using System.Collections.Generic;
using Inventor;

namespace Host
{
    public enum HostControlKind
    {
        Button,
        Separator,
        TogglePopup,
    }

    public class HostCommandControls : HostNamedCollection<HostCommandControl>, CommandControls
    {
        protected override string NameOf(HostCommandControl item) => item.InternalName;

        public CommandControl AddButton(ButtonDefinition ButtonDefinition, bool UseLargeIcon, bool ShowText, string TargetControlInternalName, bool InsertBeforeTargetControl)
        {
            return Add(new HostCommandControl(HostControlKind.Button, (HostButtonDefinition)ButtonDefinition, UseLargeIcon, ShowText),
                TargetControlInternalName, InsertBeforeTargetControl);
        }

        public CommandControl AddSeparator(string TargetControlInternalName = "", bool InsertBeforeTargetControl = false)
        {
            return Add(new HostCommandControl(HostControlKind.Separator, null, false, false),
                TargetControlInternalName, InsertBeforeTargetControl);
        }

        /// <summary>
        /// The popup shows DisplayedControl and holds the button definitions of the collection.
        /// </summary>
        public CommandControl AddTogglePopup(ControlDefinition DisplayedControl, ObjectCollection ButtonDefinitions, bool UseLargeIcon = false, bool ShowText = false, string TargetControlInternalName = "", bool InsertBeforeTargetControl = false)
        {
            var control = new HostCommandControl(HostControlKind.TogglePopup, (HostButtonDefinition)DisplayedControl, UseLargeIcon, ShowText);
            foreach (object definition in ButtonDefinitions)
            {
                control.ChildDefinitions.Add((HostButtonDefinition)definition);
            }
            return Add(control, TargetControlInternalName, InsertBeforeTargetControl);
        }

        private CommandControl Add(HostCommandControl control, string target, bool before)
        {
            Insert(control, target, before);
            return control;
        }
    }

    public class HostCommandControl : CommandControl
    {
        internal HostCommandControl(HostControlKind kind, HostButtonDefinition definition, bool useLargeIcon, bool showText)
        {
            Kind = kind;
            ControlDefinition = definition;
            UseLargeIcon = useLargeIcon;
            ShowText = showText;
        }

        public HostControlKind Kind { get; }

        /// <summary>
        /// The definition the control shows; null for a separator.
        /// </summary>
        public HostButtonDefinition ControlDefinition { get; }

        /// <summary>
        /// The button definitions of a toggle popup.
        /// </summary>
        public List<HostButtonDefinition> ChildDefinitions { get; } = new List<HostButtonDefinition>();

        public bool UseLargeIcon { get; }

        public bool ShowText { get; }

        /// <summary>
        /// The internal name of the definition shown; a separator has none.
        /// </summary>
        public string InternalName => ControlDefinition?.InternalName ?? "";
    }
}
