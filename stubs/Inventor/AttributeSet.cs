// Part of the stand-in of the host's API: a named set of attributes on an entity or document.
using System.Collections;

namespace Inventor
{
    public interface AttributeSet : IEnumerable
    {
        string Name { get; }
        object Parent { get; }
        Attribute this[object Index] { get; }
        NameIsUsedIndexer NameIsUsed { get; }
        bool get_NameIsUsed(string AttributeName);
        Attribute Add(string AttributeName, ValueTypeEnum ValueType, object Value);
        void Delete();
    }
}
