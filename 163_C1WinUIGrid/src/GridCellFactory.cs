using C1.WinUI.Core;
using C1.WinUI.GridControl.Cells;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Implements a base class for adapting grid cells in a GridControl.
    /// </summary>
    public partial class GridCellFactory : GridControlAdapter
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellFactory"/> class.
        /// </summary>
        public GridCellFactory()
        {
        }

        #endregion constructors

        #region public

        /// <summary>
        /// Gets the <see cref="FlexGrid"/> owner of this <see cref="GridCellFactory"/>.
        /// </summary>
        public virtual FlexGrid Grid => Parent?.Grid ?? base.Grid as FlexGrid;

        /// <summary>
        /// Gets the parent <see cref="GridCellFactory"/> of this <see cref="GridCellFactory"/>.
        /// </summary>
        protected internal GridCellFactory Parent { get; internal set; }

        #endregion

        #region GridAdapter overrides

        /// <inheritdoc/>
        public sealed override int ColumnsCount => CellsColumnsCount + RowHeaderColumnsCount;

        /// <inheritdoc/>
        public sealed override int RowsCount => CellsRowsCount + ColumnHeaderRowsCount;

        /// <inheritdoc/>
        public sealed override GridControlRange NavigableRange => new GridControlRange(ColumnHeaderRowsCount, RowHeaderColumnsCount, CellsRowsCount, CellsColumnsCount);

        /// <inheritdoc/>
        protected internal sealed override ColumnInfo GetColumnInfo(int column)
        {
            var (isHeader, index) = ConvertToPanelColumnIndex(column);
            return GetColumnInfo(isHeader, index);
        }

        /// <inheritdoc/>
        protected internal sealed override RowInfo GetRowInfo(int row)
        {
            var (isHeader, index) = ConvertToPanelRowIndex(row);
            return GetRowInfo(isHeader, index);
        }

        /// <inheritdoc/>
        protected internal sealed override GridControlRange GetMergedRange(GridControlRange range)
        {
            // The merge manager works in panel coordinates. The range is converted into the panel,
            // merged there, and converted back, so a merge never extends across a panel boundary.
            var (cellType, cellRange) = Grid.CellFactory.ConvertToPanelRange(range);
            var mergedRange = Grid.MergeManager.GetMergedRange(cellType.Value, cellRange);
            return Grid.CellFactory.ConvertToGlobalRange(cellType, mergedRange);
        }

        /// <inheritdoc/>
        protected internal sealed override bool CanSetColumnWidth(int row, int column)
        {
            // Only a cell in the column header rows can start a column resize. Any row at or below
            // ColumnHeaderRowsCount refuses.
            if (row >= ColumnHeaderRowsCount)
                return false;

            var (isHeader, index) = ConvertToPanelColumnIndex(column);
            return CanSetColumnWidth(isHeader, index);
        }

        /// <inheritdoc/>
        protected internal sealed override void SetColumnWidth(int column, double width)
        {
            var (isHeader, index) = ConvertToPanelColumnIndex(column);
            SetColumnWidth(isHeader, index, width);
        }

        /// <inheritdoc/>
        protected internal sealed override bool CanSetRowHeight(int row, int column)
        {
            // Only a cell in the row header columns can start a row resize. Any column at or
            // beyond RowHeaderColumnsCount refuses.
            if (column >= RowHeaderColumnsCount)
                return false;

            var (isHeader, index) = ConvertToPanelRowIndex(row);
            return CanSetRowHeight(isHeader, index);
        }

        /// <inheritdoc/>
        protected internal sealed override void SetRowHeight(int row, double height)
        {
            var (isHeader, index) = ConvertToPanelRowIndex(row);
            SetRowHeight(isHeader, index, height);
        }

        /// <inheritdoc/>
        protected internal sealed override bool SaveDesiredCellSize(GridControlRange range)
        {
            var (cellType, cellRange) = ConvertToPanelRange(range);
            return SaveDesiredCellSize(cellType.Value, cellRange);
        }

        /// <inheritdoc/>
        public sealed override void PrepareCell(GridControlRange range, GridControlCellView cell, Thickness internalBorders)
        {
            var (cellType, cellRange) = ConvertToPanelRange(range);
            PrepareCell(cellType.Value, cellRange, cell as GridCellView, internalBorders);
        }

        /// <inheritdoc/>
        public sealed override object GetCellKind(GridControlRange range)
        {
            var (cellType, cellRange) = ConvertToPanelRange(range);
            return GetCellContentType(cellType.Value, cellRange);
        }
    
        /// <inheritdoc/>
        public sealed override GridControlCellView CreateCell(GridControlRange range, object cellKind)
        {
            // A new view is created for each call, and its content comes from the row for this
            // panel and content kind.
            var cell = new GridCellView();
            var (cellType, cellRange) = ConvertToPanelRange(range);
            cell.Content = CreateCellContent(cellType.Value, cellRange, cellKind);

            return cell;
        }

        /// <inheritdoc/>
        public sealed override void BindCell(GridControlRange range, GridControlCellView cell)
        {
            var (cellType, cellRange) = ConvertToPanelRange(range);
            // The content is bound through the holder of the view that is being reused.
            BindCellContent(cellType.Value, cellRange, cell.Holder.Content);
        }

        /// <inheritdoc/>
        public sealed override void UnbindCell(GridControlRange range, GridControlCellView cell)
        {
            var (cellType, cellRange) = ConvertToPanelRange(range);
            UnbindCellContent(cellType.Value, cellRange, cell.Holder.Content);
        }

        /// <inheritdoc/>
        protected internal sealed override void ApplySelectionState(GridControlRange range, GridControlCellView cell)
        {
            var (cellType, cellRange) = ConvertToPanelRange(range);
            ApplySelectionState(cellType.Value, cellRange, cell as GridCellView);
        }

        /// <inheritdoc/>
        public sealed override string GetCellText(GridControlRange range)
        {
            var (cellType, cellRange) = ConvertToPanelRange(range);
            return GetCellText(cellType.Value, cellRange);
        }

        /// <inheritdoc/>
        public sealed override void SetCellValue(GridControlRange range, object value)
        {
            var (cellType, cellRange) = ConvertToPanelRange(range);
            SetCellValue(cellType.Value, cellRange, value);
        }

        /// <inheritdoc/>
        public sealed override bool AllowEditing(GridControlRange range)
        {
            var (cellType, cellRange) = ConvertToPanelRange(range);
            // Only data cells are editable. Header and corner cells always return false before the
            // panel override is reached.
            if (cellType != GridCellType.Cell)
                return false;

            return AllowEditing(cellRange);
        }

        /// <inheritdoc/>
        public sealed override FrameworkElement CreateCellEditor(GridControlRange range)
        {
            // The editor methods use only the panel range and index Grid.Rows and Grid.Columns.
            // They rely on AllowEditing having limited editing to data cells, because header panel
            // indices would address the wrong row or column.
            var (cellType, cellRange) = ConvertToPanelRange(range);
            return CreateCellEditor(cellRange);
        }

        /// <inheritdoc/>
        public sealed override void OnEditEnded(GridControlRange range, FrameworkElement editor, bool editCancelled)
        {
            var (cellType, cellRange) = ConvertToPanelRange(range);
            OnEditEnded(cellRange, editor, editCancelled);
        }

        /// <inheritdoc/>
        protected internal sealed override bool CanDragColumn(int row, int column)
        {
            // Column dragging starts only from the column header rows, as with resizing.
            if (row >= ColumnHeaderRowsCount)
                return false;

            var (isHeader, index) = ConvertToPanelColumnIndex(column);
            return CanDragColumn(isHeader, index);
        }

        /// <inheritdoc/>
        protected internal sealed override bool CanDropColumn(int from, int to)
        {
            var (fromIsHeader, fromColumn) = ConvertToPanelColumnIndex(from);
            var (toIsHeader, toColumn) = ConvertToPanelColumnIndex(to);

            // A drop is allowed only within the same panel. A column cannot move between the row
            // header columns and the data columns.
            return fromIsHeader == toIsHeader && CanDropColumn(fromIsHeader, fromColumn, toColumn);
        }

        /// <inheritdoc/>
        protected internal sealed override bool CanDragRow(int row, int column)
        {
            // Row dragging starts only from the row header columns.
            if (column >= RowHeaderColumnsCount)
                return false;

            var (isHeader, index) = ConvertToPanelRowIndex(row);
            return CanDragRow(isHeader, index);
        }

        /// <inheritdoc/>
        protected internal sealed override bool CanDropRow(int from, int to)
        {
            var (fromIsHeader, fromColumn) = ConvertToPanelRowIndex(from);
            var (toIsHeader, toColumn) = ConvertToPanelRowIndex(to);

            // A row cannot move between the column header rows and the data rows.
            return fromIsHeader == toIsHeader && CanDropRow(fromIsHeader, fromColumn, toColumn);
        }

        /// <inheritdoc/>
        protected internal sealed override async Task DropColumnAsync(int from, int to)
        {
            var (fromIsHeader, fromColumn) = ConvertToPanelColumnIndex(from);
            var (toIsHeader, toColumn) = ConvertToPanelColumnIndex(to);

            // A move across panels is ignored without error, which matches CanDropColumn returning
            // false.
            if (fromIsHeader == toIsHeader)
                await DropColumnAsync(fromIsHeader, fromColumn, toColumn);
        }

        /// <inheritdoc/>
        protected internal sealed override async Task DropRowAsync(int from, int to)
        {
            var (fromIsHeader, fromColumn) = ConvertToPanelRowIndex(from);
            var (toIsHeader, toColumn) = ConvertToPanelRowIndex(to);

            // A move across panels is ignored without error, which matches CanDropRow returning
            // false.
            if (fromIsHeader == toIsHeader)
                await DropRowAsync(fromIsHeader, fromColumn, toColumn);
        }

        /// <summary>
        /// Invokes when changes in columns of one of the underlying panels is about to occur.
        /// </summary>
        /// <param name="change">The <see cref="GridCellFactoryNotifyChange"/> describing the change.</param>
        protected internal void OnColumnsChanging(GridCellFactoryNotifyChange change)
        {
            // Forwards a change to one panel's columns to the base adapter, with start indices
            // shifted into global space. Counts, visibility and animation flags pass through
            // unchanged. Reset carries no index. Actions not listed here are dropped.
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    OnColumnsChanging(GridControlAdapterNotifyChange.CreateAddChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Remove:
                    OnColumnsChanging(GridControlAdapterNotifyChange.CreateRemoveChange(
                        ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex),
                        change.OldItemsCount, change.IsAnimated));
                    break;

                // Replace takes its start from NewStartingIndex only. Old and new ranges are
                // assumed to start at the same index.
                case GridControlAdapterNotifyChangeAction.Replace:
                    OnColumnsChanging(GridControlAdapterNotifyChange.CreateReplaceChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex),
                        change.OldItemsCount, change.NewItemsCount));
                    break;

                // For Move, both ends are shifted with the same IsHeader, so a move is assumed to
                // stay within one panel.
                case GridControlAdapterNotifyChangeAction.Move:
                    OnColumnsChanging(GridControlAdapterNotifyChange.CreateMoveChange(
                        ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex),
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Reset:
                    OnColumnsChanging(GridControlAdapterNotifyChange.CreateResetChange());
                    break;

                case GridControlAdapterNotifyChangeAction.Visibility:
                    OnColumnsChanging(GridControlAdapterNotifyChange.CreateVisibilityChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsVisible, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnColumnsChanging(GridControlAdapterNotifyChange.CreateDimensionChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex)));
                    break;
            }
        }

        /// <summary>
        /// Invokes when changes in columns of one of the underlying panels has occurred.
        /// </summary>
        /// <param name="change">The <see cref="GridCellFactoryNotifyChange"/> describing the change.</param>
        protected internal void OnColumnsChanged(GridCellFactoryNotifyChange change)
        {
            // Forwards the completed column change, mapped the same way as OnColumnsChanging, so
            // the "changing" and "changed" notifications report matching global indices.
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    OnColumnsChanged(GridControlAdapterNotifyChange.CreateAddChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Remove:
                    OnColumnsChanged(GridControlAdapterNotifyChange.CreateRemoveChange(
                        ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex),
                        change.OldItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Replace:
                    OnColumnsChanged(GridControlAdapterNotifyChange.CreateReplaceChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex),
                        change.OldItemsCount, change.NewItemsCount));
                    break;

                case GridControlAdapterNotifyChangeAction.Move:
                    OnColumnsChanged(GridControlAdapterNotifyChange.CreateMoveChange(
                        ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex),
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Reset:
                    OnColumnsChanged(GridControlAdapterNotifyChange.CreateResetChange());
                    break;

                case GridControlAdapterNotifyChangeAction.Visibility:
                    OnColumnsChanged(GridControlAdapterNotifyChange.CreateVisibilityChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsVisible, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnColumnsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex)));
                    break;
            }
        }

        /// <summary>
        /// Invokes when changes in rows of one of the underlying panels is about to occur.
        /// </summary>
        /// <param name="change">The <see cref="GridCellFactoryNotifyChange"/> describing the change.</param>
        protected internal void OnRowsChanging(GridCellFactoryNotifyChange change)
        {
            // Forwards a change to one panel's rows, shifting start indices past the column header
            // rows when the change is in the data rows.
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    OnRowsChanging(GridControlAdapterNotifyChange.CreateAddChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Remove:
                    OnRowsChanging(GridControlAdapterNotifyChange.CreateRemoveChange(
                        ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex),
                        change.OldItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Replace:
                    OnRowsChanging(GridControlAdapterNotifyChange.CreateReplaceChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex),
                        change.OldItemsCount, 
                        change.NewItemsCount));
                    break;

                case GridControlAdapterNotifyChangeAction.Move:
                    OnRowsChanging(GridControlAdapterNotifyChange.CreateMoveChange(
                        ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex),
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Reset:
                    OnRowsChanging(GridControlAdapterNotifyChange.CreateResetChange());
                    break;

                case GridControlAdapterNotifyChangeAction.Visibility:
                    OnRowsChanging(GridControlAdapterNotifyChange.CreateVisibilityChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsVisible, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnRowsChanging(GridControlAdapterNotifyChange.CreateDimensionChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex)));
                    break;
            }
        }

        /// <summary>
        /// Invokes when changes in rows of one of the underlying panels has occurred.
        /// </summary>
        /// <param name="change">The <see cref="GridCellFactoryNotifyChange"/> describing the change.</param>
        protected internal void OnRowsChanged(GridCellFactoryNotifyChange change)
        {
            // Forwards the completed row change, mapped the same way as OnRowsChanging.
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    OnRowsChanged(GridControlAdapterNotifyChange.CreateAddChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Remove:
                    OnRowsChanged(GridControlAdapterNotifyChange.CreateRemoveChange(
                        ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex),
                        change.OldItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Replace:
                    OnRowsChanged(GridControlAdapterNotifyChange.CreateReplaceChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex),
                        change.OldItemsCount, change.NewItemsCount));
                    break;

                case GridControlAdapterNotifyChangeAction.Move:
                    OnRowsChanged(GridControlAdapterNotifyChange.CreateMoveChange(
                        ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex),
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Reset:
                    OnRowsChanged(GridControlAdapterNotifyChange.CreateResetChange());
                    break;

                case GridControlAdapterNotifyChangeAction.Visibility:
                    OnRowsChanged(GridControlAdapterNotifyChange.CreateVisibilityChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex),
                        change.NewItemsCount, change.IsVisible, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnRowsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex)));
                    break;
            }
        }

        #endregion GridAdapter overrides

        #region GridAdapter overrides

        /// <summary>
        /// Gets count of columns of cell panel.
        /// </summary>
        public virtual int CellsColumnsCount => Grid.Columns.Count;

        /// <summary>
        /// Gets count of rows of cell panel.
        /// </summary>
        public virtual int CellsRowsCount => Grid.Rows.Count;

        /// <summary>
        /// Gets count of row header columns.
        /// </summary>
        public virtual int RowHeaderColumnsCount => !Grid.ActualHeadersVisibility.HasFlag(GridHeadersVisibility.Row) 
            ? 0 
            : Grid.RowHeaderColumns.Count;

        /// <summary>
        /// Gets count of column header rows.
        /// </summary>
        public virtual int ColumnHeaderRowsCount => !Grid.ActualHeadersVisibility.HasFlag(GridHeadersVisibility.Column) 
            ? 0 
            : Grid.ColumnHeaderRows.Count;

        /// <inheritdoc />
        public override ColumnInfo GetDefaultColumn() => new ColumnInfo(new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH), Grid.ActualMinColumnWidth, Grid.ActualMaxColumnWidth, true);

        /// <inheritdoc />
        public override RowInfo GetDefaultRow()
        {
            // A non-absolute default row height, such as Auto or star, falls back to 40. Despite
            // its name, this variable holds a row height.
            var width = 40d;
            if (Grid.ActualDefaultRowHeight.IsAbsolute)
                width = Grid.ActualDefaultRowHeight.Value;

            return new RowInfo(new GridLength(width), Grid.ActualMinRowHeight, Grid.ActualMaxRowHeight, true);
        }

        /// <summary>
        /// Provides information about column.
        /// </summary>
        /// <param name="isHeader">Specifies that column is from row header panel.</param>
        /// <param name="column">The column index.</param>
        protected internal virtual ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            // isHeader selects RowHeaderColumns, so the index must be panel-relative, as
            // ConvertToPanelColumnIndex produces.
            var col = (isHeader ? Grid.RowHeaderColumns : Grid.Columns)[column];
            return new ColumnInfo(col.ActualDefaultWidth, col.ActualMinWidth, col.ActualMaxWidth, col.IsVisible);
        }

        /// <summary>
        /// Provides information about row.
        /// </summary>
        /// <param name="isHeader">Specifies that row is from column header panel.</param>
        /// <param name="row">The row index.</param>
        protected internal virtual RowInfo GetRowInfo(bool isHeader, int row)
        {
            // isHeader selects ColumnHeaderRows, and the row index is panel-relative.
            var r = (isHeader ? Grid.ColumnHeaderRows : Grid.Rows)[row];
            return new RowInfo(r.ActualDefaultHeight, r.ActualMinHeight, r.ActualMaxHeight, r.ActualIsVisible);
        }

        /// <summary>
        /// Determines whether column with specified index support resizing.
        /// </summary>
        /// <param name="isHeader">Specifies that row is from row header panel.</param>
        /// <param name="column">The column index.</param>
        /// <returns>True if it is possible to set column width; otherwise, false.</returns>
        protected internal virtual bool CanSetColumnWidth(bool isHeader, int column)
        {
            var col = (isHeader ? Grid.RowHeaderColumns : Grid.Columns)[column];
            return col.ActualAllowResizing;
        }

        /// <summary>
        /// Sets the column width.
        /// </summary>
        /// <param name="isHeader">Specifies that column is from row header panel.</param>
        /// <param name="column">The column index.</param>
        /// <param name="width">Desired width.</param>
        protected internal virtual void SetColumnWidth(bool isHeader, int column, double width)
        {
            var col = (isHeader ? Grid.RowHeaderColumns : Grid.Columns)[column];
            // NaN means "no fixed size" and maps to Auto. Any other value becomes a pixel width.
            col.Width = double.IsNaN(width) ? GridLength.Auto : new GridLength(width);
        }

        /// <summary>
        /// Determines whether row with specified index support resizing.
        /// </summary>
        /// <param name="isHeader">Specifies that row is from column header panel.</param>
        /// <param name="row">The row index.</param>
        /// <returns>True if it is possible to set row height; otherwise, false.</returns>
        protected internal virtual bool CanSetRowHeight(bool isHeader, int row)
        {
            var r = (isHeader ? Grid.ColumnHeaderRows : Grid.Rows)[row];
            return r.ActualAllowResizing;
        }

        /// <summary>
        /// Set the row height.
        /// </summary>
        /// <param name="isHeader">Specifies that row is from column header panel.</param>
        /// <param name="row">The row index.</param>
        /// <param name="height">Desired height.</param>
        protected internal virtual void SetRowHeight(bool isHeader, int row, double height)
        {
            var r = (isHeader ? Grid.ColumnHeaderRows : Grid.Rows)[row];
            // NaN maps to Auto, as for column width.
            r.Height = double.IsNaN(height) ? GridLength.Auto : new GridLength(height);
        }

        /// <summary>
        /// Determines whether to save the desired width and height of the cell.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of cell.</param>
        /// <returns>True to save desired cell size; otherwise, false.</returns>
        protected internal virtual bool SaveDesiredCellSize(GridCellType cellType, GridCellRange range)
        {
            // A data cell reports its desired size only when auto-size mode includes Cells. Every
            // header or corner cell depends on the Headers flag instead.
            if (cellType == GridCellType.Cell)
                return (Grid.ActualAutoSizeMode & GridAutoSizeMode.Cells) == GridAutoSizeMode.Cells;
            else // if at least on of column headers is auto sized. We should save desired cell height
                return (Grid.ActualAutoSizeMode & GridAutoSizeMode.Headers) == GridAutoSizeMode.Headers;
        }

        /// <inheritdoc />
        public override int GetFrozenRows() => ColumnHeaderRowsCount
            + MathEx.Between(0, CellsRowsCount, Grid.FrozenRows, true);

        /// <inheritdoc />
        public override int GetFrozenColumns() => RowHeaderColumnsCount
            + MathEx.Between(0, CellsColumnsCount, Grid.FrozenColumns, true);

        /// <inheritdoc />
        public override bool IsHorizontalFreezingSeparatorVisible() => Math.Min(CellsRowsCount, Grid.FrozenRows) > 0;

        /// <inheritdoc />
        public override bool IsVerticalFreezingSeparatorVisible() => Math.Min(CellsColumnsCount, Grid.FrozenColumns) > 0;

        #endregion GridAdapter overrides

        #region cell methods

        /// <summary>
        /// Prepares indicated cell to be used for displaying content in cells.
        /// </summary>
        /// <param name="cellType">The type of the cell.</param>
        /// <param name="range">The cell range.</param>
        /// <param name="cell">Cell to prepare.</param>
        /// <param name="internalBorders">Special case for merged header cells. Indicates the borders that must be invisible, because a part of the merge is only one cell.</param>
        public virtual void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
        {
            // Borders and the header style are applied before the row's PrepareCell, so the row
            // can override either of them.
            ApplyBorders(cellType, cell, internalBorders);

            // Data cells keep their style here. ApplySelectionState builds its selected style from
            // the current cell.Style.
            if (cellType != GridCellType.Cell)
                ApplyCellStyle(cellType, cell);

            var row = Grid.GetRow(cellType, range.Row);
            var column = Grid.GetColumn(cellType, range.Column);

            row.PrepareCell(cellType, column, cell, internalBorders);
        }

        /// <summary>
        /// Applies borders for prepared cell.
        /// </summary>
        /// <param name="cellType">The type of the cell.</param>
        /// <param name="cell">The prepared cell.</param>
        /// <param name="internalBorders">Special case for merged header cells. Indicates the borders that must be invisible, because a part of the merge is only one cell.</param>
        internal void ApplyBorders(GridCellType cellType, GridCellView cell, Thickness internalBorders)
        {
            if (cellType == GridCellType.Cell)
            {
                var showH = Grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);
                var showV = Grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);

                cell.BorderBrush = Grid.GridLinesBrush;
                // Thickness runs left, top, right, bottom, with vertical lines on the sides and
                // horizontal lines on the top and bottom. Multiplying by internalBorders zeroes
                // the sides that are inside a merged cell.
                cell.BorderThickness = ThicknessEx.Create(
                    showV ? Grid.GridLinesWidth : 0,
                    showH ? Grid.GridLinesWidth : 0,
                    showV ? Grid.GridLinesWidth : 0,
                    showH ? Grid.GridLinesWidth : 0)
                    .Multiply(internalBorders);
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                var showH = Grid.ColumnHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);
                var showV = Grid.ColumnHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);

                // Header brushes fall back to the general grid line brush when unset. Every cell
                // type uses the same GridLinesWidth.
                cell.BorderBrush = Grid.ColumnHeaderGridLinesBrush ?? Grid.GridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(
                    showV ? Grid.GridLinesWidth : 0,
                    showH ? Grid.GridLinesWidth : 0,
                    showV ? Grid.GridLinesWidth : 0,
                    showH ? Grid.GridLinesWidth : 0)
                    .Multiply(internalBorders);
            }
            else if (cellType == GridCellType.RowHeader)
            {
                var showH = Grid.RowHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);
                var showV = Grid.RowHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);

                cell.BorderBrush = Grid.RowHeaderGridLinesBrush ?? Grid.GridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(
                    showV ? Grid.GridLinesWidth : 0,
                    showH ? Grid.GridLinesWidth : 0,
                    showV ? Grid.GridLinesWidth : 0,
                    showH ? Grid.GridLinesWidth : 0)
                    .Multiply(internalBorders);
            }
            else if (cellType == GridCellType.TopLeft)
            {
                var showH = Grid.TopLeftHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);
                var showV = Grid.TopLeftHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);

                // The corner tries its own brush, then the column header brush, then the grid
                // brush.
                cell.BorderBrush = Grid.TopLeftHeaderGridLinesBrush ?? Grid.ColumnHeaderGridLinesBrush ?? Grid.GridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(
                    showV ? Grid.GridLinesWidth : 0,
                    showH ? Grid.GridLinesWidth : 0,
                    showV ? Grid.GridLinesWidth : 0,
                    showH ? Grid.GridLinesWidth : 0)
                    .Multiply(internalBorders);
            }
        }

        /// <summary>
        /// Applies style to cell.
        /// </summary>
        /// <param name="cellType">The type of cell to prepare.</param>
        /// <param name="cell">The prepared cell.</param>
        internal void ApplyCellStyle(GridCellType cellType, GridCellView cell)
        {
            if (cellType == GridCellType.Cell)
                cell.Style = Grid.ActualCellStyle;
            else if (cellType == GridCellType.ColumnHeader)
                cell.Style = Grid.ActualColumnHeaderStyle;
            else if (cellType == GridCellType.RowHeader)
                cell.Style = Grid.ActualRowHeaderStyle;
            else if (cellType == GridCellType.TopLeft)
                cell.Style = Grid.ActualTopLeftHeaderStyle;
        }

        /// <summary>
        /// Returns kind of cell content.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of cell.</param>
        /// <returns>Content type of cell.</returns>
        public virtual object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            var row = Grid.GetRow(cellType, range.Row);
            var column = Grid.GetColumn(cellType, range.Column);

            return row.GetCellContentType(cellType, column);
        }

        /// <summary>
        /// Creates a cell content.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of cell.</param>
        /// <param name="cellContentType">The content type of cell.</param>
        /// <returns>A cell content.</returns>
        public virtual FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
        {
            var row = Grid.GetRow(cellType, range.Row);
            var column = Grid.GetColumn(cellType, range.Column);

            return row.CreateCellContent(cellType, column, cellContentType);
        }

        /// <summary>
        /// Binds cell content.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of cell.</param>
        /// <param name="cellContent">The content to bind.</param>
        public virtual void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            var row = Grid.GetRow(cellType, range.Row);
            var column = Grid.GetColumn(cellType, range.Column);

            row.BindCellContent(cellContent, cellType, column);
        }

        /// <summary>
        /// Unbinds cell content.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of cell.</param>
        /// <param name="cellContent">The bound content to unbind.</param>
        public virtual void UnbindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            var row = Grid.GetRow(cellType, range.Row);
            var column = Grid.GetColumn(cellType, range.Column);

            row.UnbindCellContent(cellContent, cellType, column);
        }

        /// <summary>
        /// Applies selection state to cell.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of cell.</param>
        /// <param name="cell">The prepared cell.</param>
        protected internal virtual void ApplySelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            // A data cell counts as selected only when the whole range is Selected.
            if (cellType == GridCellType.Cell)
            {
                var isSelected = Grid.GetSelectedState(range) == GridSelectedState.Selected;
                var isCursor = range.Intersects(Grid.CursorRange);
                var isEditor = Grid.EditorRange == range;

                cell.IsSelected = isSelected;

                // A new merged style is built so the base style is left unchanged. The cursor
                // style takes priority over the selection style for a selected cell that
                // intersects the cursor. An unselected cell only has IsSelected cleared, and its
                // style is not reset here.
                if (isSelected)
                {
                    var style = new Style(typeof(GridCellView));
                    style.Merge(cell.Style);

                    if (isCursor)
                        style.Merge(Grid.ActualCursorStyle);
                    else
                        style.Merge(Grid.ActualSelectionStyle);

                    cell.Style = style;
                }
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                // A column header is highlighted if any column it covers is fully selected. A row
                // index of -1 asks about the whole column.
                var isSelected = range.Columns.Any(c => Grid.GetSelectedState(-1, c) == GridSelectedState.Selected);

                cell.IsSelected = isSelected;

                if (isSelected)
                {
                    var style = new Style(typeof(GridCellView));
                    style.Merge(cell.Style);
                    style.Merge(Grid.ActualColumnHeaderSelectedStyle);

                    cell.Style = style;
                }
            }
            else if (cellType == GridCellType.RowHeader)
            {
                // A row header is highlighted if any row it covers is fully selected. A column
                // index of -1 asks about the whole row.
                var isSelected = range.Rows.Any(r => Grid.GetSelectedState(r, -1) == GridSelectedState.Selected);

                cell.IsSelected = isSelected;

                if (isSelected)
                {
                    var style = new Style(typeof(GridCellView));
                    style.Merge(cell.Style);
                    style.Merge(Grid.ActualRowHeaderSelectedStyle);

                    cell.Style = style;
                }
            }
        }

        /// <summary>
        /// Returns the text for specified cell.
        /// </summary>
        /// <param name="cellType">The cell type.</param>
        /// <param name="range">The cell range.</param>
        /// <returns>The text for specified cell.</returns>
        public virtual string GetCellText(GridCellType cellType, GridCellRange range) => Grid.GetCellText(cellType, range);

        /// <summary>
        /// Sets the cell value.
        /// </summary>
        /// <param name="cellType">The cell type.</param>
        /// <param name="range">The cell range.</param>
        /// <param name="value">The value to set.</param>
        public virtual void SetCellValue(GridCellType cellType, GridCellRange range, object value) => Grid.SetCellValue(cellType, range, value);

        #endregion

        #region editing

        /// <summary>
        /// Determines whether cell if editable.
        /// </summary>
        /// <param name="range">The range of cell.</param>
        /// <returns>True if cell is editable; othewise, false.</returns>
        public virtual bool AllowEditing(GridCellRange range)
        {
            // IsReadOnly overrides any per-row or per-column editing permission.
            if (Grid.IsReadOnly)
                return false;

            var row = Grid.Rows[range.Row];
            var column = Grid.Columns[range.Column];

            return row.AllowEditing(column);
        }

        /// <summary>
        /// Creates a cell editor for specified cell.
        /// </summary>
        /// <param name="range">The cell range.</param>
        /// <returns>The cell editor.</returns>
        public virtual FrameworkElement CreateCellEditor(GridCellRange range)
        {
            var row = Grid.Rows[range.Row];
            var column = Grid.Columns[range.Column];
            return row.CreateCellEditor(column);
        }

        /// <summary>
        /// Call when cell editor is going to ended.
        /// </summary>
        /// <param name="range">The cell range.</param>
        /// <param name="editor">The cell editor.</param>
        /// <param name="editCancelled">Specifies whether edit was cancelled.</param>
        public virtual void OnEditEnded(GridCellRange range, FrameworkElement editor, bool editCancelled)
        {
            var row = Grid.Rows[range.Row];
            var column = Grid.Columns[range.Column];

            row.OnEditEnded(range, column, editor, editCancelled);
        }

        #endregion editing

        #region reordering
        
        /// <summary>
        /// Determines whether it is allowed to drag a column from the given range.
        /// </summary>
        /// <param name="isHeader">Specifies whether column is from column header panel.</param>
        /// <param name="column">The index of column.</param>
        /// <returns>True if column can be dragged from given range; otherwise, false.</returns>
        protected internal virtual bool CanDragColumn(bool isHeader, int column) => Grid.CanDragColumn(isHeader, column);

        /// <summary>
        /// Determines whether it is allowed the drop a column into a given range.
        /// </summary>
        /// <param name="isHeader">Specifies whether column is from column header panel.</param>
        /// <param name="from">The index of column which we make the drop.</param>
        /// <param name="to">The index of column in which we make the drop.</param>
        /// <returns>True if possible to drag column into given range cells; otherwise, false.</returns>
        protected internal virtual bool CanDropColumn(bool isHeader, int from, int to) => Grid.CanDropColumn(isHeader, from, to);

        /// <summary>
        /// Determines whether it is allowed to drag a row from the given range.
        /// </summary>
        /// <param name="isHeader">Specifies whether row is from row header panel.</param>
        /// <param name="row">The index of row.</param>
        /// <returns>True if row can be dragged from given range; otherwise, false.</returns>
        protected internal virtual bool CanDragRow(bool isHeader, int row) => Grid.CanDragRow(isHeader, row);

        /// <summary>
        /// Determines whether it is allowed the drop a row into a given range.
        /// </summary>
        /// <param name="isHeader">Specifies whether row is from row header panel.</param>
        /// <param name="from">The index of row which we make the drop.</param>
        /// <param name="to">The index of row in which we make the drop.</param>
        /// <returns>True if possible to drag row into given range cells; otherwise, false.</returns>
        protected internal virtual bool CanDropRow(bool isHeader, int from, int to) => Grid.CanDropRow(isHeader, from, to);

        /// <summary>
        /// Moves column from one range to another. This method should be called to complete the operation of moving the columns.
        /// </summary>
        /// <param name="isHeader">Specifies whether column is from column header panel.</param>
        /// <param name="from">Source of range to move from.</param>
        /// <param name="to">Range to move panels to.</param>
        /// <returns>True if panel cells has been moved; othewise, false.</returns>
        protected internal virtual Task DropColumnAsync(bool isHeader, int from, int to) => Grid.DropColumnAsync(isHeader, from, to);

        /// <summary>
        /// Moves row from one range to another. This method should be called to complete the operation of moving the rows.
        /// </summary>
        /// <param name="isHeader">Specifies whether row is from row header panel.</param>
        /// <param name="from">Source of range to move from.</param>
        /// <param name="to">Range to move panels to.</param>
        /// <returns>True if panel cells has been moved; othewise, false.</returns>
        protected internal virtual Task DropRowAsync(bool isHeader, int from, int to) => Grid.DropRowAsync(isHeader, from, to);

        #endregion

        #region converters

        /// <summary>
        /// Splits a global grid range into one of four panels by its top-left corner. Rows below
        /// ColumnHeaderRowsCount and columns below RowHeaderColumnsCount are header space. For
        /// example, with 1 header row and 2 header columns, global (3,5) maps to Cell (2,3) and
        /// global (0,4) maps to ColumnHeader (0,2). Only the starting corner picks the panel, so a
        /// range that crosses a header boundary is assigned entirely to the panel of its top-left
        /// cell. Returns (null, null) for a null or empty range. Callers that read type.Value
        /// right away expect a non-empty range.
        /// </summary>
        internal (GridCellType? type, GridCellRange range) ConvertToPanelRange(GridControlRange range)
        {
            if (range == null || range.IsEmpty)
                return (null, null);

            var type = range.Row >= ColumnHeaderRowsCount
                ? (range.Column >= RowHeaderColumnsCount ? GridCellType.Cell : GridCellType.RowHeader)
                : (range.Column >= RowHeaderColumnsCount ? GridCellType.ColumnHeader : GridCellType.TopLeft);
            // TopLeft and ColumnHeader rows are already panel rows. Only RowHeader and Cell rows
            // are shifted past the column header rows.
            var row0 = range.Row - ((type is GridCellType.TopLeft or GridCellType.ColumnHeader) ? 0 : ColumnHeaderRowsCount);
            var column0 = range.Column - ((type is GridCellType.TopLeft or GridCellType.RowHeader) ? 0 : RowHeaderColumnsCount);
            // Converts the count-based size into an inclusive end index. For example, row0 = 2
            // with RowsCount = 3 gives row1 = 4.
            var row1 = row0 + range.RowsCount - 1;
            var column1 = column0 + range.ColumnsCount - 1;

            return (type, new GridCellRange(row0, column0, row1, column1));
        }

        /// <summary>
        /// This is the inverse of ConvertToPanelRange. It turns a panel range back into a global
        /// range of start plus counts.
        /// </summary>
        internal GridControlRange ConvertToGlobalRange(GridCellType? cellType, GridCellRange range)
        {
            // A null range with a known panel type stands for that whole panel. A null range with
            // a null type yields null.
            if (range == null)
            {
                if (cellType == null)
                    return null;

                switch (cellType.Value)
                {
                    case GridCellType.Cell:
                        return new GridControlRange(ColumnHeaderRowsCount, RowHeaderColumnsCount, CellsRowsCount, CellsColumnsCount);
                    case GridCellType.ColumnHeader:
                        return new GridControlRange(0, RowHeaderColumnsCount, ColumnHeaderRowsCount, CellsColumnsCount);
                    case GridCellType.RowHeader:
                        return new GridControlRange(ColumnHeaderRowsCount, 0, CellsRowsCount, RowHeaderColumnsCount);
                    case GridCellType.TopLeft:
                        return new GridControlRange(0, 0, ColumnHeaderRowsCount, RowHeaderColumnsCount);
                }
            }

            // With no panel type, the range is treated as a data cell range and is offset by both
            // header sizes.
            cellType = cellType ?? GridCellType.Cell;

            // A negative panel index is passed through unshifted and its count becomes zero, so a
            // "no row" or "no column" marker stays negative instead of landing on a real header
            // index.
            var row0 = range.Row < 0
                ? range.Row
                : range.Row + (cellType == GridCellType.TopLeft || cellType == GridCellType.ColumnHeader ? 0 : ColumnHeaderRowsCount);
            var column0 = range.Column < 0
                ? range.Column
                : range.Column + (cellType == GridCellType.TopLeft || cellType == GridCellType.RowHeader ? 0 : RowHeaderColumnsCount);
            // Row2 is inclusive, so the count is Row2 - Row + 1. For example, rows 2..4 give 3.
            var rowCount = range.Row < 0 ? 0 : range.Row2 - range.Row + 1;
            var columnCount = range.Column < 0 ? 0 : range.Column2 - range.Column + 1;

            return new GridControlRange(row0, column0, rowCount, columnCount);
        }

        /// <summary>
        /// This is the inverse of ConvertToPanelRowIndex. Header rows start at global 0, and data
        /// rows start after ColumnHeaderRowsCount.
        /// </summary>
        internal int ConvertToGlobalRow(bool isHeader, int row)
        {
            return (isHeader ? 0 : ColumnHeaderRowsCount) + row;
        }

        /// <summary>
        /// This is the inverse of ConvertToPanelColumnIndex. Header columns start at global 0, and
        /// data columns start after RowHeaderColumnsCount.
        /// </summary>
        internal int ConvertToGlobalColumn(bool isHeader, int col)
        {
            return (isHeader ? 0 : RowHeaderColumnsCount) + col;
        }

        /// <summary>
        /// Header rows come first in global space. For example, with 2 column header rows, global
        /// row 1 is header row 1 and global row 5 is data row 3.
        /// </summary>
        internal (bool IsHeader, int Row) ConvertToPanelRowIndex(int row)
        {
            var isHeader = row < ColumnHeaderRowsCount;
            return (isHeader, isHeader ? row : row - ColumnHeaderRowsCount);
        }

        /// <summary>
        /// Row header columns come first. For example, with 1 row header column, global column 0 is
        /// header column 0 and global column 4 is data column 3.
        /// </summary>
        internal (bool IsHeader, int Column) ConvertToPanelColumnIndex(int column)
        {
            var isHeader = column < RowHeaderColumnsCount;
            return (isHeader, isHeader ? column : column - RowHeaderColumnsCount);
        }

        #endregion converters
    }
}
