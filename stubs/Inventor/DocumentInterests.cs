// Part of the stand-in of the host's API: the clients that declared an interest in a document.
using System.Collections;

namespace Inventor
{
    public interface DocumentInterests : IEnumerable
    {
        int Count { get; }
        DocumentInterest Add(string ClientId, string Name, DocumentInterestTypeEnum InterestType);
    }
}
