// The grid's collections (columns, display columns, splits, named styles, grouped/selected columns and
// selected rows, images); no part of the tree holds them. Members are the ones the grid's files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Win.TrueDBGrid.BaseGrid;

namespace C1.Win.TrueDBGrid
{
	/// <summary>The grid's data columns. Adding or removing one adds or removes its display column in every split.</summary>
	public partial class C1DataColumnCollection : CollectionBase
	{
		internal Frame m_owner;

		public C1DataColumnCollection() { }
		internal C1DataColumnCollection(Frame owner) { m_owner = owner; }

		public C1DataColumn this[int index] { get { return (C1DataColumn)List[index]; } }

		/// <summary>The column whose caption or data field is <paramref name="name"/> (caption first); null if none.</summary>
		public C1DataColumn this[string name]
		{
			get
			{
				int i = IndexOf(name);
				return i < 0 ? null : this[i];
			}
		}

		public int Add(C1DataColumn column)
		{
			return Insert(Count, column);
		}

		public int Insert(int index, C1DataColumn column)
		{
			if (column == null)
				throw new ArgumentNullException("column");
			if (column.m_owner == null)
				column.m_owner = m_owner;
			InnerList.Insert(index, column);
			if (m_owner != null && m_owner.m_splits != null && column.Level == 0)
				foreach (View v in m_owner.m_splits)
					v.AddColInternal(column);
			return index;
		}

		public void Remove(C1DataColumn column)
		{
			int i = IndexOf(column);
			if (i >= 0)
				RemoveAt(i);
		}

		public new void RemoveAt(int index)
		{
			C1DataColumn column = this[index];
			InnerList.RemoveAt(index);
			if (m_owner != null && m_owner.m_splits != null)
				foreach (View v in m_owner.m_splits)
					if (v.m_columns.IndexOf(column) != -1)
						v.RemoveCol(column);
		}

		public new void Clear()
		{
			InnerList.Clear();
			if (m_owner != null && m_owner.m_splits != null)
				foreach (View v in m_owner.m_splits)
					v.m_columns.Clear();
		}

