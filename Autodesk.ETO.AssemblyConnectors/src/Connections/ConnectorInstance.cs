/*
 * Ties a connector client-feature proxy to the occurrence it sits on, and reads the connector data
 * stored on that feature the first time that data is asked for.
 */
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Connections
{
    public class ConnectorInstance
    {
        public ConnectorInstance(ComponentOccurrence occurrence, ClientFeatureProxy clientFeatureProxy)
        {
            ComponentOccurrence = occurrence;
            ConnectorFeature = clientFeatureProxy;
        }

        public ComponentOccurrence ComponentOccurrence { get; private set; }

        private Connector connector;
        public Connector Connector
        {
            get
            {
                if (connector == null)
                {
                    // This read happens once and is then cached, so later edits to the stored
                    // connector are not seen through this instance.
                    connector = ConnectorOnEntity.ReadConnector(ConnectorFeature.NativeObject);
                }
                return connector;
            }
        }

        public ClientFeatureProxy ConnectorFeature { get; private set; }
    }
}
