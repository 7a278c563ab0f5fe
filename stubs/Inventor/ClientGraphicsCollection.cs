// Part of the stand-in of the host's API: the client graphics of a document or client feature.
using System.Collections;

namespace Inventor
{
    public interface ClientGraphicsCollection : IEnumerable
    {
        int Count { get; }
        ClientGraphics this[object Index] { get; }
        object Parent { get; }
        ClientGraphics Add(string ClientId);
    }
}
