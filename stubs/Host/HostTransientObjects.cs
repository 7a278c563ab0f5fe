// Part of the stand-in of the host program: the maker of transient objects: colours and object collections.
using System.Collections;
using Inventor;

namespace Host
{
    public class HostTransientObjects : TransientObjects
    {
        public Color CreateColor(byte Red, byte Green, byte Blue, double Opacity = 1.0) => new HostColor(Red, Green, Blue, Opacity);

        public FaceCollection CreateFaceCollection() => new HostObjectCollection();

        /// <summary>
        /// The new collection holds the objects of the one given, if any.
        /// </summary>
        public ObjectCollection CreateObjectCollection(object Collection)
        {
            var collection = new HostObjectCollection();
            if (Collection is IEnumerable objects)
            {
                foreach (object entity in objects)
                {
                    collection.Add(entity);
                }
            }
            return collection;
        }
    }
}
