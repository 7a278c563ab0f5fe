/*
 * View model for a dialog that creates or edits connectors on two components. It holds each
 * component's name, whether it already has a connector, and an editor view model for each side.
 * The dialog title and the per-component messages are derived from those flags when read. Only the
 * two write-to flags raise change notifications.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autodesk.C360InventorAddin.Dialogs
{
    public class JointAdoptionViewModel : INotifyPropertyChanged
    {
        bool writeToFirstComponent;
        bool writeToSecondComponent;

        /// <summary>
        /// Shows the edit text only when both components already have connectors; if either lacks
        /// one, the create text is used.
        /// </summary>
        public string DialogTitle
        {
            get
            {
                if (FirstComponentHasConnector && SecondComponentHasConnector)
                {
                    return resources.EditConnectors;
                }
                return resources.CreateConnectors;
            }
        }
        public string FirstComponentName { get; set; }
        public string SecondComponentName { get; set; }

        /// <summary>
        /// Setting these raises no notification, so bound title and message text only reflect them
        /// if set before binding reads them.
        /// </summary>
        public bool FirstComponentHasConnector { get; set; }
        public bool SecondComponentHasConnector { get; set; }

        public bool WriteToFirstComponent
        {
            get
            {
                return this.writeToFirstComponent;
            }
            set
            {
                writeToFirstComponent = value;
                OnPropertyChanged("WriteToFirstComponent");
            }
        }

        public bool WriteToSecondComponent
        {
            get
            {
                return this.writeToSecondComponent ;
            }
            set
            {
                writeToSecondComponent = value;
                OnPropertyChanged("WriteToSecondComponent");
            }
        }

        public ConnectorEditorViewModel FirstConnectorViewModel { get; set; }

        public ConnectorEditorViewModel SecondConnectorViewModel { get; set; }

        public string WriteToFirstComponentMessage
        {
            get
            {
                return GetCreateOrUpdateMessage(FirstComponentName, FirstComponentHasConnector);
            }
        }

        public string WriteToSecondComponentMessage
        {
            get
            {
                return GetCreateOrUpdateMessage(SecondComponentName, SecondComponentHasConnector);
            }
        }

        /// <summary>
        /// Picks the create format for a component without a connector and the update format
        /// otherwise, passing the name as the format argument.
        /// </summary>
        private static string GetCreateOrUpdateMessage(string componentName, bool hasConnector)
        {
            if (!hasConnector)
            {
                return string.Format(resources.CreateConnectorInComponent, componentName);
            }
            return string.Format(resources.UpdateConnectorInComponent, componentName);
        }

        private void OnPropertyChanged(string prop)
        {
            // The null check skips raising the event when nothing is subscribed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
