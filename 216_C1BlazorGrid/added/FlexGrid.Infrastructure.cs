// Written for the build: FlexGrid's members that its own files, rows, columns, cells and behaviours call and no
// Blazor file holds: drag and drop of rows and columns, the handlers of its row and column collections, cell values
// and texts, refresh and scrolling in panel coordinates, the cached row and header styles, the data binding of
// ItemsSource and the generation of columns, row deletion, and the FilterChanged event. Written after the WinUI edition of the
// grid (163's FlexGrid.cs), on the Blazor types.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.DataCollection;

namespace C1.Blazor.Grid
{
    public partial class FlexGrid
    {
        #region DragDrop

        internal bool CanDragRow(bool isHeader, int row)
        {
            var rows = isHeader ? ColumnHeaderRows : Rows;
            return row >= 0 && row < rows.Count && rows[row].ActualAllowDragging;
        }

        internal bool CanDragColumn(bool isHeader, int column)
        {
            var columns = isHeader ? RowHeaderColumns : Columns;
            return column >= 0 && column < columns.Count && columns[column].ActualAllowDragging;
        }

        /// <summary>
        /// Every column between the two positions, ends included, must allow dragging, as the moved column shifts each
        /// column it passes.
        /// </summary>
        internal bool CanDropColumn(bool isHeader, int from, int to)
        {
            var columns = isHeader ? RowHeaderColumns : Columns;
            for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++)
            {
                if (i < 0 || i >= columns.Count || !columns[i].ActualAllowDragging)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Every row between the two positions, ends included, must allow dragging.
        /// </summary>
        internal bool CanDropRow(bool isHeader, int from, int to)
        {
            var rows = isHeader ? ColumnHeaderRows : Rows;
            for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++)
            {
                if (i < 0 || i >= rows.Count || !rows[i].ActualAllowDragging)
                    return false;
            }
            return true;
        }

        internal Task DropColumnAsync(bool isHeader, int from, int to)
        {
            var collection = isHeader ? RowHeaderColumns : Columns;
            collection.Move(from, to);
            return Task.CompletedTask;
        }

        internal Task DropRowAsync(bool isHeader, int from, int to)
        {
            var collection = isHeader ? ColumnHeaderRows : Rows;
            collection.Move(from, to);
            return Task.CompletedTask;
        }

        #endregion DragDrop

        #region delete

        /// <summary>
        /// Removes the removable bound rows between the two rows (ends included) from their data collection, after
        /// one <see cref="RowEditEnding"/> for the batch, which may cancel it.
        /// </summary>
        internal async Task DeleteRows(int row, int row2)
        {
            var dataRows = new System.Collections.Generic.List<GridBoundRow>();
            for (var r = row; r <= row2; r++)
            {
                // Rows that cannot be removed or are already being removed are skipped.
                if (CanDeleteRow(r) && !_removingRows.Contains(r))
                    dataRows.Add((GridBoundRow)Rows[r]);
            }
            if (dataRows.Count == 0)
                return;

            var ea = new GridCellEditEventArgs(true, GridCellType.Cell, new GridCellRange(dataRows[0].Index, -1), null, false);
            OnRowEditEnding(ea);
            if (ea.Cancel)
                return;

            await _editingRowSemaphore.WaitAsync();
            try
            {
                _removingRows.AddRange(dataRows.Select(r => r.Index));
                // Items are removed one at a time by their own data index, last first, so the indices of the
                // others stay valid.
                foreach (var bRow in dataRows.OrderByDescending(r => r.DataIndex))
                    await bRow.DataCollection.RemoveAsync(bRow.DataIndex);
            }
            finally
            {
                _editingRow = -1;
                _removingRows.Clear();
                _editingRowSemaphore.Release();
            }
        }

        #endregion delete

        /// <summary>
        /// Selects a range of cells and scrolls it into view.
        /// </summary>
        public void Select(GridCellRange range)
        {
            Select(range, true);
        }

        #region collection events handler

        /// <summary>
        /// Runs before the column collection changes, while the old indices are valid and the loaded rows still see
        /// the old columns.
        /// </summary>
        private void OnColumnsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isHeader = sender == RowHeaderColumns;
            var coll = sender as GridColumnCollection;
            // Changes that drop columns reach the loaded rows, which forget their unbound values of those columns.
            if (e.Action == NotifyCollectionChangedAction.Remove ||
                e.Action == NotifyCollectionChangedAction.Replace ||
                e.Action == NotifyCollectionChangedAction.Reset)
            {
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
        /// The after-change half of <see cref="OnColumnsChanging"/>, against the updated collection.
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
        }

