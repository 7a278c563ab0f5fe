/*
 * Keeps a connector feature's on-screen frame in step with the connection point that its connector
 * computes in the document. Update recomputes the point and compares it with the point last saved
 * on the feature. It redraws and saves only when the two differ or force is set. RecreateGraphics
 * always redraws and saves nothing. Both leave the feature untouched when it has no connector data
 * or the point cannot be computed.
 */
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Autodesk.ETO.AssemblyConnectors.Properties;
using Inventor;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using System;
using Autodesk.ETO.AssemblyConnectors.Geometry;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature
{
    public class ClientFeatureUpdater
    {
        readonly ClientFeature clientFeature;
        readonly Document document;

        public ClientFeatureUpdater(ClientFeature clientFeature, Document document)
        {
            this.clientFeature = clientFeature;
            this.document = document;
        }

        public void Update(bool force = false)
        {
            var connector = ConnectorOnEntity.ReadConnector(clientFeature);
            if (connector != null)
            {
                ConnectionPoint connectionPoint;
                try
                {
                    // If the point cannot be computed, the update is skipped and the old graphics
                    // stay as they are.
                    connectionPoint = connector.GetConnectionPoint(document);
                }
                catch
                {
                    return;
                }
                // ClientFeatureGraphics draws into the definition's first ClientGraphics, so a
                // feature with none is an error rather than something to draw into.
                if (clientFeature.Definition.ClientGraphicsCollection.Count == 0)
                {
                    throw new System.InvalidOperationException(string.Format(Resources.ConnectorClientFeatureHasNoGraphics, clientFeature.Name));
                }
                bool pointHasChanged = true;
                if (!force)
                {
                    var oldConnectionPoint = ConnectorOnEntity.ReadConnectionPoint(clientFeature);
                    // A missing stored point counts as a change; otherwise, points within
                    // PointComparison.Tolerance are treated as unchanged and nothing is redrawn.
                    pointHasChanged = oldConnectionPoint == null || !oldConnectionPoint.IsEqualTo(connectionPoint, PointComparison.Tolerance);
                }
                if (pointHasChanged)
                {
                    var graphicsUpdater = new ClientFeatureGraphics(clientFeature, connectionPoint);
                    graphicsUpdater.Update();
                    // The point is saved after drawing, so the next Update compares against the
                    // point now shown.
                    ConnectorOnEntity.SaveConnectionPoint(clientFeature, connectionPoint);
                }
            }
        }

        public void RecreateGraphics()
        {
            var connector = ConnectorOnEntity.ReadConnector(clientFeature);
            if (connector != null)
            {
                ConnectionPoint connectionPoint;

                try
                {
                    connectionPoint = connector.GetConnectionPoint(document);
                }
                catch
                {
                    return;
                }
                if (clientFeature.Definition.ClientGraphicsCollection.Count == 0)
                {
                    throw new System.InvalidOperationException(string.Format(Resources.ConnectorClientFeatureHasNoGraphics, clientFeature.Name));
                }

                // Nothing is compared and nothing is saved here; the stored point stays as it was.
                var graphicsUpdater = new ClientFeatureGraphics(clientFeature, connectionPoint);
                graphicsUpdater.Update();
            }
        }
    }
}
