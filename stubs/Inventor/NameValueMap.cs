// Part of the stand-in of the host's API: a map of named values passed with commands and events.
using System.Collections;

namespace Inventor
{
    public interface NameValueMap : IEnumerable
    {
        int Count { get; }
        NameValueMapNames Name { get; }
    }
}
