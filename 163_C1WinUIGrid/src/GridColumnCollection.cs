/*
 * Holds a grid's columns and finds them by name, reaching the owning FlexGrid only through a weak
 * reference. Loading a column links it back to this collection, and unloading clears that link.
 * The Actual* properties use this collection's own size settings when they are set. Otherwise they
 * fall back to the grid's column defaults when this is the grid's main Columns collection, and to
 * row-header or open-ended values when it is not.
 */
using C1.DataCollection;
using C1.WinUI.Core;
using System;
using System.Collections.ObjectModel;
using Windows.Foundation;

namespace C1.WinUI.Grid
{
	public class GridColumnCollection : GridRowColCollection<GridColumn>
	{
		/// <summary>
		/// Weak, so this collection does not keep its grid alive; Grid returns null once the grid
		/// has been collected.
		/// </summary>
		private WeakReference<FlexGrid> _gridReference;

		internal GridColumnCollection(FlexGrid grid)
		{
			_gridReference = new WeakReference<FlexGrid>(grid);
		}

		internal FlexGrid Grid
		{
			get
			{
				FlexGrid grid = null;
				_gridReference.TryGetTarget(out grid);
				return grid;
			}
		}

		/// <summary>
		/// Resolves through IndexOf, so a name can match either ColumnName or Binding, ignoring
		/// case.
		/// </summary>
		public GridColumn this[string columnName] { get { return this[IndexOf(columnName)]; } }

		internal override void OnItemLoaded(GridColumn column)
		{
			// The back-link is set before the base handling runs, so that code already sees the
			// column attached.
			column.Columns = this;
			base.OnItemLoaded(column);
		}

		internal override void OnItemUnloaded(GridColumn column)
		{
			base.OnItemUnloaded(column);
			// Cleared only after the base handling, so the column stays linked while it runs.
			column.Columns = null;
		}

		/// <summary>
		/// Each column is checked on ColumnName first and then on Binding, and the first column
		/// matching either wins; "price" finds a column whose Binding is "Price" unless an earlier
		/// column matches by name. Returns -1 when nothing matches.
		/// </summary>
		public int IndexOf(string colName)
		{
			for (int i = 0; i < Count; i++)
			{
				if (string.Equals(colName, this[i].ColumnName, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
				else if (string.Equals(colName, this[i].Binding, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}

		#region Implementation
		/// <summary>
		/// Each read builds a new, empty collection.
		/// </summary>
		protected override C1.DataCollection.IDataCollection<GridColumn> DataCollection { get { return new ObservableCollection<GridColumn>().AsDataCollection(); } }

		internal Microsoft.UI.Xaml.GridLength ActualDefaultSize
		{
			get
			{
				return DefaultSize
					?? (Grid != null && this == Grid.Columns ? Grid.ActualDefaultColumnWidth : Grid.ActualDefaultRowHeaderColumnWidth);
			}
		}

		internal double ActualMinWidth
		{
			get
			{
				// A negative MinSize means it is unset: with MinSize -1 on the grid's Columns the
				// result is Grid.ActualMinColumnWidth, and on any other collection it is 0.
				return MinSize >= 0 ? MinSize : (Grid != null && this == Grid.Columns ? Grid.ActualMinColumnWidth : 0);
			}
		}

		internal double ActualMaxWidth
		{
			get
			{
				// Unset (negative) MaxSize falls back to the grid's column maximum, or to no limit
				// at all.
				return MaxSize >= 0 ? MaxSize : (Grid != null && this == Grid.Columns ? Grid.ActualMaxColumnWidth : Double.PositiveInfinity);
			}
		}
		#endregion
	}
}
