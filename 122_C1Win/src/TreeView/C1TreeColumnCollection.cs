/*
 * Holds the ordered columns of one tree model and keeps each column's Parent pointing at the
 * collection that holds it. Adding a column detaches it from any earlier collection, appends it,
 * gives it the model's style provider and raises a tree-changed event with its new index. Removing
 * a column clears its Parent, drops an expression column from the model's Expressions and raises
 * an event with its old index. These model steps are skipped while TreeModel is null, so columns
 * can be gathered before a model is attached. The non-generic IList and ICollection members
 * forward to the typed methods through an as-cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
	#region C1TreeColumnCollection	
	public class C1TreeColumnCollection : IEnumerable<C1TreeColumn>, IList
	{

		/// <summary>
		/// Backing list in display order; positions in this list are the NewIndex and OldIndex
		/// values reported in change events.
		/// </summary>
		private List<C1TreeColumn> _items;
		private TreeModel _model;
		internal C1TreeColumnCollection(TreeModel model)
		{
			this._items = new List<C1TreeColumn>(0);
			this._model = model;
		}
				
		#region ** properties

		/// <summary>
		/// Settable, so a model can be attached after construction; while it is null, Add, Remove
		/// and Clear change only the list and raise no events.
		/// </summary>
		internal TreeModel TreeModel
		{
			get { return _model; }
			set { _model = value; }
		}

		/// <summary>
		/// Gets column of the specified index.
		/// </summary>
		public virtual C1TreeColumn this[int index]
		{
			get { return _items[index]; }
		}

		/// <summary>
		/// Gets the number of columns of tree contained in the C1TreeColumnCollection instance.
		/// </summary>
		[C1Description("C1TreeColumnCollection.Count", "Gets the number of columns of tree contained in the C1TreeColumnCollection instance.")]
		public int Count
		{
			get { return _items.Count; }
		}

		#endregion

		#region ** methods

		public int IndexOf(C1TreeColumn column)
		{
			return _items.IndexOf(column);
		}

		public bool Contains(C1TreeColumn item)
		{
			return _items.Contains(item);
		}

		#endregion

		#region ** IEnumerable member

		public IEnumerator<C1TreeColumn> GetEnumerator()
		{
			return (IEnumerator<C1TreeColumn>)_items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{

			return (IEnumerator)_items.GetEnumerator();

		}



		#endregion


		#region ** list members

		/// <summary>
		/// A column still held by another collection is removed there first, which raises that
		/// collection's removal event, so one column never sits in two collections. Parent is set
		/// only after the append. The reported NewIndex is the last position: adding to a
		/// collection of 3 columns reports 3.
		/// </summary>
		public void Add(C1TreeColumn treeColumn)
		{
			if (treeColumn.Parent != null)
				treeColumn.Parent.Remove(treeColumn);
			_items.Add(treeColumn);
			treeColumn.Parent = this;
			if (TreeModel != null)
			{
                treeColumn.SetParentStyleProvider(TreeModel.TreeStyleProvider);
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.Action = C1TreeViewChangedAction.AddedColunm;
				e.Column = treeColumn;
				e.NewIndex = _items.Count - 1;
				TreeModel.OnTreeChanged(e);
			}
		}

		/// <summary>
		/// The shorter overloads pass empty strings for the display field name and the header text.
		/// </summary>
		public C1TreeColumn Add(string name)
		{
			return Add(name, string.Empty, string.Empty);
		}

		public C1TreeColumn Add(string name, string displayFieldName)
		{
			return Add(name, displayFieldName, string.Empty);
		}

		/// <summary>
		/// Builds a fresh column, so no detach step is needed; the event is raised only after the
		/// column is in the list and has its Parent.
		/// </summary>
		public C1TreeColumn Add(string name, string displayFieldName, string headerText)
		{
			C1TreeColumn column = new C1TreeColumn();
			column.Name = name;
			column.HeaderText = headerText;
			column.DisplayFieldName = displayFieldName;
            // The style provider is only taken from the model when the collection has one,
            // as in Add(C1TreeColumn).
            if (TreeModel != null)
                column.SetParentStyleProvider(TreeModel.TreeStyleProvider);
			column.Parent = this;
			_items.Add(column);
			if (TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.Action = C1TreeViewChangedAction.AddedColunm;
				e.Column = column;
				e.NewIndex = _items.Count - 1;
				TreeModel.OnTreeChanged(e);
			}
			return column;
		}

		/// <summary>
		/// An out-of-range index throws from the indexer before anything changes; the event reports
		/// the removed position as OldIndex.
		/// </summary>
		public void RemoveAt(int index)
		{
			C1TreeColumn column = this[index];
            _items.RemoveAt(index);
			column.Parent = null;
			if (TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.OldIndex = index;
				e.Action = C1TreeViewChangedAction.RemovedColumn;
				e.Column = column;
				// Expression columns also leave the model's expression set before the change event
				// is raised.
				if (column.IsExpressionColumn)
					TreeModel.Expressions.Remove(column);
				TreeModel.OnTreeChanged(e);
			}
		}

		public bool Remove(C1TreeColumn treeColumn)
		{
			// The index is read before removal so the event can report where the column was; for a
			// column not in the list, result is false and no event is raised.
			int index = _items.IndexOf(treeColumn);
			bool result = _items.Remove(treeColumn);
			treeColumn.Parent = null;
			if (result && TreeModel != null)
			{
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.OldIndex = index;
				e.Action = C1TreeViewChangedAction.RemovedColumn;
				e.Column = treeColumn;
				if (treeColumn.IsExpressionColumn)
					TreeModel.Expressions.Remove(treeColumn);
				TreeModel.OnTreeChanged(e);
			}
			return result;
		}

		/// <summary>
		/// Raises a single Reset event instead of one removal per column, and clears all of the
		/// model's expressions along with the columns.
		/// </summary>
		public void Clear()
		{
            _items.Clear();
			if (TreeModel != null)
			{
        		TreeModel.Expressions.Clear();
				C1TreeViewChangedEventArgs e = new C1TreeViewChangedEventArgs();
				e.Action = C1TreeViewChangedAction.Reset;
				TreeModel.OnTreeChanged(e);
			}
		}
		#endregion

		#region ** IList members

		int IList.Add(object value)
		{
			Add(value as C1TreeColumn);
			// Reports the position found after the append, which is the last index.
			return IndexOf(value as C1TreeColumn);
		}

		bool IList.Contains(object value)
		{
			return Contains(value as C1TreeColumn);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf(value as C1TreeColumn);
		}

		void IList.Insert(int index, object value)
		{
			Add(value as C1TreeColumn);
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		void IList.Remove(object value)
		{
			Remove(value as C1TreeColumn);
		}


		/// <summary>
		/// The setter writes straight into the list, without updating Parent or raising an event.
		/// </summary>
		object IList.this[int index]
		{
			get
			{
				return _items[index];
			}
			set
			{
				_items[index] = value as C1TreeColumn;
			}
		}

		#endregion

		#region ** ICollection members
		public void CopyTo(Array array, int index)
		{
			object[] arr = array as object[];
			int length = _items.Count;
			for (int i = 0; i < length; i++)
				arr[index++] = _items[i];
		}


		/// <summary>
		/// The synchronization members delegate to the inner List's ICollection implementation.
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return ((System.Collections.ICollection)_items).IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return ((System.Collections.ICollection)_items).SyncRoot;
			}
		}


		#endregion
	}
	#endregion
}
