/*
 * Treats two connector instances as equal when they refer to the same occurrence and the same
 * feature proxy, so a hash set keeps one entry per connector on an occurrence.
 */
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;
using System;
using System.Collections.Generic;

namespace Autodesk.ETO.AssemblyConnectors.Connections
{
    public class ConnectorInstanceComparer : IEqualityComparer<ConnectorInstance>
    {
        public bool Equals(ConnectorInstance x, ConnectorInstance y)
        {
            return x.ComponentOccurrence == y.ComponentOccurrence
                && x.ConnectorFeature == y.ConnectorFeature;
        }

        public int GetHashCode(ConnectorInstance c)
        {
            // Hashes the same two references that Equals compares, so equal instances always get
            // equal hashes.
            return new Tuple<ComponentOccurrence, ClientFeatureProxy>(c.ComponentOccurrence, c.ConnectorFeature).GetHashCode();
        }
    }
}
