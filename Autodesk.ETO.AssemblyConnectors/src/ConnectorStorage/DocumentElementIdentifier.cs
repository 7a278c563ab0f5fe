/*
 * Gives an Inventor entity a lasting name and finds the entity again by that name. The name is a
 * GUID in braces, stored as a string attribute in a dedicated attribute set on the entity. Lookup
 * goes through the document's AttributeManager, which searches attributes across the document.
 */
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorStorage
{
    public class DocumentElementIdentifier
    {
        private object entity;

        internal const string AttributeSetName = "Configurator360Identifier";
        internal const string NameAttributeName = "Name";

        public DocumentElementIdentifier(object entity)
        {
            this.entity = entity;
        }

        public string GetOrCreateIdentifier()
        {
            // Dynamic access lets any entity type be tagged; when reading AttributeSets fails, the
            // entity gets no identifier and null is returned.
            dynamic target = entity;
            AttributeSets attributeSets = null;
            try
            {
                attributeSets = target.AttributeSets;
            }
            catch
            {
            }

            if (attributeSets != null)
            {
                // The set is created on first use, and an existing Name is returned unchanged, so
                // repeated calls give the same identifier.
                var attributeSet = attributeSets.NameIsUsed[AttributeSetName] ? attributeSets[AttributeSetName] : attributeSets.Add(AttributeSetName);
                if (attributeSet.NameIsUsed[NameAttributeName])
                {
                    return attributeSet[NameAttributeName].Value.ToString();
                }
                else
                {
                    string uniqueName = System.Guid.NewGuid().ToString("B");
                    attributeSet.Add(NameAttributeName, ValueTypeEnum.kStringType, uniqueName);
                    return uniqueName;
                }
            }
            return null;
        }

        public static object FindEntity(Document document, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            ObjectCollection results = document.AttributeManager.FindObjects(AttributeSetName, NameAttributeName, name);
            if (results != null && results.Count > 0)
            {
                // If several entities carry the same name, the first one in the 1-based result
                // collection is returned.
                return results[1];
            }
            return null;
        }

        public static ObjectCollection FindAllNamedEntities(Document document)
        {
            // The '*' pattern for the attribute name matches every object that carries the
            // identifier set.
            return document.AttributeManager.FindObjects(AttributeSetName, "*");
        }
    }
}
