using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Inventor;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    /// <summary>
    /// Maps a picked graphics node back to the client feature that owns its graphics collection.
    /// </summary>
    internal static class ClientFeatureFromGraphics
    {
        internal static ClientFeature GetClientFeature(GraphicsNode node)
        {
            if (node == null)
            {
                return null;
            }

            // The node's parent's parent is taken to be a client graphics collection; a node from
            // any other graphics source makes the cast null, and has no feature.
            var graphicsCollection = node.Parent.Parent as ClientGraphicsCollection;
            if (graphicsCollection == null)
            {
                return null;
            }

            var clientFeatures = ClientFeatureUtilities.GetClientFeaturesFromComponentDefinition(graphicsCollection.Parent);
            if (clientFeatures != null)
            {
                foreach (ClientFeature clientFeature in clientFeatures)
                {
                    // The match is by identity of the graphics collection, and only among this
                    // add-in's features.
                    if (ClientFeatureUtilities.IsOurFeature(clientFeature) && graphicsCollection == clientFeature.Definition.ClientGraphicsCollection)
                    {
                        return clientFeature;
                    }
                }
            }

            return null;
        }
    }
}
