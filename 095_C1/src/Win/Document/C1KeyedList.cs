using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.Document
{
    /// <summary>
    /// Represents an ordered collection of items keyed by a property.
    /// </summary>
    /// <typeparam name="TKey">Item key property type.</typeparam>
    /// <typeparam name="TItem">Item type, must implement <see cref="IC1KeyedItem{TKey}"/>.</typeparam>
    public class C1KeyedList<TKey, TItem>
        : IList<TItem>
        where TKey : IComparable<TKey>
        where TItem : IC1KeyedItem<TKey>
    {
        /// <summary>
        /// Kept sorted ascending by each item's key with no duplicate keys; every lookup depends on
        /// this order. An item whose key changes after it was added can no longer be found
        /// reliably.
        /// </summary>
        List<TItem> _items = new List<TItem>();

        /// <summary>
        /// Binary search by key. Returns true with the item's position when found, otherwise false
        /// with the position where the key would be inserted.
        /// </summary>
        bool FindIndex(TKey key, out int index)
        {
            // An empty list reports position 0 so Add can insert the first item there.
            if (_items.Count <= 0)
            {
                index = 0;
                return false;
            }
            else
            {
                int lo = 0;
                int hi = _items.Count - 1;
                do
                {
                    // Midpoint is written as an offset from lo so that lo + hi cannot overflow int
                    // on very large lists.
                    index = ((hi - lo) / 2) + lo;
                    int res = _items[index].GetKey().CompareTo(key);
                    if (res == 0)
                    {
                        return true;
                    }
                    else if (res < 0)
                    {
                        lo = index + 1;
                    }
                    else
                    {
                        hi = index - 1;
                    }
                } while (lo <= hi);

                // On a miss lo is the insertion point that keeps keys ascending; for keys 10, 20,
                // 30 and key 25 the loop ends with lo = 2.
                index = lo;

                return false;
            }
        }

        /// <summary>
        /// Gets the item at the zero-based location within the ordered collection.
        /// </summary>
        /// <param name="index">Zero-based index of item.</param>
        /// <returns>The item at the specified location.</returns>
        public TItem GetByIndex(int index)
        {
            return _items[index];
        }

        #region IList<TItem> Members

        /// <summary>
        /// Retrieves the zero-based location of the specified item from the ordered collection.
        /// </summary>
        /// <param name="item">Item to look for.</param>
        /// <returns>The zero-based location of the item, or -1 if it was not found</returns>
        public int IndexOf(TItem item)
        {
            int index;
            if (FindIndex(item.GetKey(), out index))
            {
                return index;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Inserts a new item in the ordered collection at the location given by its key.
        /// </summary>
        /// <param name="item">Item to insert.</param>
        /// <returns>The zero-based location of the inserted item.</returns>
        public int Add(TItem item)
        {
            int index;
            if (FindIndex(item.GetKey(), out index))
            {
                // Thrown before inserting, so the list is unchanged when the key is already
                // present.
                throw new Exception($"Value with key [{item.GetKey()}] already exists.");
            }
            _items.Insert(index, item);
            return index;
        }

        /// <summary>
        /// Removes all items from the ordered collection.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// Tries to retrieve the specified item from the ordered collection.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="item">Retrieved item.</param>
        /// <returns>True when item was successfully retrieved.</returns>
        public bool TryGetValue(TKey key, out TItem item)
        {
            int index;
            if (FindIndex(key, out index))
            {
                item = _items[index];
                return true;
            }
            else
            {
                item = default(TItem);
                return false;
            }
        }

        /// <summary>
        /// Removes the item at the zero-based location within the ordered collection.
        /// </summary>
        /// <param name="index">Zero-based index of item.</param>
        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        /// <summary>
        /// Gets the number of elements present in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        int IList<TItem>.IndexOf(TItem item)
        {
            return this.IndexOf(item);
        }

        void IList<TItem>.Insert(int index, TItem item)
        {
            // Placing an item at a caller-chosen position could break the key order, so only Add
            // may insert.
            throw new NotSupportedException();
        }

        void IList<TItem>.RemoveAt(int index)
        {
            this.RemoveAt(index);
        }

        TItem IList<TItem>.this[int index]
        {
            get
            {
                return _items[index];
            }
            set
            {
                // Replacing an item could place a key out of order or duplicate one.
                throw new NotSupportedException();
            }
        }

        void ICollection<TItem>.Add(TItem item)
        {
            this.Add(item);
        }

        void ICollection<TItem>.Clear()
        {
            this.Clear();
        }

        /// <summary>
        /// Matches by key only, so a different item with an equal key also counts as contained.
        /// </summary>
        bool ICollection<TItem>.Contains(TItem item)
        {
            int index;
            return FindIndex(item.GetKey(), out index);
        }

        void ICollection<TItem>.CopyTo(TItem[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        int ICollection<TItem>.Count
        {
            get
            {
                return this.Count;
            }
        }

        bool ICollection<TItem>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes whichever stored item has the same key, which need not be the instance passed
        /// in.
        /// </summary>
        bool ICollection<TItem>.Remove(TItem item)
        {
            int index;
            if (FindIndex(item.GetKey(), out index))
            {
                this.RemoveAt(index);
                return true;
            }
            return false;
        }

        IEnumerator<TItem> IEnumerable<TItem>.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion


        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
