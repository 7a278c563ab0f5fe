using Autodesk.C360InventorAddin.Commands;
using Inventor;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    public sealed partial class UserInputEventsHandler
    {
        /// <summary>
        /// Subscribes to the application's user input events; the two commands are offered on the
        /// linear marking menu of a connector and of a joint.
        /// </summary>
        public UserInputEventsHandler(Inventor.Application application,
                                      EditConnectorCommand editConnectorMenuCommand,
                                      CaptureJointCommand captureJointMenuCommand)
        {
            this.application = application;
            this.editConnectorMenuCommand = editConnectorMenuCommand;
            this.captureJointMenuCommand = captureJointMenuCommand;
            browserPanesEventsManager = new BrowserPanesEventsHandlerManager();

            inputEvents = application.CommandManager.UserInputEvents;
            inputEvents.OnActivateCommand += OnActivateCommand;
            inputEvents.OnTerminateCommand += OnTerminateCommand;
            inputEvents.OnLinearMarkingMenu += OnLinearMarkingMenu;
            PreselectEnabled = true;
        }

        /// <summary>
        /// While true, hovering a connector highlights its dependencies: the preselect handlers
        /// are attached.
        /// </summary>
        public bool PreselectEnabled
        {
            get { return preselectEnabled; }
            set
            {
                if (preselectEnabled == value)
                {
                    return;
                }

                preselectEnabled = value;
                if (preselectEnabled)
                {
                    inputEvents.OnPreSelect += OnPreSelect;
                    inputEvents.OnStopPreSelect += OnStopPreSelect;
                }
                else
                {
                    inputEvents.OnPreSelect -= OnPreSelect;
                    inputEvents.OnStopPreSelect -= OnStopPreSelect;
                    DependencyHighlighter.ClearHighlighting();
                }
            }
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            PreselectEnabled = false;
            inputEvents.OnActivateCommand -= OnActivateCommand;
            inputEvents.OnTerminateCommand -= OnTerminateCommand;
            inputEvents.OnLinearMarkingMenu -= OnLinearMarkingMenu;
            disposed = true;
        }
    }
}
