// Part of the stand-in of the host's API: whether an event fires before or after the action, or when it is aborted.
namespace Inventor
{
    public enum EventTimingEnum
    {
        kBefore,
        kAfter,
        kAbort,
    }
}
