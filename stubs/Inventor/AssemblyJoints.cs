// Part of the stand-in of the host's API: the joints of an assembly.
using System.Collections;

namespace Inventor
{
    public interface AssemblyJoints : IEnumerable
    {
        int Count { get; }
        AssemblyJoint this[object Index] { get; }
        AssemblyJointDefinition CreateAssemblyJointDefinition(AssemblyJointTypeEnum JointType, object OriginOne, object OriginTwo);
        AssemblyJoint Add(AssemblyJointDefinition JointDefinition);
    }
}
