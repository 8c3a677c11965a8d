/*
 * Keeps the tree in step with data sources that raise ListChanged. EventsStack maps each
 * registered source to the node whose Nodes hold its items. The root source is registered with a
 * null node, and GetParent resolves it to TreeModel.Nodes instead. DataSource_ListChanged turns
 * each list change into an insert, a change notification, a removal, a move or a full rebuild of
 * the matching node collection. Subclasses supply AddToEventStack, UnbindFromEventStack and
 * GetDataByIndex. Unbinding and Reset release every registered source before emptying the map.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Collections.Generic;

namespace C1.Win.TreeView
{
    abstract class BaseHierarchicalEventsDataConnector : BaseHierarchicalDataConnector
    {
        #region [ Protected Properties ]
        // dictionary value need to be stored to be able to clear events 
        protected Dictionary<object, C1TreeNode> EventsStack { get; private set; }
        #endregion

        #region [ Constructor ]
        public BaseHierarchicalEventsDataConnector()
        {
            // Capacity 1 sizes the map for the root source alone; it grows as child sources
            // register.
            EventsStack = new Dictionary<object, C1TreeNode>(1);
        }
        #endregion

        #region [ IDataConnector Implementation ]

        #region [ Binding ]
        public override void BindDataSource(object dataSource, TreeModel treeModel)
        {
            // The base call comes first, so DataSource and TreeModel are already set when the root
            // source is registered.
            base.BindDataSource(dataSource, treeModel);
            // need to bind DataTable to events to be able correctly 
            // update TreeModel during changes in data source
            AddToEventStack(null, dataSource);
        }
        #endregion

        #region [ Unbinding ]
        public override void UnbindDataSource()
        {
            // Every registered source is released through UnbindFromEventStack before the map is
            // emptied and the base clears the nodes.
            foreach (object dataSource in EventsStack.Keys)
            {
                UnbindFromEventStack(dataSource);
            }

            EventsStack.Clear();
            base.UnbindDataSource();
        }
        #endregion
        #endregion

        #region [ Protected method ]
        /// <summary>
        /// Walks the node's subtree depth first. Any node found as a map value has its source
        /// released and removed from the map. Each lookup by value scans the whole map.
        /// </summary>
        protected void RemoveAllFromEventStack(C1TreeNode node)
        {
            if (EventsStack.ContainsValue(node))
            {
                object dataSource = EventsStack.FirstOrDefault(x => x.Value == node).Key;
                UnbindFromEventStack(dataSource);
                EventsStack.Remove(dataSource);
            }

            foreach (C1TreeNode childNode in node.Nodes)
            {
                RemoveAllFromEventStack(childNode);
            }
        }

        /// <summary>
        /// The bound root source resolves to the top-level nodes, and a nested source resolves to
        /// the child collection of the node registered for it. Any other source yields null.
        /// </summary>
        protected C1TreeNodeCollection GetParent(object dataSource)
        {
            // check if DataTable is bound
            if (DataSource.Equals(dataSource))
            {
                return TreeModel.Nodes;
            }
            // check if table is inside EventStack
            else if (EventsStack.ContainsKey(dataSource))
            {
                return EventsStack[dataSource].Nodes;
            }
            return null;
        }
        #endregion

        #region [ Events ]
        protected void DataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Changes are ignored while EventsLook is set or after unbinding has nulled the tree
            // model.
            if (this.EventsLook || TreeModel == null) return;

            object sourceTable = sender;
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:

                    // The item is read at the reported index. A DataRow whose state is not Added
                    // yet is skipped, so it gets no node from this event.
                    object sourceObject = GetDataByIndex(sourceTable, e.NewIndex);
                    // a data row is only added to the tree once it is in the Added state
                    if (sourceObject is DataRow row && row.RowState != DataRowState.Added)
                    {
                        break;
                    }

                    // The new node is inserted at the same index the list reported, which keeps
                    // node order equal to item order. For example, an item added at index 2
                    // becomes child 2 of the parent collection.
                    C1TreeNodeCollection parent = GetParent(sourceTable);
                    this.ChangeTreeLock = true;
                    C1TreeNode node = new C1TreeNode(sourceObject);
                    parent.Insert(e.NewIndex, node);
                    this.ChangeTreeLock = false;

                    // Children are bound after the lock is lowered, from the item at the same
                    // index.
                    BindDataCollectionChilds(GetDataByIndex(sourceTable, e.NewIndex), node);
                    break;
                case ListChangedType.ItemChanged:
                    // The node is found by its bound value. If no node matches, no NodeChanged
                    // notification is raised.
                    C1TreeNode changedNode = TreeModel.GetNodeByValue(GetDataByIndex(sourceTable, e.NewIndex));
                    if (changedNode == null)
                    {
                        break;
                    }
                    TreeModel.OnTreeChanged(new C1TreeViewChangedEventArgs()
                    {
                        Action = C1TreeViewChangedAction.NodeChanged,
                        Node = changedNode
                    });

                    break;
                case ListChangedType.ItemDeleted:
                    parent = GetParent(sourceTable);
                    // The removed subtree's sources are released first, while the node can still
                    // be read at that index, and only then is it removed.
                    RemoveAllFromEventStack(parent[e.NewIndex]);
                    parent.RemoveAt(e.NewIndex);
                    break;
                case ListChangedType.ItemMoved:
                    parent = GetParent(sourceTable);
                    // Mirrors the list move on the same parent collection, keeping node order
                    // equal to item order.
                    parent.Move(e.OldIndex, e.NewIndex);
                    break;
                case ListChangedType.Reset:
                    // A reset rebuilds everything inside BeginUpdate/EndUpdate. All sources are
                    // released and the map is emptied, the root is registered again with a null
                    // node, and the nodes are cleared under the lock. BindDataSource then rebuilds
                    // the tree from DataSource.
                    TreeModel.BeginUpdate();
                    this.ChangeTreeLock = true;
                    // clear all memory connected with previous data source
                    foreach (object dataSource in EventsStack.Keys)
                    {
                        UnbindFromEventStack(dataSource);
                    }
                    EventsStack.Clear();

                    AddToEventStack(null, DataSource);
                    TreeModel.Nodes.Clear();
                    this.ChangeTreeLock = false;
                    BindDataSource();
                    TreeModel.EndUpdate();
                    break;
            }
        }
        #endregion

        #region [ Abstract ]
        /// <summary>
        /// node is null when dataSource is the root source; otherwise it is the node whose children
        /// the source fills.
        /// </summary>
        protected abstract void AddToEventStack(C1TreeNode node, object dataSource);
        protected abstract void UnbindFromEventStack(object dataSource);

        protected abstract object GetDataByIndex(object dataSource, int index);
        #endregion
    }
}
