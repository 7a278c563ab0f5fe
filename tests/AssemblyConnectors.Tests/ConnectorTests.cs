using System;
using System.Collections.Generic;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
using Inventor;
using Xunit;
using Attribute = Inventor.Attribute;

namespace AssemblyConnectors.Tests
{
    public class ConnectorTests
    {
        static PersistentIdentifier Id(string id) => new PersistentIdentifier { ElementIdentifier = id };

        static ModelNumericParameterData Gap(string expression) => new ModelNumericParameterData { Name = "d1", Units = "mm", Expression = expression };

        [Fact]
        public void ConnectorRoundTripsThroughItsAttributesWithEnumsAsIntegers()
        {
            var connector = new Connector
            {
                Name = "Shaft",
                JointType = AssemblyJointTypeEnum.kCylindricalJointType,
                IsOccurrenceOne = true,
                ExplicitPolarity = Polarity.DropConnector,
                GapParameter = Gap("2 mm"),
                HalfJoint = new HalfJoint
                {
                    OriginDefinition = new OriginDefinition
                    {
                        DefinitionType = AssemblyJointOriginDefinitionType.kRoundRectEdgeCenterJointOriginDefinitionType,
                        GeometryIntentType = IntentTypeEnum.kPointIntent,
                        MainTopologyType = TopologyType.Edge,
                        PointSnap = new PointSnap(PointIntentEnum.kCenterPointIntent),
                        MainTopology = Id("edge-1"),
                        SubTopology = Id("face-2"),
                        ReferencedFaces = new[] { Id("face-3"), Id("face-4") },
                    },
                    OriginOffsetDefinition = new OriginOffsetDefinition { Offsets = { [1] = new SingleAxisOffsetDefinition { ReferencedGeometry = Id("edge-5") } } },
                    AlignmentEntity = Id("edge-6"),
                },
            };
            var attributes = new Dictionary<string, Attribute>();
            var feature = Fakes.ClientFeature(new Dictionary<string, Dictionary<string, Attribute>> { ["Configurator360Connector_0"] = attributes });

            ConnectorOnEntity.SaveConnector(feature, connector);
            var read = ConnectorOnEntity.ReadConnector(feature);

            var json = (string)attributes["Data"].Value;
            Assert.Contains("\"ExplicitPolarity\":3", json);
            Assert.Contains("\"DefinitionType\":106498", json);
            Assert.Contains("\"JointType\":" + (int)AssemblyJointTypeEnum.kCylindricalJointType + ",", json);
            Assert.DoesNotContain("\"LinearPosition\"", json);
            Assert.Equal("Shaft", read.Name);
            Assert.Equal(AssemblyJointTypeEnum.kCylindricalJointType, read.JointType);
            Assert.Equal(Polarity.Neutral, read.Polarity);
            Assert.Equal("2 mm", read.GapParameter.Expression);
            var origin = read.HalfJoint.OriginDefinition;
            Assert.Equal(AssemblyJointOriginDefinitionType.OffsetOriginDefinitionType, origin.DefinitionType);
            Assert.Equal(IntentTypeEnum.kPointIntent, origin.GeometryIntentType);
            Assert.Equal(TopologyType.Edge, origin.MainTopologyType);
            Assert.True(origin.PointSnap.IsValid);
            Assert.Equal(PointIntentEnum.kCenterPointIntent, origin.PointSnap.PointIntent);
            Assert.Equal("edge-1", origin.MainTopology.ElementIdentifier);
            Assert.Equal("face-2", origin.SubTopology.ElementIdentifier);
            Assert.Equal("face-4", origin.ReferencedFaces[1].ElementIdentifier);
            Assert.Null(read.HalfJoint.OriginOffsetDefinition.Offsets[0]);
            Assert.Equal("edge-5", read.HalfJoint.OriginOffsetDefinition.Offsets[1].ReferencedGeometry.ElementIdentifier);
            Assert.Equal("edge-6", read.HalfJoint.AlignmentEntity.ElementIdentifier);
        }

        [Fact]
        public void ReadingAFeatureWithoutConnectorSetsGivesNull()
        {
            var feature = Fakes.ClientFeature(new Dictionary<string, Dictionary<string, Attribute>> { ["Other"] = new Dictionary<string, Attribute>() });
            Assert.Null(ConnectorOnEntity.ReadConnector(feature));
            Assert.Throws<InvalidOperationException>(() => ConnectorOnEntity.SaveConnector(feature, new Connector()));
        }

