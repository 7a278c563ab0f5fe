// Part of the stand-in of the host's API: the definition a joint is created from or reports.
namespace Inventor
{
    public interface AssemblyJointDefinition
    {
        AssemblyJointTypeEnum JointType { get; }
        GeometryIntent OriginOne { get; set; }
        GeometryIntent OriginTwo { get; set; }
        bool FlipAlignmentDirection { get; set; }
        bool FlipOriginDirection { get; set; }
        object Gap { get; set; }
        object AngularPosition { get; }
        object LinearPosition { get; }
        object LinearPositionStartLimit { get; }
        object LinearPositionEndLimit { get; }
        bool HasLinearPositionStartLimit { get; }
        bool HasLinearPositionEndLimit { get; }
        bool HasAngularPositionLimits { get; }
    }
}
