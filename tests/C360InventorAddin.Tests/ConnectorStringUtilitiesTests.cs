using Autodesk.C360InventorAddin.Dialogs;
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;
using Xunit;

namespace C360InventorAddin.Tests
{
    public class ConnectorStringUtilitiesTests
    {
        [Theory]
        [InlineData(AssemblyJointTypeEnum.kRigidJointType, "Rigid")]
        [InlineData(AssemblyJointTypeEnum.kRotationalJointType, "Rotational")]
        [InlineData(AssemblyJointTypeEnum.kSlideJointType, "Slider")]
        [InlineData(AssemblyJointTypeEnum.kCylindricalJointType, "Cylindrical")]
        [InlineData(AssemblyJointTypeEnum.kPlanarJointType, "Planar")]
        [InlineData(AssemblyJointTypeEnum.kBallJointType, "Ball")]
        [InlineData((AssemblyJointTypeEnum)(-1), "Unknown")]
        public void JointTypeName_ReadsTheResourceText(AssemblyJointTypeEnum jointType, string expected)
        {
            Assert.Equal(expected, ConnectorStringUtilities.JointTypeName(jointType));
        }

        [Theory]
        [InlineData(Polarity.PlusPreferred, "Plug")]
        [InlineData(Polarity.MinusPreferred, "Socket")]
        [InlineData(Polarity.DropConnector, "Neutral")]
        [InlineData(Polarity.Undefined, "Unknown")]
        public void PolarityString_ReadsTheResourceText(Polarity polarity, string expected)
        {
            Assert.Equal(expected, ConnectorStringUtilities.PolarityString(polarity));
        }
    }
}
