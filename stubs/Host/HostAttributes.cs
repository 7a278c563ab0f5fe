// Part of the stand-in of the host program: attribute sets, which any entity of a document carries (named sets of
// named, typed values, saved with the document), and the document's attribute manager that finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Inventor;
using Newtonsoft.Json.Linq;
using Attribute = Inventor.Attribute;

namespace Host
{
    /// <summary>
    /// A NameIsUsed[name] answer over a lookup.
    /// </summary>
    public class HostNameIsUsed : NameIsUsedIndexer
    {
        private readonly Func<string, bool> isUsed;

        public HostNameIsUsed(Func<string, bool> isUsed)
        {
            this.isUsed = isUsed;
        }

        public bool this[string Name] => isUsed(Name);
    }

    /// <summary>
    /// The attribute sets of one entity; Parent is the entity. The document knows every entity's sets, so its
    /// attribute manager can find them.
    /// </summary>
    public class HostAttributeSets : AttributeSets
    {
        private readonly List<HostAttributeSet> sets = new List<HostAttributeSet>();

        public HostAttributeSets(object owner, HostDocument document)
        {
            Parent = owner;
            Document = document;
            document.RegisterAttributeSets(this);
        }

        public object Parent { get; }

        public HostDocument Document { get; }

        public int Count => sets.Count;

        public IReadOnlyList<HostAttributeSet> Sets => sets;

        /// <summary>
        /// The set by name, or by 1-based position; a missing one throws, as the host does.
        /// </summary>
        public AttributeSet this[object Index]
        {
            get
            {
                HostAttributeSet set = Index is string name ? sets.FirstOrDefault(s => s.Name == name)
                    : Index is int position && position >= 1 && position <= sets.Count ? sets[position - 1] : null;
                return set ?? throw new ArgumentException(string.Format("No attribute set '{0}'.", Index));
            }
        }

        public NameIsUsedIndexer NameIsUsed => new HostNameIsUsed(name => sets.Any(s => s.Name == name));

        public AttributeSet Add(string AttributeSetName, bool CopyWithOwner = false)
        {
            if (sets.Any(s => s.Name == AttributeSetName))
            {
                throw new ArgumentException(string.Format("The attribute set '{0}' exists already.", AttributeSetName));
            }
            var set = new HostAttributeSet(this, AttributeSetName);
            sets.Add(set);
            Document.Dirty = true;
            return set;
        }

        internal void Remove(HostAttributeSet set)
        {
            sets.Remove(set);
            Document.Dirty = true;
        }

        public IEnumerator GetEnumerator() => sets.ToList().GetEnumerator();

        public JObject ToJson()
        {
            var json = new JObject();
            foreach (HostAttributeSet set in sets)
            {
                json[set.Name] = set.ToJson();
            }
            return json;
        }

        /// <summary>
        /// Reads sets written as { "set": { "attribute": value } }: a JSON string is a string attribute, an integer an
        /// integer, a number a double, an array of numbers a byte array.
        /// </summary>
        public void Load(JToken json)
        {
            if (json == null)
            {
                return;
            }
            foreach (JProperty setJson in ((JObject)json).Properties())
            {
                var set = (HostAttributeSet)Add(setJson.Name);
                foreach (JProperty attribute in ((JObject)setJson.Value).Properties())
                {
                    JToken value = attribute.Value;
                    switch (value.Type)
                    {
                        case JTokenType.Integer:
                            set.Add(attribute.Name, ValueTypeEnum.kIntegerType, (int)value);
                            break;
                        case JTokenType.Float:
                            set.Add(attribute.Name, ValueTypeEnum.kDoubleType, (double)value);
                            break;
                        case JTokenType.Array:
                            set.Add(attribute.Name, ValueTypeEnum.kByteArrayType, value.Select(b => (byte)b).ToArray());
                            break;
                        default:
                            set.Add(attribute.Name, ValueTypeEnum.kStringType, (string)value);
                            break;
                    }
                }
            }
        }
    }

    public class HostAttributeSet : AttributeSet
    {
        private readonly List<HostAttribute> attributes = new List<HostAttribute>();
        private readonly HostAttributeSets owner;

