using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
    /// <summary>
    ///     Defines a collection for C1TreeNode objects.
    /// </summary>
    public class C1TreeNodeCollection : IEnumerable<C1TreeNode>, IList, INotifyCollectionChanged
    {
        #region members

        /// <summary>
        /// Backing list. Its order is the display order of the sibling nodes, and every index
        /// reported in a change notification refers to it.
        /// </summary>
        private readonly List<C1TreeNode> _items;

        #endregion members

        #region ctor

        /// <summary>
        /// The model may be null. Until one is set, changes raise only CollectionChanged and never
        /// reach a tree model.
        /// </summary>
        internal C1TreeNodeCollection(TreeModel model, C1TreeNode parent)
        {
            // Zero capacity, so a leaf node's collection allocates no storage until its first
            // child is added.
            _items = new List<C1TreeNode>(0);
            TreeModel = model;
            Parent = parent;
        }

        #endregion ctor

        #region Public Properties

        /// <summary>
        ///     Gets the number of tree nodes contained in the C1TreeNodeCollection instance.
        /// </summary>
        [C1Description("C1TreeNodeCollection.Count", "Gets the number of tree nodes contained in the C1TreeNodeCollection instance.")]
        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        ///     Gets a value indicating whether the C1TreeNodeCollection is read-only.
        /// </summary>
        [C1Description("C1TreeNodeCollection.IsReadOnly", "Gets a value indicating whether the C1TreeNodeCollection is read-only.")]
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        ///     Gets a parent node of this collection.
        /// </summary>
        [C1Description("C1TreeNodeCollection.Parent", "Gets a parent node of this collection.")]
        public C1TreeNode Parent { get; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        ///     Adds the specified C1TreeNode to the collection.
        /// </summary>
        /// <param name="treeNode">The TreeNode to add to the collection.</param>
        public void Add(C1TreeNode treeNode)
        {
            // A node belongs to at most one collection, so it is detached first and its old owner
            // reports a removal. Adding a node that is already here moves it to the end.
            if (treeNode.ParentCollection != null)
            {
                treeNode.ParentCollection.Remove(treeNode);
            }

            // The node is linked and stored before any notification, so the tree model and
            // CollectionChanged listeners both see it attached.
            treeNode.Parent = this;

            _items.Add(treeNode);

            if (TreeModel != null)
            {
                C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs
                {
                    Action = C1TreeViewChangedAction.AddedNode,
                    Node = treeNode
                };
                TreeModel.OnTreeChanged(e);
            }

            // The index is read after appending. It is always Count - 1, because any earlier
            // position was removed first.
            OnCollectionChanged(NotifyCollectionChangedAction.Add, treeNode, _items.IndexOf(treeNode));
        }

        /// <summary>
        ///     Creates a tree node with the specified object as its contents and adds it to the collection.
        /// </summary>
        /// <param name="value">The object to be displayed.</param>
        public C1TreeNode Add(object value)
        {
            // The node constructor receives this collection, so no detach step or Parent
            // assignment happens here.
            C1TreeNode node = new C1TreeNode(value, this);
            _items.Add(node);
            if (TreeModel != null)
            {
                C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs
                {
                    Action = C1TreeViewChangedAction.AddedNode,
                    Node = node
                };
                TreeModel.OnTreeChanged(e);
            }

            OnCollectionChanged(NotifyCollectionChangedAction.Add, node, _items.IndexOf(node));
            return node;
        }

        /// <summary>
        ///     Adds an array of tree nodes to the collection.
        /// </summary>
        /// <param name="collection">An array of TreeNode objects to add to the collection.</param>
        public void AddRange(IEnumerable<C1TreeNode> collection)
        {
            // ToList fixes the set of nodes before removing them from their old owners, so
            // removing them does not disturb the sequence being enumerated.
            collection = collection.ToList();
            collection
                .Where(x => x.ParentCollection != null)
                .ToList()
                .ForEach(x => { x.ParentCollection.Remove(x); });

            // Every node is detached from its old owner before any of them is linked here.
            collection
                .ToList()
                .ForEach(x => { x.Parent = this; });

            // Captured before the batch is appended, so the notification gives the first new
            // position. For example, with 3 existing nodes the batch starts at 3.
            int insertIndex = _items.Count;
            _items.AddRange(collection);

            if (TreeModel != null)
            {
                // One tree-change notification is raised per node, but CollectionChanged is raised
                // once for the whole batch.
                foreach (C1TreeNode node in collection)
                {
                    C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs
                    {
                        Action = C1TreeViewChangedAction.AddedNode,
                        Node = node
                    };
                    TreeModel.OnTreeChanged(e);
                }
            }

            // The batch is reported as an IList, using the list materialized above.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)collection, insertIndex));
        }

        /// <summary>
        ///     Removes all nodes from the TreeViewNodeCollection.
        /// </summary>
        public void Clear()
        {
            // The snapshot is taken before clearing so the tree model still receives the removed
            // children.
            C1TreeNode[] nodes = new C1TreeNode[_items.Count];
            _items.CopyTo(nodes, 0);
            _items.Clear();

            if (TreeModel != null)
            {
                C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs
                {
                    Action = C1TreeViewChangedAction.ClearedNode,
                    ParentNode = Parent,
                    NodeChilds = nodes
                };
                TreeModel.OnTreeChanged(e);
            }

            // Nodes are unlinked only after the model is notified, so its handler still sees their
            // old parent link.
            foreach (C1TreeNode node in nodes)
            {
                node.Parent = null;
            }

            // Reset tells listeners to re-read everything. It is raised even when the collection
            // was already empty.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        ///     Returns the index of the specified tree node in the tree node collection.
        /// </summary>
        /// <param name="node">A System.Windows.Forms.TreeNode in the collection.</param>
        /// <returns> The zero-based index value of the specified node in the collection.</returns>
        public int IndexOf(C1TreeNode node)
        {
            return _items.IndexOf(node);
        }

        /// <summary>
        ///     Searches the current collection for a tree node of the specified type.
        /// </summary>
        /// <param name="item">The node to find.</param>
        public bool Contains(C1TreeNode item)
        {
            return _items.Contains(item);
        }

        /// <summary>
        ///     Retrieves an object used to iterate through the collection.
        /// </summary>
        public IEnumerator<C1TreeNode> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        ///     Removes the specified tree node from the collection.
        /// </summary>
        /// <param name="treeNode">The TreeNode to remove from the collection.</param>
        public bool Remove(C1TreeNode treeNode)
        {
            // The index is taken before removal so notifications can report the former position.
            // An absent node gives -1, raises nothing and returns false.
            int treeNodeIndex = _items.IndexOf(treeNode);
            bool bRemoved = _items.Remove(treeNode);
            if (bRemoved)
            {
                // Unlike Clear, the node is unlinked before the model is notified.
                treeNode.Parent = null;

                if (TreeModel != null)
                {
                    C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs
                    {
                        OldIndex = treeNodeIndex,
                        ParentNode = Parent,
                        Action = C1TreeViewChangedAction.RemovedNode,
                        Node = treeNode
                    };
                    TreeModel.OnTreeChanged(e);
                }

                OnCollectionChanged(NotifyCollectionChangedAction.Remove, treeNode, treeNodeIndex);
            }

            return bRemoved;
        }

        /// <summary>
        ///     Removes the tree node at the specified index from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the node to remove.</param>
        public void RemoveAt(int index)
        {
            // The indexer throws for an index out of range before anything changes.
            C1TreeNode treeNode = this[index];
            _items.RemoveAt(index);

            treeNode.Parent = null;

            if (TreeModel != null)
            {
                C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs
                {
                    OldIndex = index,
                    ParentNode = Parent,
                    Action = C1TreeViewChangedAction.RemovedNode,
                    Node = treeNode
                };
                TreeModel.OnTreeChanged(e);
            }
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, treeNode, index);
        }

        #endregion Public Methods

        #region Public indexers

        /// <summary>
        ///     Gets tree node by index.
        /// </summary>
        public C1TreeNode this[int index]
        {
            get { return _items[index]; }
        }

        #endregion Public indexers

        #region Internal Methods

        internal TreeModel TreeModel { get; private set; }

        /// <summary>
        /// Walks the whole subtree, so a branch is attached to or detached from a model in one
        /// call.
        /// </summary>
        internal void SetTreeModel(TreeModel model)
        {
            TreeModel = model;

            foreach (C1TreeNode n in _items)
            {
                n.Nodes.SetTreeModel(model);
            }
        }

        /// <summary>
        ///     Inserts the specified tree node into the collection at the specified index.
        /// </summary>
        /// <param name="nodeIndex">The zero-based index at which the node is inserted.</param>
        /// <param name="node">The node to insert.</param>
        public void Insert(int nodeIndex, C1TreeNode node)
        {
            if (node.ParentCollection != null)
            {
                node.ParentCollection.Remove(node);
            }

            node.Parent = this;

            // nodeIndex applies after the detach. If the node was already here at a lower
            // position, later items have moved down by one.
            _items.Insert(nodeIndex, node);

            if (TreeModel != null)
            {
                C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs
                {
                    NewIndex = nodeIndex,
                    Action = C1TreeViewChangedAction.InsertedNode,
                    Node = node
                };
                TreeModel.OnTreeChanged(e);
            }
            // CollectionChanged sees a plain Add at nodeIndex, while the tree model receives
            // InsertedNode with NewIndex.
            OnCollectionChanged(NotifyCollectionChangedAction.Add, node, nodeIndex);
        }

        #endregion Internal Methods

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        ///     Moves the tree node at the specified index to a new position in the collection.
        /// </summary>
        /// <param name="oldIndex">The zero-based index of the node to move.</param>
        /// <param name="newIndex">The zero-based index of the new position.</param>
        public void Move(int oldIndex, int newIndex)
        {
            // newIndex is a position in the list after the node has been taken out, and a value
            // equal to the new count appends. For example, with 4 nodes Move(0, 3) puts the node
            // last.
            C1TreeNode node = this[oldIndex];

            _items.Remove(node);

            if (newIndex == _items.Count)
                _items.Add(node);
            else
                _items.Insert(newIndex, node);
            if (TreeModel != null)
            {
                C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs
                {
                    Action = C1TreeViewChangedAction.MovedNode,
                    NewIndex = newIndex,
                    OldIndex = oldIndex,
                    Node = node
                };

                TreeModel.OnTreeChanged(e);
            }

            // Reported as one Move carrying both indexes. The node keeps its parent link and no
            // removal or addition is raised.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, node, newIndex, oldIndex));
        }
        #endregion IEnumerable Members

        #region IList members

        int IList.Add(object value)
        {
            C1TreeNode tn = value as C1TreeNode;
            Add(tn);
            return IndexOf(tn);
        }

        void IList.Clear()
        {
            Clear();
        }

        bool IList.Contains(object value)
        {
            return Contains(value as C1TreeNode);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf(value as C1TreeNode);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, value as C1TreeNode);
        }

        bool IList.IsFixedSize
        {
            // Both flags come from the backing List<T>, which reports false for each.
            get { return (_items as IList).IsFixedSize; }
        }

        bool IList.IsReadOnly
        {
            get { return (_items as IList).IsReadOnly; }
        }

        void IList.Remove(object value)
        {
            Remove(value as C1TreeNode);
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set
            {
                // Replacement compares by reference, so assigning the same node raises nothing.
                // The replaced node is unlinked, and only CollectionChanged is raised here.
                var oldItem = _items[index];
                if ((object)oldItem != value)
                {
                    _items[index] = value as C1TreeNode;
                    oldItem.Parent = null;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldItem, index));
                }
            }
        }

        #endregion IList members

        #region ICollection members

        void ICollection.CopyTo(Array array, int index)
        {
            // The target is used as object[]. Count items are written starting at index.
            var a = array as object[];
            var count = _items.Count;
            for (int i = 0; i < count; i++)
            {
                a[index++] = _items[i];
            }
        }

        bool ICollection.IsSynchronized
        {
            get { return (_items as ICollection).IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return (_items as ICollection).SyncRoot; }
        }

        #endregion ICollection members

        #region INotifyCollectionChanged members
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Every mutation in this class raises its notification through this virtual method.
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Shared helper for single-item Add and Remove notifications.
        /// </summary>
        private void OnCollectionChanged(NotifyCollectionChangedAction action, object item, int index)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, item, index));
        }
        #endregion INotifyCollectionChanged members
    }
}
