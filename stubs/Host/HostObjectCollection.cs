// Part of the stand-in of the host program: a transient list of objects (object collection, face collection,
// objects enumerator), 1-based as the host's are.
using System.Collections;
using System.Collections.Generic;
using Inventor;

namespace Host
{
    public class HostObjectCollection : ObjectCollection, FaceCollection, ObjectsEnumerator
    {
        private readonly List<object> objects = new List<object>();

        public HostObjectCollection(params object[] objects)
        {
            this.objects.AddRange(objects);
        }

        public int Count => objects.Count;

        public object this[int Index] => objects[Index - 1];

        public void Add(object Entity) => objects.Add(Entity);

        public IEnumerator GetEnumerator() => objects.GetEnumerator();
    }
}