        internal HostAttributeSet(HostAttributeSets owner, string name)
        {
            this.owner = owner;
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The attribute sets of the entity the set is on.
        /// </summary>
        public object Parent => owner;

        public HostAttributeSets Owner => owner;

        public IReadOnlyList<HostAttribute> Attributes => attributes;

        public Attribute this[object Index]
        {
            get
            {
                HostAttribute attribute = Index is string name ? attributes.FirstOrDefault(a => a.Name == name)
                    : Index is int position && position >= 1 && position <= attributes.Count ? attributes[position - 1] : null;
                return attribute ?? throw new ArgumentException(string.Format("No attribute '{0}' in the set '{1}'.", Index, Name));
            }
        }

        public NameIsUsedIndexer NameIsUsed => new HostNameIsUsed(get_NameIsUsed);

        public bool get_NameIsUsed(string AttributeName) => attributes.Any(a => a.Name == AttributeName);

        public Attribute Add(string AttributeName, ValueTypeEnum ValueType, object Value)
        {
            if (get_NameIsUsed(AttributeName))
            {
                throw new ArgumentException(string.Format("The attribute '{0}' exists already in the set '{1}'.", AttributeName, Name));
            }
            var attribute = new HostAttribute(this, AttributeName, ValueType, Value);
            attributes.Add(attribute);
            owner.Document.Dirty = true;
            return attribute;
        }

        internal void Remove(HostAttribute attribute)
        {
            attributes.Remove(attribute);
            owner.Document.Dirty = true;
        }

        public void Delete() => owner.Remove(this);

        public IEnumerator GetEnumerator() => attributes.ToList().GetEnumerator();

        internal JObject ToJson()
        {
            var json = new JObject();
            foreach (HostAttribute attribute in attributes)
            {
                json[attribute.Name] = attribute.Value is byte[] bytes ? new JArray(bytes.Select(b => (int)b)) : JToken.FromObject(attribute.Value);
            }
            return json;
        }
    }

    public class HostAttribute : Attribute
    {
        private readonly HostAttributeSet set;
        private object value;

        internal HostAttribute(HostAttributeSet set, string name, ValueTypeEnum valueType, object value)
        {
            this.set = set;
            Name = name;
            ValueType = valueType;
            this.value = value;
        }

        public string Name { get; }

        public ValueTypeEnum ValueType { get; }

        public object Parent => set;

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                set.Owner.Document.Dirty = true;
            }
        }

        public void Delete() => set.Remove(this);
    }

    /// <summary>
    /// The matches of a find: the attribute sets found, in the order the entities were made.
    /// </summary>
    public class HostAttributeSetsEnumerator : AttributeSetsEnumerator
    {
        private readonly List<HostAttributeSet> sets;

        public HostAttributeSetsEnumerator(IEnumerable<HostAttributeSet> sets)
        {
            this.sets = sets.ToList();
        }

        public int Count => sets.Count;

        public IEnumerator GetEnumerator() => sets.GetEnumerator();
    }

    /// <summary>
    /// Finds attribute sets and the entities carrying them across one document. Names may hold the wildcards * and ?;
    /// a value, when given, must equal the attribute's.
    /// </summary>
    public class HostAttributeManager : AttributeManager
    {
        private readonly HostDocument document;

        public HostAttributeManager(HostDocument document)
        {
            this.document = document;
        }

        public AttributeSetsEnumerator FindAttributeSets(string AttributeSetName = "*", string AttributeName = "*", object Value = null)
        {
            return new HostAttributeSetsEnumerator(Find(AttributeSetName, AttributeName, Value));
        }

        public ObjectCollection FindObjects(string AttributeSetName = "*", string AttributeName = "*", object Value = null)
        {
            var found = new HostObjectCollection();
            foreach (object entity in Find(AttributeSetName, AttributeName, Value).Select(s => s.Owner.Parent).Distinct())
            {
                found.Add(entity);
            }
            return found;
        }

        private IEnumerable<HostAttributeSet> Find(string setName, string attributeName, object value)
        {
            Regex setPattern = Wildcard(setName);
            Regex attributePattern = Wildcard(attributeName);
            bool anyAttribute = (attributeName ?? "*") == "*" && value == null;
            return document.AllAttributeSets
                .SelectMany(sets => sets.Sets)
                .Where(set => setPattern.IsMatch(set.Name))
                .Where(set => anyAttribute || set.Attributes.Any(a => attributePattern.IsMatch(a.Name) && (value == null || Equals(a.Value, value))))
                .ToList();
        }

        private static Regex Wildcard(string pattern) =>
            new Regex("^" + Regex.Escape(pattern ?? "*").Replace(@"\*", ".*").Replace(@"\?", ".") + "$");
    }
}
