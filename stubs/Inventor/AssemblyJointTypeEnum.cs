// Part of the stand-in of the host's API: the kind of an assembly joint.
namespace Inventor
{
    public enum AssemblyJointTypeEnum
    {
        kRigidJointType,
        kRotationalJointType,
        kSlideJointType,
        kCylindricalJointType,
        kPlanarJointType,
        kBallJointType,
    }
}
