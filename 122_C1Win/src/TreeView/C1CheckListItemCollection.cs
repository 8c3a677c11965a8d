using C1.Win.TreeView.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Represents the collection of <see cref="C1CheckListItem"/> objects in the <see cref="C1CheckList"/>.
    /// </summary>
    public class C1CheckListItemCollection : IEnumerable<C1CheckListItem>, IList, INotifyCollectionChanged
    {
        /// <summary>
        /// _nodes is the tree's node collection and receives every mutation. _innerList mirrors it
        /// with wrappers and changes only through UpdateCollection. The indexer, enumeration and
        /// CopyTo read _innerList, while Count and IndexOf read _nodes, so the two agree only after
        /// each change has been handled there.
        /// </summary>
        private readonly C1TreeNodeCollection _nodes;
        private readonly List<C1CheckListItem> _innerList;
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckListItemCollection"/> class.
        /// </summary>
        /// <param name="owner">Parent C1CheckList.</param>
        internal C1CheckListItemCollection(C1CheckList owner)
        {
            this._nodes = owner.TreeView.Nodes;
            this._innerList = new List<C1CheckListItem>();
        }

        /// <summary>
        /// Gets the number of items contained in the <see cref="C1CheckListItemCollection"/> instance.
        /// </summary>
        [C1Description("C1CheckListItemCollection.Count", "Gets the number of items contained in the C1CheckListItemCollection instance.")]
        public int Count => this._nodes.Count;

        /// <summary>
        /// Gets a value indicating whether the <see cref="C1CheckListItemCollection"/> instance is fixed size.
        /// </summary>
        [C1Description("C1CheckListItemCollection.IsFixedSize", "Gets a value indicating whether the C1CheckListItemCollection instance is fixed size.")]
        public bool IsFixedSize => ((IList)this._nodes).IsFixedSize;

        /// <summary>
        /// Gets a value indicating whether the <see cref="C1CheckListItemCollection"/> instance is read-only.
        /// </summary>
        [C1Description("C1CheckListItemCollection.IsReadOnly", "Gets a value indicating whether the C1CheckListItemCollection instance is read-only.")]
        public bool IsReadOnly => ((IList)this._nodes).IsReadOnly;

        /// <summary>
        /// Gets a value indicating whether the <see cref="C1CheckListItemCollection"/> instance is synchronized.
        /// </summary>
        [C1Description("C1CheckListItemCollection.IsSynchronized", "Gets a value indicating whether the C1CheckListItemCollection instance is synchronized.")]
        public bool IsSynchronized => ((ICollection)this._nodes).IsSynchronized;

        /// <summary>
        /// Gets the <see cref="C1CheckListItemCollection.SyncRoot"/>.
        /// </summary>
        [C1Description("C1CheckListItemCollection.SyncRoot", "Gets the synchronize root.")]
        public object SyncRoot => ((ICollection)this._nodes).SyncRoot;

        /// <summary>
        /// Occurs when the <see cref="C1CheckListItemCollection"/> changes, either by adding or removing an item.
        /// </summary>
        [C1Description("C1CheckListItemCollection.CollectionChanged", "Occurs when the C1CheckListItemCollection changes, either by adding or removing an item.")]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Gets or sets an item at the specified index.
        /// </summary>
        public C1CheckListItem this[int index]
        {
            get => this._innerList[index];
            // Writes the wrapped node into the tree; a null item passes a null node. The wrapper
            // list follows only once the change comes back through UpdateCollection.
            set => ((IList)this._nodes)[index] = value?.Node;
        }

        object IList.this[int index]
        {
            get => this[index];
            // A value that is not a C1CheckListItem is passed on as null.
            set => this[index] = value as C1CheckListItem;
        }

        /// <summary>
        /// Adds an item to the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Add(C1CheckListItem item)
        {
            // Only the node is added here. The wrapper that appears in this collection is created
            // in UpdateCollection, so it may be a different object that compares equal by node.
            this._nodes.Add(item.Node);
        }

        /// <summary>
        /// Adds the item to the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        /// <param name="value">The value to add.</param>
        public int Add(object value)
        {
            C1CheckListItem item = value as C1CheckListItem ?? new C1CheckListItem(value);
            this.Add(item);
            // The index comes from the node collection, located by the item's node.
            return this.IndexOf(item);
        }

        /// <summary>
        /// Adds the collection of specified items to the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        /// <param name="collection">The collection of items to add.</param>
        public void AddRange(IEnumerable<C1CheckListItem> collection)
        {
            // The node projection is materialized before the node collection receives it.
            this._nodes.AddRange(collection.Select(x => x.Node).ToList());
        }

        /// <summary>
        /// Adds the collection of specified items to the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        /// <param name="collection">The collection of items to add.</param>
        public void AddRange(IEnumerable collection)
        {
            var items = new List<C1CheckListItem>();
            foreach (object value in collection)
            {
                if (value is C1CheckListItem item)
                {
                    items.Add(item);
                }
                else
                {
                    // A plain value is wrapped in a new item whose node is built from that value.
                    items.Add(new C1CheckListItem(value));
                }
            }
            // All nodes go to the node collection in one call, in source order.
            this._nodes.AddRange(items.Select(x => x.Node).ToList());
        }

        /// <summary>
        /// Removes all elements from the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        public void Clear()
        {
            this._nodes.Clear();
        }

        /// <summary>
        /// Determines whether an element is in the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        public bool Contains(C1CheckListItem item)
        {
            return this._nodes.Contains(item.Node);
        }

        /// <summary>
        /// Determines whether an element is in the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <returns><see cref="true"/> if the <see cref="C1CheckListItemCollection"/> contains value; otherwise <see cref="false"/>.</returns>
        public bool Contains(object value)
        {
            // Uses IndexOf(object), so a plain value matches by the rules of that method.
            return this.IndexOf(value) != -1;
        }

        /// <summary>
        /// Copies the header items of the <see cref="C1CheckListItemCollection"/> to an array, starting at a particular array index.
        /// </summary>
        public void CopyTo(C1CheckListItem[] array, int arrayIndex)
        {
            foreach (C1CheckListItem item in this._innerList)
            {
                array[arrayIndex++] = item;
            }
        }

        /// <summary>
        /// Copies the header items of the <see cref="C1CheckListItemCollection"/> to an array, starting at a particular array index.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            var target = array as object[];
            foreach (C1CheckListItem item in this._innerList)
            {
                target[index++] = item;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        public IEnumerator<C1CheckListItem> GetEnumerator()
        {
            return this._innerList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        public int IndexOf(C1CheckListItem item)
        {
            return this._nodes.IndexOf(item.Node);
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        public int IndexOf(object value)
        {
            if (value is C1CheckListItem item)
            {
                return this.IndexOf(item);
            }
            // A plain value is compared with object.Equals, so a boxed number or an equal string
            // matches by value. The first match wins.
            for (var i = 0; i < this.Count; i++)
            {
                if (object.Equals(this[i].Value, value))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Inserts an item to the <see cref="C1CheckListItemCollection"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="item">The item to insert into the <see cref="C1CheckListItemCollection"/>.</param>
        public void Insert(int index, C1CheckListItem item)
        {
            this._nodes.Insert(index, item.Node);
        }

        /// <summary>
        /// Inserts an item to the <see cref="C1CheckListItemCollection"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The value to insert into the <see cref="C1CheckListItemCollection"/>.</param>
        public void Insert(int index, object value)
        {
            C1CheckListItem item = value as C1CheckListItem ?? new C1CheckListItem(value);
            this.Insert(index, item);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        public bool Remove(C1CheckListItem item)
        {
            // The index is resolved through the item's node, and the node is removed by position.
            // Returns false when the node is not present.
            int index = this.IndexOf(item);
            if (index > -1)
            {
                this._nodes.RemoveAt(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        /// <param name="value">The value to remove.</param>
        public void Remove(object value)
        {
            if (value is C1CheckListItem item)
            {
                this.Remove(item);
            }
            else
            {
                int index = this.IndexOf(value);
                if (index > -1)
                {
                    // Removes only the first item whose Value matches; later matches stay.
                    this.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Removes the item at the specified index of the <see cref="C1CheckListItemCollection"/>.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            this._nodes.RemoveAt(index);
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Translates a change raised by the node collection into the same change on the wrapper
        /// list, then raises it again with wrapper items. Subscribers to CollectionChanged
        /// therefore receive items, not nodes.
        /// </summary>
        internal void UpdateCollection(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added node gets a new wrapper, inserted at the same starting index the
                    // node collection reported.
                    var newNodes = e.NewItems.Cast<C1TreeNode>().Select(x => new C1CheckListItem(x)).ToList();
                    this._innerList.InsertRange(e.NewStartingIndex, newNodes);
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newNodes, e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    var oldNodes = e.OldItems.Cast<C1TreeNode>().ToList();
                    // Removed wrappers are found by node, not by position. The event reports them
                    // with the node collection's old starting index.
                    var removedNodes = this._innerList.Where(x => oldNodes.Contains(x.Node)).ToList();
                    foreach (C1CheckListItem item in removedNodes)
                    {
                        this._innerList.Remove(item);
                    }
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedNodes, e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    var oldNode = e.OldItems.Cast<C1TreeNode>().FirstOrDefault();
                    // Only the first old and new node are used. The replacement wrapper takes the
                    // old wrapper's position in the list.
                    C1CheckListItem oldItem = this._innerList.FirstOrDefault(x => oldNode == x.Node);
                    var index = this._innerList.IndexOf(oldItem);
                    this._innerList[index] = new C1CheckListItem(e.NewItems.Cast<C1TreeNode>().FirstOrDefault());
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, this._innerList[index], oldItem, index));
                    break;
                case NotifyCollectionChangedAction.Move:
                    // The first moved node's wrapper is taken out and reinserted at the new index.
                    // The event carries both the new and old index from the source.
                    var movedNode = e.NewItems.Cast<C1TreeNode>().FirstOrDefault();
                    C1CheckListItem movedItem = this._innerList.FirstOrDefault(x => movedNode == x.Node);
                    this._innerList.Remove(movedItem);
                    this._innerList.Insert(e.NewStartingIndex, movedItem);
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, movedItem, e.NewStartingIndex, e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // The wrapper list is cleared only when the node collection is empty. A reset
                    // that leaves nodes in place changes nothing and raises nothing here.
                    if (this._nodes.Count == 0)
                    {
                        this._innerList.Clear();
                        this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    }
                    break;
            }
        }
    }
}
