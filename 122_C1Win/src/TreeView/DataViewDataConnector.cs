/*
 * Binds a tree to DataSet tables that are linked level by level. Root rows come from one DataView,
 * and a node's children are the rows of the next level's table whose key column matches the node's
 * parent key column. BindDataSource reduces a BindingSource, DataSet or DataTable to that view.
 * When no key field is set, it reads the key columns from the DataSet's relations through
 * AddRelationLevel. Each child table's default view is subscribed for ListChanged. The edit
 * overrides write to the table for the node's level, with EventsLook set around each write.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
	internal class DataViewDataConnector : BaseHierarchicalEventsDataConnector
	{
		public DataView SourceDataView
		{
			get
			{
				return DataSource as DataView;
			}
		}

		private string _dataMember;

		public DataViewDataConnector(string dataMember)
		{
			_dataMember = dataMember;
		}

		/// <summary>
		/// A view is subscribed only once; a later call for the same view keeps the node recorded
		/// first.
		/// </summary>
		protected override void AddToEventStack(C1TreeNode node, object dataSource)
		{
			var view = (DataView)dataSource;
			if (!EventsStack.ContainsKey(view))
			{
				view.ListChanged += DataSource_ListChanged;
				EventsStack.Add(view, node);
			}
		}

		protected override void UnbindFromEventStack(object dataSource)
		{
			var view = (DataView)dataSource;
			if (EventsStack.ContainsKey(view))
			{
				view.ListChanged -= DataSource_ListChanged;
			}
		}

		protected override object GetDataByIndex(object dataSource, int index)
		{
			return ((DataView)dataSource)[index].Row;
		}

		/// <summary>
		/// Returns the cell in that column, or null when the row's table has no such column.
		/// </summary>
		protected override object GetKeyValue(object item, string parentKeyField)
		{
			var data = (DataRow)item;
			if (data.Table.Columns.Contains(parentKeyField))
			{
				return data[parentKeyField];
			}

			return null;
		}

		protected override void BindDataSource()
		{
			// The rows are passed in the view's order, and only the rows the view exposes.
			this.BindDataCollection(SourceDataView.Cast<DataRowView>().Select(x => x.Row), this.TreeModel.Nodes);
		}

		protected override void BindDataCollectionChilds(object item, C1TreeNode node)
		{
			string childMember = TreeModel.GetDataMemberByLevel(node.Level + 1);
			string childMemberKeyField = TreeModel.GetKeyFieldByLevel(node.Level + 1);
			string parentMember = TreeModel.GetDataMemberByLevel(node.Level);
			string parentMemberParentKeyField = TreeModel.GetParentKeyFieldByLevel(node.Level);

			// When the next level names the same table, and its key column is this level's parent
			// key column, the node gets no children.
			if (parentMemberParentKeyField == childMemberKeyField && parentMember == childMember)
			{
				return;
			}

			var data = (DataRow)item;
			if (!data.Table.Columns.Contains(parentMemberParentKeyField))
			{
				return;
			}

			// Example: a parent key value of 7 collects every row of the child table whose key
			// column holds 7, in the order of that table's default view.
			object keyValueNode = data[parentMemberParentKeyField];
			var childs = new System.Collections.Generic.List<DataRow>(0);
			if (SourceDataView.DataViewManager != null && SourceDataView.DataViewManager.DataSet != null
				&& SourceDataView.DataViewManager.DataSet.Tables.Contains(childMember))
			{
				var childrenView = SourceDataView.DataViewManager.DataSet.Tables[childMember];
				// The child table's view is subscribed even when the key column is missing or no
				// rows match.
				AddToEventStack(node, childrenView.DefaultView);
				if (childrenView.Columns.Contains(childMemberKeyField))
				{
					foreach (DataRowView childItem in childrenView.DefaultView)
					{
						if (childItem.Row[childMemberKeyField].Equals(keyValueNode))
						{
							childs.Add(childItem.Row);
						}
					}
				}
			}

			if (childs.Count > 0)
			{
				BindDataCollection(childs, node.Nodes);
			}
		}

		public override void BindDataSource(object dataSource, TreeModel treeModel)
		{
			string dataMember = treeModel.GetDataMemberByLevel(0);
			// With no level-0 member the BindingSource's list is bound directly. Otherwise its
			// underlying DataSource is taken, so the member can be looked up as a table name.
			if (dataSource is BindingSource)
			{
				if (string.IsNullOrEmpty(dataMember))
				{
					dataSource = ((BindingSource)dataSource).List;
				}
				else
				{
					dataSource = ((BindingSource)dataSource).DataSource;
				}
			}

			if (dataSource is DataSet)
			{
				var dataSet = (DataSet)dataSource;
				// Relations are read only when no key field is configured. Levels are walked while
				// one level's member differs from the next, so members A, B, B fill level 0 only.
				if (string.IsNullOrEmpty(treeModel.BindingInfo.KeyField)
					&& dataSet.Relations.Count > 0 && dataSet.Tables.Contains(dataMember))
				{
					var relations = dataSet.Relations.Cast<DataRelation>().ToList();
					for (int i = 0; treeModel.GetDataMemberByLevel(i) != treeModel.GetDataMemberByLevel(i + 1); i++)
					{
						AddRelationLevel(treeModel.BindingInfo, treeModel.GetDataMemberByLevel(i), i, relations);
					}
				}

				// A named member that is not a table of the DataSet leaves the connector unbound.
				// With no member, the table named in the constructor is used.
				if (!string.IsNullOrEmpty(dataMember))
				{
					if (dataSet.Tables.Contains(dataMember))
					{
						dataSource = dataSet.Tables[dataMember].DefaultView;
					}
					else
					{
						return;
					}
				}
				else if (dataSet.Tables.Contains(_dataMember))
				{
					dataSource = dataSet.Tables[_dataMember].DefaultView;
				}
				else
				{
					return;
				}
			}
			else if (dataSource is DataTable)
			{
				dataSource = ((DataTable)dataSource).DefaultView;
			}

			base.BindDataSource(dataSource, treeModel);
			SourceDataView.Disposed += new EventHandler(SourceDataView_Disposed);
		}

		public override void UnbindDataSource()
		{
			if (SourceDataView != null)
			{
				SourceDataView.Disposed -= new EventHandler(SourceDataView_Disposed);
			}
			base.UnbindDataSource();
		}

		public override void AddNode(C1TreeNode node)
		{
			if (ChangeTreeLock)
			{
				return;
			}

			// A node without a parent node writes to the root view's table. Deeper nodes write to
			// the DataSet table named for their level; when that table is absent, neither the node
			// nor its descendants are written.
			C1TreeNode parentNode = node.ParentCollection.Parent;
			object value = node.GetValue();

			if (parentNode == null)
			{
				EventsLook = true;
				SourceDataView.Table.Rows.Add((DataRow)value);
				EventsLook = false;
				foreach (var item in node.Nodes)
				{
					AddNode(item);
				}
			}
			else
			{
				string member = this.TreeModel.GetDataMemberByLevel(node.Level);
				if (SourceDataView.DataViewManager != null
					&& SourceDataView.DataViewManager.DataSet != null && SourceDataView.DataViewManager.DataSet.Tables.Contains(member))
				{
					EventsLook = true;
					SourceDataView.DataViewManager.DataSet.Tables[member].Rows.Add((DataRow)value);
					EventsLook = false;
					foreach (var item in node.Nodes)
					{
						AddNode(item);
					}
				}
			}
		}

		public override void InsertNode(C1TreeNode node, int newIndex)
		{
			C1TreeNode parentNode = node.ParentCollection.Parent;
			object value = node.GetValue();

			if (parentNode == null)
			{
				EventsLook = true;
				// For a root node the tree index is used directly as the row position in the
				// table.
				SourceDataView.Table.Rows.InsertAt((DataRow)value, newIndex);
				EventsLook = false;
				foreach (var item in node.Nodes)
				{
					AddNode(item);
				}
			}
			else
			{
				var dataParent = (DataRow)parentNode.GetValue();
				string member = this.TreeModel.GetDataMemberByLevel(node.Level);
				if (SourceDataView.DataViewManager != null
					&& SourceDataView.DataViewManager.DataSet != null && SourceDataView.DataViewManager.DataSet.Tables.Contains(member))
				{
					// Rows are placed the same way as in the base InsertNode, by the positions of
					// the sibling rows in the level's table.
					if (newIndex > 0)
					{
						int indexInSource = SourceDataView.DataViewManager.DataSet.Tables[member].Rows.IndexOf((DataRow)node.ParentCollection[newIndex - 1].GetValue());
						EventsLook = true;
						SourceDataView.DataViewManager.DataSet.Tables[member].Rows.InsertAt((DataRow)value, indexInSource + 1);
						EventsLook = false;
					}
					else if (node.ParentCollection.Count > 1)
					{
						int indexInSource = SourceDataView.DataViewManager.DataSet.Tables[member].Rows.IndexOf((DataRow)node.ParentCollection[1].GetValue());
						EventsLook = true;
						SourceDataView.DataViewManager.DataSet.Tables[member].Rows.InsertAt((DataRow)value, indexInSource);
						EventsLook = false;
					}
					else
					{
						EventsLook = true;
						SourceDataView.DataViewManager.DataSet.Tables[member].Rows.Add((DataRow)value);
						EventsLook = false;
					}
					foreach (var item in node.Nodes)
					{
						AddNode(item);
					}
				}
			}
		}

		public override void RemoveNode(C1TreeNode node, C1TreeNode parent)
		{
			var data = (DataRow)node.GetValue();
			// A null parent means a root row. Descendants are removed with the node as their
			// parent, so they go through the level-table lookup.
			if (parent == null)
			{
				EventsLook = true;
				SourceDataView.Table.Rows.Remove(data);
				EventsLook = false;
				foreach (var item in node.Nodes)
				{
					RemoveNode(item, node);
				}
			}
			else
			{
				var member = this.TreeModel.GetDataMemberByLevel(node.Level);
				if (SourceDataView.DataViewManager != null
					&& SourceDataView.DataViewManager.DataSet != null && SourceDataView.DataViewManager.DataSet.Tables.Contains(member))
				{
					EventsLook = true;
					SourceDataView.DataViewManager.DataSet.Tables[member].Rows.Remove(data);
					EventsLook = false;

					foreach (var item in node.Nodes)
					{
						RemoveNode(item, node);
					}
				}
			}
		}

		public override void ClearNodes(C1TreeNode parent, C1TreeNode[] nodeChilds)
		{
			if (ChangeTreeLock)
			{
				return;
			}

			if (parent == null)
			{
				EventsLook = true;
				foreach (var item in nodeChilds)
				{
					RemoveNode(item, parent);
				}
				EventsLook = false;
			}
			else
			{
				// The table is looked up at parent.Level + 1, the same level that RemoveNode
				// uses for each child.
				string member = this.TreeModel.GetDataMemberByLevel(parent.Level + 1);
				if (SourceDataView.DataViewManager != null
					&& SourceDataView.DataViewManager.DataSet != null && SourceDataView.DataViewManager.DataSet.Tables.Contains(member))
				{
					EventsLook = true;

					foreach (var item in nodeChilds)
					{
						RemoveNode(item, parent);
					}

					EventsLook = false;
				}
			}
		}

		public override void MoveNode(C1TreeNode node, int oldIndex, int newIndex)
		{
			C1TreeNode parentNode = node.ParentCollection.Parent;
			var data = (DataRow)node.GetValue();
			if (parentNode == null)
			{
				EventsLook = true;
				// Root moves reuse the tree indices as table row positions.
				SourceDataView.Table.Rows.RemoveAt(oldIndex);
				SourceDataView.Table.Rows.InsertAt(data, newIndex);
				EventsLook = false;
			}
			else
			{
				// The row and its descendants are removed first. InsertNode then puts the row back
				// next to its new siblings and adds the descendants again.
				RemoveNode(node, parentNode);
				InsertNode(node, newIndex);
			}
		}

		private void AddRelationLevel(BindingInfo bindingInfo, string tableName, int level, System.Collections.Generic.List<DataRelation> relations)
		{
			// Only the first relation whose parent table is tableName is used, and only when each
			// side has one column. Example: a relation from column Id of table A to column AId of
			// table B sets level 0's parent key to Id and level 1's key to AId.
			DataRelation relation = relations.FirstOrDefault(r => r.ParentTable.TableName == tableName);
			if (relation != null && relation.ParentColumns.Length == 1 && relation.ChildColumns.Length == 1)
			{
				bindingInfo.KeyMemberPath[level + 1] = relation.ChildColumns[0].ColumnName;
				bindingInfo.ParentKeyMemberPath[level] = relation.ParentColumns[0].ColumnName;
			}
		}

		private void SourceDataView_Disposed(object sender, EventArgs e)
		{
			UnbindDataSource();
		}
	}
}
