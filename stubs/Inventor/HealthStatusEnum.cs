// Part of the stand-in of the host's API: the health of a joint or feature after the last update.
namespace Inventor
{
    public enum HealthStatusEnum
    {
        kUpToDateHealth,
        kInErrorHealth,
        kDriverLostHealth,
        kCannotComputeHealth,
    }
}
