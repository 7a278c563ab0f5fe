/*
 * Gives a document-level view of connector client features: listing them, reading their
 * connectors, looking one up by name, and finding every connector attribute set in the document.
 * Each listing call enumerates the document's client features afresh through
 * ClientFeatureUtilities, and wraps each kept feature in a new ConnectorOnEntity bound to the same
 * document. Nothing is cached, so results reflect the document at the moment of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors.JointCreation;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorStorage
{
    public class DocumentConnectors
    {
        private Document document;

        public DocumentConnectors(Document document)
        {
            this.document = document;
        }

        public Document Document
        {
            get { return document; }
        }

        /// <summary>
        /// All connectors defined for this document whose referenced entities can be accessed.
        /// </summary>
        public ICollection<Connector> AllConnectors
        {
            get
            {
                // Entries can be null for a feature whose first connector set has no readable
                // string Data attribute.
                var allConnectorsOnEntities = AllConnectorsOnEntities;
                var result = new List<Connector>(allConnectorsOnEntities.Count);

                foreach (var connectorOnEntity in allConnectorsOnEntities)
                {
                    result.Add(connectorOnEntity.ReadConnector());
                }

                return result;
            }
        }

        /// <summary>
        /// Returns all connectors defined for this document whose referenced entities can be accessed.
        /// </summary>
        public ICollection<ConnectorOnEntity> AllConnectorsOnEntities
        {
            get
            {
                var allClientFeatures = ClientFeatureUtilities.GetClientFeatures(document);
                // A null feature collection yields an empty list rather than null.
                if (allClientFeatures == null)
                {
                    return new List<ConnectorOnEntity>();
                }

                var accessibleConnectors = new List<ConnectorOnEntity>(allClientFeatures.Count);
                foreach (ClientFeature clientFeature in allClientFeatures)
                {
                    // skip suppressed features and features that are not connectors
                    if (clientFeature.Suppressed || !ClientFeatureUtilities.IsOurFeature(clientFeature))
                    {
                        continue;
                    }

                    var connectorOnEntity = new ConnectorOnEntity(clientFeature, document);

                    // Features whose referenced entities fail this check are dropped, so the
                    // result can be shorter than the feature count.
                    if (ReferencedEntityVerifier.CanAccessReferencedEntities(connectorOnEntity, document))
                    {
                        accessibleConnectors.Add(connectorOnEntity);
                    }
                }

                return accessibleConnectors;
            }
        }

        /// <summary>
        /// Returns the connector that was found within this document.
        /// </summary>
        public ConnectorOnEntity FindConnector(string name)
        {
            // Matches trimmed feature names case-insensitively, skips suppressed features, and
            // returns the first hit, or null if there is none.
            foreach (ClientFeature clientFeature in ClientFeatureUtilities.GetOurClientFeatures(document))
            {
                if (clientFeature.Suppressed)
                {
                    continue;
                }

                if (String.Equals(clientFeature.Name.Trim(), name, StringComparison.OrdinalIgnoreCase))
                {
                    return new ConnectorOnEntity(clientFeature, document);
                }
            }

            return null;
        }

        public ISet<string> AllConnectorNames
        {
            get
            {
                var names = new HashSet<string>();
                // Unlike FindConnector, suppressed features are included. Names are trimmed, but
                // the set compares them case-sensitively, so two names differing only in case both
                // appear.
                foreach (ClientFeature clientFeature in ClientFeatureUtilities.GetOurClientFeatures(document))
                {
                    names.Add(clientFeature.Name.Trim());
                }

                return names;
            }
        }

        internal AttributeSetsEnumerator AllConnectorSets
        {
            get
            {
                // Searches the whole document, with a wildcard on the set name and on the
                // attribute name. SaveConnector relies on this to see same-named sets on other
                // entities.
                return document.AttributeManager.FindAttributeSets("Configurator360Connector*", "*");
            }
        }
    }
}
