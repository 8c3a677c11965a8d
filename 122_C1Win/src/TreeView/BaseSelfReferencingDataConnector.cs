/*
 * Keeps a tree in step with a flat list in which each item names its parent through a key column.
 * BindDataCollection picks the root items and BindDataCollectionChilds hangs the other items
 * beneath them, one level at a time. The node methods turn tree edits into calls on the abstract
 * AddItem, InsertItem, RemoveItem and ClearItem, which subclasses implement against their source.
 * ChangeTreeLock is set around each node the binding code adds, and AddNode and ClearNodes return
 * at once while it is set.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.TreeView
{
	internal abstract class BaseSelfReferencingDataConnector : BaseDataConnector
	{
		protected abstract void AddItem(object data);

		protected abstract void InsertItem(object data, int newIndex);

		protected abstract void RemoveItem(object data);

		protected abstract void ClearItem();

		/// <summary>
		/// Gives the source position of the item behind the sibling at index in node's parent
		/// collection. InsertNode and MoveNode place new items relative to that position.
		/// </summary>
		protected abstract int GetIndexInSource(C1TreeNode node, int index);

		/// <summary>
		/// An item is a root when its parent key matches the key of no item in the collection. For
		/// example, keys 1, 2, 3 with parent keys 0, 1, 2 make only item 1 a root. An item that
		/// names itself as parent is never a root.
		/// </summary>
		protected override void BindDataCollection(IEnumerable dataCollection, C1TreeNodeCollection nodes)
		{
			foreach (var data in dataCollection)
			{
				var parentKeyValue = GetKeyValue(data, ParentKeyField);
				var isParent = false;

				foreach (var itemParent in dataCollection)
				{
					var KeyValue = GetKeyValue(itemParent, KeyField);
					// GetKeyValue may return null when the column is absent or the value is empty,
					// so the comparison goes through the static Equals.
					if (object.Equals(parentKeyValue, KeyValue))
					{
						isParent = true;
					}
				}

				if (!isParent)
				{
					ChangeTreeLock = true;
					nodes.Add(data);
					ChangeTreeLock = false;
				}
			}

			if (nodes.Count > 0)
			{
				BindDataCollectionChilds(dataCollection, nodes);
			}
		}

		/// <summary>
		/// A DataView takes the ITypedList branch, and a generic list yields the properties of its
		/// first type argument. Any other object has its dataMember property looked up, and an
		/// unknown name gives an empty set.
		/// </summary>
		private PropertyDescriptorCollection GetProperties(object data, string dataMember)
		{
			if (data is ITypedList)
			{
				return ((ITypedList)data).GetItemProperties(null);
			}

			if (data.GetType().IsGenericType)
			{
				return TypeDescriptor.GetProperties(data.GetType().GetGenericArguments()[0]);
			}

			var property = data.GetType().GetProperty(dataMember);
			return property != null ? TypeDescriptor.GetProperties(property.PropertyType) : PropertyDescriptorCollection.Empty;
		}

		private int GetIndexByPropertyName(PropertyDescriptor descr, int level)
		{
			for (int i = 0; i < TreeModel.Columns.Count; i++)
			{
				if (TreeModel.Columns[i].GetDisplayFieldByLevel(level) == descr.Name)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// For each node, every item whose parent key equals the node's key becomes a child, and
		/// the search then repeats one level down. The whole collection is scanned again for every
		/// node.
		/// </summary>
		private void BindDataCollectionChilds(IEnumerable dataCollection, C1TreeNodeCollection nodes)
		{
			foreach (var node in nodes)
			{
				var KeyvalueNode = GetKeyValue(node.GetValue(), KeyField);
				foreach (var item in dataCollection)
				{
					if (object.Equals(GetKeyValue(item, ParentKeyField), KeyvalueNode))
					{
						ChangeTreeLock = true;
						node.Nodes.Add(item);
						ChangeTreeLock = false;
					}
				}

				if (node.HasChildren)
				{
					BindDataCollectionChilds(dataCollection, node.Nodes);
				}
			}
		}

		protected string ParentKeyField
		{
			get
			{
				return TreeModel.BindingInfo.ParentKeyField;
			}
		}

		protected string KeyField
		{
			get
			{
				return TreeModel.BindingInfo.KeyField;
			}
		}

		protected void AutoGenerateColumns(IEnumerable dataCollection, C1TreeNodeCollection nodes)
		{
			// At level 0 a column is added for each property not yet shown at that level. Deeper
			// levels extend the column that shows the same property one level up, so a display
			// field Title becomes Title\Title while this level is still empty.
			var level = nodes.Parent == null ? 0 : nodes.Parent.Level + 1;
			
			foreach (PropertyDescriptor descr in this.GetProperties(dataCollection, TreeModel.GetDataMemberByLevel(level)))
			{
				if (level == 0)
				{
					if (GetIndexByPropertyName(descr, level) == -1)
					{
						var column = new C1TreeColumn(descr.Name, descr.DisplayName);
						column.DisplayFieldName = descr.Name;
						TreeModel.Columns.Add(column);
					}
				}
				else
				{
					var columnIndex = GetIndexByPropertyName(descr, level - 1);
					if (string.IsNullOrEmpty(TreeModel.Columns[columnIndex].GetDisplayFieldByLevel(level)))
					{
						TreeModel.Columns[columnIndex].DisplayFieldName += string.Format(@"\{0}", descr.Name);
					}
				}
			}
		}

		public override void AddNode(C1TreeNode node)
		{
			if (ChangeTreeLock)
			{
				return;
			}

			object value = node.GetValue();
			AddItem(value);
			foreach (var item in node.Nodes)
			{
				AddNode(item);
			}
		}

		public override void InsertNode(C1TreeNode node, int newIndex)
		{
			object value = node.GetValue();

			// Placement follows the siblings. The item goes after the previous sibling's item, or
			// before the item of the sibling now at index 1 when the node is first, or at the end
			// when it has no siblings. Example: inserting at 2 when the sibling at 1 sits at
			// position 4 puts the item at 5.
			if (newIndex > 0)
			{
				int indexInSource = GetIndexInSource(node, newIndex - 1);
				InsertItem(value, indexInSource + 1);
			}
			else if (node.ParentCollection.Count > 1)
			{
				int indexInSource = GetIndexInSource(node, 1);
				InsertItem(value, indexInSource);
			}
			else
			{
				AddItem(value);
			}

			foreach (var item in node.Nodes)
			{
				AddNode(item);
			}
		}

		public override void RemoveNode(C1TreeNode node, C1TreeNode parent)
		{
			object value = node.GetValue();
			RemoveItem(value);
			for (int i = 0; i < node.Nodes.Count; i++)
			{
				RemoveNode(node.Nodes[i], node);
			}
		}

		/// <summary>
		/// A null parent clears the whole source; otherwise each listed child and its descendants
		/// are removed one by one.
		/// </summary>
		public override void ClearNodes(C1TreeNode parent, C1TreeNode[] nodeChilds)
		{
			if (ChangeTreeLock)
			{
				return;
			}

			if (parent == null)
			{
				ClearItem();
			}
			else
			{
				foreach (C1TreeNode node in nodeChilds)
				{
					RemoveNode(node, null);
				}
			}
		}

		public override void MoveNode(C1TreeNode node, int oldIndex, int newIndex)
		{
			// Only the node's own item is removed and placed again; its children's items stay in
			// the source.
			object value = node.GetValue();
			RemoveItem(value);

			if (newIndex > 0)
			{
				int indexInSource = GetIndexInSource(node, newIndex - 1);
				InsertItem(value, indexInSource + 1);
			}
			else if (node.ParentCollection.Count > 1)
			{
				int indexInSource = GetIndexInSource(node, 1);
				InsertItem(value, indexInSource);
			}
			else
			{
				AddItem(value);
			}
		}
	}
}
