using C1.DataCollection;
using C1.WinUI.Core;
using C1.WinUI.GridControl;
using C1.WinUI.Grid.Helpers;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Graphics.Display;
using ItemCollection = C1.DataCollection.ItemCollection;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a control that can be used to display data in a tabular format.
    /// </summary>
    public partial class FlexGrid : C1GridControl
    {
        #region DragDrop

        /// <summary>
        /// Every row between the two positions, endpoints included, must allow dragging, because
        /// the moved row shifts each row it passes. For example, from 5 to 2 checks rows 2, 3, 4
        /// and 5. isHeader picks the column header rows instead of the data rows.
        /// </summary>
        internal bool CanDropRow(bool isHeader, int from, int to)
        {
            int from2 = from, to2 = to;
            // The bounds are put in ascending order so the loop runs the same way for upward and
            // downward drags.
            if (to < from)
            {
                from2 = to;
                to2 = from;
            }
            for (int i = from2; i <= to2; i++)
            {
                if (!(isHeader ? ColumnHeaderRows[i] : Rows[i]).ActualAllowDragging)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Applies a column drop with a single Move on the chosen collection. The task is already
        /// completed when it is returned.
        /// </summary>
        internal Task DropColumnAsync(bool isHeader, int from, int to)
        {
            var collection = isHeader ? RowHeaderColumns : Columns;
            collection.Move(from, to);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Applies a row drop with a single Move on the chosen collection. The task is already
        /// completed when it is returned.
        /// </summary>
        internal Task DropRowAsync(bool isHeader, int from, int to)
        {
            var collection = isHeader ? ColumnHeaderRows : Rows;
            collection.Move(from, to);
            return Task.FromResult(true);
        }

        #endregion DragDrop

        #region collection events handler

        /// <summary>
        /// Runs before the column collection changes. Loaded rows and the cell factory can still
        /// see the old columns here, while the old indices are valid.
        /// </summary>
        private void OnColumnsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isHeader = sender == RowHeaderColumns;
            var coll = sender as GridColumnCollection;

            // Only changes that drop existing columns are passed to the loaded row items. Add and
            // Move keep every current column object.
            if (e.Action == NotifyCollectionChangedAction.Remove ||
                e.Action == NotifyCollectionChangedAction.Replace ||
                e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Both data rows and column header rows hold cells for every column, so both are
                // told about the change.
                foreach (var item in Rows.GetLoadedItems().Concat(ColumnHeaderRows.GetLoadedItems()))
                    item.Item.OnColumnsChanging(e);
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Move:
                    CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateResetChange(isHeader));
                    break;
            }
        }

        /// <summary>
        /// This is the after-change half of OnColumnsChanging. The cell factory receives the same
        /// kind of notice again, now against the updated collection.
        /// </summary>
        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isHeader = sender == RowHeaderColumns;
            var coll = sender as GridColumnCollection;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Move:
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateResetChange(isHeader));
                    break;
            }

            if (this.IsDesignTime() && !IsAutoGenerating)
                LoadDesignTimeData();
        }

        /// <summary>
        /// Runs before the row collection changes. The edited row's index still refers to the old
        /// layout here.
        /// </summary>
        private void OnRowsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isHeader = sender == ColumnHeaderRows;
            var coll = sender as GridRowCollection;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Move:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // If a removed row is being edited, the edit is aborted. This is done
                    // synchronously, before the row leaves the collection, so the edit never
                    // targets a missing item.
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, coll.AnimationsEnabled));

                    if (_editingRow >= e.OldStartingIndex && _editingRow < (e.OldStartingIndex + e.OldItems.Count) && _editingRowState == GridRowEditingState.Editing)
                        FinishRowEditing(true, false).GetAwaiter().GetResult();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // A replaced row gets the same treatment as a removed one: an edit on any
                    // replaced index is aborted.
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));

                    if (_editingRow >= e.OldStartingIndex && _editingRow < (e.OldStartingIndex + e.OldItems.Count) && _editingRowState == GridRowEditingState.Editing)
                        FinishRowEditing(true, false).GetAwaiter().GetResult();
                    break;
                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateResetChange(isHeader));

                    // A reset discards every row, so any active edit is aborted whatever its
                    // index.
                    if (_editingRow != -1 && _editingRowState == GridRowEditingState.Editing)
                        FinishRowEditing(true, false).GetAwaiter().GetResult();
                    break;
            }
        }

        /// <summary>
        /// Runs after the row collection changes. It moves _editingRow so it still points at the
        /// same item, then notifies the cell factory.
        /// </summary>
        private void OnRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isHeader = sender == ColumnHeaderRows;
            var coll = sender as GridRowCollection;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Rows inserted at or before the edited row push it down by the number
                    // inserted. For example, editing row 4 with 2 rows added at index 3 gives row
                    // 6. A value of -1 means no edit and is left alone.
                    if (_editingRow != -1 && _editingRow >= e.NewStartingIndex)
                        _editingRow += e.NewItems.Count;
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Move:
                    // start and count span every index the move touches: the moved block plus the
                    // rows it passes over. For example, moving 1 row from 2 to 5 gives start 2 and
                    // count 4, so indices 2 to 5.
                    int start = Math.Min(e.OldStartingIndex, e.NewStartingIndex);
                    int count = Math.Abs(e.OldStartingIndex - e.NewStartingIndex) + e.OldItems.Count;

                    // If the edited row is inside the moved block, it travels by the same offset.
                    // For example, row 2 becomes row 5.
                    if (_editingRow >= e.OldStartingIndex && _editingRow < (e.OldStartingIndex + e.OldItems.Count))
                        _editingRow += e.NewStartingIndex - e.OldStartingIndex;
                    else if (_editingRow >= start && _editingRow < (start + count))
                        _editingRow -= e.OldItems.Count * Math.Sign(e.NewStartingIndex - e.OldStartingIndex);

                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Only rows after the removed block shift up. An edit inside the block was
                    // already aborted in OnRowsChanging, and rows before the block keep their
                    // indices.
                    if (_editingRow >= (e.OldStartingIndex + e.OldItems.Count))
                        _editingRow -= e.OldItems.Count;
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, coll.AnimationsEnabled));
                    break;
                // A replace keeps the row count, so the edited index is left unchanged.
                case NotifyCollectionChangedAction.Replace:
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateResetChange(isHeader));
                    break;
            }
        }

        #endregion collection events handler

        #region cell operation

        /// <summary>
        /// Gets or sets the data value at the specified column and row.
        /// </summary>
        /// <param name="row">The index of the row that contains the cell you want to get or set.</param>
        /// <param name="col">The index of the column that contains the cell you want to get or set.</param>
        public object this[int row, int col]
        {
            get => GetCellValue(new GridCellRange(row, col));
            set => SetCellValue(new GridCellRange(row, col), value);
        }

        /// <summary>
        /// Gets or sets the data value at the specified column and row.
        /// </summary>
        /// <param name="row">The row to get or set.</param>
        /// <param name="col">The column to get or set.</param>
        public object this[GridRow row, GridColumn col]
        {
            // Uses the row and column objects directly, so no index lookup is done.
            get => GetCellValue(GridCellType.Cell, row, col);
            set => SetCellValue(GridCellType.Cell, row, col, value);
        }

        /// <summary>
        /// Cell and RowHeader cells live on the data rows. Every other cell type resolves against
        /// the column header rows.
        /// </summary>
        internal GridRow GetRow(GridCellType cellType, int row)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                case GridCellType.RowHeader:
                    return Rows[row];
            }
            return ColumnHeaderRows[row];
        }

        /// <summary>
        /// Cell and ColumnHeader cells live on the data columns. Every other cell type resolves
        /// against the row header columns.
        /// </summary>
        internal GridColumn GetColumn(GridCellType cellType, int column)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                case GridCellType.ColumnHeader:
                    return Columns[column];
            }
            return RowHeaderColumns[column];
        }

        /// <summary>
        /// Gets value at the specified row and column.
        /// </summary>
        /// <param name="range">The range to get.</param>
        /// <returns>The value at the specified row and column.</returns>
        public object GetCellValue(GridCellRange range)
        {
            return GetCellValue(GridCellType.Cell, range);
        }

        /// <summary>
        /// Gets value at the specified row and column.
        /// </summary>
        /// <param name="cellType">Indicates the value that controls the area of a <see cref="C1GridControl"/>control whose cells are affected</param>
        /// <param name="range">The range to get.</param>
        /// <returns>The value at the specified row and column.</returns>
        public object GetCellValue(GridCellType cellType, GridCellRange range)
        {
            var row = GetRow(cellType, range.Row);
            var column = GetColumn(cellType, range.Column);
            return GetCellValue(cellType, row, column);
        }

        /// <summary>
        /// Gets value at the specified row and column.
        /// </summary>
        /// <param name="cellType">Indicates the value that controls the area of a <see cref="C1GridControl"/>control whose cells are affected</param>
        /// <param name="row">Row to get.</param>
        /// <param name="column">Column to get.</param>
        /// <returns>The value at the specified row and column.</returns>
        public object GetCellValue(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellValue(cellType, column);
        }

        /// <summary>
        /// Gets cell's text at the specified row and column according to its formatting.
        /// </summary>
        /// <param name="range">The range to get.</param>
        /// <returns>Cell's text at the specified row and column according to its formatting.</returns>
        public string GetCellText(GridCellRange range)
        {
            return GetCellText(GridCellType.Cell, range);
        }

        /// <summary>
        /// Gets cell's text at the specified row and column according to its formatting.
        /// </summary>
        /// <param name="cellType">Indicates the value that controls the area of a <see cref="C1GridControl"/>control whose cells are affected</param>
        /// <param name="range">The range to get.</param>
        /// <returns>Cell's text at the specified row and column according to its formatting.</returns>
        public string GetCellText(GridCellType cellType, GridCellRange range)
        {
            var row = GetRow(cellType, range.Row);
            var column = GetColumn(cellType, range.Column);
            return GetCellText(cellType, row, column);
        }

        /// <summary>
        /// Gets cell's text at the specified row and column according to its formatting.
        /// </summary>
        /// <param name="cellType">Indicates the value that controls the area of a <see cref="C1GridControl"/>control whose cells are affected</param>
        /// <param name="row">Row to get.</param>
        /// <param name="column">Column to get.</param>
        /// <returns>Cell's text at the specified row and column according to its formatting.</returns>
        public string GetCellText(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellText(cellType, column);
        }

        /// <summary>
        /// Sets the value specified range.
        /// </summary>
        /// <param name="range">The range to set.</param>
        /// <param name="value">The value</param>
        public void SetCellValue(GridCellRange range, object value)
        {
            SetCellValue(GridCellType.Cell, range, value);
        }

        /// <summary>
        /// Sets the value specified range.
        /// </summary>
        /// <param name="cellType">Indicates the value that controls the area of a <see cref="C1GridControl"/>control whose cells are affected</param>
        /// <param name="range">The range to set.</param>
        /// <param name="value">The value</param>
        public void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
            // The same value is written to every cell in the range, one cell at a time. Each write
            // may trigger its own refresh of merged cells.
            foreach (var cell in range.Cells)
            {
                var row = GetRow(cellType, cell.Row);
                var column = GetColumn(cellType, cell.Column);
                SetCellValue(cellType, row, column, value);
            }
        }

        /// <summary>
        /// Sets the specified value at the specified row and column.
        /// </summary>
        /// <param name="cellType">Indicates the value that controls the area of a <see cref="C1GridControl"/>control whose cells are affected</param>
        /// <param name="row">The row index of cell.</param>
        /// <param name="column">The column index of cell.</param>
        /// <param name="value">The value.</param>
        public void SetCellValue(GridCellType cellType, int row, int column, object value)
        {
            var r = GetRow(cellType, row);
            var c = GetColumn(cellType, column);
            SetCellValue(cellType, r, c, value);
        }

        /// <summary>
        /// Sets the specified value at the specified row and column.
        /// </summary>
        /// <param name="cellType">Indicates the value that controls the area of a <see cref="C1GridControl"/>control whose cells are affected</param>
        /// <param name="row">The row of cell.</param>
        /// <param name="column">The column of cell.</param>
        /// <param name="value">The value.</param>
        public void SetCellValue(GridCellType cellType, GridRow row, GridColumn column, object value)
        {
            // After the write, the range is widened to any merged block containing the cell, so
            // the whole block redraws. Nothing is refreshed when no panel range comes back.
            row.SetCellValue(cellType, column, value);
            var (mergedCellType, mergedRange) = ExpandToMergedRanges(cellType, new GridCellRange(row.Index, column.Index));

            if (mergedCellType != null)
                Refresh(mergedCellType, mergedRange);
        }

        /// <summary>
        /// If merging is off for this cell type, the input comes back unchanged. Otherwise the
        /// range is expanded in global coordinates and mapped back to a panel cell type and range.
        /// </summary>
        internal (GridCellType? cellType, GridCellRange range) ExpandToMergedRanges(GridCellType cellType, GridCellRange range)
        {
            if (!ActualAllowMerging.CanMergeCellType(cellType))
                return (cellType, range);

            GridControlRange globalRange = CellFactory.ConvertToGlobalRange(cellType, range);
            globalRange = base.ExpandToMergedRanges(globalRange);
            return CellFactory.ConvertToPanelRange(globalRange);
        }

        /// <summary>
        /// Refresh all cells in viewport area.
        /// </summary>
        public void Refresh()
        {
            // Null type and null range are passed through as "everything".
            Refresh(null, null);
        }

        /// <summary>
        /// Refresh the levels within the range
        /// </summary>
        /// <param name="cellType">Indicates the value that controls the area of a control whose cells are affected</param>
        /// <param name="range">The scope of the refresh</param>
        public void Refresh(GridCellType? cellType = null, GridCellRange range = null)
        {
            GridControlRange globalRange = CellFactory.ConvertToGlobalRange(cellType, range);
            base.Refresh(globalRange);
        }

        #endregion cell operation

        #region row & col

        /// <summary>
        /// Changing header visibility adds or removes whole header rows and columns, so both header
        /// collections are announced as reset. This is paired with OnHeadersVisibilityChanged.
        /// </summary>
        private void OnHeadersVisibilityChanging()
        {
            CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateResetChange(true));
            CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateResetChange(true));
        }

        private void OnHeadersVisibilityChanged()
        {
            // The actual visibility is updated before the reset notices go out, so the cell
            // factory rebuilds the headers from the new value.
            ActualHeadersVisibility = HeadersVisibility;
            CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateResetChange(true));
            CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateResetChange(true));
        }

        #endregion row & col

        #region scroll

        /// <summary>
        /// Scrolls the specified cell into view.
        /// </summary>
        /// <param name="row">The row in this cell.</param>
        /// <param name="col">The column with this cell.</param>
        /// <param name="padding">The padding to leave around the cell (in pixels).</param>
        /// <param name="disableAnimation">Scrolling into view is done without animation.</param>
        public void ScrollIntoView(int row, int col, double padding = 8.0, bool disableAnimation = false)
        {
            ScrollIntoView(new GridCellRange(row, col), padding, disableAnimation);
        }

        /// <summary>
        /// Cell coordinates are converted to global coordinates because the base control scrolls in
        /// the combined header-and-cell space.
        /// </summary>
        internal void ScrollIntoView(GridCellRange range, double padding = 8.0, bool disableAnimation = false)
        {
            GridControlRange globalRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);
            base.ScrollIntoView(globalRange, padding, disableAnimation);
        }

        #endregion scroll

        #region style

        /// <summary>
        /// These properties return lazily built styles. Each one is rebuilt after its matching
        /// Invalidate method is called.
        /// </summary>
        public Style ActualRowStyle => _actualRowStyle.Value;
        public Style ActualAlternatingRowStyle => _actualAlternatingRowStyle.Value;
        public Style ActualNewRowStyle => _actualNewRowStyle.Value;
        public Style ActualGroupRowStyle => _actualGroupRowStyle.Value;
        public Style ActualColumnHeaderStyle => _actualColumnHeaderStyle.Value;
        public Style ActualRowHeaderStyle => _actualRowHeaderStyle.Value;
        public Style ActualTopLeftHeaderStyle => _actualTopLeftHeaderStyle.Value;
        public Style ActualColumnHeaderSelectedStyle => _actualColumnHeaderSelectedStyle.Value;
        public Style ActualRowHeaderSelectedStyle => _actualRowHeaderSelectedStyle.Value;

        /// <summary>
        /// Returns the style which applies to <see cref="FrameworkElement"/> that represents a <see cref="GridRow"/>. 
        /// </summary>
        protected virtual Style GetRowStyle()
        {
            // Settings are applied in order, with later ones overriding earlier ones: the base
            // cell style, then RowStyle, then the brush properties.
            var style = new Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(RowStyle);
            if (RowBackground != null)
                style.SetBackground(RowBackground);
            if (RowForeground != null)
                style.SetForeground(RowForeground);

            return style;
        }

        /// <summary>
        /// Returns the style which applies to <see cref="GridRow"/> that is an alternating row in the viewport.
        /// </summary>
        protected virtual Style GetAlternatingRowStyle()
        {
            var style = new Style(typeof(GridCellView));
            // This builds on the actual row style rather than the cell style, so alternating rows
            // inherit everything set for normal rows and override only their own settings.
            style.Merge(ActualRowStyle);
            style.Merge(AlternatingRowStyle);
            if (AlternatingRowBackground != null)
                style.SetBackground(AlternatingRowBackground);
            if (AlternatingRowForeground != null)
                style.SetForeground(AlternatingRowForeground);

            return style;
        }

        /// <summary>
        /// Returns the style which applies to <see cref="GridRow"/> whose <see cref="GridRow.Type"/> is <see cref="GridRowType.NewRow"/>.
        /// </summary>
        protected virtual Style GetNewRowStyle()
        {
            var style = new Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(NewRowStyle);
            if (NewRowBackground != null)
                style.SetBackground(NewRowBackground);
            if (NewRowForeground != null)
                style.SetForeground(NewRowForeground);

            return style;
        }

        /// <summary>
        /// Returns the style which applies to <see cref="FrameworkElement"/> that represents a <see cref="GridGroupRow"/>. 
        /// </summary>
        protected virtual Style GetGroupRowStyle()
        {
            var style = new Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(GroupRowStyle);
            if (GroupRowBackground != null)
                style.SetBackground(GroupRowBackground);
            if (GroupRowForeground != null)
                style.SetForeground(GroupRowForeground);
            if (GroupRowFontFamily != null)
                style.AddSetter(Control.FontFamilyProperty, GroupRowFontFamily, true);
            // A font size is applied only when it is finite, so an unset (non-finite) size falls
            // back to the merged styles. The same holds for the other font checks, which skip
            // default values.
            if (DoubleEx.IsFinite(GroupRowFontSize))
                style.AddSetter(Control.FontSizeProperty, GroupRowFontSize, true);
            if (GroupRowFontStyle != FontStyleEx.Normal)
                style.AddSetter(Control.FontStyleProperty, GroupRowFontStyle, true);
            if (GroupRowFontWeight != FontWeights.Normal)
                style.AddSetter(Control.FontWeightProperty, GroupRowFontWeight, true);

            return style;
        }

        /// <summary>
        /// Returns the style which applies to <see cref="FrameworkElement"/> that represents a <see cref="GridRow"/> which is col header row.
        /// </summary>
        protected virtual Style GetColumnHeaderStyle()
        {
            var style = new Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(ColumnHeaderStyle);
            if (ColumnHeaderBackground != null)
                style.SetBackground(ColumnHeaderBackground);
            if (ColumnHeaderForeground != null)
                style.SetForeground(ColumnHeaderForeground);
            if (ColumnHeaderFontFamily != null)
                style.AddSetter(Control.FontFamilyProperty, ColumnHeaderFontFamily, true);
            if (DoubleEx.IsFinite(ColumnHeaderFontSize))
                style.AddSetter(Control.FontSizeProperty, ColumnHeaderFontSize, true);
            if (ColumnHeaderFontStyle != FontStyleEx.Normal)
                style.AddSetter(Control.FontStyleProperty, ColumnHeaderFontStyle, true);
            if (ColumnHeaderFontWeight != FontWeights.Normal)
                style.AddSetter(Control.FontWeightProperty, ColumnHeaderFontWeight, true);

            return style;
        }

        /// <summary>
        /// Returns the style which applies to <see cref="FrameworkElement"/> that represents a <see cref="GridRow"/> which is row header column.
        /// </summary>
        protected virtual Style GetRowHeaderStyle()
        {
            var style = new Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(RowHeaderStyle);
            if (RowHeaderBackground != null)
                style.SetBackground(RowHeaderBackground);
            if (RowHeaderForeground != null)
                style.SetForeground(RowHeaderForeground);
            if (RowHeaderFontFamily != null)
                style.AddSetter(Control.FontFamilyProperty, RowHeaderFontFamily, true);
            if (DoubleEx.IsFinite(RowHeaderFontSize))
                style.AddSetter(Control.FontSizeProperty, RowHeaderFontSize, true);
            if (RowHeaderFontStyle != FontStyleEx.Normal)
                style.AddSetter(Control.FontStyleProperty, RowHeaderFontStyle, true);
            if (RowHeaderFontWeight != FontWeights.Normal)
                style.AddSetter(Control.FontWeightProperty, RowHeaderFontWeight, true);

            return style;
        }

        /// <summary>
        /// Returns the style which applies to <see cref="FrameworkElement"/> that represents the top left that has both header row and header column.
        /// </summary>
        protected virtual Style GetTopLeftHeaderStyle()
        {
            var style = new Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(TopLeftHeaderStyle);
            if (TopLeftHeaderBackground != null)
                style.SetBackground(TopLeftHeaderBackground);

            return style;
        }

        /// <summary>
        /// Returns the style which applies to <see cref="FrameworkElement"/> that represents the selected range.
        /// </summary>
        protected override Style GetSelectionStyle()
        {
            var style = new Style(typeof(GridCellView));
            // This starts from the base selection style, not the cell style, so it only overlays
            // the selected look.
            style.Merge(base.SelectionStyle);
            if (SelectionBackground != null)
                GridCellViewStyleEx.SetSelectedBackground(style, SelectionBackground);
            if (SelectionForeground != null)
                style.SetForeground(SelectionForeground);

            return style;
        }

        /// <summary>
        /// The cursor style builds on the actual selection style. Without an explicit cursor
        /// background, it reuses the selection background at alpha 207 of 255 (about 81%), so the
        /// cursor cell stands apart from the rest of the selection.
        /// </summary>
        protected override Style GetCursorStyle()
        {
            var style = new Style(typeof(GridCellView));
            style.Merge(ActualSelectionStyle);
            style.Merge(CursorStyle);

            if (CursorBackground != null)
                GridCellViewStyleEx.SetSelectedBackground(style, CursorBackground);
            else
            {
                var background = GridCellViewStyleEx.GetSelectedBackground(ActualSelectionStyle);
                if(background != null)
                    GridCellViewStyleEx.SetSelectedBackground(style, background.WithAlpha(207));
            }

            // The foreground falls back from the cursor brush to the selection brush. If neither
            // is set, the merged styles decide.
            if(CursorForeground != null)
                style.SetForeground(CursorForeground);
            else if (SelectionForeground != null)
                style.SetForeground(SelectionForeground);

            return style;
        }

        /// <summary>
        /// Returns the style which applies to <see cref="FrameworkElement"/> that represents the selected column header.
        /// </summary>
        protected virtual Style GetColumnHeaderSelectedStyle()
        {
            // This does not merge the cell style. It only layers the selected look on top of the
            // header style.
            var style = new Style(typeof(GridCellView));
            style.Merge(ColumnHeaderSelectedStyle);
            if (ColumnHeaderSelectedBackground != null)
                GridCellViewStyleEx.SetSelectedBackground(style, ColumnHeaderSelectedBackground);
            if (ColumnHeaderSelectedForeground != null)
                style.SetForeground(ColumnHeaderSelectedForeground);

            return style;
        }

        /// <summary>
        /// Returns the style which applies to <see cref="FrameworkElement"/> that represents the selected row header.
        /// </summary>
        protected virtual Style GetRowHeaderSelectedStyle()
        {
            var style = new Style(typeof(GridCellView));
            style.Merge(RowHeaderSelectedStyle);
            if (RowHeaderSelectedBackground != null)
                GridCellViewStyleEx.SetSelectedBackground(style, RowHeaderSelectedBackground);
            if (RowHeaderSelectedForeground != null)
                style.SetForeground(RowHeaderSelectedForeground);

            return style;
        }

        protected void InvalidateRowStyle()
        {
            _actualRowStyle.Invalidate();
        }

        protected void InvalidateAlternatingRowStyle()
        {
            _actualAlternatingRowStyle.Invalidate();
        }

        protected void InvalidateNewRowStyle()
        {
            _actualNewRowStyle.Invalidate();
        }

        protected void InvalidateGroupRowStyle()
        {
            _actualGroupRowStyle.Invalidate();
        }

        protected void InvalidateColumnHeaderStyle()
        {
            _actualColumnHeaderStyle.Invalidate();
        }

        protected void InvalidateRowHeaderStyle()
        {
            _actualRowHeaderStyle.Invalidate();
        }

        protected void InvalidateTopLeftHeaderStyle()
        {
            _actualTopLeftHeaderStyle.Invalidate();
        }

        protected void InvalidateColumnHeaderSelectedStyle()
        {
            _actualColumnHeaderSelectedStyle.Invalidate();
        }

        protected void InvalidateRowHeaderSelectedStyle()
        {
            _actualRowHeaderSelectedStyle.Invalidate();
        }

        #endregion style

        #region group

        /// <summary>
        /// Collapses the group level that is specified and expands all other group levels.
        /// </summary>
        /// <param name="level">The level of group.</param>
        public void CollapseGroups(int level = 0)
        {
            // Animations are off only until this scope ends, so collapsing many groups happens at
            // once.
            using var _ = Rows.DisableAnimations();

            // Groups at the given level are collapsed. Groups at every other level are explicitly
            // expanded, not left as they were.
            foreach (var g in Rows.OfType<GridGroupRow>())
                g.IsCollapsed = g.Level == level;
        }

        /// <summary>
        /// A user-supplied converter takes priority over the default one.
        /// </summary>
        internal IValueConverter ActualGroupHeaderConverter => GroupHeaderConverter ?? DefaultGroupHeaderConverter;

        private IValueConverter DefaultGroupHeaderConverter { get; set; }

        #endregion group

        #region AutoSize

        public void AutoSizeColumn(int col, bool header = false)
        {
            AutoSizeColumns(col, col, header);
        }

        public void AutoSizeColumns(int startCol, int endCol, bool header = false)
        {
            // Both ends are clamped to the valid index range of the chosen collection. header
            // selects the row header columns.
            startCol = MathEx.Between(0, (header ? RowHeaderColumns.Count : Columns.Count) - 1, startCol, true);
            endCol = MathEx.Between(0, (header ? RowHeaderColumns.Count : Columns.Count) - 1, endCol, true);
            for (int i = startCol; i <= endCol; i++)
            {
                if (header)
                {
                    RowHeaderColumns[i].Width = GridLength.Auto;
                    // Setting the width to Auto alone is not enough. The factory is told the
                    // dimension changed so the column is measured again.
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(true, i));
                }
                else
                {
                    Columns[i].Width = GridLength.Auto;
                    CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(false, i));
                }
            }
            // One refresh is done after the loop instead of one for each column.
            Refresh();
        }

        public void AutoSizeRow(int row, bool header = false)
        {
            AutoSizeRows(row, row, header);
        }

        public void AutoSizeRows(int startRow, int endRow, bool header = false)
        {
            // Both ends are clamped to the valid index range of the chosen collection. header
            // selects the column header rows.
            startRow = MathEx.Between(0, (header ? ColumnHeaderRows.Count : Rows.Count) - 1, startRow, true);
            endRow = MathEx.Between(0, (header ? ColumnHeaderRows.Count : Rows.Count) - 1, endRow, true);
            for (int i = startRow; i <= endRow; i++)
            {
                if (header)
                {
                    ColumnHeaderRows[i].Height = GridLength.Auto;
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(true, i));
                }
                else
                {
                    Rows[i].Height = GridLength.Auto;
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(false, i));
                }
            }
            Refresh();
        }


        #endregion

        /// <summary>
        /// The frozen count is never more than the number of columns, so a large FrozenColumns
        /// value does not run past the collection.
        /// </summary>
        internal int ActualFrozenColumns
        {
            get => System.Math.Min(FrozenColumns, Columns.Count);
        }

        /// <summary>
        /// The frozen count is never more than the number of rows.
        /// </summary>
        internal int ActualFrozenRows
        {
            get => System.Math.Min(FrozenRows, Rows.Count);
        }

        private void OnRowsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
