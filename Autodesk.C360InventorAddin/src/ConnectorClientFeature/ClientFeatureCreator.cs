/*
 * Turns a connector description into a client feature in one document. It creates a named feature
 * under a fixed client id, gives it a browser icon and a graphics collection with restricted
 * selectability, and stores the connector data on it. It then draws the sphere graphics at the
 * connection point and saves that point as well. The connection point is computed before any
 * feature exists. If the document has no client features collection, nothing is created and null
 * is returned. SetDependencies links a definition to the part features that produced a connector's
 * origin entities.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature;
using Autodesk.ETO.AssemblyConnectors.Geometry;
using Autodesk.ETO.AssemblyConnectors.JointCreation;
using Autodesk.Intent.Utils;
using Inventor;

namespace Autodesk.C360InventorAddin.ConnectorClientFeature
{
    internal class ClientFeatureCreator
    {
        /// <summary>
        /// The document that the <see cref="Connector"/> will be created for.
        /// </summary>
        private readonly Document document;

        /// <summary>
        /// Id of the graphics collection added to each feature; the feature itself and its browser
        /// icon use a different fixed id.
        /// </summary>
        private const string ClientFeatureGraphicsGuid = "{9A8B08D2-205B-49AE-89E7-552E3A4DE1ED}";

        internal ClientFeatureCreator(Document document)
        {
            this.document = document;
        }

        internal ClientFeature CreateClientFeature(Connector connector)
        {
            // Computed before the feature exists, and used both to place the sphere graphics and
            // as the stored point, so the two match.
            ConnectionPoint spherePosition = connector.GetConnectionPoint(document);

            ClientFeature clientFeature = null;
            ClientFeatures clientFeatures = ClientFeatureUtilities.GetClientFeatures(document);
            if (clientFeatures != null)
            {
                // The definition is named after the connector. Add may still give the feature
                // another name, which EnsureName then tries to correct.
                ClientFeatureDefinition clientFeatureDef = clientFeatures.CreateDefinition(connector.Name);
                clientFeature = clientFeatures.Add(clientFeatureDef, "{B1D8B648-2060-4787-8C2F-1E65742F4A6D}");
                EnsureName(clientFeature, connector.Name);
                SetBrowserIcon(clientFeature);

                // ClientFeatureFromGraphics maps a picked graphics node back to this feature by
                // comparing against the definition's graphics collection.
                ClientGraphics graphics = clientFeature.Definition.ClientGraphicsCollection.Add(ClientFeatureGraphicsGuid);
                graphics.Selectable = GraphicsSelectabilityEnum.kProxyOnlySelect |
                                              GraphicsSelectabilityEnum.kPreselectOnly |
                                              GraphicsSelectabilityEnum.kDefineBestSelectCandidate |
                                              GraphicsSelectabilityEnum.kNoPartsSelect;

                // The connector attributes are written before the graphics are built, and the
                // connection point is written last, all on the same feature.
                new ConnectorOnEntity(clientFeature, document)
                    .SaveConnector(connector);

                new ClientFeatureGraphics(clientFeature, spherePosition)
                    .Create();

                ConnectorOnEntity.SaveConnectionPoint(clientFeature, spherePosition);
            }

            // Null when the document has no client features collection.
            return clientFeature;
        }

        private void SetBrowserIcon(ClientFeature feature)
        {
            NativeBrowserNodeDefinition nativeBrowserNodeDef = feature.BrowserNode.BrowserNodeDefinition as NativeBrowserNodeDefinition;
            if (nativeBrowserNodeDef != null)
            {
                // The icon resource is looked up by an id derived from the feature's client id. It
                // is therefore registered once per document and reused by later features, and a
                // null result leaves the override icon null.
                nativeBrowserNodeDef.OverrideIcon = ClientFeatureIcon.GetBrowserNodeResource(document, "{B1D8B648-2060-4787-8C2F-1E65742F4A6D}_icon", resources.yellow_sphere);
            }
        }

        /// <summary>
        /// Each origin entity is probed dynamically for CreatedByFeature. Entities where that
        /// member throws, or returns null, add no dependency.
        /// </summary>
        private void SetDependencies(ClientFeatureDefinition definition, Connector connector)
        {
            var jointFactory = AssemblyJointFactory.Create(document);
            int numberOfDependencies = 0;
            var originEntities = jointFactory.GetOriginEntities(new ComponentOccurrenceOrDocument(document), connector.HalfJoint);

            if (originEntities != null)
            {
                foreach (dynamic originEntity in originEntities)
                {
                    PartFeature dependent = null;
                    try
                    {
                        dependent = originEntity.CreatedByFeature;
                    }
                    catch
                    {
                    }

                    if (dependent != null)
                    {
                        definition.AddDependency(dependent);
                        numberOfDependencies++;
                    }
                }
            }

            // Custom solving is turned on only if at least one dependency was added. For example,
            // two origin entities where only one reports a creating feature give one dependency
            // and custom solving; zero dependencies leave the flag untouched.
            if (numberOfDependencies > 0)
            {
                definition.IsCustomSolved = true;
            }
        }

        /// <summary>
        /// The name is set only when it differs. A failed rename is swallowed, leaving whatever
        /// name Inventor assigned.
        /// </summary>
        internal static void EnsureName(ClientFeature feature, string name)
        {
            if (feature.Name != name)
            {
                try
                {
                    feature.Name = name;
                }
                catch (Exception)
                {
                    // for some reason Inventor throws an exception if a feature name exists in the same context
                }
            }
        }
    }
}
