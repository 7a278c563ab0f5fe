using Autodesk.ETO.AssemblyConnectors.Connectors;
using Xunit;

namespace AssemblyConnectors.Tests
{
    public class JointNameTests
    {
        [Theory]
        [InlineData(new string[0], "Hinge")]
        [InlineData(new[] { "Hinge" }, "Hinge_2")]
        [InlineData(new[] { "Hinge", "Hinge_2", "hinge_3" }, "Hinge_3")]
        public void GetUniqueNameNumbersPastTakenNames(string[] existing, string expected)
        {
            Assert.Equal(expected, new AssemblyJointUtilities(Fakes.Joints(existing)).GetUniqueName("Hinge"));
        }

        [Theory]
        [InlineData("Hinge", true, "Hinge_2")]
        [InlineData("Slider", true, "Slider")]
        [InlineData("Rigid:1", false, "Rigid:1")]
        [InlineData(" ", false, "Rigid:1")]
        [InlineData("Rigid:1:2", false, "Rigid:1")]
        public void EnsureJointNameRenamesOnlyToAUsableNewName(string requested, bool renamed, string expected)
        {
            var joints = Fakes.Joints("Hinge");
            var joint = Fakes.Joint("Rigid:1");

            Assert.Equal(renamed, new AssemblyJointUtilities(joints).EnsureJointName(joint, requested));
            Assert.Equal(expected, joint.Name);
        }
    }
}
