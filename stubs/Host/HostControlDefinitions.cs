// Part of the stand-in of the host program: the control definitions (commands) of the command manager, by
// internal name; internal names are unique.
using System;
using Inventor;

namespace Host
{
    public class HostControlDefinitions : HostNamedCollection<HostButtonDefinition>, ControlDefinitions
    {
        private readonly HostCommandManager commandManager;

        internal HostControlDefinitions(HostCommandManager commandManager)
        {
            this.commandManager = commandManager;
        }

        protected override string NameOf(HostButtonDefinition item) => item.InternalName;

        ControlDefinition ControlDefinitions.this[object Index] => Find(Index);

        public ButtonDefinition AddButtonDefinition(string DisplayName, string InternalName, CommandTypesEnum Classification,
            object ClientId, string DescriptionText, string ToolTipText, object StandardIcon, object LargeIcon,
            ButtonDisplayEnum ButtonDisplay)
        {
            if (Contains(InternalName))
            {
                throw new ArgumentException(string.Format("A control definition '{0}' exists already.", InternalName));
            }
            var definition = new HostButtonDefinition(commandManager, DisplayName, InternalName, Classification, (string)ClientId,
                DescriptionText, ToolTipText, (stdole.IPictureDisp)StandardIcon, (stdole.IPictureDisp)LargeIcon, ButtonDisplay);
            Insert(definition, "", false);
            return definition;
        }
    }
}