        /// <summary>
        /// Runs before the row collection changes; an edit of a removed or replaced row (or of any row, on reset) is
        /// aborted before the row leaves.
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
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, coll.AnimationsEnabled));
                    if (!isHeader && _editingRow >= e.OldStartingIndex && _editingRow < (e.OldStartingIndex + e.OldItems.Count) && _editingRowState == GridRowEditingState.Editing)
                        FinishRowEditing(true, false).GetAwaiter().GetResult();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateReplaceChange(isHeader, e.OldStartingIndex, e.OldItems.Count, e.NewItems.Count));
                    if (!isHeader && _editingRow >= e.OldStartingIndex && _editingRow < (e.OldStartingIndex + e.OldItems.Count) && _editingRowState == GridRowEditingState.Editing)
                        FinishRowEditing(true, false).GetAwaiter().GetResult();
                    break;
                case NotifyCollectionChangedAction.Reset:
                    CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateResetChange(isHeader));
                    if (!isHeader && _editingRow != -1 && _editingRowState == GridRowEditingState.Editing)
                        FinishRowEditing(true, false).GetAwaiter().GetResult();
                    break;
            }
        }

        /// <summary>
        /// Runs after the row collection changes: moves the edited row's index with its item, then tells the cell
        /// factory.
        /// </summary>
        private void OnRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isHeader = sender == ColumnHeaderRows;
            var coll = sender as GridRowCollection;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (!isHeader && _editingRow != -1 && _editingRow >= e.NewStartingIndex)
                        _editingRow += e.NewItems.Count;
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateAddChange(isHeader, e.NewStartingIndex, e.NewItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Move:
                    if (!isHeader && _editingRow != -1)
                    {
                        int start = Math.Min(e.OldStartingIndex, e.NewStartingIndex);
                        int count = Math.Abs(e.OldStartingIndex - e.NewStartingIndex) + e.OldItems.Count;
                        if (_editingRow >= e.OldStartingIndex && _editingRow < (e.OldStartingIndex + e.OldItems.Count))
                            _editingRow += e.NewStartingIndex - e.OldStartingIndex;
                        else if (_editingRow >= start && _editingRow < (start + count))
                            _editingRow -= e.OldItems.Count * Math.Sign(e.NewStartingIndex - e.OldStartingIndex);
                    }
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateMoveChange(isHeader, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count, coll.AnimationsEnabled));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (!isHeader && _editingRow >= (e.OldStartingIndex + e.OldItems.Count))
                        _editingRow -= e.OldItems.Count;
                    CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateRemoveChange(isHeader, e.OldStartingIndex, e.OldItems.Count, coll.AnimationsEnabled));
                    break;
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
        /// Gets or sets the data value at the specified row and column.
        /// </summary>
        public object this[int row, int col]
        {
            get => GetCellValue(new GridCellRange(row, col));
            set => SetCellValue(new GridCellRange(row, col), value);
        }

        /// <summary>
        /// Gets or sets the data value at the specified row and column.
        /// </summary>
        public object this[GridRow row, GridColumn col]
        {
            get => GetCellValue(GridCellType.Cell, row, col);
            set => SetCellValue(GridCellType.Cell, row, col, value);
        }

        /// <summary>
        /// Cell and row header cells stand on the data rows, the others on the column header rows.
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
        /// Cell and column header cells stand on the data columns, the others on the row header columns.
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

        /// <summary>Gets the value of a cell.</summary>
        public object GetCellValue(GridCellRange range) => GetCellValue(GridCellType.Cell, range);

        /// <summary>Gets the value of a cell of the given area.</summary>
        public object GetCellValue(GridCellType cellType, GridCellRange range)
        {
            return GetCellValue(cellType, GetRow(cellType, range.Row), GetColumn(cellType, range.Column));
        }

        /// <summary>Gets the value of a cell of the given area.</summary>
        public object GetCellValue(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellValue(cellType, column);
        }

        /// <summary>Gets the formatted text of a cell.</summary>
        public string GetCellText(GridCellRange range) => GetCellText(GridCellType.Cell, range);

        /// <summary>Gets the formatted text of a cell of the given area.</summary>
        public string GetCellText(GridCellType cellType, GridCellRange range)
        {
            return GetCellText(cellType, GetRow(cellType, range.Row), GetColumn(cellType, range.Column));
        }

        /// <summary>Gets the formatted text of a cell of the given area.</summary>
        public string GetCellText(GridCellType cellType, GridRow row, GridColumn column)
        {
            return row.GetCellText(cellType, column);
        }

        /// <summary>Sets the value of every cell of a range.</summary>
        public void SetCellValue(GridCellRange range, object value) => SetCellValue(GridCellType.Cell, range, value);

        /// <summary>Sets the value of every cell of a range of the given area.</summary>
        public void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
            foreach (var cell in range.Cells)
                SetCellValue(cellType, GetRow(cellType, cell.Row), GetColumn(cellType, cell.Column), value);
        }

        /// <summary>Sets the value of a cell of the given area.</summary>
        public void SetCellValue(GridCellType cellType, int row, int column, object value)
        {
            SetCellValue(cellType, GetRow(cellType, row), GetColumn(cellType, column), value);
        }

        /// <summary>
        /// Sets the value of a cell of the given area and redraws the merged block that holds it.
        /// </summary>
        public void SetCellValue(GridCellType cellType, GridRow row, GridColumn column, object value)
        {
            row.SetCellValue(cellType, column, value);
            var (mergedCellType, mergedRange) = ExpandToMergedRanges(cellType, new GridCellRange(row.Index, column.Index));
            if (mergedCellType != null)
                Refresh(mergedCellType, mergedRange);
        }

        /// <summary>
        /// Widens a panel range to the merged blocks it touches; unchanged where the area does not merge.
        /// </summary>
        internal (GridCellType? cellType, GridCellRange range) ExpandToMergedRanges(GridCellType cellType, GridCellRange range)
        {
            if (!ActualAllowMerging.CanMergeCellType(cellType))
                return (cellType, range);
            GridControlRange globalRange = CellFactory.ConvertToGlobalRange(cellType, range);
            globalRange = base.ExpandToMergedRanges(globalRange);
            var panelRange = CellFactory.ConvertToPanelRange(globalRange);
            return (panelRange.CellType, panelRange.Range);
        }

        /// <summary>
        /// Refreshes the cells of a range of an area; a null area or range stands for all.
        /// </summary>
        public void Refresh(GridCellType? cellType, GridCellRange range = null)
        {
            base.Refresh(CellFactory.ConvertToGlobalRange(cellType, range));
        }

        #endregion cell operation

        #region scroll

        /// <summary>
        /// Scrolls the specified cell into view.
        /// </summary>
        public void ScrollIntoView(int row, int col, double padding = 8.0, bool disableAnimation = false)
        {
            ScrollIntoView(new GridCellRange(row, col), padding, disableAnimation);
        }

        internal void ScrollIntoView(GridCellRange range, double padding = 8.0, bool disableAnimation = false)
        {
            base.ScrollIntoView(CellFactory.ConvertToGlobalRange(GridCellType.Cell, range), padding, disableAnimation);
        }

        #endregion scroll

        #region style

        /// <summary>Gets the style of the data rows.</summary>
        public C1Style ActualRowStyle => _actualRowStyle.Value;
        /// <summary>Gets the style of the alternating data rows.</summary>
        public C1Style ActualAlternatingRowStyle => _actualAlternatingRowStyle.Value;
        /// <summary>Gets the style of the new row.</summary>
        public C1Style ActualNewRowStyle => _actualNewRowStyle.Value;
        /// <summary>Gets the style of the group rows.</summary>
        public C1Style ActualGroupRowStyle => _actualGroupRowStyle.Value;
        /// <summary>Gets the style of the column headers.</summary>
        public C1Style ActualColumnHeaderStyle => _actualColumnHeaderStyle.Value;
        /// <summary>Gets the style of the row headers.</summary>
        public C1Style ActualRowHeaderStyle => _actualRowHeaderStyle.Value;
        /// <summary>Gets the style of the top-left cells.</summary>
        public C1Style ActualTopLeftHeaderStyle => _actualTopLeftHeaderStyle.Value;
        /// <summary>Gets the style of the selected column headers.</summary>
        public C1Style ActualColumnHeaderSelectedStyle => _actualColumnHeaderSelectedStyle.Value;
        /// <summary>Gets the style of the selected row headers.</summary>
        public C1Style ActualRowHeaderSelectedStyle => _actualRowHeaderSelectedStyle.Value;

        /// <summary>
        /// The style of the data rows: the cell style, then <see cref="RowStyle"/>, then the row brushes.
        /// </summary>
        protected virtual C1Style GetRowStyle()
        {
            var style = new C1Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(RowStyle);
            if (RowBackground != null)
                style.SetBackground(RowBackground);
            if (RowForeground != null)
                style.SetForeground(RowForeground);
            return style;
        }

        /// <summary>
        /// The style of the alternating rows, over the row style.
        /// </summary>
        protected virtual C1Style GetAlternatingRowStyle()
        {
            var style = new C1Style(typeof(GridCellView));
            style.Merge(ActualRowStyle);
            style.Merge(AlternatingRowStyle);
            if (AlternatingRowBackground != null)
                style.SetBackground(AlternatingRowBackground);
            if (AlternatingRowForeground != null)
                style.SetForeground(AlternatingRowForeground);
            return style;
        }

        /// <summary>The style of the new row.</summary>
        protected virtual C1Style GetNewRowStyle()
        {
            var style = new C1Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(NewRowStyle);
            if (NewRowBackground != null)
                style.SetBackground(NewRowBackground);
            if (NewRowForeground != null)
                style.SetForeground(NewRowForeground);
            return style;
        }

        /// <summary>The style of the group rows (their font is the grid's group-row font).</summary>
        protected virtual C1Style GetGroupRowStyle()
        {
            var style = new C1Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(GroupRowStyle);
            if (GroupRowBackground != null)
                style.SetBackground(GroupRowBackground);
            if (GroupRowForeground != null)
                style.SetForeground(GroupRowForeground);
            return style;
        }

        /// <summary>The style of the column headers (their font is the grid's column-header font).</summary>
        protected virtual C1Style GetColumnHeaderStyle()
        {
            var style = new C1Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(ColumnHeaderStyle);
            if (ColumnHeaderBackground != null)
                style.SetBackground(ColumnHeaderBackground);
            if (ColumnHeaderForeground != null)
                style.SetForeground(ColumnHeaderForeground);
            return style;
        }

        /// <summary>The style of the row headers (their font is the grid's row-header font).</summary>
        protected virtual C1Style GetRowHeaderStyle()
        {
            var style = new C1Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(RowHeaderStyle);
            if (RowHeaderBackground != null)
                style.SetBackground(RowHeaderBackground);
            if (RowHeaderForeground != null)
                style.SetForeground(RowHeaderForeground);
            return style;
        }

        /// <summary>The style of the top-left cells.</summary>
        protected virtual C1Style GetTopLeftHeaderStyle()
        {
            var style = new C1Style(typeof(GridCellView));
            style.Merge(ActualCellStyle);
            style.Merge(TopLeftHeaderStyle);
            if (TopLeftHeaderBackground != null)
                style.SetBackground(TopLeftHeaderBackground);
            return style;
        }

        /// <summary>The look of the selected column headers, layered over the header style.</summary>
        protected virtual C1Style GetColumnHeaderSelectedStyle()
        {
            var style = new C1Style(typeof(GridCellView));
            style.Merge(ColumnHeaderSelectedStyle);
            if (ColumnHeaderSelectedBackground != null)
                style.SetBackground(ColumnHeaderSelectedBackground);
            if (ColumnHeaderSelectedForeground != null)
                style.SetForeground(ColumnHeaderSelectedForeground);
            return style;
        }

        /// <summary>
        /// The look of the selected cells: the base selection style, then the selection brushes.
        /// </summary>
        protected override C1Style GetSelectionStyle()
        {
            var style = new C1Style(typeof(GridCellView));
            style.Merge(base.GetSelectionStyle());
            if (SelectionBackground != null)
                style.SetBackground(SelectionBackground);
            if (SelectionForeground != null)
                style.SetForeground(SelectionForeground);
            return style;
        }

        /// <summary>
        /// The look of the cursor cell, over the selection style: without a cursor background it takes the selection
        /// background at alpha 207 of 255, so the cursor stands apart from the rest of the selection; its foreground
        /// falls back from the cursor's to the selection's.
        /// </summary>
        protected override C1Style GetCursorStyle()
        {
            var style = new C1Style(typeof(GridCellView));
            style.Merge(ActualSelectionStyle);
            style.Merge(base.GetCursorStyle());
            if (CursorBackground != null)
                style.SetBackground(CursorBackground);
            else
            {
                var background = ActualSelectionStyle.GetBackground();
                if (background != null)
                    style.SetBackground(C1Color.FromArgb(207, background.R, background.G, background.B));
            }
            if (CursorForeground != null)
                style.SetForeground(CursorForeground);
            else if (SelectionForeground != null)
                style.SetForeground(SelectionForeground);
            return style;
        }

        #endregion style

        #region data source

        private IDataCollection<object> _boundView;

        /// <summary>
        /// Before a new items source: raises <see cref="ItemsSourceChanging"/>.
        /// </summary>
        private void OnItemsSourceChanging(IEnumerable oldValue, IEnumerable newValue)
        {
            OnItemsSourceChanging();
        }

        /// <summary>
        /// Binds the rows to a data collection over the new source (the source itself when it is one), generates
        /// the columns and raises <see cref="ItemsSourceChanged"/>.
        /// </summary>
        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // A source set by the program replaces the design-time sample data for good.
            if (!_isLoadingDesignTimeData)
                _isItemsSourceForDesignTime = false;
            if (_boundView != null)
                _boundView.CollectionChanged -= OnDataCollectionChanged;
            _view = newValue == null ? null : newValue as IDataCollection<object> ?? new C1DataCollection<object>(newValue);
            _boundView = _view;
            _viewFilter = _view?.GetFilterExpression();
            if (_view != null)
                _view.CollectionChanged += OnDataCollectionChanged;
            _rows.SetItemsSource(_view);
            GenerateColumns();
            OnItemsSourceChanged();
        }

        private FilterExpression _viewFilter;

        /// <summary>
        /// A reset of the data collection with another filter than before raises <see cref="FilterChanged"/>.
        /// </summary>
        private void OnDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var filter = _view?.GetFilterExpression();
            if (!ReferenceEquals(filter, _viewFilter))
            {
                _viewFilter = filter;
                OnFilterChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replaces the generated columns with one column per public readable property of the item type (browsable
        /// ones), each offered to <see cref="AutoGeneratingColumn"/> first; nothing is generated when
        /// <see cref="AutoGenerateColumns"/> is off.
        /// </summary>
        private void GenerateColumns()
        {
            if (_columns == null)
                return;
            try
            {
                IsAutoGenerating = true;
                for (int i = _columns.Count - 1; i >= 0; i--)
                {
                    if (_columns[i].IsAutoGenerated)
                        _columns.RemoveAt(i);
                }
                if (!AutoGenerateColumns || _view == null)
                    return;
                var itemType = _view.GetItemType();
                if (itemType == null || itemType == typeof(object))
                    return;
                foreach (var property in itemType.GetRuntimeProperties())
                {
                    if (property.GetMethod == null || !property.GetMethod.IsPublic || property.GetMethod.IsStatic || property.GetIndexParameters().Length > 0)
                        continue;
                    if (property.GetCustomAttribute<BrowsableAttribute>()?.Browsable == false)
                        continue;
                    var e = new GridAutoGeneratingColumnEventArgs(property, new GridColumn(property));
                    OnAutoGeneratingColumn(e);
                    if (e.Cancel || e.Column == null)
                        continue;
                    e.Column.IsAutoGenerated = true;
                    _columns.Add(e.Column);
                }
            }
            finally
            {
                IsAutoGenerating = false;
            }
        }

        #endregion data source

        #region events

        /// <summary>
        /// Occurs when the filter of the grid's data collection changes.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public EventHandler FilterChanged { get; set; }

        /// <summary>
        /// Raises <see cref="FilterChanged"/>.
        /// </summary>
        protected virtual void OnFilterChanged(EventArgs e) => FilterChanged?.Invoke(this, e);

        #endregion events

        /// <summary>
        /// Colours are values in this edition: nothing to freeze.
        /// </summary>
        private static void FreezeBrush(C1Color brush)
        {
        }
    }
}
