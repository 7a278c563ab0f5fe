// Part of the stand-in of the host's API: the events of the host's user interface (a reset of the ribbons).
namespace Inventor
{
    public interface UserInterfaceEvents
    {
        event UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler OnResetRibbonInterface;
    }
}
