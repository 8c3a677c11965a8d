/*
 * Adds change tracking to the self-referencing binding. EventsStack records each watched source
 * with the node its rows hang under, or null for the root source. DataSource_ListChanged turns
 * ListChanged notifications into tree updates, and ignores them while EventsLook is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.TreeView
{
	internal abstract class BaseSelfReferencingEventsDataConnector : BaseSelfReferencingDataConnector
	{
		private Dictionary<object, C1TreeNode> _eventsStack;
		protected Dictionary<object, C1TreeNode> EventsStack
		{
			get
			{
				return _eventsStack;
			}
		}

		protected abstract void AddToEventStack(C1TreeNode node, object dataSource);
		protected abstract void UnbindFromEventStack(object dataSource);

		protected abstract object GetDataByIndex(object dataSource, int index);

		protected abstract C1TreeNodeCollection GetParent(object value, object dataSource);

		public BaseSelfReferencingEventsDataConnector()
		{
			_eventsStack = new Dictionary<object, C1TreeNode>(1);
		}

		public override void BindDataSource(object dataSource, TreeModel treeModel)
		{
			base.BindDataSource(dataSource, treeModel);
			AddToEventStack(null, dataSource);
		}

		public override void UnbindDataSource()
		{
			// Every subscribed source is detached before the base unbinding runs.
			foreach (var item in _eventsStack.Keys)
			{
				UnbindFromEventStack(item);
			}
			base.UnbindDataSource();
		}

		protected void DataSource_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (EventsLook)
			{
				return;
			}

			object currentSourse = sender;
			switch (e.ListChangedType)
			{
				// The new row is read at NewIndex and added under the node whose key equals its
				// parent key, or at the root.
				case ListChangedType.ItemAdded:
					{
						C1TreeNodeCollection nodes = GetParent(GetDataByIndex(currentSourse, e.NewIndex), currentSourse);
						nodes.Add(GetDataByIndex(currentSourse, e.NewIndex));
						break;
					}
				case ListChangedType.ItemChanged:
					{
						// Rows without a node are ignored; for other rows only NodeChanged is
						// raised.
						C1TreeNode node = TreeModel.GetNodeByValue(GetDataByIndex(currentSourse, e.NewIndex));
						if (node == null)
						{
							return;
						}

						TreeModel.OnTreeChanged(new C1TreeViewChangedEventArgs() { Action = C1TreeViewChangedAction.NodeChanged, Node = node });
					} break;
				// A deletion rebuilds the whole tree. The nodes are cleared with ChangeTreeLock
				// set, so ClearNodes leaves the source alone, and then the source is bound again.
				case ListChangedType.ItemDeleted:
					ChangeTreeLock = true;
					TreeModel.Nodes.Clear();
					ChangeTreeLock = false;
					BindDataSource();
					break;
				// After a move, the row at NewIndex is the moved one and the row at OldIndex is
				// the neighbour it displaced. The node moves to the sibling slot holding that
				// neighbour, which is found by reference comparison. Example: rows A, B, C with B
				// moved from 1 to 0 leave A at 1, so B's node scans back to A and Move(1, 0) gives
				// B, A, C.
				case ListChangedType.ItemMoved:
					{
						C1TreeNodeCollection nodes = GetParent(GetDataByIndex(currentSourse, e.NewIndex), currentSourse);
						var tmpNode = TreeModel.GetNodeByValue(GetDataByIndex(currentSourse, e.NewIndex));
						int newIndex, index;
						newIndex = index = nodes.IndexOf(tmpNode);
						if (e.OldIndex > e.NewIndex)
						{
							newIndex--;
							object data = GetDataByIndex(currentSourse, e.OldIndex);
							for (; newIndex >= 0 && !(nodes[newIndex].GetValue() == data); newIndex--) { }
							if (newIndex >= 0)
								nodes.Move(index, newIndex);
						}
						if (e.OldIndex < e.NewIndex)
						{
							newIndex++;
							object data = GetDataByIndex(currentSourse, e.OldIndex);
							for (; newIndex < nodes.Count && !(nodes[newIndex].GetValue() == data); newIndex++) { }
							if (newIndex < nodes.Count)
								nodes.Move(index, newIndex);
						}
					}
					break;
				case ListChangedType.Reset:
					ChangeTreeLock = true;
					TreeModel.Nodes.Clear();
					ChangeTreeLock = false;
					BindDataSource();
					break;
				default:
					break;
			}
		}
	}
}
