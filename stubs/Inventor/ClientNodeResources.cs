// Part of the stand-in of the host's API: the icons add-ins registered for browser nodes.
using System.Collections;
using stdole;

namespace Inventor
{
    public interface ClientNodeResources : IEnumerable
    {
        int Count { get; }
        ClientNodeResource Add(string ClientId, int ResourceId, IPictureDisp Icon);
    }
}
