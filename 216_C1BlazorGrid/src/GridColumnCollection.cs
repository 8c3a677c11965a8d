using System;
using System.Collections.ObjectModel;
using C1.DataCollection;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// A collection of column definitions.
    /// </summary>
    public class GridColumnCollection : GridRowColCollection<GridColumn>
    {
        /// <summary>
        /// Held weakly so this collection does not keep the grid alive; Grid returns null once the
        /// grid has been collected.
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
        /// Gets the column with the specified column name or binding.
        /// </summary>
        public GridColumn this[string columnName]
        {
            get
            {
                return this[IndexOf(columnName)];
            }
        }

        /// <summary>
        /// Gets the index of the first column whose <see cref="GridColumn.ColumnName"/> or <see cref="GridColumn.Binding"/> uses
        /// the specified string.
        /// </summary>
        /// <param name="colName">Specified column binding or name.</param>
        /// <returns>Returns the zero-based index of the first column whose Binding or ColumnName uses the specified 
        /// string. If no match is found, the return value is -1.</returns>
        public int IndexOf(string colName)
        {
            for (int i = 0; i < Count; i++)
            {
                if (string.Equals(colName, this[i].ColumnName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }

                if (string.Equals(colName, this[i].Binding, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }

            return -1;
        }

        internal override void OnItemLoaded(GridColumn column)
        {
            column.Columns = this;
            base.OnItemLoaded(column);
        }

        internal override void OnItemUnloaded(GridColumn column)
        {
            base.OnItemUnloaded(column);
            column.Columns = null;
        }

        /// <summary>
        /// Read once by the base constructor to build the item cache, so returning a new empty
        /// collection here does not drop items.
        /// </summary>
        protected override IDataCollection<GridColumn> DataCollection
        {
            get
            {
                return new ObservableCollection<GridColumn>().AsDataCollection();
            }
        }

        internal GridLength ActualDefaultSize => DefaultSize ?? (Grid != null && this == Grid.Columns ? Grid.ActualDefaultColumnWidth : Grid.ActualDefaultRowHeaderColumnWidth);

        /// <summary>
        /// A negative MinSize means unset, and the constructor starts it at -1. Only the grid's own
        /// Columns collection then falls back to the grid-wide minimum; any other column collection
        /// uses 0. For example, MinSize -1 on Grid.Columns gives Grid.ActualMinColumnWidth, and
        /// MinSize 20 gives 20.
        /// </summary>
        internal double ActualMinWidth => MinSize >= 0 ? MinSize : (Grid == null || this != Grid.Columns ? 0 : Grid.ActualMinColumnWidth);

        /// <summary>
        /// Same rule as ActualMinWidth, but an unset value on a collection other than Grid.Columns
        /// gives no upper limit.
        /// </summary>
        internal double ActualMaxWidth => MaxSize >= 0 ? MaxSize : (Grid == null || this != Grid.Columns ? double.PositiveInfinity : Grid.ActualMaxColumnWidth);
    }
}
