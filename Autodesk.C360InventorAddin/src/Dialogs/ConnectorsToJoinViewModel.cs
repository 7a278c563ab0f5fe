using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.C360InventorAddin.Dialogs;
using Autodesk.Configurator360AddinBase;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;

namespace Autodesk.C360InventorAddin.Dialogs
{
    public class ConnectorsToJoinViewModel
    {
        public string WindowTitle => resources.Connect;
        public Application Application { get; set; }
        public ObservableCollection<ConnectorInComponent> ConnectorsToJoin { get; set; }

        /// <summary>
        /// A lone connector can never be joined to itself, so its only row is made uncheckable.
        /// </summary>
        public void SetInitialSelectability()
        {
            if (ConnectorsToJoin.Count == 1)
                ConnectorsToJoin.First().Selectable = false;
        }
    }

    class ConnectorInComponentUtilities
    {
        /// <summary>
        /// Recomputes Selectable after a check changes. With fewer than two rows checked every row
        /// is enabled again first, then the partners that do not fit a checked row are disabled.
        /// </summary>
        internal static void DisableConnections(ObservableCollection<ConnectorInComponent> connectorsToJoin, AssemblyComponentDefinition componentDefinition)
        {
            var selectedConnections = connectorsToJoin.Where(connection => connection.SelectedForJoin).ToArray();

            // if two selected then everything else needs to be disabled
            if (selectedConnections.Length == 2)
            {
                foreach (var thisConnector in connectorsToJoin)
                {
                    if (!selectedConnections.Contains(thisConnector))
                        thisConnector.Selectable = false;
                }
                return;
            }

            // if fewer than two selected, we should enable all connections - unless there is only one connector in the selection, which we will never join to itself
            if (selectedConnections.Length < 2)
            {
                var enableAll = connectorsToJoin.Count > 1;
                foreach (var thisConnector in connectorsToJoin)
                    thisConnector.Selectable = enableAll;
            }

            // now disable any connectors that can't establish a good connection regardless of order
            foreach (var selectedConnector in selectedConnections)
            {
                foreach (var thisConnector in connectorsToJoin)
                {
                    if (thisConnector == selectedConnector)
                        continue;

                    // A partner is ruled out if it is the same connector, sits in the same
                    // occurrence, has incompatible polarity or a different joint type.
                    if (thisConnector.Connector == selectedConnector.Connector ||
                        thisConnector.ComponentOccurrence == selectedConnector.ComponentOccurrence ||
                        !Connector.ConnectorPolaritiesAreCompatible(thisConnector.Connector, selectedConnector.Connector) ||
                        thisConnector.Connector.JointType != selectedConnector.Connector.JointType)
                        thisConnector.Selectable = false;
                }
            }
        }
    }
}
