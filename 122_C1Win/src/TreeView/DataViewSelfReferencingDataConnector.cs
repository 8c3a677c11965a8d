/*
 * Binds a tree to a single DataTable whose rows point at their parent through a key column in the
 * same table. BindDataSource reduces a BindingSource, DataSet or DataTable to a DataView. The item
 * methods write tree edits straight to that view's table with EventsLook set, so
 * DataSource_ListChanged skips the notifications those writes raise. GetParent decides where rows
 * that arrive through ListChanged are placed.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
	internal class DataViewSelfReferencingDataConnector : BaseSelfReferencingEventsDataConnector
	{
		public DataView SourceDataView
		{
			get
			{
				return DataSource as DataView;
			}
		}

		private string _dataMember;

		public DataViewSelfReferencingDataConnector(string dataMember)
		{
			_dataMember = dataMember;
		}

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
		/// Returns the child collection of the first row in the view whose key equals the new row's
		/// parent key, or the root collection when none matches. Example: a row with parent key 3
		/// goes under the node of the row whose key is 3.
		/// </summary>
		protected override C1TreeNodeCollection GetParent(object value, object dataSource)
		{
			var view = (DataView)dataSource;
			object parentKeyValue = GetKeyValue(value, this.TreeModel.BindingInfo.ParentKeyField);

			foreach (DataRowView item in view)
			{
				object targetValue = GetKeyValue(item.Row, this.TreeModel.BindingInfo.KeyField);
				if (parentKeyValue.Equals(targetValue))
				{
					return this.TreeModel.GetNodeByValue(item.Row).Nodes;
				}
			}

			return this.TreeModel.Nodes;
		}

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
			// Columns are generated from the view, which is an ITypedList, before any node is
			// built.
			if (this.TreeModel.BindingInfo.AutoGenerateColumns)
			{
				AutoGenerateColumns(SourceDataView, this.TreeModel.Nodes);
			}

			// The rows come from the underlying table in table order, not in the view's sorted or
			// filtered order.
			BindDataCollection(SourceDataView.Table.Rows, this.TreeModel.Nodes);
		}

		protected override int GetIndexInSource(C1TreeNode node, int index)
		{
			// Positions are indices into the table's Rows, the same collection InsertItem writes
			// to.
			var value = (DataRow)node.ParentCollection[index].GetValue();
			return SourceDataView.Table.Rows.IndexOf(value);
		}

		protected override void AddItem(object data)
		{
			EventsLook = true;
			SourceDataView.Table.Rows.Add((DataRow)data);
			EventsLook = false;
		}

		protected override void InsertItem(object data, int newIndex)
		{
			EventsLook = true;
			SourceDataView.Table.Rows.InsertAt((DataRow)data, newIndex);
			EventsLook = false;
		}

		protected override void RemoveItem(object data)
		{
			EventsLook = true;
			SourceDataView.Table.Rows.Remove((DataRow)data);
			EventsLook = false;
		}

		protected override void ClearItem()
		{
			EventsLook = true;
			SourceDataView.Table.Rows.Clear();
			EventsLook = false;
		}

		public override void BindDataSource(object dataSource, TreeModel treeModel)
		{
			if (dataSource is BindingSource)
			{
				// Unlike DataViewDataConnector, this connector always replaces a BindingSource
				// with its DataSource.
				dataSource = ((BindingSource)dataSource).DataSource;
			}

			if (dataSource is DataSet)
			{
				DataSet dataSet = (DataSet)dataSource;
				// A level-0 member must name a table or nothing is bound; with no member, the
				// constructor's member is tried.
				if (!string.IsNullOrEmpty(treeModel.GetDataMemberByLevel(0)))
				{
					if (dataSet.Tables.Contains(treeModel.GetDataMemberByLevel(0)))
					{
						dataSource = dataSet.Tables[treeModel.GetDataMemberByLevel(0)].DefaultView;
					}
					else
					{
						return;
					}
				}
				else if (dataSet.Tables.Contains(_dataMember))
				{
					dataSource = ((DataSet)dataSource).Tables[_dataMember].DefaultView;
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
			SourceDataView.Disposed -= new EventHandler(SourceDataView_Disposed);
			base.UnbindDataSource();
		}

		private void SourceDataView_Disposed(object sender, EventArgs e)
		{
			UnbindDataSource();
		}
	}
}
