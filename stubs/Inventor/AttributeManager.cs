// Part of the stand-in of the host's API: finds attribute sets and the objects that carry them in a document.
namespace Inventor
{
    public interface AttributeManager
    {
        AttributeSetsEnumerator FindAttributeSets(string AttributeSetName = "*", string AttributeName = "*", object Value = null);
        ObjectCollection FindObjects(string AttributeSetName = "*", string AttributeName = "*", object Value = null);
    }
}
