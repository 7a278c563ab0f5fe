// Part of the stand-in of the host program: a map of named values passed with commands and events, in the order
// added; Name[i] is 1-based.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace Host
{
    public class HostNameValueMap : NameValueMap, NameValueMapNames
    {
        private readonly List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();

        public int Count => values.Count;

        public NameValueMapNames Name => this;

        string NameValueMapNames.this[int Index] => values[Index - 1].Key;

        public void Add(string name, object value) => values.Add(new KeyValuePair<string, object>(name, value));

        public IEnumerator GetEnumerator() => values.Select(v => v.Value).GetEnumerator();
    }
}
