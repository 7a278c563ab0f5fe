// Part of the stand-in of the host's API: what the host hands an add-in on Activate: the way to the application.
namespace Inventor
{
    public interface ApplicationAddInSite
    {
        Application Application { get; }
    }
}
