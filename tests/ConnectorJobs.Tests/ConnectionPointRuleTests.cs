using System;
using System.Globalization;
using System.Linq;
using Autodesk.ETO.AssemblyConnectors;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Autodesk.ETO.AssemblyConnectors.Geometry;
using Host;
using Inventor;
using Xunit;

namespace ConnectorJobs.Tests
{
    /// <summary>
    /// Where a connector on the example's plate (8 x 6 x 1 cm, a hole of radius 1 through (4, 3)) puts its origin and
    /// axes: the rules the connector jobs rest on.
    /// </summary>
    public class ConnectionPointRuleTests : IDisposable
    {
        private readonly HostApplication application = new HostApplication();
        private readonly HostDocument plate;

        public ConnectionPointRuleTests()
        {
            InventorServerGlobal.InventorServer = application;
            plate = (HostDocument)application.Documents.Open(ConnectorJobTests.Model("Plate.ipt"));
        }

        public void Dispose() => InventorServerGlobal.InventorServer = null;

        private PersistentIdentifier Id(string entity) => entity == null ? null : new PersistentIdentifier(plate.FindEntity(entity), false);

        /// <summary>
        /// A connector on the plate: origin on main (and sub) topology with the snap, aligned with edge t1.
        /// </summary>
        private Connector Connector(string main, string sub, PointIntentEnum snap, bool occurrenceOne = false, bool flipOrigin = false, bool flipAlignment = false)
        {
            return new Connector
            {
                Name = "Rule",
                IsOccurrenceOne = occurrenceOne,
                FlipOriginDirection = flipOrigin,
                FlipAlignmentDirection = flipAlignment,
                HalfJoint = new HalfJoint
                {
                    OriginDefinition = new OriginDefinition { MainTopology = Id(main), SubTopology = Id(sub), PointSnap = new PointSnap(snap) },
                    AlignmentEntity = Id("t1"),
                },
            };
        }

        private static void AssertPoint(string expected, double[] actual) =>
            Assert.Equal(expected.Split(' ').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray(), actual.Select(v => Math.Round(v, 9) + 0.0).ToArray());

        [Theory]
        [InlineData("top", null, PointIntentEnum.kFaceGeometry3d_PlaneInfinite_CenterPointIntent, "4 3 1", "0 0 1")]
        [InlineData("top", "hTop", PointIntentEnum.kCenterPointIntent, "4 3 1", "0 0 1")]
        [InlineData("bottom", null, PointIntentEnum.kFaceGeometry3d_PlaneInfinite_CenterPointIntent, "4 3 0", "0 0 -1")]
        [InlineData("hole", null, PointIntentEnum.kFaceGeometry3d_CylinderAxisIntersect_CenterPointIntent, "4 3 1", "0 0 -1")]
        [InlineData("hole", null, PointIntentEnum.kFaceGeometry3d_CylinderPlaneRollerCenter_CenterPointIntent, "4 3 0.5", "0 0 -1")]
        [InlineData("v1", null, PointIntentEnum.kEndPointIntent, "0 0 1", "0 0 1")]
        [InlineData("t2", null, PointIntentEnum.kMidPointIntent, "8 3 1", "0 1 0")]
        [InlineData("hTop", null, PointIntentEnum.kCenterPointIntent, "4 3 1", "0 0 1")]
        public void TheOriginAndZAxisComeFromThePlaneCylinderOrEdge(string main, string sub, PointIntentEnum snap, string origin, string zAxis)
        {
            ConnectionPoint point = Connector(main, sub, snap).GetConnectionPoint(plate);

            AssertPoint(origin, point.Origin);
            AssertPoint(zAxis, point.ZAxis);
        }

        [Fact]
        public void AnXAxisAlongTheZAxisCannotBeMadeSquare()
        {
            Connector connector = Connector("v1", null, PointIntentEnum.kEndPointIntent);
            connector.HalfJoint.AlignmentEntity = Id("v2");

            Assert.Throws<InvalidOperationException>(() => connector.GetConnectionPoint(plate));
        }

        [Fact]
        public void AnOriginBetweenTwoFacesLiesOnTheirMidplane()
        {
            Connector connector = Connector("hBottom", null, PointIntentEnum.kCenterPointIntent);
            connector.HalfJoint.OriginDefinition.DefinitionType = AssemblyJointOriginDefinitionType.BetweenTwoFacesOriginDefinitionType;
            connector.HalfJoint.OriginDefinition.ReferencedFaces = new[] { Id("top"), Id("bottom") };

            ConnectionPoint point = connector.GetConnectionPoint(plate);

            AssertPoint("4 3 0.5", point.Origin);
            AssertPoint("0 0 -1", point.ZAxis);
            AssertPoint("1 0 0", point.XAxis);
        }

        [Theory]
        [InlineData("10 mm", "-5 mm", false, "5 2.5 1")]
        [InlineData("t2", null, false, "8 3 1")]
        [InlineData(null, "t3", false, "4 6 1")]
        [InlineData("10 mm", null, true, "5 3 1")]
        public void OffsetsMoveTheOriginAlongTheXAndYAxes(string x, string y, bool flipAlignment, string origin)
        {
            Connector connector = Connector("top", "hTop", PointIntentEnum.kCenterPointIntent, occurrenceOne: true, flipAlignment: flipAlignment);
            Func<string, SingleAxisOffsetDefinition> offset = value => value == null ? null : value.EndsWith("mm")
                ? new SingleAxisOffsetDefinition { OffsetParameterData = new ModelNumericParameterData { Expression = value } }
                : new SingleAxisOffsetDefinition { ReferencedGeometry = Id(value) };
            connector.HalfJoint.OriginOffsetDefinition = new OriginOffsetDefinition { Offsets = new[] { offset(x), offset(y) } };

            AssertPoint(origin, connector.GetConnectionPoint(plate).Origin);
        }

        [Theory]
        [InlineData(true, true, false, "0 0 -1", "1 0 0")]
        [InlineData(true, false, true, "0 0 1", "-1 0 0")]
        [InlineData(false, true, true, "0 0 1", "1 0 0")]
        public void FlipsTurnTheAxesOnlyOnTheFirstOccurrence(bool occurrenceOne, bool flipOrigin, bool flipAlignment, string zAxis, string xAxis)
        {
            ConnectionPoint point = Connector("top", "hTop", PointIntentEnum.kCenterPointIntent, occurrenceOne, flipOrigin, flipAlignment).GetConnectionPoint(plate);

            AssertPoint(zAxis, point.ZAxis);
            AssertPoint(xAxis, point.XAxis);
        }
    }
}