        // A captured joint split into its two connectors and joined again, in either order, is the same joint.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SplittingAndRejoiningACapturedJointKeepsIt(bool swapped)
        {
            var captured = new CapturedJoint { Name = "Hinge", JointType = AssemblyJointTypeEnum.kRotationalJointType, FlipAlignmentDirection = true, GapParameter = Gap("3 mm") };
            var one = new Connector(captured, 0);
            var two = new Connector(captured, 1);
            Assert.True(one.IsOccurrenceOne);
            Assert.False(two.IsOccurrenceOne);
            Assert.Same(captured.HalfJoints[1], two.HalfJoint);

            var connectors = swapped ? new[] { two, one } : new[] { one, two };
            var indexOne = CapturedJoint.GetIndexOne(connectors);
            var rejoined = new CapturedJoint(connectors, indexOne);

            Assert.Equal(swapped ? 1 : 0, indexOne);
            Assert.Equal("Hinge", rejoined.Name);
            Assert.Equal(AssemblyJointTypeEnum.kRotationalJointType, rejoined.JointType);
            Assert.True(rejoined.FlipAlignmentDirection);
            Assert.Equal("3 mm", rejoined.GapParameter.Expression);
            Assert.Same(captured.HalfJoints[0], rejoined.HalfJoints[0]);
            Assert.Same(captured.HalfJoints[1], rejoined.HalfJoints[1]);
        }

        // Parameters come from the occurrence-one connector, flips from the other one; a zero gap is dropped.
        [Theory]
        [InlineData("4 mm", "4 mm")]
        [InlineData("0.000 mm", null)]
        public void JoiningTwoConnectorsTakesEachOptionFromItsSide(string gapOne, string expectedGap)
        {
            var one = new Connector { Name = "Plug", IsOccurrenceOne = true, GapParameter = Gap(gapOne), HalfJoint = new HalfJoint() };
            var two = new Connector { Name = "Socket", FlipOriginDirection = true, GapParameter = Gap("9 mm"), HalfJoint = new HalfJoint() };

            var joined = new CapturedJoint(new[] { two, one }, 1);

            Assert.Equal("Plug", joined.Name);
            Assert.True(joined.FlipOriginDirection);
            Assert.Equal(expectedGap, joined.GapParameter?.Expression);
            Assert.Same(one.HalfJoint, joined.HalfJoints[0]);
            Assert.Throws<ArgumentException>(() => new CapturedJoint(new[] { one }, 0));
        }

        [Theory]
        [InlineData(true, false, 0)]
        [InlineData(false, true, 1)]
        [InlineData(false, false, 0)]
        [InlineData(true, true, 0)]
        public void GetIndexOnePicksTheOccurrenceOneConnector(bool firstIsOne, bool secondIsOne, int expected)
        {
            var connectors = new[] { new Connector { IsOccurrenceOne = firstIsOne }, new Connector { IsOccurrenceOne = secondIsOne } };
            Assert.Equal(expected, CapturedJoint.GetIndexOne(connectors));
        }

        [Theory]
        [InlineData(Polarity.NotSet, true, Polarity.NotSet, false, true)]
        [InlineData(Polarity.NotSet, true, Polarity.NotSet, true, false)]
        [InlineData(Polarity.NotSet, false, Polarity.NotSet, false, false)]
        [InlineData(Polarity.Socket, true, Polarity.NotSet, true, true)]
        [InlineData(Polarity.MinusPreferred, false, Polarity.PlusPreferred, false, true)]
        [InlineData(Polarity.Plug, false, Polarity.PlusPreferred, true, false)]
        [InlineData(Polarity.Neutral, true, Polarity.NotSet, true, true)]
        [InlineData(Polarity.Socket, false, Polarity.DropConnector, false, true)]
        public void ConnectorPolaritiesAreCompatible(Polarity explicitA, bool aIsOne, Polarity explicitB, bool bIsOne, bool expected)
        {
            var a = new Connector { ExplicitPolarity = explicitA, IsOccurrenceOne = aIsOne };
            var b = new Connector { ExplicitPolarity = explicitB, IsOccurrenceOne = bIsOne };
            Assert.Equal(expected, Connector.ConnectorPolaritiesAreCompatible(a, b));
            Assert.Equal(expected, Connector.ConnectorPolaritiesAreCompatible(b, a));
        }
    }
}
