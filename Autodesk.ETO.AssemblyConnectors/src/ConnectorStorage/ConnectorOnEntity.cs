/*
 * Stores connectors as attribute sets on a client feature or other entity, and reads them back as
 * JSON. Each set's name starts with the base name in ConnectorConstants, and the set holds a Name
 * string, a Data string with the serialized Connector and, optionally, a ConnectionPoint string.
 * Instances are bound to one entity and to their document's connector sets, while the static
 * methods work on the first matching set found directly on a feature. Reads go through
 * ConnectorAttributes, which discards mistyped attributes, and writes either update an existing
 * set or create a new numbered one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.JointCreation;
using Autodesk.ETO.AssemblyConnectors.Properties;
using Newtonsoft.Json;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorStorage
{
    public class ConnectorOnEntity
    {
        /// <summary>
        /// The entity the connector lives on. It is null when the object was built from an
        /// attribute set whose parent is not an AttributeSets collection.
        /// </summary>
        readonly object entity;
        /// <summary>
        /// Set only by the attribute-set constructor; when present, ReadConnector reads from it
        /// instead of searching the entity.
        /// </summary>
        readonly AttributeSet providedAttributeSet;
        DocumentConnectors documentConnectors;

        /// <summary>
        /// Builds a fresh DocumentConnectors for the document, so the document-wide set search in
        /// SaveConnector covers that document.
        /// </summary>
        public ConnectorOnEntity(object entity, Document document)
        {
            this.documentConnectors = new DocumentConnectors(document);
            this.entity = entity;
        }

        public ConnectorOnEntity(object entity, DocumentConnectors documentConnectors)
        {
            this.documentConnectors = documentConnectors;
            this.entity = entity;
        }
        
        /// <summary>
        /// Derives the entity by walking up two parents: first the set's collection, then that
        /// collection's owner.
        /// </summary>
        public ConnectorOnEntity(AttributeSet attributeSet, DocumentConnectors documentConnectors)
        {
            this.providedAttributeSet = attributeSet;
            var parentSets = attributeSet.Parent as AttributeSets;
            if (parentSets != null)
            {
                this.entity = parentSets.Parent;
            }
            this.documentConnectors = documentConnectors;
        }

        public object Entity
        {
            get { return entity; }
        }

        public ClientFeature ClientFeature
        {
            get { return entity as ClientFeature; }
        }

        /// <summary>
        /// Keeps one set per connector name across the document. A same-named set on another entity
        /// is deleted, and a same-named set on this entity is updated in place. If this entity has
        /// no such set, a new numbered set is created. If several sets on this entity share the
        /// name, the last one enumerated is updated.
        /// </summary>
        public void SaveConnector(Connector connector)
        {
            var attributeSets = documentConnectors.AllConnectorSets;

            AttributeSet foundConnectorSet = null;
            foreach (AttributeSet set in attributeSets)
            {
                if (String.Equals(ConnectorAttributes.GetName(set), connector.Name))
                {
                    // The set's parent is the entity's set collection, whose parent is the entity.
                    // This is a reference comparison against the stored entity object, so a proxy
                    // for the same feature does not match.
                    if (((AttributeSets)set.Parent).Parent == entity)
                    {
                        foundConnectorSet = set;
                    }
                    else
                    {
                        set.Delete();
                    }
                }
            }
            if (foundConnectorSet == null)
            {
                AddConnector(connector);
            }
            else
            {
                UpdateConnector(foundConnectorSet, connector);
            }
        }

        public Connector ReadConnector()
        {
            if (providedAttributeSet != null)
            {
                return ReadConnector(providedAttributeSet);
            }

            // Without a provided set, only a ClientFeature entity can be read; any other entity
            // yields null.
            return ReadConnector(entity as ClientFeature);
        }

        /// <summary>
        /// Reads from the native feature behind a proxy rather than from the proxy itself.
        /// </summary>
        public static Connector ReadConnectorOnNativeOrProxy(ClientFeature feature)
        {
            var proxy = feature as ClientFeatureProxy;
            if (proxy != null)
            {
                feature = proxy.NativeObject;
            }
            return ReadConnector(feature);
        }

        /// <summary>
        /// Only the first matching set in the feature's collection is read. Returns null when the
        /// feature is null or has no connector set.
        /// </summary>
        public static Connector ReadConnector(ClientFeature feature)
        {
            if (feature == null)
            {
                return null;
            }

            var attributeSets = GetConnectorAttributeSets(feature);
            if (attributeSets.Count > 0)
            {
                return ReadConnector(attributeSets[0]);
            }

            return null;
        }

        /// <summary>
        /// Null when the Data attribute is absent or is not a string; GetDataAttribute deletes a
        /// non-string one. Malformed JSON throws from the deserializer.
        /// </summary>
        private static Connector ReadConnector(AttributeSet attributeSet)
        {
            var attribute = ConnectorAttributes.GetDataAttribute(attributeSet);
            if (attribute != null && attribute.ValueType == ValueTypeEnum.kStringType)
            {
                return JsonConvert.DeserializeObject<Connector>(attribute.Value.ToString());
            }

            return null;
        }

        /// <summary>
        /// Only updates an existing set. Unlike the instance SaveConnector it never creates one,
        /// and it throws InvalidOperationException when the feature has none.
        /// </summary>
        public static void SaveConnector(ClientFeature feature, Connector connector)
        {
            var attributeSets = GetConnectorAttributeSets(feature);
            if (attributeSets.Count > 0)
            {
                UpdateConnector(attributeSets[0], connector);
            }
            else
            {
                throw new InvalidOperationException(string.Format(Resources.SaveConnectorNoConnectorFound, feature.Name));
            }
        }

        public static Autodesk.ETO.AssemblyConnectors.Geometry.ConnectionPoint ReadConnectionPoint(ClientFeature feature)
        {
            var attributeSets = GetConnectorAttributeSets(feature);
            if (attributeSets.Count > 0)
            {
                return ReadConnectionPoint(attributeSets[0]);
            }

            return null;
        }

        private static Autodesk.ETO.AssemblyConnectors.Geometry.ConnectionPoint ReadConnectionPoint(AttributeSet attributeSet)
        {
            var attribute = ConnectorAttributes.GetConnectionPointAttribute(attributeSet);
            if (attribute != null && attribute.ValueType == ValueTypeEnum.kStringType)
            {
                return JsonConvert.DeserializeObject<Autodesk.ETO.AssemblyConnectors.Geometry.ConnectionPoint>(attribute.Value.ToString());
            }

            return null;
        }

        /// <summary>
        /// Does nothing when the feature has no connector set.
        /// </summary>
        public static void SaveConnectionPoint(ClientFeature feature, Autodesk.ETO.AssemblyConnectors.Geometry.ConnectionPoint connectionPoint)
        {
            var attributeSets = GetConnectorAttributeSets(feature);
            if (attributeSets.Count > 0)
            {
                SaveConnectionPoint(attributeSets[0], connectionPoint);
            }
        }

        /// <summary>
        /// Adds the ConnectionPoint attribute on the first save and overwrites its value
        /// afterwards.
        /// </summary>
        private static void SaveConnectionPoint(AttributeSet attributeSet, Autodesk.ETO.AssemblyConnectors.Geometry.ConnectionPoint connectionPoint)
        {
            var attribute = ConnectorAttributes.GetConnectionPointAttribute(attributeSet);
            var serializedValue = JsonConvert.SerializeObject(connectionPoint);
            if (attribute == null)
            {
                attributeSet.Add(ConnectorConstants.ConnectionPointAttributeName, ValueTypeEnum.kStringType, serializedValue);
            }
            else
            {
                attribute.Value = serializedValue;
            }
        }

        /// <summary>
        /// Deletes every set on the feature whose name starts with the base name.
        /// </summary>
        public static void DeleteConnectorAttributes(ClientFeature clientFeature)
        {
            GetConnectorAttributeSets(clientFeature).ForEach(s => s.Delete());
        }

        /// <summary>
        /// Prefix match using StartsWith's default culture-sensitive, case-sensitive comparison;
        /// the order follows the feature's collection.
        /// </summary>
        private static List<AttributeSet> GetConnectorAttributeSets(ClientFeature clientFeature)
        {
            var attributeSets = clientFeature.AttributeSets;
            var matchingAttributeSets = new List<AttributeSet>();
            foreach (AttributeSet attributeSet in attributeSets)
            {
                if (attributeSet.Name.StartsWith(ConnectorConstants.AttributeSetBaseName))
                {
                    matchingAttributeSets.Add(attributeSet);
                }
            }
            return matchingAttributeSets;
        }

        /// <summary>
        /// The new set gets a Name attribute and a serialized Data attribute; no ConnectionPoint is
        /// written here.
        /// </summary>
        private AttributeSet AddConnector(Connector connector)
        {
            var newSet = CreateNewAttributeSet();

            newSet.Add(ConnectorConstants.NameAttributeName, ValueTypeEnum.kStringType, connector.Name);
            newSet.Add(ConnectorConstants.DataAttributeName, ValueTypeEnum.kStringType, SerializeConnectorData(connector));

            return newSet;
        }

        /// <summary>
        /// Creates either attribute if it is missing (including after a wrong-typed one was
        /// deleted) and otherwise overwrites its value, so a partly filled set ends up with both.
        /// </summary>
        static void UpdateConnector(AttributeSet connectorAttributes, Connector connector)
        {
            var nameAttribute = ConnectorAttributes.GetNameAttribute(connectorAttributes);
            if (nameAttribute == null)
            {
                nameAttribute = connectorAttributes.Add(ConnectorConstants.NameAttributeName, ValueTypeEnum.kStringType, connector.Name);
            }
            else
            {
                nameAttribute.Value = connector.Name;
            }

            var dataAttribute = ConnectorAttributes.GetDataAttribute(connectorAttributes);
            if (dataAttribute == null)
            {
                dataAttribute = connectorAttributes.Add(ConnectorConstants.DataAttributeName, ValueTypeEnum.kStringType, SerializeConnectorData(connector));
            }
            else
            {
                dataAttribute.Value = SerializeConnectorData(connector);
            }
        }

        /// <summary>
        /// Properties that are null are left out of the JSON, so on reading they keep whatever the
        /// Connector type gives them by default.
        /// </summary>
        static string SerializeConnectorData(Connector connector)
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return JsonConvert.SerializeObject(connector, settings);
        }

        AttributeSet CreateNewAttributeSet()
        {
            // Features and documents are used directly. Anything else is treated as a possible
            // proxy: its NativeObject is tried, and if that throws, the entity itself is used.
            dynamic unwrappedEntity = entity;
            if (!(entity is ClientFeature) && !(entity is Document))
            {
                try
                {
                    unwrappedEntity = unwrappedEntity.NativeObject;
                }
                catch
                {
                }
            }
            var attributeSets = (AttributeSets)unwrappedEntity.AttributeSets;
            if (attributeSets == null)
            {
                return null;
            }

            // Picks one past the highest numeric suffix already in use. Example: if sets ending _0
            // and _3 exist, newSetIndex becomes 4 and the new name ends in _4. With no numbered
            // sets, the name ends in _0.
            var newSetIndex = 0;
            foreach (AttributeSet set in attributeSets)
            {
                var name = set.Name;
                int index;
                // The length check makes sure at least one character follows the base name and its
                // one-character separator before the suffix is parsed. The separator itself is
                // skipped without being checked.
                if (name.StartsWith(ConnectorConstants.AttributeSetBaseName)
                    && name.Length > ConnectorConstants.AttributeSetBaseNameLength + 1
                    && Int32.TryParse(name.Substring(ConnectorConstants.AttributeSetBaseNameLength + 1), out index) // note: may not result in an exact test of integer, but that's no big deal
                    && index >= newSetIndex)
                {
                    newSetIndex = index + 1;
                }
            }

            var newName = ConnectorConstants.AttributeSetBaseName + "_" + newSetIndex;

            return attributeSets.Add(newName, false);
        }
    }

    /// <summary>
    /// Names shared by the readers and writers above. The base name matches the literal wildcard
    /// pattern used in DocumentConnectors.AllConnectorSets.
    /// </summary>
    internal class ConnectorConstants
    {
        internal const string AttributeSetBaseName = "Configurator360Connector";
        /// <summary>
        /// Used to strip the base name and its one-character separator when parsing set indices.
        /// </summary>
        internal readonly static int AttributeSetBaseNameLength = AttributeSetBaseName.Length;
        internal const string NameAttributeName = "Name";
        internal const string DataAttributeName = "Data";
        internal const string ConnectionPointAttributeName = "ConnectionPoint";
    }
}
