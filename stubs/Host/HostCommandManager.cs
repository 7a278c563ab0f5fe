// Part of the stand-in of the host program: the command manager: the control definitions, the running command
// (a definition's Execute starts it, StopActiveCommand ends it) and the user-input events.
using Inventor;

namespace Host
{
    public class HostCommandManager : CommandManager
    {
        public HostCommandManager()
        {
            ControlDefinitions = new HostControlDefinitions(this);
        }

        public ObjectTypeEnum Type => ObjectTypeEnum.kCommandManagerObject;

        public HostControlDefinitions ControlDefinitions { get; }

        ControlDefinitions CommandManager.ControlDefinitions => ControlDefinitions;

        public HostUserInputEvents UserInputEvents { get; } = new HostUserInputEvents();

        UserInputEvents CommandManager.UserInputEvents => UserInputEvents;

        /// <summary>
        /// The internal name of the running command; null when none runs.
        /// </summary>
        public string ActiveCommand { get; private set; }

        /// <summary>
        /// A command starts by ending the one running; the add-ins hear OnActivateCommand, then the definition
        /// raises OnExecute.
        /// </summary>
        internal void Run(HostButtonDefinition definition)
        {
            StopActiveCommand();
            ActiveCommand = definition.InternalName;
            UserInputEvents.RaiseOnActivateCommand(ActiveCommand, new HostNameValueMap());
            definition.RaiseOnExecute(new HostNameValueMap());
        }

        public void StopActiveCommand()
        {
            if (ActiveCommand == null)
            {
                return;
            }
            string command = ActiveCommand;
            ActiveCommand = null;
            UserInputEvents.RaiseOnTerminateCommand(command, new HostNameValueMap());
        }
    }
}
