// Part of the stand-in of the host's API: what an add-in implements; the host calls Activate when it loads the add-in and Deactivate when it unloads it.
namespace Inventor
{
    public interface ApplicationAddInServer
    {
        void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime);
        void Deactivate();
        void ExecuteCommand(int CommandID);
        object Automation { get; }
    }
}
