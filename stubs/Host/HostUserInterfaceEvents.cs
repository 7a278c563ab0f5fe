// Part of the stand-in of the host program: the user-interface events (the ribbon reset); the host raises them
// through the Raise method.
using Inventor;

namespace Host
{
    public class HostUserInterfaceEvents : UserInterfaceEvents
    {
        public event UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler OnResetRibbonInterface;

        public int HandlerCount => HostEvents.Count(OnResetRibbonInterface);

        public void RaiseOnResetRibbonInterface(NameValueMap context) => OnResetRibbonInterface?.Invoke(context);
    }
}
