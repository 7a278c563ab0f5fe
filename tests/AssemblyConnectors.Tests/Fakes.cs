using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using Moq;
using Attribute = Inventor.Attribute;

namespace AssemblyConnectors.Tests
{
    // Host objects holding attributes and joint names in memory; members the tests do not use stay loose.
    static class Fakes
    {
        // A client feature whose attribute sets are the given names, each with its attributes in a dictionary.
        internal static ClientFeature ClientFeature(Dictionary<string, Dictionary<string, Attribute>> sets)
        {
            var attributeSets = sets.Select(s => AttributeSet(s.Key, s.Value)).ToList();
            var setsMock = new Mock<AttributeSets>();
            setsMock.Setup(s => s.Count).Returns(() => attributeSets.Count);
            setsMock.Setup(s => s.GetEnumerator()).Returns(() => attributeSets.GetEnumerator());
            var feature = new Mock<ClientFeature>();
            feature.Setup(f => f.AttributeSets).Returns(setsMock.Object);
            return feature.Object;
        }

        static AttributeSet AttributeSet(string name, Dictionary<string, Attribute> attributes)
        {
            var set = new Mock<AttributeSet>();
            set.Setup(s => s.Name).Returns(name);
            set.Setup(s => s.get_NameIsUsed(It.IsAny<string>())).Returns<string>(attributes.ContainsKey);
            set.Setup(s => s[It.IsAny<object>()]).Returns<object>(key => attributes[(string)key]);
            set.Setup(s => s.Add(It.IsAny<string>(), It.IsAny<ValueTypeEnum>(), It.IsAny<object>()))
                .Returns<string, ValueTypeEnum, object>((key, type, value) => attributes[key] = Attribute(type, value));
            return set.Object;
        }

        static Attribute Attribute(ValueTypeEnum type, object value)
        {
            var attribute = new Mock<Attribute>();
            attribute.Setup(a => a.ValueType).Returns(type);
            attribute.SetupProperty(a => a.Value, value);
            return attribute.Object;
        }

        internal static AssemblyJoint Joint(string name)
        {
            var joint = new Mock<AssemblyJoint>();
            joint.SetupProperty(j => j.Name, name);
            return joint.Object;
        }

        // Like the host, the indexer throws for a name no joint has.
        internal static AssemblyJoints Joints(params string[] names)
        {
            var joints = new Mock<AssemblyJoints>();
            joints.Setup(j => j[It.IsAny<object>()])
                .Returns<object>(key => names.Contains((string)key) ? Joint((string)key) : throw new ArgumentException("no joint named " + key));
            return joints.Object;
        }
    }
}
