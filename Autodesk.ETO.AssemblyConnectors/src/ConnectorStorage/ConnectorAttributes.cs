/*
 * Reads the Name, Data and ConnectionPoint attributes from a connector attribute set, handing back
 * only string-typed attributes and null when one is absent or unusable.
 */
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.ConnectorStorage
{
    internal class ConnectorAttributes
    {
        /// <summary>
        /// Null when the Name attribute is missing or is not a string.
        /// </summary>
        internal static string GetName(AttributeSet attributeSet)
        {
            var nameAttribute = GetNameAttribute(attributeSet);
            if (nameAttribute != null)
            {
                return nameAttribute.Value as string;
            }

            return null;
        }

        internal static Attribute GetNameAttribute(AttributeSet attributeSet)
        {
            return GetStringAttribute(attributeSet, ConnectorConstants.NameAttributeName);
        }

        internal static Attribute GetDataAttribute(AttributeSet attributeSet)
        {
            return GetStringAttribute(attributeSet, ConnectorConstants.DataAttributeName);
        }

        internal static Attribute GetConnectionPointAttribute(AttributeSet attributeSet)
        {
            return GetStringAttribute(attributeSet, ConnectorConstants.ConnectionPointAttributeName);
        }

        /// <summary>
        /// Reading has a side effect: an attribute with the requested name but a non-string type is
        /// deleted from the set, so a later save recreates it as a string. Exceptions while
        /// fetching the attribute are swallowed and reported as null.
        /// </summary>
        internal static Attribute GetStringAttribute(AttributeSet attributeSet, string attributeName)
        {
            if (!attributeSet.get_NameIsUsed(attributeName))
            {
                return null;
            }

            try
            {
                var attribute = attributeSet[attributeName];
                if (attribute.ValueType != ValueTypeEnum.kStringType)
                {
                    attribute.Delete();
                    return null;
                }

                return attribute;
            }
            catch
            {
            }

            return null;
        }
    }
}
