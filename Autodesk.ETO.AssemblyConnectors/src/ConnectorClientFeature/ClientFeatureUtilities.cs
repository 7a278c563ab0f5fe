/*
 * Locates connector client features in part and assembly documents and reaches their graphics. A
 * feature counts as a connector when its ClientId matches ClientFeatureGuid, compared without
 * regard to case. GetOurClientFeatures applies that test to a document's client features lazily,
 * as the caller enumerates them.
 */
using System.Collections.Generic;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature
{
    public class ClientFeatureUtilities
    {
        public const string ClientFeatureGuid = "{B1D8B648-2060-4787-8C2F-1E65742F4A6D}";

        public static ClientFeatures GetClientFeatures(Document document)
        {
            switch (document.DocumentType)
            {
                case DocumentTypeEnum.kPartDocumentObject:
                    return (document as PartDocument).ComponentDefinition.Features.ClientFeatures;
                case DocumentTypeEnum.kAssemblyDocumentObject:
                    return (document as AssemblyDocument).ComponentDefinition.Features.ClientFeatures;
                // Other document types have no client features here, so the result is null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Does the same lookup as GetClientFeatures but starts from a component definition of
        /// unknown type; anything other than a part or assembly definition gives null.
        /// </summary>
        public static ClientFeatures GetClientFeaturesFromComponentDefinition(object compDefObj)
        {
            var partCompDef = compDefObj as PartComponentDefinition;
            if (partCompDef != null)
            {
                return partCompDef.Features.ClientFeatures;
            }
            var asmCompDef = compDefObj as AssemblyComponentDefinition;
            if (asmCompDef != null)
            {
                return asmCompDef.Features.ClientFeatures;
            }
            return null;
        }

        public static bool IsOurFeature(ClientFeature feature)
        {
            // A null feature counts as not ours instead of throwing.
            if (feature == null)
            {
                return false;
            }
            return string.Equals(feature.ClientId, ClientFeatureGuid, System.StringComparison.OrdinalIgnoreCase);
        }

        public static IEnumerable<ClientFeature> GetOurClientFeatures(Document document)
        {
            var clientFeatures = GetClientFeatures(document);
            foreach (ClientFeature clientFeature in clientFeatures)
            {
                if (IsOurFeature(clientFeature))
                {
                    yield return clientFeature;
                }
            }
        }

        public static ClientGraphics GetClientGraphics(ClientFeature clientFeature)
        {
            ClientGraphicsCollection clientGraphicsCollection = clientFeature.Definition.ClientGraphicsCollection;
            // Inventor collections are 1-based, so index 1 is the first ClientGraphics;
            // ClientFeatureUpdater checks that the collection is not empty before this is reached.
            return clientGraphicsCollection[1];
        }
    }
}
