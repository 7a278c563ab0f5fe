/*
 * Pairs an assembly joint with the connector instances it links; GetInstance returns the instance
 * on a given occurrence, or null if none matches.
 */
using Inventor;
using System.Linq;

namespace Autodesk.ETO.AssemblyConnectors.Connections
{
    public class Connection
    {
        public AssemblyJoint Joint { get; set; }

        public ConnectorInstance[] ConnectorInstances { get; set; }

        public ConnectorInstance GetInstance(ComponentOccurrence occurrence)
        {
            return ConnectorInstances.FirstOrDefault(i => i.ComponentOccurrence == occurrence);
        }
    }
}
