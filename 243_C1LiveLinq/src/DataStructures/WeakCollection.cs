/*
 * List of weak references to objects, so that holding an object here does not keep it alive.
 * Collect purges entries whose target has been collected or that AlternativeCollectionPredicate
 * selects, and it runs after each Insert and RemoveAt. Remove and enumeration also drop the dead
 * entries they pass. Between purges, Count includes dead entries and the indexer returns null for
 * them.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using C1.LiveLinq;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.DataStructures
{
    [DebuggerTypeProxy(typeof(SequenceDebugView))]
    [DoNotObfuscateType]
    internal sealed class WeakCollection<T> : IList<T>, System.Collections.ICollection
        where T : class
    {
        readonly IList<WeakReference> _items;
        readonly bool _trackRessuraction;
        object _syncRoot;

        /// <summary>
        /// When set, Collect also removes live items for which this predicate returns true.
        /// </summary>
        [DoNotObfuscate]
        [DoNotPrune]
        public Func<T, bool> AlternativeCollectionPredicate { get; set; }


        public WeakCollection()
            : this(false, 4)
        { }

        /// <summary>
        /// trackRessuraction is passed as the resurrection-tracking flag of each WeakReference that
        /// Insert creates.
        /// </summary>
        public WeakCollection(bool trackRessuraction, int capacity)
            : this(trackRessuraction, new List<WeakReference>(capacity))
        { }

        public WeakCollection(bool trackRessuraction, IList<WeakReference> list)
        {
            _trackRessuraction = trackRessuraction;
            _items = list;
        }

        [DoNotObfuscate]
        [DoNotPrune]
        public void Collect()
        {
            var predicate = AlternativeCollectionPredicate;

            // Walks from the end so RemoveAt does not shift entries that are still to be checked.
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var item = _items[i];
                if (item.Target == null ||
                    (predicate != null && predicate((T)item.Target)))
                    _items.RemoveAt(i);
            }
        }

        public int IndexOf(T item)
        {
            Argument.NotNull(item, "item");

            // Matches by reference, since T is a class; dead entries read as null and never match
            // the non-null item.
            for (int i = 0; i < Count; i++)
            {
                var item2 = _items[i].Target as T;
                if (item == item2)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// An index past the end is brought to Count - 1, not Count, or to 0 when the list is
        /// empty. With three entries, an index of 5 inserts at 2, ahead of the last entry; Add
        /// passes exactly Count and so appends.
        /// </summary>
        public void Insert(int index, T item)
        {
            Argument.NotNull(item, "item");

            // WORKAROUND for inserting items from INotifyCollectionChanged notifications
            if (index > _items.Count)
                index = _items.Count == 0 ? 0 : _items.Count - 1;

            _items.Insert(index, new WeakReference(item, _trackRessuraction));
            // Collect can drop dead entries ahead of index, so afterwards the new item may sit at
            // a lower index than requested.
            Collect();
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
            Collect();
        }

        public T this[int index]
        {
            get { return _items[index].Target as T; }
            set
            {
                Argument.NotNull(value, "value");
                // Retargets the existing WeakReference, which keeps its resurrection flag.
                _items[index].Target = value;
            }
        }

        public void Add(T item)
        {
            Insert(_items.Count, item);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Contains(T item)
        {
            foreach (var weakItem in _items)
            {
                if ((weakItem.Target as T) == item)
                {
                    return true;
                }
            }

            return false;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            CollectionExtensions.CheckCopyToArgs(array, arrayIndex, _items.Count);

            if (_items.Count > 0)
            {
                // Dead entries are copied as null, so the array receives exactly Count slots.
                for (int i = 0; i < Count; i++)
                    array[arrayIndex++] = _items[i].Target as T;
            }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return false; }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get
            {
                // CompareExchange stores the new object only if none is set, so concurrent first
                // callers all get the same lock object.
                if (_syncRoot == null)
                    Interlocked.CompareExchange(ref _syncRoot, new object(), null);
                return _syncRoot;
            }
        }

        public void CopyTo(Array array, int arrayIndex)
        {
            // A T[] takes the typed path; any other array is checked here and filled through
            // SetValue, which throws if its element type cannot hold T.
            var typedArray = array as T[];

            if (typedArray != null)
            {
                CopyTo(typedArray, arrayIndex);
            }
            else
            {
                Argument.NotNull(array, "array");
                Argument.NotLess(arrayIndex, 0, "arrayIndex");
                if (array.Length - arrayIndex < _items.Count)
                    throw new OverflowException(EMCommon.Argument_ArrayIsTooSmall); // NotSupportedException in real thing

                if (_items.Count > 0)
                {
                    if (array.Length > 0)
                        Argument.NotGreater(arrayIndex, array.Length - 1, "arrayIndex");

                    for (int i = 0; i < Count; i++)
                        array.SetValue(_items[i].Target as T, arrayIndex++);
                }
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            // Dead entries met before the match are removed along the way, so i advances only past
            // live entries; only the first match is removed.
            for (int i = 0; i < _items.Count; )
            {
                var weakItem = _items[i];

                if (!weakItem.IsAlive)
                {
                    _items.RemoveAt(i);
                    continue;
                }

                if ((weakItem.Target as T) == item)
                {
                    _items.RemoveAt(i);
                    return true;
                }

                i++;
            }

            return false;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Enumeration removes dead entries as it meets them, so the list changes during a
            // foreach and Count can fall.
            for (int i = 0; i < _items.Count; )
            {
                var weakItem = _items[i];

                if (!weakItem.IsAlive)
                {
                    _items.RemoveAt(i);
                    continue;
                }

                yield return weakItem.Target as T;

                i++;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
