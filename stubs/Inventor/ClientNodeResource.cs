// Part of the stand-in of the host's API: an icon an add-in registered for browser nodes.
namespace Inventor
{
    public interface ClientNodeResource
    {
        string ClientId { get; }
    }
}