		public int IndexOf(C1DataColumn column) { return InnerList.IndexOf(column); }

		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
				if (string.Equals(this[i].Caption, name, StringComparison.OrdinalIgnoreCase))
					return i;
			for (int i = 0; i < Count; i++)
				if (string.Equals(this[i].DataField, name, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		public bool Contains(string name) { return IndexOf(name) != -1; }
		public bool Contains(C1DataColumn column) { return IndexOf(column) != -1; }
	}

	/// <summary>The columns of one view (split), in display order.</summary>
	public partial class C1DisplayColumnCollection : CollectionBase
	{
		internal View m_view;

		internal C1DisplayColumnCollection(View view) { m_view = view; }

		/// <summary>A copy of <paramref name="other"/>'s columns (same data columns and settings) for another view.</summary>
		internal C1DisplayColumnCollection(View view, C1DisplayColumnCollection other) : this(view)
		{
			if (other != null)
				foreach (C1DisplayColumn c in other)
					InnerList.Add(new C1DisplayColumn(view, c));
		}

		public C1DisplayColumn this[int index] { get { return (C1DisplayColumn)InnerList[index]; } }

		/// <summary>The display column of the data column <paramref name="column"/>; null if the view doesn't show it.</summary>
		public C1DisplayColumn this[C1DataColumn column]
		{
			get
			{
				int i = IndexOf(column);
				return i < 0 ? null : this[i];
			}
		}

		/// <summary>The display column whose caption or data field is <paramref name="name"/>; null if none.</summary>
		public C1DisplayColumn this[string name]
		{
			get
			{
				int i = IndexOf(name);
				return i < 0 ? null : this[i];
			}
		}

		internal int Add(C1DisplayColumn column) { return InnerList.Add(column); }
		internal void Insert(int index, C1DisplayColumn column) { InnerList.Insert(index, column); }
		internal new void RemoveAt(int index) { InnerList.RemoveAt(index); }
		internal new void Clear() { InnerList.Clear(); }

		public int IndexOf(C1DisplayColumn column) { return InnerList.IndexOf(column); }

		public int IndexOf(C1DataColumn column)
		{
			for (int i = 0; i < Count; i++)
				if (this[i].m_dataCol == column)
					return i;
			return -1;
		}

		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
				if (string.Equals(this[i].m_dataCol.Caption, name, StringComparison.OrdinalIgnoreCase))
					return i;
			for (int i = 0; i < Count; i++)
				if (string.Equals(this[i].m_dataCol.DataField, name, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}
	}

	/// <summary>The grid's splits: a row-major grid of m_rowCount rows by m_colCount columns of views.</summary>
	public partial class SplitCollection : CollectionBase
	{
		internal Frame m_owner;
		internal int m_rowCount = 1;
		internal int m_colCount = 1;

		public SplitCollection() { }
		internal SplitCollection(Frame owner) { m_owner = owner; }

		public Split this[int index]
		{
			get { return (Split)InnerList[index]; }
			internal set { InnerList[index] = value; }
		}

		/// <summary>The split in split row <paramref name="row"/>, split column <paramref name="col"/>.</summary>
		public Split this[int row, int col]
		{
			get { return (Split)GetBaseView(row, col); }
			internal set
			{
				GetBaseView(row, col);
				InnerList[row * m_colCount + col] = value;
			}
		}

		/// <summary>Number of split rows.</summary>
		public int RowCount { get { return m_rowCount; } }

		/// <summary>Number of split columns.</summary>
		public int ColCount { get { return m_colCount; } }

		internal View GetBaseView(int row, int col)
		{
			if (row < 0 || row >= m_rowCount || col < 0 || col >= m_colCount)
				throw new ArgumentOutOfRangeException();
			return (View)InnerList[row * m_colCount + col];
		}

		internal int Add(View view) { return InnerList.Add(view); }
		internal void Insert(int index, View view) { InnerList.Insert(index, view); }
		internal new void RemoveAt(int index) { InnerList.RemoveAt(index); }
		public int IndexOf(View view) { return InnerList.IndexOf(view); }
	}

	/// <summary>The grid's named styles.</summary>
	public partial class GridStyleCollection : CollectionBase
	{
		internal Frame m_owner;

		public GridStyleCollection() { }
		internal GridStyleCollection(Frame owner) { m_owner = owner; }

		public Style this[int index] { get { return (Style)InnerList[index]; } }

		/// <summary>The style named <paramref name="name"/>; null if none.</summary>
		public Style this[string name]
		{
			get
			{
				int i = IndexOf(name);
				return i < 0 ? null : this[i];
			}
		}

		public int Add(Style style)
		{
			if (style == null)
				throw new ArgumentNullException("style");
			int i = IndexOf(style.Name);
			if (i >= 0)
			{
				InnerList[i] = style;
				return i;
			}
			return InnerList.Add(style);
		}

		public int IndexOf(Style style) { return InnerList.IndexOf(style); }

		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
				if (string.Equals(this[i].Name, name, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		/// <summary>Gives the styles (read from a layout) to the grid <paramref name="owner"/>.</summary>
		internal void Attach(Frame owner)
		{
			m_owner = owner;
			foreach (Style s in InnerList)
				s.Attach(owner);
		}
	}

	/// <summary>The columns the grid's rows are grouped by (group-by view), outermost first.</summary>
	public partial class GroupedColumnCollection : CollectionBase
	{
		internal C1TrueDBGrid m_grid;

		internal GroupedColumnCollection(C1TrueDBGrid grid) { m_grid = grid; }

		public C1DataColumn this[int index] { get { return (C1DataColumn)InnerList[index]; } }

		public int IndexOf(C1DataColumn column) { return InnerList.IndexOf(column); }

		internal int _add(C1DataColumn column) { return InnerList.Add(column); }
		internal void _insert(int index, C1DataColumn column) { InnerList.Insert(index, column); }
		internal void _removeAt(int index) { InnerList.RemoveAt(index); }
		internal void _clear() { InnerList.Clear(); }

		/// <summary>Moves <paramref name="column"/>: inserts it at <paramref name="insertIndex"/>, then removes the
		/// entry at <paramref name="removeIndex"/> (an index counted after the insertion).</summary>
		internal void Exchange(int removeIndex, int insertIndex, C1DataColumn column)
		{
			InnerList.Insert(insertIndex, column);
			InnerList.RemoveAt(removeIndex);
		}
	}

	/// <summary>The selected columns of the grid.</summary>
	public partial class SelectedColumnCollection : CollectionBase
	{
		internal Frame m_owner;

		internal SelectedColumnCollection(Frame owner) { m_owner = owner; }

		public C1DataColumn this[int index] { get { return (C1DataColumn)InnerList[index]; } }

		public int Add(C1DataColumn column) { return Add(column, true); }

		/// <summary>Selects <paramref name="column"/>; with <paramref name="refresh"/> its cells are redrawn.</summary>
		internal int Add(C1DataColumn column, bool refresh)
		{
			int i = InnerList.IndexOf(column);
			if (i >= 0)
				return i;
			i = InnerList.Add(column);
			if (refresh)
				RefreshColumn(column);
			return i;
		}

		public new void RemoveAt(int index)
		{
			C1DataColumn column = this[index];
			InnerList.RemoveAt(index);
			RefreshColumn(column);
		}

		public void Remove(C1DataColumn column)
		{
			int i = IndexOf(column);
			if (i >= 0)
				RemoveAt(i);
		}

		public new void Clear() { Clear(true); }

		/// <summary>Deselects every column; with <paramref name="refresh"/> their cells are redrawn.</summary>
		internal void Clear(bool refresh)
		{
			ArrayList old = new ArrayList(InnerList);
			InnerList.Clear();
			if (refresh)
				foreach (C1DataColumn c in old)
					RefreshColumn(c);
		}

		public int IndexOf(C1DataColumn column) { return InnerList.IndexOf(column); }
		public bool Contains(C1DataColumn column) { return InnerList.Contains(column); }

		/// <summary>Selects a column without redrawing (a range selection redraws once at its end).</summary>
		internal void internalAdd(C1DataColumn column)
		{
			if (!InnerList.Contains(column))
				InnerList.Add(column);
		}

		internal void internalClear() { InnerList.Clear(); }

		private void RefreshColumn(C1DataColumn column)
		{
			if (m_owner != null && m_owner.m_views != null)
				m_owner.m_views.RefreshColumn(column);
		}
	}

	/// <summary>The selected rows of the grid (row indexes).</summary>
	public partial class SelectedRowCollection : CollectionBase
	{
		internal Frame m_owner;

		internal SelectedRowCollection(Frame owner) { m_owner = owner; }

		public int this[int index]
		{
			get { return (int)InnerList[index]; }
			internal set { InnerList[index] = value; }
		}

		public int Add(int row) { return Add(row, true, true); }

		/// <summary>Selects <paramref name="row"/>; with <paramref name="refresh"/> it is redrawn, with
		/// <paramref name="notify"/> the grid's SelChange is raised.</summary>
		internal int Add(int row, bool refresh, bool notify)
		{
			int i = InnerList.IndexOf(row);
			if (i >= 0)
				return i;
			i = InnerList.Add(row);
			if (refresh)
				RefreshRow(row);
			if (notify)
				Notify();
			return i;
		}

		public new void RemoveAt(int index) { RemoveAt(index, true); }

		internal void RemoveAt(int index, bool refresh)
		{
			int row = this[index];
			InnerList.RemoveAt(index);
			if (refresh)
				RefreshRow(row);
		}

		public void Remove(int row)
		{
			int i = IndexOf(row);
			if (i >= 0)
				RemoveAt(i);
		}

		public new void Clear() { Clear(true, true); }

		/// <summary>Deselects every row; with <paramref name="refresh"/> they are redrawn, with
		/// <paramref name="notify"/> the grid's SelChange is raised.</summary>
		internal void Clear(bool refresh, bool notify)
		{
			int[] old = (int[])InnerList.ToArray(typeof(int));
			InnerList.Clear();
			if (refresh)
				foreach (int row in old)
					RefreshRow(row);
			if (notify && old.Length > 0)
				Notify();
		}

		/// <summary>Deselects every row without raising SelChange.</summary>
		internal void ClearInternal(bool refresh) { Clear(refresh, false); }

		public int IndexOf(int row) { return InnerList.IndexOf(row); }
		public bool Contains(int row) { return InnerList.Contains(row); }

		private void RefreshRow(int row)
		{
			if (m_owner != null && m_owner.m_views != null)
				m_owner.m_views.RefreshRow(row);
		}

		private void Notify()
		{
			if (m_owner != null)
				m_owner.NotifySelChange(new CancelEventArgs());
		}
	}

	/// <summary>The images the grid's columns and glyphs use (saved with the layout by index).</summary>
	public partial class C1PropImagesCollection : CollectionBase
	{
		public C1PropImagesCollection() { }

		public Image this[int index] { get { return (Image)InnerList[index]; } }

		/// <summary>Adds <paramref name="image"/> once; gives its index (null gives -1).</summary>
		public int Add(Image image)
		{
			if (image == null)
				return -1;
			int i = InnerList.IndexOf(image);
			return i >= 0 ? i : InnerList.Add(image);
		}

		public int IndexOf(Image image) { return image == null ? -1 : InnerList.IndexOf(image); }
	}
}
