/*
 * Enumerates application types; Unknown is 0, so an unset value reads as Unknown.
 */
namespace Autodesk.Intent.Apps
{
    public enum ApplicationType
    {
        Unknown,
        IPT,
        IAM_iLogic,
        IAM_skeleton,
        ZIP
    }
}
