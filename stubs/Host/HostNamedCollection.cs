// Part of the stand-in of the host program: the base of the host's collections whose items are found by internal
// name or by 1-based position; a missing item throws ArgumentException, as the host does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Host
{
    public abstract class HostNamedCollection<T> : IEnumerable<T> where T : class
    {
        private readonly List<T> items = new List<T>();

        protected abstract string NameOf(T item);

        public int Count => items.Count;

        /// <summary>
        /// The item by internal name (a string) or by position (1-based).
        /// </summary>
        public T Find(object index)
        {
            if (index is string name)
            {
                T item = items.Find(i => NameOf(i) == name);
                if (item != null)
                {
                    return item;
                }
            }
            else if (index is int position && position >= 1 && position <= items.Count)
            {
                return items[position - 1];
            }
            throw new ArgumentException(string.Format("No item '{0}' in {1}.", index, GetType().Name));
        }

        public bool Contains(string internalName) => items.Exists(i => NameOf(i) == internalName);

        /// <summary>
        /// Appends the item, or puts it before or after the item named by target when target is not empty.
        /// </summary>
        protected void Insert(T item, string target, bool before)
        {
            if (string.IsNullOrEmpty(target))
            {
                items.Add(item);
                return;
            }
            int at = items.IndexOf(Find(target));
            items.Insert(before ? at : at + 1, item);
        }

        protected void Remove(T item) => items.Remove(item);

        protected void RemoveAll(Predicate<T> match) => items.RemoveAll(match);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
