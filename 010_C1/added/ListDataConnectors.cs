using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    /// <summary>
    /// The lists an object data source holds (no part holds these connectors): the list bound to the
    /// tree, the child list an item holds in the property DataMember names for the next level, and
    /// writes of tree changes back into them when they can take them.
    /// </summary>
    internal static class ListSource
    {
        /// <summary>
        /// The list the tree shows at its top level: a binding source's list, or the source itself; a
        /// source that is not a list gives the list its level-0 data member names.
        /// </summary>
        public static IEnumerable RootList(object dataSource, string dataMember)
        {
            if (dataSource is BindingSource bs)
                return bs.List;
            if (dataSource is IEnumerable list && !(dataSource is string))
                return list;
            return ChildList(dataSource, dataMember);
        }

        /// <summary>The list an item holds in the named property, or null.</summary>
        public static IEnumerable ChildList(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member))
                return null;
            object value = item.GetType().GetProperty(member)?.GetValue(item, null);
            return value is string ? null : value as IEnumerable;
        }

        /// <summary>The list as a list the tree can add to and remove from, or null.</summary>
        public static IList Writable(IEnumerable list, object value)
        {
            var l = list as IList;
            if (l == null || l.IsReadOnly || l.IsFixedSize)
                return null;
            Type itemType = l.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))?.GetGenericArguments()[0];
            // A node made from a value of another type (a caption) has no place in a typed list.
            if (value != null && itemType != null && !itemType.IsInstanceOfType(value))
                return null;
            return l;
        }
    }

    /// <summary>
    /// Connects a list of objects whose items hold their children in a list property: the level-0
    /// items are the bound list, the children of a level-n item are in the property that DataMember
    /// names for level n + 1 (the last level named serves every deeper level). Binding lists report
    /// their changes to the tree.
    /// </summary>
    internal class ListDataConnector : BaseHierarchicalEventsDataConnector
    {
        private IEnumerable SourceList => DataSource as IEnumerable;

        public override void BindDataSource(object dataSource, TreeModel treeModel)
        {
            base.BindDataSource(ListSource.RootList(dataSource, treeModel.GetDataMemberByLevel(0)) ?? new object[0], treeModel);
        }

        protected override void BindDataSource()
        {
            BindDataCollection(SourceList, TreeModel.Nodes);
        }

        protected override void BindDataCollectionChilds(object item, C1TreeNode node)
        {
            IEnumerable children = ListSource.ChildList(item, TreeModel.GetDataMemberByLevel(node.Level + 1));
            if (children == null)
                return;
            // The child list is listened to before its items are read, so later changes in it reach the tree.
            AddToEventStack(node, children);
            BindDataCollection(children, node.Nodes);
        }

        protected override void AddToEventStack(C1TreeNode node, object dataSource)
        {
            if (dataSource is IBindingList list && !EventsStack.ContainsKey(list))
            {
                list.ListChanged += DataSource_ListChanged;
                EventsStack.Add(list, node);
            }
        }

        protected override void UnbindFromEventStack(object dataSource)
        {
            if (dataSource is IBindingList list && EventsStack.ContainsKey(list))
                list.ListChanged -= DataSource_ListChanged;
        }

        protected override object GetDataByIndex(object dataSource, int index)
        {
            return ((IList)dataSource)[index];
        }

        protected override object GetKeyValue(object item, string parentKeyField)
        {
            return GetProperty(item, parentKeyField)?.GetValue(item, null);
        }

        /// <summary>The list that holds the node's value: the bound list for a top-level node, else its parent's child list.</summary>
        private IEnumerable ListOf(C1TreeNode parent)
        {
            return parent == null ? SourceList : ListSource.ChildList(parent.GetValue(), TreeModel.GetDataMemberByLevel(parent.Level + 1));
        }

        private void Write(IEnumerable target, object value, Action<IList> write)
        {
            IList list = ListSource.Writable(target, value);
            if (list == null)
                return;
            // The list's own change notice is not applied to the tree a second time.
            EventsLook = true;
            try
            {
                write(list);
            }
            finally
            {
                EventsLook = false;
            }
        }

        public override void AddNode(C1TreeNode node)
        {
            if (ChangeTreeLock)
                return;
            object value = node.GetValue();
            Write(ListOf(node.ParentCollection.Parent), value, list => list.Add(value));
        }

        public override void InsertNode(C1TreeNode node, int newIndex)
        {
            if (ChangeTreeLock)
                return;
            object value = node.GetValue();
            Write(ListOf(node.ParentCollection.Parent), value, list => list.Insert(Math.Min(newIndex, list.Count), value));
        }

        public override void RemoveNode(C1TreeNode node, C1TreeNode parent)
        {
            if (ChangeTreeLock)
                return;
            object value = node.GetValue();
            RemoveAllFromEventStack(node);
            Write(ListOf(parent), value, list => list.Remove(value));
        }

        public override void ClearNodes(C1TreeNode parent, C1TreeNode[] nodeChilds)
        {
            if (ChangeTreeLock)
                return;
            foreach (C1TreeNode node in nodeChilds)
                RemoveNode(node, parent);
        }

        public override void MoveNode(C1TreeNode node, int oldIndex, int newIndex)
        {
            object value = node.GetValue();
            Write(ListOf(node.ParentCollection.Parent), value, list =>
            {
                list.Remove(value);
                list.Insert(Math.Min(newIndex, list.Count), value);
            });
        }
    }

    /// <summary>
    /// Connects one list of objects whose items point to their parent item through ParentKeyField
    /// (matched against KeyField). A binding list reports its changes to the tree.
    /// </summary>
    internal class ListSelfReferencingDataConnector : BaseSelfReferencingEventsDataConnector
    {
        private IEnumerable SourceList => DataSource as IEnumerable;

        public override void BindDataSource(object dataSource, TreeModel treeModel)
        {
            base.BindDataSource(ListSource.RootList(dataSource, treeModel.GetDataMemberByLevel(0)) ?? new object[0], treeModel);
        }

        protected override void BindDataSource()
        {
            if (TreeModel.BindingInfo.AutoGenerateColumns)
                AutoGenerateColumns(SourceList, TreeModel.Nodes);
            BindDataCollection(SourceList, TreeModel.Nodes);
        }

        /// <summary>
        /// The value of the item's key property. An empty key (a top-level item's parent key) is
        /// DBNull, as a table gives it, so that it matches no item's key.
        /// </summary>
        protected override object GetKeyValue(object item, string parentKeyField)
        {
            var property = GetProperty(item, parentKeyField);
            if (property == null)
                return null;
            return property.GetValue(item, null) ?? DBNull.Value;
        }

        protected override C1TreeNodeCollection GetParent(object value, object dataSource)
        {
            object parentKeyValue = GetKeyValue(value, ParentKeyField);
            foreach (object item in (IEnumerable)dataSource)
            {
                if (Equals(parentKeyValue, GetKeyValue(item, KeyField)))
                {
                    C1TreeNode parent = TreeModel.GetNodeByValue(item);
                    if (parent != null)
                        return parent.Nodes;
                }
            }
            return TreeModel.Nodes;
        }

        protected override void AddToEventStack(C1TreeNode node, object dataSource)
        {
            if (dataSource is IBindingList list && !EventsStack.ContainsKey(list))
            {
                list.ListChanged += DataSource_ListChanged;
                EventsStack.Add(list, node);
            }
        }

        protected override void UnbindFromEventStack(object dataSource)
        {
            if (dataSource is IBindingList list && EventsStack.ContainsKey(list))
                list.ListChanged -= DataSource_ListChanged;
        }

        protected override object GetDataByIndex(object dataSource, int index)
        {
            return ((IList)dataSource)[index];
        }

        protected override int GetIndexInSource(C1TreeNode node, int index)
        {
            return (SourceList as IList)?.IndexOf(node.ParentCollection[index].GetValue()) ?? -1;
        }

        private void Write(object value, Action<IList> write)
        {
            IList list = ListSource.Writable(SourceList, value);
            if (list == null)
                return;
            EventsLook = true;
            try
            {
                write(list);
            }
            finally
            {
                EventsLook = false;
            }
        }

        protected override void AddItem(object data) => Write(data, list => list.Add(data));

        protected override void InsertItem(object data, int newIndex) => Write(data, list => list.Insert(Math.Max(0, Math.Min(newIndex, list.Count)), data));

        protected override void RemoveItem(object data) => Write(data, list => list.Remove(data));

        protected override void ClearItem() => Write(null, list => list.Clear());
    }
}
