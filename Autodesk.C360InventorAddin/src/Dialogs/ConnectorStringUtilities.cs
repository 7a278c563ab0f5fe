/*
 * Turns Inventor joint types and connector polarities into localized display text taken from
 * resources. Both switches fall back to resources.Unknown for any value they do not list. A joint
 * type outside the six handled here, or any other Polarity value, therefore shows as unknown
 * instead of throwing.
 */
using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;

namespace Autodesk.C360InventorAddin.Dialogs
{
    class ConnectorStringUtilities
    {
        internal static string JointTypeName(AssemblyJointTypeEnum jointType)
        {
            switch (jointType)
            {
                case AssemblyJointTypeEnum.kRigidJointType:
                    return resources.Rigid;
                case AssemblyJointTypeEnum.kPlanarJointType:
                    return resources.Planar;
                case AssemblyJointTypeEnum.kBallJointType:
                    return resources.Ball;
                case AssemblyJointTypeEnum.kCylindricalJointType:
                    return resources.Cylindrical;
                case AssemblyJointTypeEnum.kRotationalJointType:
                    return resources.Rotational;
                // The slide joint type is shown with the Slider text.
                case AssemblyJointTypeEnum.kSlideJointType:
                    return resources.Slider;
                default:
                    return resources.Unknown;
            }
        }

        internal static string PolarityString(Polarity polarity)
        {
            switch (polarity)
            {
                case Polarity.Plug:
                    return resources.Plug;
                case Polarity.Socket:
                    return resources.Socket;
                case Polarity.Neutral:
                    return resources.Neutral;
                default:
                    return resources.Unknown;
            }
        }
    }
}
