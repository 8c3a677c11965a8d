using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    /// <summary>
    /// Represents a collection of items contained in a radial menu.
    /// </summary>
    public class RadialMenuItemCollection : IList<RadialMenuItemBase>, IList
    {
        /// <summary>
        /// Backing list that every member delegates to. Insert, RemoveAt, Add, Clear and Remove
        /// raise CollectionChanged only after the list has been updated.
        /// </summary>
        private List<RadialMenuItemBase> _items = new List<RadialMenuItemBase>();

        #region IList<RadialMenuItemBase> Members

        /// <summary>
        /// Returns the index of a specified <see cref="RadialMenuItemBase"/> in the collection.
        /// </summary>
        /// <param name="item">A <see cref="RadialMenuItemBase"/> that represents an item in the collection.</param>
        /// <returns>A <see cref="Integer"/> that represents the index value of the <see cref="RadialMenuItemBase"/>.</returns>
        public int IndexOf(RadialMenuItemBase item)
        {
            // RadialMenuItemBase does not override Equals, so this matches by reference; -1 when
            // absent.
            return _items.IndexOf(item);
        }

        /// <summary>
        /// Inserts a specified <see cref="RadialMenuItemBase"/> into the collection at the 
        /// specified index and fires the <see cref="OnCollectionChanged"/> event.
        /// </summary>
        /// <param name="index">A <see cref="Integer"/> that represents the index of the collection.</param>
        /// <param name="item">A <see cref="RadialMenuItemBase"/> to be inserted into the collection.</param>
        public void Insert(int index, RadialMenuItemBase item)
        {
            // Index may equal Count to append. An out-of-range index throws here, before any
            // notification is raised.
            _items.Insert(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        /// <summary>
        /// Removes the item at the specified index and fires the <see cref="OnCollectionChanged"/> event.
        /// </summary>
        /// <param name="index">A <see cref="Integer"/> that represents the index of the collection to remove.</param>
        public void RemoveAt(int index)
        {
            // The item is captured before removal so the Remove notification can carry it along
            // with its old index.
            var i = _items[index];
            _items.RemoveAt(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, i, index));
        }

        /// <summary>
        /// Returns the <see cref="RadialMenuItemBase"/> item in the collection.
        /// </summary>
        /// <param name="index">A <see cref="RadialMenuItemBase"/> that represents an item in the collection.</param>
        /// <returns>
        /// A <see cref="RadialMenuItemBase"/> that represents the <see cref="RadialMenuItemBase"/> at 
        /// the given index in the collection.
        /// <note type="note">
        /// If you try to access an invalid item, an exception will be thrown.
        /// </note>
        /// </returns>
        public RadialMenuItemBase this[int index]
        {
            get
            {
                // Negative indexes pass this check and are rejected by the list's own indexer
                // instead.
                if (index < _items.Count)
                    return _items[index];
                throw new ArgumentOutOfRangeException("C1RadialMenu: item index out of range.");
            }
            set
            {
                // Replaces in place; no CollectionChanged is raised for this.
                _items[index] = value;
            }
        }

        /// <summary>
        /// Adds a <see cref="RadialMenuItemBase"/> to the collection.
        /// </summary>
        /// <param name="item">A <see cref="RadialMenuItemBase"/> to be added to the collection.</param>
        public void Add(RadialMenuItemBase item)
        {
            _items.Add(item);
            // No index is given; the new item sits at Count - 1.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
            // Reset carries no items, so listeners have to re-read the whole collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Indicates whether a <see cref="RadialMenuItemBase"/> item exists in the <see cref="RadialMenuItemBase"/> collection.
        /// </summary>
        /// <param name="item"> A <see cref="RadialMenuItemBase"/> that represents an item in the collection.</param> 
        /// <returns>A <see cref="bool"/> that represents whether an item exists in the collection. 
        /// Returns true if the specified <see cref="RadialMenuItemBase"/> exists in the collection. 
        /// Otherwise, returns false.</returns>
        public bool Contains(RadialMenuItemBase item)
        {
            return _items.Contains(item);
        }

        /// <summary>
        /// Copies the specified <see cref="RadialMenuItemBase"/> item in the collection.
        /// </summary>
        /// <param name="array">An <see cref="Array"/> of the <see cref="RadialMenuItemBase"/> items.</param>
        /// <param name="arrayIndex">An <see cref="Integer"/> that represents the index in the destination array when copying begins.</param>
        public void CopyTo(RadialMenuItemBase[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets an <see cref="Integer"/> that represents the number of <see cref="RadialMenuItemBase"/> in the collection.
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="RadialMenuItemBase"/> collection is read-only.
        /// </summary>
        /// <value><c>True</c> if the collection is read-only; <c>false</c> otherwise</value>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the specified <see cref="RadialMenuItemBase"/> from the collection and fires the <see cref="OnCollectionChanged"/> event.
        /// </summary>
        /// <param name="item">A <see cref="RadialMenuItemBase"/> to be inserted into the collection.</param>
        /// <returns>A <see cref="bool"/> that represents whether the <see cref="RadialMenuItemBase"/> is removed. Returns true if the specified <see cref="RadialMenuItemBase"/> is successfully removed. Otherwise, returns false.</returns>
        public bool Remove(RadialMenuItemBase item)
        {
            // The notification is raised whether or not the item was present, and without an
            // index; the return value tells which.
            var removed = _items.Remove(item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            return removed;
        }

        /// <summary>
        /// Returns an enumerator for the <see cref="RadialMenuItemBase"/> collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> object.</returns>
        public IEnumerator<RadialMenuItemBase> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary> 
        /// Occurs when collection of the C1RadialMenuItems changes.
        /// </summary> 
        internal event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raises the <see cref="CollectionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // No-op when no listener is attached.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        private void OnCollectionChanged(NotifyCollectionChangedAction action, object item)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, item));
        }

        private void OnCollectionChanged(NotifyCollectionChangedAction action, object item, int index)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, item, index));
        }

        private void OnCollectionChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        #region IList Members

        /// <summary>
        /// Adds a <see cref="RadialMenuItemBase"/> to the collection.
        /// </summary>
        /// <param name="value">A <see cref="RadialMenuItemBase"/> to be added to the collection.</param>
        /// <returns>A <see cref="Integer"/> that represents the index of newly added item.</returns>
        public int Add(object value)
        {
            // A value of another type returns -1 instead of throwing, and nothing is added or
            // announced.
            RadialMenuItemBase item = value as RadialMenuItemBase;
            if (item != null)
            {
                Add(item);
                // Add appends, so adding to a list of 2 items returns index 2.
                return Count - 1;
            }
            return -1;
        }

        /// <summary>
        /// Indicates whether the <see cref="RadialMenuItemBase"/> collection contains the value entered as parameter.
        /// </summary>
        /// <param name="value">A <see cref="RadialMenuItemBase"/> that represents the entry to be searched in collection.</param> 
        /// <returns>A <see cref="bool"/> that represents whether an item exists in the collection. 
        /// Returns true if the specified <see cref="RadialMenuItemBase"/> exists in the collection. 
        /// Otherwise, returns false.</returns>
        public bool Contains(object value)
        {
            // A value of another type is looked up as null.
            return Contains(value as RadialMenuItemBase);
        }

        /// <summary>
        /// Returns the index of a specified <see cref="RadialMenuItemBase"/> in the collection. -1 if not found.
        /// </summary>
        /// <param name="value">A <see cref="RadialMenuItemBase"/> that represents an item in the collection.</param>
        /// <returns>A <see cref="Integer"/> that represents the index value of the <see cref="RadialMenuItemBase"/>.</returns>
        public int IndexOf(object value)
        {
            return IndexOf(value as RadialMenuItemBase);
        }

        /// <summary>
        /// Inserts a specified <see cref="RadialMenuItemBase"/> into the collection at the 
        /// specified index and fires the <see cref="OnCollectionChanged"/> event.
        /// </summary>
        /// <param name="index">A <see cref="Integer"/> that represents the index of the collection.</param>
        /// <param name="value">A <see cref="RadialMenuItemBase"/> to be inserted into the collection.</param>
        public void Insert(int index, object value)
        {
            // A value of another type reaches the typed Insert as null.
            Insert(index, value as RadialMenuItemBase);
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="RadialMenuItemBase"/> collection has a fixed size.
        /// </summary>
        /// <value><c>True</c> if collection has a fixed size; <c>false</c> otherwise</value>
        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the specified <see cref="RadialMenuItemBase"/> from the collection and fires the <see cref="OnCollectionChanged"/> event.
        /// </summary>
        /// <param name="value">A <see cref="RadialMenuItemBase"/> to be inserted into the collection.</param>
        public void Remove(object value)
        {
            Remove(value as RadialMenuItemBase);
        }

        object IList.this[int index]
        {
            get
            {
                // Unlike the typed indexer, this getter relies on the list's own range check, so
                // the exception message differs.
                return _items[index];
            }
            set
            {
                RadialMenuItemBase item = value as RadialMenuItemBase;
                // Values of another type are rejected here with ArgumentException. The replacement
                // raises no notification.
                if (item == null)
                {
                    throw new ArgumentException(Strings.Errors.NotRadialMenuItemBase);
                }
                _items[index] = item;
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Copies the <see cref="RadialMenuItemBase"/> item in the collection in an Array type.
        /// </summary>
        /// <param name="array">An <see cref="Object"/> that represents destination to copy the items.</param>
        /// <param name="index">An <see cref="Integer"/> that represents the index in the destination where start copying items.</param>
        public void CopyTo(Array array, int index)
        {
            // Fills consecutive slots starting at index: 3 items at index 2 fill slots 2, 3 and 4.
            // SetValue throws if the array is too short or cannot hold RadialMenuItemBase.
            foreach (RadialMenuItemBase item in _items)
            {
                array.SetValue(item, index++);
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized (thread safe).
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the Collection.
        /// </summary>
        public object SyncRoot
        {
            // The inner list serves as the lock object; the collection itself takes no locks.
            get { return this._items; }
        }

        #endregion
    }
}
