// Part of the stand-in of the host program: a button definition: what the add-in gave when creating it, its
// pressed state and icons; Execute runs it as a click does and raises OnExecute.
using Inventor;
using stdole;

namespace Host
{
    public class HostButtonDefinition : ButtonDefinition
    {
        private readonly HostCommandManager commandManager;
        private IPictureDisp standardIcon;
        private IPictureDisp largeIcon;

        internal HostButtonDefinition(HostCommandManager commandManager, string displayName, string internalName,
            CommandTypesEnum classification, string clientId, string descriptionText, string toolTipText,
            IPictureDisp standardIcon, IPictureDisp largeIcon, ButtonDisplayEnum buttonDisplay)
        {
            this.commandManager = commandManager;
            DisplayName = displayName;
            InternalName = internalName;
            Classification = classification;
            ClientId = clientId;
            DescriptionText = descriptionText;
            ToolTipText = toolTipText;
            this.standardIcon = standardIcon;
            this.largeIcon = largeIcon;
            ButtonDisplay = buttonDisplay;
        }

        public event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;

        public string DisplayName { get; }

        public string InternalName { get; }

        public CommandTypesEnum Classification { get; }

        public string ClientId { get; }

        public string DescriptionText { get; }

        public string ToolTipText { get; }

        public ButtonDisplayEnum ButtonDisplay { get; }

        public bool Pressed { get; set; }

        /// <summary>
        /// How many times the icons were replaced after the definition was made.
        /// </summary>
        public int IconChanges { get; private set; }

        public IPictureDisp StandardIcon
        {
            get { return standardIcon; }
            set { standardIcon = value; IconChanges++; }
        }

        public IPictureDisp LargeIcon
        {
            get { return largeIcon; }
            set { largeIcon = value; IconChanges++; }
        }

        public void Execute() => commandManager.Run(this);

        internal void RaiseOnExecute(NameValueMap context) => OnExecute?.Invoke(context);
    }
}
