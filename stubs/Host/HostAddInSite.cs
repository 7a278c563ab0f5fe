// Part of the stand-in of the host program: what the host hands an add-in on Activate.
using Inventor;

namespace Host
{
    public class HostAddInSite : ApplicationAddInSite
    {
        public HostAddInSite(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
    }
}
