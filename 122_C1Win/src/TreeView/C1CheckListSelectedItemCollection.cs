using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
    /// <summary>
    /// The collection representing the selected items of <see cref="C1CheckListItem"/> in the <see cref="C1CheckList"/> control
    /// </summary>
    public class C1CheckListSelectedItemCollection : IEnumerable<C1CheckListItem>, IList, INotifyCollectionChanged
    {
        private readonly C1CheckListItemCollection _items;
        private readonly C1CheckList _owner;
        private readonly List<C1CheckListItem> _innerList = new List<C1CheckListItem>();

        internal C1CheckListSelectedItemCollection(C1CheckList checkList)
        {
            _owner = checkList;
            // The Items collection is captured once. Add and the value lookups decide membership
            // against this instance.
            _items = checkList.Items;
        }

        /// <summary>Gets the number of items contained in the <see cref="C1CheckListSelectedItemCollection"/> instance.</summary>
        [C1Description("C1CheckListSelectedItemCollection.Count", "Gets the number of items contained in the C1CheckListSelectedItemCollection instance.")]
        public int Count
        {
            get { return _innerList.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="C1CheckListSelectedItemCollection"/> instance is fixed size
        /// </summary>
        [C1Description("C1CheckListSelectedItemCollection.IsFixedSize", "Gets a value indicating whether the C1CheckListSelectedItemCollection instance is fixed size.")]
        public bool IsFixedSize
        {
            // These properties reflect List<T>: not fixed size, not read-only, not synchronized.
            get { return ((IList)_innerList).IsFixedSize; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="C1CheckListSelectedItemCollection"/> instance is read-only
        /// </summary>
        [C1Description("C1CheckListSelectedItemCollection.IsReadOnly", "Gets a value indicating whether the C1CheckListSelectedItemCollection instance is read-only.")]
        public bool IsReadOnly
        {
            get { return ((IList)_innerList).IsReadOnly; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="C1CheckListSelectedItemCollection"/> instance is synchronized
        /// </summary>
        [C1Description("C1CheckListSelectedItemCollection.IsSynchronized", "Gets a value indicating whether the C1CheckListSelectedItemCollection instance is synchronized.")]
        public bool IsSynchronized
        {
            get { return ((ICollection)_innerList).IsSynchronized; }
        }

        /// <summary>
        /// Gets the synchronize root
        /// </summary>
        [C1Description("C1CheckListSelectedItemCollection.SyncRoot", "Gets the synchronize root.")]
        public object SyncRoot
        {
            get { return ((ICollection)_innerList).SyncRoot; }
        }

        /// <summary>
        /// Occurs when the <see cref="C1CheckListSelectedItemCollection"/> changes, either by adding or removing an item
        /// </summary>
        [C1Description("C1CheckListItemCollection.CollectionChanged", "Occurs when the C1CheckListSelectedItemCollection changes, either by adding or removing an item.")]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Gets or sets the element at the specified index
        /// </summary>
        public C1CheckListItem this[int index]
        {
            get { return _innerList[index]; }
            set
            {
                // NOTE: It is prohibited to change the element of the collection via direct access by index 
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets or sets the element at the specified index
        /// </summary>
        object IList.this[int index]
        {
            get { return this[index]; }
            // Writes through IList are forwarded to the typed indexer, so they also throw
            // NotSupportedException.
            set { this[index] = value as C1CheckListItem; }
        }

        /// <summary>
        /// Adds the specified <see cref="C1CheckListItem"/> instance to the collection
        /// </summary>
        public void Add(C1CheckListItem item)
        {
            if (_items.Contains(item) && !_innerList.Contains(item))
            {
                // Only items that belong to the owner's Items collection and are not yet selected
                // are added. Anything else is ignored without an event, so selecting an item twice
                // raises CollectionChanged once.
                _innerList.Add(item);
                // The item is in the list before Selected is set. If setting Selected leads back
                // into Add for the same item, the Contains check stops a second entry.
                item.Selected = true;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, IndexOf(item)));
            }
        }

        /// <summary>
        /// Adds the specified <see cref="C1CheckListItem"/> instance or the item with the specified value to the collection
        /// </summary>
        /// <returns>The index of the item in the collection</returns>
        public int Add(object value)
        {
            // A value that is not an item is resolved through the owner's Items. The result is the
            // item's position when it is already selected, or -1 when it is not part of the
            // owner's Items.
            C1CheckListItem listItem = value as C1CheckListItem ?? _items[_items.IndexOf(value)];
            Add(listItem);
            return IndexOf(listItem);
        }

        /// <summary>
        /// Adds a range of items to the collection
        /// </summary>
        /// <param name="collection">The object to copy into this collection</param>
        public void AddRange(IEnumerable<C1CheckListItem> collection)
        {
            var oldCount = _innerList.Count;
            var oldItems = new List<C1CheckListItem>();
            // Multi-selection on the tree view is suspended for the whole loop and resumed before
            // the event is raised.
            _owner.TreeView.SuspendMultiSelection();
            foreach (C1CheckListItem item in collection)
            {
                // This path does not check membership in the owner's Items, unlike Add. Selected
                // is set on every passed item, including those already in the list.
                if (!_innerList.Contains(item))
                {
                    oldItems.Add(item);
                    _innerList.Add(item);
                }
                item.Selected = true;
            }
            _owner.TreeView.ResumeMultiSelection();
            if (oldItems.Count > 0)
            {
                // The event lists only the newly added items, starting at the old count. Example:
                // with 3 items selected, adding [A, B, C] where A is already selected reports [B,
                // C] at index 3.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, oldItems, oldCount));
            }
        }

        /// <summary>
        /// Adds a range of items to the collection
        /// </summary>
        /// <param name="collection">The object to copy into this collection</param>
        public void AddRange(IEnumerable collection)
        {
            var range = new List<C1CheckListItem>();
            foreach (var item in collection)
            {
                C1CheckListItem treeItem = item as C1CheckListItem ?? _items[_items.IndexOf(item)];
                range.Add(treeItem);
            }
            AddRange(range);
        }

        /// <summary>
        /// Removes all items form the collection
        /// </summary>
        public void Clear()
        {
            {
                _owner.TreeView.SuspendMultiSelection();
                // The snapshot is taken and the list emptied before any Selected flag changes, so
                // anything reacting to those changes and reading this collection finds it empty.
                var innerItems = _innerList.ToArray();
                _innerList.Clear();
                foreach (var item in innerItems)
                {
                    item.Selected = false;
                }
                _owner.TreeView.ResumeMultiSelection();
            }
            // Reset is raised even when the collection was already empty.
            OnCollectionReset();
        }

        /// <summary>
        /// Determines whether the <see cref="C1CheckListSelectedItemCollection"/> instance contains an element with the specified item
        /// </summary>
        /// <param name="item">The item to locate the <see cref="C1CheckListSelectedItemCollection"/> instance</param>
        /// <returns>true if the <see cref="C1CheckListSelectedItemCollection"/> instance contains an element with the specified item; otherwise, false</returns>
        public bool Contains(C1CheckListItem item)
        {
            return _innerList.Contains(item);
        }

        /// <summary>
        /// Determines whether the <see cref="C1CheckListSelectedItemCollection"/> instance contains an element with the specified value.
        /// </summary>
        /// <param name="value">The value to locate the <see cref="C1CheckListSelectedItemCollection"/> instance</param>
        public bool Contains(object value)
        {
            return IndexOf(value) != -1;
        }

        /// <summary>
        /// Copies the entire <see cref="C1CheckListSelectedItemCollection"/> instance to a compatible one-dimensional Array, starting at the specified index of the target array
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from <see cref="C1CheckListSelectedItemCollection"/> instance</param>
        /// <param name="arrayIndex">The zero-based index in <see cref="C1CheckListSelectedItemCollection"/> instance at which copying begins</param>
        public void CopyTo(C1CheckListItem[] array, int arrayIndex)
        {
            foreach (var node in _innerList)
            {
                array[arrayIndex++] = node;
            }
        }

        /// <summary>
        /// Copies the entire <see cref="C1CheckListSelectedItemCollection"/> instance to a compatible one-dimensional Array, starting at the specified index of the target array
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from <see cref="C1CheckListSelectedItemCollection"/> instance</param>
        /// <param name="index">The zero-based index in <see cref="C1CheckListSelectedItemCollection"/> instance at which copying begins</param>
        public void CopyTo(Array array, int index)
        {
            // Through array covariance a C1CheckListItem[] also passes this cast. Count slots are
            // written starting at index.
            var items = array as object[];
            foreach (var node in _innerList)
            {
                items[index++] = node;
            }
        }

        /// <summary>
        /// Provides the ability to iterate through the items
        /// </summary>
        public IEnumerator<C1CheckListItem> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns the index of the specified <see cref="C1CheckListItem"/> instance
        /// </summary>
        public int IndexOf(C1CheckListItem item)
        {
            return _innerList.IndexOf(item);
        }

        /// <summary>
        /// Returns the index of the specified value
        /// </summary>
        public int IndexOf(object value)
        {
            var item = value as C1CheckListItem;
            if (item != null)
            {
                return IndexOf(item);
            }

            for (var i = 0; i < Count; i++)
            {
                if (Equals(this[i].Value, value))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Inserts the specified <see cref="C1CheckListItem"/> instance into the collection at the specified index
        /// </summary>
        public void Insert(int index, C1CheckListItem item)
        {
            // NOTE: It is prohibited to insert elements in the collection by index 
            throw new NotSupportedException();
        }

        /// <summary>
        /// Inserts the specified value into the collection at the specified index
        /// </summary>
        public void Insert(int index, object value)
        {
            // Forwards to the typed Insert, so inserting through IList always throws
            // NotSupportedException.
            Insert(index, value as C1CheckListItem);
        }

        /// <summary>
        /// Removes the first occurrence of the specified <see cref="C1CheckListItem"/> instance from the collection
        /// </summary>
        public bool Remove(C1CheckListItem item)
        {
            if (_innerList.Contains(item))
            {
                // The index is read before removal so the Remove event reports the item's former
                // position.
                var index = _innerList.IndexOf(item);
                _innerList.Remove(item);
                item.Selected = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
                return true;
            }
            return false;
        }

        internal void RemoveAll(IEnumerable<C1CheckListItem> items)
        {
            var countRemovedItems = false;
            foreach (var item in items)
            {
                if (_innerList.Contains(item))
                {
                    _innerList.Remove(item);
                    item.Selected = false;
                    countRemovedItems = true;
                }
            }
            if (countRemovedItems)
            {
                // One Remove event covers the whole call and has no index. It carries every passed
                // item, not only those that were selected, and items is enumerated a second time
                // by ToList.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items.ToList()));
            }
        }

        public void Remove(object value)
        {
            var item = value as C1CheckListItem;
            if (item != null)
            {
                Remove(item);
            }
            else
            {
                // A value that matches no selected item gives -1 here, and nothing is removed.
                var index = IndexOf(value);
                if (index != -1)
                {
                    RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Removes the specified <see cref="C1CheckListItem"/> instance at the specified index from the collection
        /// </summary>
        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }

        /// <summary>
        /// Raises the <see cref="CollectionChanged"/> event
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        private void OnCollectionReset()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
