/*
 * Records on an assembly joint which two connector features the joint links, and resolves them
 * again later. Each connector feature is wrapped as a proxy in its occurrence's context, turned
 * into a PersistentIdentifier and serialized to JSON. The JSON is stored as a string attribute
 * named ConnectorOne or ConnectorTwo in an attribute set on the joint. Reading deserializes each
 * string and resolves it against the assembly document back to a ClientFeatureProxy.
 * ConnectorFeatureInComponent carries the occurrence-and-feature pairs that AddConnectorReferences
 * takes.
 */
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Inventor;
using Newtonsoft.Json;
using System;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.Geometry;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorClientFeature
{
    public class ClientFeatureReferences
    {
        readonly AssemblyJoint assemblyJoint;
        readonly AssemblyDocument assemblyDocument;

        /// <summary>
        /// The presence of this set on a joint decides whether ReadConnectorReferences returns
        /// anything; without it, the result is null.
        /// </summary>
        internal const string AttributeSetName = "Configurator360ConnectorsUsed";
        /// <summary>
        /// These names are index-aligned: entry 0 is the first connector and entry 1 the second, in
        /// the same order for writing and for reading.
        /// </summary>
        private static readonly string[] attributeNames = new string[] { "ConnectorOne", "ConnectorTwo" };
        internal const string ConnectorOneName = "ConnectorOne";
        internal const string ConnectorTwoName = "ConnectorTwo";

        public ClientFeatureReferences(AssemblyJoint joint, AssemblyDocument assemblyDocument)
        {
            assemblyJoint = joint;
            this.assemblyDocument = assemblyDocument;
        }

        public void AddConnectorReferences(ConnectorFeatureInComponent[] connectorFeaturesInComponents)
        {
            // Exactly two features are required, one for each side of the joint.
            if (connectorFeaturesInComponents.Length != 2)
            {
                throw new System.ArgumentException("Connector count must be 2");
            }
            var i = 0;
            // An existing set is reused and emptied, so writing again replaces both references
            // instead of adding to them.
            var attributeSet = CreateAttributeSet();
            foreach (var featureInComponent in connectorFeaturesInComponents)
            {
                // The feature is proxied into the occurrence's context, so the stored reference
                // points at this placement of the component rather than at its definition.
                var proxy = ProxyUtils.CreateGeometryProxy<ClientFeatureProxy>(featureInComponent.ComponentOccurrence, featureInComponent.ConnectorFeature);

                var connectorFeatureReference = JsonConvert.SerializeObject(new PersistentIdentifier(proxy, false));
                attributeSet.Add(attributeNames[i], ValueTypeEnum.kStringType, connectorFeatureReference);
                i++;
            }
        }

        internal ClientFeatureProxy[] ReadConnectorReferences()
        {
            var attributeSet = GetAttributeSet();
            if (attributeSet == null)
            {
                return null;
            }
            // Slots start as null; a slot stays null when its attribute is missing or its stored
            // identifier no longer resolves to an entity.
            ClientFeatureProxy[] connectorFeatures = new ClientFeatureProxy[2];
            for (var i = 0; i < 2; i++)
            {
                var attributeName = attributeNames[i];
                if (attributeSet.NameIsUsed[attributeName])
                {
                    var attribute = attributeSet[attributeName];
                    var persistentString = attribute.Value as string;
                    // A value that is not a string aborts the whole read with null, unlike a
                    // missing attribute, which only leaves its own slot null.
                    if (persistentString != null)
                    {
                        var persistentId = JsonConvert.DeserializeObject<PersistentIdentifier>(persistentString);
                        var entityInComponent = persistentId.GetEntity(new Autodesk.ETO.AssemblyConnectors.ConnectorStorage.ComponentOccurrenceOrDocument(assemblyDocument as Document));

                        if (entityInComponent != null)
                        {
                            // An entity of any other type becomes null through the as-cast and
                            // leaves the slot empty.
                            connectorFeatures[i] = entityInComponent.Entity as ClientFeatureProxy;
                        }
                    }
                    else
                    {
                        System.Diagnostics.Debug.WriteLine("Attribute " + attributeName + " is no longer a string.");
                        return null;
                    }
                }
            }

            return connectorFeatures;
        }

        private AttributeSet CreateAttributeSet()
        {
            AttributeSets attributeSets = assemblyJoint.AttributeSets;
            // The attributes are deleted one by one, so the set object itself stays in place.
            if (attributeSets.NameIsUsed[AttributeSetName])
            {
                AttributeSet set = attributeSets[AttributeSetName];
                foreach (Inventor.Attribute attribute in set)
                {
                    attribute.Delete();
                }
                return set;
            }
            else
            {
                return attributeSets.Add(AttributeSetName);
            }
        }

        /// <summary>
        /// Returns null when the joint has no such set; ReadConnectorReferences reports that as no
        /// references.
        /// </summary>
        private AttributeSet GetAttributeSet()
        {
            AttributeSets attributeSets = assemblyJoint.AttributeSets;
            if (attributeSets.NameIsUsed[AttributeSetName])
            {
                return attributeSets[AttributeSetName];
            }
            return null;
        }
    }

    public class ConnectorFeatureInComponent
    {
        public ComponentOccurrence ComponentOccurrence { get; set; }
        public ClientFeature ConnectorFeature { get; set; }
    }
}
