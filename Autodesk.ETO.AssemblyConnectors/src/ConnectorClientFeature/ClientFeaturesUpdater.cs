/*
 * Refreshes the graphics of every unsuppressed connector feature in a document, redrawing only the
 * features whose connection point has moved.
 */
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature
{
    public class ClientFeaturesUpdater
    {
        private readonly Document document;

        public ClientFeaturesUpdater(Document document)
        {
            this.document = document;
        }

        public void UpdateAll()
        {
            foreach (ClientFeature clientFeature in ClientFeatureUtilities.GetOurClientFeatures(document))
            {
                // Suppressed features are skipped and keep whatever graphics they already have.
                if (!clientFeature.Suppressed)
                {
                    ClientFeatureUpdater updater = new ClientFeatureUpdater(clientFeature, document);
                    updater.Update();
                }
            }
        }
    }
}
