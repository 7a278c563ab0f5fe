/*
 * Finds the joints of an assembly that link two connectors and turns each one into a Connection.
 * Each joint's stored connector references are resolved through ClientFeatureReferences. A joint
 * becomes a Connection only when both references resolve; the first reference is matched to the
 * joint's first occurrence and the second to its second occurrence. Both properties rebuild their
 * results from the document on every read, so each read costs a full pass over the joints and
 * reflects the current state.
 */
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;
using System.Collections.Generic;

namespace Autodesk.ETO.AssemblyConnectors.Connections
{
    public class DocumentConnections
    {
        private AssemblyDocument assemblyDocument;

        public DocumentConnections(AssemblyDocument assemblyDocument)
        {
            this.assemblyDocument = assemblyDocument;
        }

        public ICollection<Connection> Connections
        {
            get
            {
                Inventor.AssemblyComponentDefinition definition = assemblyDocument.ComponentDefinition;

                // The capacity is the joint count, the most entries there can be; joints without
                // connector references are left out of the list.
                List<Connection> connections = new List<Connection>(definition.Joints.Count);

                foreach (AssemblyJoint joint in definition.Joints)
                {
                    Connection connection = GetConnection(joint);
                    if (connection != null)
                    {
                        connections.Add(connection);
                    }
                }
                return connections;
            }
        }

        public Connection GetConnection(AssemblyJoint joint)
        {
            Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature.ClientFeatureReferences references = new Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature.ClientFeatureReferences(joint, assemblyDocument);
            ComponentOccurrence[] occurrences = new ComponentOccurrence[] { joint.OccurrenceOne, joint.OccurrenceTwo };

            var connectorFeatures = references.ReadConnectorReferences();
            if (connectorFeatures != null)
            {
                ConnectorInstance[] connectorInstances = new ConnectorInstance[2];
                // Index 0 pairs OccurrenceOne with the ConnectorOne reference, and index 1 pairs
                // OccurrenceTwo with ConnectorTwo.
                for (int i = 0; i < 2; ++i)
                {
                    ClientFeatureProxy referencedConnectorFeature = connectorFeatures[i];
                    if (referencedConnectorFeature == null)
                    {
                        // One unresolved reference voids the whole joint, so callers never see a
                        // half-filled Connection.
                        return null;
                    }
                    connectorInstances[i] = new ConnectorInstance(occurrences[i], referencedConnectorFeature);
                }

                return new Connection
                {
                    Joint = joint,
                    ConnectorInstances = connectorInstances
                };
            }
            return null;
        }

        public ISet<ConnectorInstance> ConsumedConnectorInstances
        {
            get
            {
                // The comparer removes duplicates by occurrence and feature, so a connector that
                // two joints reference is listed once.
                HashSet<ConnectorInstance> consumedConnectorInstances = new HashSet<ConnectorInstance>(new ConnectorInstanceComparer());
                foreach (Connection connection in Connections)
                {
                    for (int i = 0; i < 2; ++i)
                    {
                        ConnectorInstance connectorInstance = connection.ConnectorInstances[i];
                        if (connectorInstance != null)
                        {
                            consumedConnectorInstances.Add(connectorInstance);
                        }
                    }
                }
                return consumedConnectorInstances;
            }
        }
    }
}
