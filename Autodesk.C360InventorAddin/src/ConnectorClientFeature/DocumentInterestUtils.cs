using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Inventor;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    /// <summary>
    /// Marks a document as holding connector data, under the client id of the connector features.
    /// </summary>
    internal class DocumentInterestUtils
    {
        private readonly Document document;

        internal DocumentInterestUtils(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Adds the interest if the document has none under this client id, and turns an existing
        /// one that is not interested into an interested one.
        /// </summary>
        internal void EnsureInterest()
        {
            foreach (DocumentInterest interest in document.DocumentInterests)
            {
                if (string.Equals(interest.ClientId, ClientFeatureUtilities.ClientFeatureGuid, System.StringComparison.OrdinalIgnoreCase))
                {
                    if (interest.InterestType != DocumentInterestTypeEnum.kInterested)
                    {
                        interest.InterestType = DocumentInterestTypeEnum.kInterested;
                    }
                    return;
                }
            }

            document.DocumentInterests.Add(ClientFeatureUtilities.ClientFeatureGuid, resources.ProductName, DocumentInterestTypeEnum.kInterested);
        }
    }
}
