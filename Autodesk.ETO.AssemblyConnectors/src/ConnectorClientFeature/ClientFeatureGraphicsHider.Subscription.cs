using System;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature
{
    /// <summary>
    /// Subscribes to the host's document open event while alive.
    /// </summary>
    public partial class ClientFeatureGraphicsHider
    {
        public ClientFeatureGraphicsHider(InventorServer inventorServer)
        {
            this.inventorServer = inventorServer;
            applicationEvents = inventorServer.ApplicationEvents;
            applicationEvents.OnOpenDocument += OnOpenDocument;
        }

        public void Dispose()
        {
            if (!disposed)
            {
                applicationEvents.OnOpenDocument -= OnOpenDocument;
                disposed = true;
            }
        }
    }
}
