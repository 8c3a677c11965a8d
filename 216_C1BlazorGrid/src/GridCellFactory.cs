/*
 * Adapts a FlexGrid to the GridControlAdapter model by laying its four regions out as one global
 * grid: column header rows come first and then data rows, while row header columns come first and
 * then data columns. Each sealed or overriding member takes global indices or a GridControlRange
 * and converts it with ConvertToPanelRange, ConvertToPanelColumnIndex or ConvertToPanelRowIndex.
 * The result is a region (TopLeft, ColumnHeader, RowHeader or Cell) plus indices local to that
 * region, which go to a virtual overload that works against Grid's collections. The
 * ConvertToGlobal methods map the other way, both for merged ranges and for the change
 * notifications forwarded to the base class. The count properties read Grid on every call, so
 * toggling header visibility shifts every global index.
 */
using C1.Blazor.Core;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Cell factory which performs conversion between the grid control coordinates and the cell panel coordinates.
    /// </summary>
    public class GridCellFactory : GridControlAdapter
    {
        public GridCellFactory() : base() { }

        /// <summary>
        /// Optional owning factory; when set, Grid is taken from it instead of from the base
        /// adapter.
        /// </summary>
        protected internal GridCellFactory Parent
        {
            get; internal set;
        }

        public virtual FlexGrid Grid
        {
            get
            {
                // The `as` binds tighter than `??`, so this is the parent's grid if there is a
                // parent, else the base grid cast to FlexGrid. It is null when the base grid is
                // not a FlexGrid, and every member below then fails on its first Grid access.
                return Parent?.Grid ?? base.Grid as FlexGrid;
            }
        }

        /// <summary>
        /// Global column count: data columns plus visible row header columns, matching the layout
        /// where header columns precede data columns.
        /// </summary>
        public sealed override int ColumnsCount
        {
            get
            {
                return CellsColumnsCount + RowHeaderColumnsCount;
            }
        }

        /// <summary>
        /// Global row count: data rows plus visible column header rows, which occupy global rows 0
        /// to ColumnHeaderRowsCount - 1.
        /// </summary>
        public sealed override int RowsCount
        {
            get
            {
                return CellsRowsCount + ColumnHeaderRowsCount;
            }
        }

        /// <summary>
        /// Only the Cell region is navigable. The arguments are starting row, starting column, row
        /// count and column count, so with 1 header row and 2 header columns over a 10x5 data area
        /// the range starts at (1, 2) and spans 10 rows and 5 columns.
        /// </summary>
        public sealed override GridControlRange NavigableRange
        {
            get
            {
                return new GridControlRange(ColumnHeaderRowsCount, RowHeaderColumnsCount, CellsRowsCount, CellsColumnsCount);
            }
        }

        /// <summary>
        /// Width in columns of the data region, and the offset subtracted from nothing; data column
        /// 0 sits at global column RowHeaderColumnsCount.
        /// </summary>
        public virtual int CellsColumnsCount
        {
            get => Grid.Columns.Count;
        }

        public virtual int CellsRowsCount
        {
            get => Grid.Rows.Count;
        }

        /// <summary>
        /// Zero when row headers are hidden, so hiding them makes every data column shift left by
        /// Grid.RowHeaderColumns.Count in global coordinates.
        /// </summary>
        public virtual int RowHeaderColumnsCount
        {
            get => Grid.ActualHeadersVisibility.HasFlag(GridHeadersVisibility.Row) ? Grid.RowHeaderColumns.Count : 0;
        }

        /// <summary>
        /// Zero when column headers are hidden; this value is the global row offset of the first
        /// data row.
        /// </summary>
        public virtual int ColumnHeaderRowsCount
        {
            get => Grid.ActualHeadersVisibility.HasFlag(GridHeadersVisibility.Column) ? Grid.ColumnHeaderRows.Count : 0;
        }

        /// <summary>
        /// Fallback column metrics built from the grid-wide default width and min/max bounds,
        /// always marked visible.
        /// </summary>
        public override ColumnInfo GetDefaultColumn()
        {
            return new ColumnInfo(new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH),
                Grid.ActualMinColumnWidth, Grid.ActualMaxColumnWidth, true);
        }

        public override RowInfo GetDefaultRow()
        {
            // Used whenever ActualDefaultRowHeight is not absolute; only an absolute default
            // height replaces it.
            var actualHeight = 41d;
            if (Grid.ActualDefaultRowHeight.IsAbsolute)
            {
                actualHeight = Grid.ActualDefaultRowHeight.Value;
            }
            return new RowInfo(new GridLength(actualHeight),
                Grid.ActualMinRowHeight, Grid.ActualMaxRowHeight, true);
        }

        /// <summary>
        /// isHeader selects the row header column collection rather than the data columns; column
        /// is local to that collection.
        /// </summary>
        protected internal virtual ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            var gridCol = isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column];
            return new ColumnInfo(gridCol.ActualDefaultWidth, gridCol.ActualMinWidth, gridCol.ActualMaxWidth, gridCol.IsVisible);
        }

        /// <summary>
        /// isHeader selects the column header row collection; visibility comes from ActualIsVisible
        /// here, whereas columns use IsVisible.
        /// </summary>
        protected internal virtual RowInfo GetRowInfo(bool isHeader, int row)
        {
            var gridRow = isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row];
            return new RowInfo(gridRow.ActualDefaultHeight, gridRow.ActualMinHeight, gridRow.ActualMaxHeight, gridRow.ActualIsVisible);
        }

        protected internal sealed override ColumnInfo GetColumnInfo(int column)
        {
            // Splits a global column index into header flag and local index, for example global 3
            // with 2 row header columns becomes data column 1.
            var pair = ConvertToPanelColumnIndex(column);
            return GetColumnInfo(pair.IsHeader, pair.Column);
        }

        protected internal sealed override RowInfo GetRowInfo(int row)
        {
            // The tuple element named Column carries the local row index here, because
            // ConvertToPanelRowIndex reuses the same tuple shape.
            var pair = ConvertToPanelRowIndex(row);
            return GetRowInfo(pair.IsHeader, pair.Column);
        }

        /// <summary>
        /// Merging is resolved in region-local coordinates: the range is converted to a region and
        /// local range, the merge manager expands it, and the result is converted back to global
        /// coordinates.
        /// </summary>
        protected internal sealed override GridControlRange GetMergedRange(GridControlRange range)
        {
            // Goes through Grid.CellFactory for both conversions rather than through this
            // instance.
            var cellRangeInfo = Grid.CellFactory.ConvertToPanelRange(range);
            // CellType.Value requires a non-empty range; ConvertToPanelRange returns a null type
            // for an empty or null range.
            var mergedRange = Grid.MergeManager.GetMergedRange(cellRangeInfo.CellType.Value, cellRangeInfo.Range);
            return Grid.CellFactory.ConvertToGlobalRange(cellRangeInfo.CellType.Value, mergedRange);
        }

        protected internal virtual bool CanSetColumnWidth(bool isHeader, int column)
        {
            var gridCol = isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column];
            return gridCol.ActualAllowResizing;
        }

        /// <summary>
        /// Column resizing is offered only from cells in the column header rows (including the
        /// top-left corner); any data or row header row returns false before the column is looked
        /// up.
        /// </summary>
        protected internal sealed override bool CanSetColumnWidth(int row, int column)
        {
            if (row >= ColumnHeaderRowsCount)
            {
                return false;
            }
            // At this point row is a header row, so only the column decides which collection's
            // ActualAllowResizing is consulted.
            var pair = ConvertToPanelColumnIndex(column);
            return CanSetColumnWidth(pair.IsHeader, pair.Column);
        }

        /// <summary>
        /// Writes an absolute width onto the grid column object; the resulting layout update is
        /// driven from the column, not from this factory.
        /// </summary>
        protected internal virtual void SetColumnWidth(bool isHeader, int column, double width)
        {
            var gridCol = isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column];
            gridCol.Width = new GridLength(width);
        }

        /// <summary>
        /// Converts the global column before writing, so resizing a row header column changes
        /// Grid.RowHeaderColumns, not Grid.Columns.
        /// </summary>
        protected internal sealed override void SetColumnWidth(int column, double width)
        {
            var pair = ConvertToPanelColumnIndex(column);
            SetColumnWidth(pair.IsHeader, pair.Column, width);
        }

        protected internal virtual bool CanSetRowHeight(bool isHeader, int row)
        {
            var gridRow = isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row];
            return gridRow.ActualAllowResizing;
        }

        /// <summary>
        /// Mirror of CanSetColumnWidth: row heights can be changed only from cells in the row
        /// header columns.
        /// </summary>
        protected internal sealed override bool CanSetRowHeight(int row, int column)
        {
            if (column >= RowHeaderColumnsCount)
            {
                return false;
            }

            var pair = ConvertToPanelRowIndex(row);
            return CanSetRowHeight(pair.IsHeader, pair.Column);
        }

        /// <summary>
        /// Writes an absolute height onto either a column header row or a data row.
        /// </summary>
        protected internal virtual void SetRowHeight(bool isHeader, int row, double height)
        {
            var gridRow = isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row];
            gridRow.Height = new GridLength(height);
        }

        protected internal sealed override void SetRowHeight(int row, double height)
        {
            var pair = ConvertToPanelRowIndex(row);
            SetRowHeight(pair.IsHeader, pair.Column, height);
        }

        /// <summary>
        /// The range is not consulted; only the region type matters. Data cells check the Cells
        /// flag, and every other region, including TopLeft, checks the Headers flag, each flag
        /// tested by masking ActualAutoSizeMode.
        /// </summary>
        protected internal virtual bool SaveDesiredCellSize(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.Cell)
            {
                return (Grid.ActualAutoSizeMode & GridAutoSizeMode.Cells) == GridAutoSizeMode.Cells;
            }
            else
            {
                return (Grid.ActualAutoSizeMode & GridAutoSizeMode.Headers) == GridAutoSizeMode.Headers;
            }
        }

        protected internal sealed override bool SaveDesiredCellSize(GridControlRange range)
        {
            // Converts the global range so the decision can be made per region.
            var pair = ConvertToPanelRange(range);
            return SaveDesiredCellSize(pair.CellType.Value, pair.Range);
        }

        /// <summary>
        /// Visible column header rows are always frozen, and the requested FrozenRows is passed
        /// through MathEx.Between with 0 and the data row count before being added on top of them.
        /// </summary>
        public override int GetFrozenRows()
        {
            return ColumnHeaderRowsCount + MathEx.Between(0, CellsRowsCount, Grid.FrozenRows, true);
        }

        /// <summary>
        /// Same rule for columns: visible row header columns are always frozen, plus the requested
        /// frozen data columns limited by MathEx.Between against 0 and the data column count.
        /// </summary>
        public override int GetFrozenColumns()
        {
            return RowHeaderColumnsCount + MathEx.Between(0, CellsColumnsCount, Grid.FrozenColumns, true);
        }

        /// <summary>
        /// The separator depends only on frozen data rows, so frozen header rows alone never show
        /// it; FrozenRows = 3 with 0 data rows gives Math.Min(0, 3) = 0 and returns false.
        /// </summary>
        public override bool IsHorizontalFreezingSeparatorVisible()
        {
            return Math.Min(CellsRowsCount, Grid.FrozenRows) > 0;
        }

        /// <summary>
        /// Same test for columns: FrozenColumns = 2 with 5 data columns gives 2 &gt; 0, so the
        /// separator shows.
        /// </summary>
        public override bool IsVerticalFreezingSeparatorVisible()
        {
            return Math.Min(CellsColumnsCount, Grid.FrozenColumns) > 0;
        }

        /// <summary>
        /// Builds the style for one cell in two stages: first the region's base style and grid line
        /// borders, then the row's own PrepareCellStyle, which runs last and so sees the region
        /// settings already merged into style.
        /// </summary>
        public virtual void PrepareCellStyle(GridCellType cellType, GridCellRange range, C1Style style, C1Thickness internalBorders)
        {
            // All four branches use the same GridLinesWidth; only the visibility flags, the merged
            // style and the brush differ per region.
            if (cellType == GridCellType.Cell)
            {
                // The Horizontal flag drives the first and third thickness components and the
                // Vertical flag the second and fourth; a cleared flag gives 0 on those sides.
                var top = Grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);
                var left = Grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);
                style.Merge(Grid.ActualCellStyle);
                // The thickness is then combined with internalBorders through
                // ThicknessEx.Multiply, so the caller's internalBorders shapes the final borders
                // of each cell.
                style.BorderWidth = ThicknessEx.Multiply(ThicknessEx.Create(top ? Grid.GridLinesWidth : 0, left ? Grid.GridLinesWidth : 0, top ? Grid.GridLinesWidth : 0, left ? Grid.GridLinesWidth : 0), internalBorders);
                style.BorderColor = Grid.GridLinesBrush;
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                var top = Grid.ColumnHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);
                var left = Grid.ColumnHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);
                style.Merge(Grid.ActualColumnHeaderStyle);
                style.BorderWidth = ThicknessEx.Multiply(ThicknessEx.Create(top ? Grid.GridLinesWidth : 0, left ? Grid.GridLinesWidth : 0, top ? Grid.GridLinesWidth : 0, left ? Grid.GridLinesWidth : 0), internalBorders);
                // A null header brush falls back to the general grid line brush.
                style.BorderColor = Grid.ColumnHeaderGridLinesBrush ?? Grid.GridLinesBrush;
            }
            else if (cellType == GridCellType.RowHeader)
            {
                var top = Grid.RowHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);
                var left = Grid.RowHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);
                style.Merge(Grid.ActualRowHeaderStyle);
                style.BorderWidth = ThicknessEx.Multiply(ThicknessEx.Create(top ? Grid.GridLinesWidth : 0, left ? Grid.GridLinesWidth : 0, top ? Grid.GridLinesWidth : 0, left ? Grid.GridLinesWidth : 0), internalBorders);
                style.BorderColor = Grid.RowHeaderGridLinesBrush ?? Grid.GridLinesBrush;
            }
            else if (cellType == GridCellType.TopLeft)
            {
                var top = Grid.TopLeftHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);
                var left = Grid.TopLeftHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);
                style.Merge(Grid.ActualTopLeftHeaderStyle);
                style.BorderWidth = ThicknessEx.Multiply(ThicknessEx.Create(top ? Grid.GridLinesWidth : 0, left ? Grid.GridLinesWidth : 0, top ? Grid.GridLinesWidth : 0, left ? Grid.GridLinesWidth : 0), internalBorders);
                // The top-left corner falls back first to the column header brush, then to the
                // general grid line brush.
                style.BorderColor = Grid.TopLeftHeaderGridLinesBrush ?? Grid.ColumnHeaderGridLinesBrush ?? Grid.GridLinesBrush;
            }

            // Grid.GetRow and Grid.GetColumn take the region type, so the local indices are looked
            // up in the matching header or data collection.
            var row = Grid.GetRow(cellType, range.Row);
            var col = Grid.GetColumn(cellType, range.Column);
            row.PrepareCellStyle(cellType, col, style, internalBorders);
        }

        /// <summary>
        /// Entry point with global coordinates; the range must be non-empty because CellType.Value
        /// is read.
        /// </summary>
        public override void PrepareCellStyle(GridControlRange range, C1Style style, C1Thickness internalBorders)
        {
            var pair = ConvertToPanelRange(range);
            PrepareCellStyle(pair.CellType.Value, pair.Range, style, internalBorders);
        }

        /// <summary>
        /// Content rendering is delegated to the row object, which receives the column resolved for
        /// the same region.
        /// </summary>
        public virtual Microsoft.AspNetCore.Components.RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridCellRange range)
        {
            var row = Grid.GetRow(cellType, range.Row);
            var col = Grid.GetColumn(cellType, range.Column);
            return row.GetCellContentRenderFragment(cellType, col);
        }

        public override Microsoft.AspNetCore.Components.RenderFragment GetCellContentRenderFragment(GridControlRange range)
        {
            var pair = ConvertToPanelRange(range);
            return GetCellContentRenderFragment(pair.CellType.Value, pair.Range);
        }

        /// <summary>
        /// Adds selection styling on top of an already prepared style; nothing is merged when the
        /// cell is not selected, and TopLeft cells are never changed.
        /// </summary>
        protected internal virtual void ApplySelectionState(GridCellType cellType, GridCellRange range, C1Style style)
        {
            if (cellType == GridCellType.Cell)
            {
                // For data cells the cursor style wins over the selection style whenever the
                // selected range touches Grid.CursorRange.
                var selected = Grid.GetSelectedState(range) == GridSelectedState.Selected;
                var cursorIntersects = range.Intersects(Grid.CursorRange);
                if (selected)
                {
                    if (cursorIntersects)
                    {
                        style.Merge(Grid.ActualCursorStyle);
                    }
                    else
                    {
                        style.Merge(Grid.ActualSelectionStyle);
                    }
                }
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                // A column header is highlighted if any of its columns reports Selected when
                // queried with -1 as the row.
                var selected = range.Columns.Any(c => Grid.GetSelectedState(-1, c) == GridSelectedState.Selected);
                if (selected)
                {
                    style.Merge(Grid.ActualColumnHeaderSelectedStyle);
                }
            }
            else if (cellType == GridCellType.RowHeader)
            {
                // Likewise a row header is highlighted if any of its rows reports Selected when
                // queried with -1 as the column.
                var selected = range.Rows.Any(r => Grid.GetSelectedState(r, -1) == GridSelectedState.Selected);
                if (selected)
                {
                    style.Merge(Grid.ActualRowHeaderSelectedStyle);
                }
            }
        }

        protected internal override void ApplySelectionState(GridControlRange range, C1Style style)
        {
            var pair = ConvertToPanelRange(range);
            ApplySelectionState(pair.CellType.Value, pair.Range, style);
        }

        /// <summary>
        /// Text lookup is fully delegated to the grid with the region type and local range.
        /// </summary>
        public virtual string GetCellText(GridCellType cellType, GridCellRange range)
        {
            return Grid.GetCellText(cellType, range);
        }

        public sealed override string GetCellText(GridControlRange range)
        {
            var pair = ConvertToPanelRange(range);
            return GetCellText(pair.CellType.Value, pair.Range);
        }

        /// <summary>
        /// Writes go to the grid with region-local coordinates, so setting a header cell's value
        /// addresses header rows or columns, not data.
        /// </summary>
        public virtual void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
            Grid.SetCellValue(cellType, range, value);
        }

        public sealed override void SetCellValue(GridControlRange range, object value)
        {
            var pair = ConvertToPanelRange(range);
            SetCellValue(pair.CellType.Value, pair.Range, value);
        }

        /// <summary>
        /// Takes a data-region range; a read-only grid blocks all editing before any row or column
        /// is looked up.
        /// </summary>
        public virtual bool AllowEditing(GridCellRange range)
        {
            if (Grid.IsReadOnly)
            {
                return false;
            }

            // Only the starting row and column of the range are checked; the row decides
            // editability for that column.
            var row = Grid.Rows[range.Row];
            var col = Grid.Columns[range.Column];
            return row.AllowEditing(col);
        }

        public sealed override bool AllowEditing(GridControlRange range)
        {
            // Header regions and TopLeft are never editable, which also keeps the data-only
            // overload from indexing Grid.Rows with a header index.
            var pair = ConvertToPanelRange(range);
            if (pair.CellType != GridCellType.Cell)
            {
                return false;
            }

            return AllowEditing(pair.Range);
        }

        /// <summary>
        /// Indexes Grid.Rows and Grid.Columns directly, so range must be in data-region
        /// coordinates.
        /// </summary>
        protected internal virtual Microsoft.AspNetCore.Components.RenderFragment GetCellEditorFragment(GridCellRange range, Action<Microsoft.AspNetCore.Components.ComponentBase> editorCreated)
        {
            var row = Grid.Rows[range.Row];
            var col = Grid.Columns[range.Column];
            return row.GetCellEditorFragment(col, editorCreated);
        }

        /// <summary>
        /// Passes only the converted range on and drops the region type; the local indices are used
        /// as data indices.
        /// </summary>
        protected internal sealed override Microsoft.AspNetCore.Components.RenderFragment GetCellEditorFragment(GridControlRange range, Action<Microsoft.AspNetCore.Components.ComponentBase> editorCreated)
        {
            var pair = ConvertToPanelRange(range);
            return GetCellEditorFragment(pair.Range, editorCreated);
        }

        /// <summary>
        /// Convenience overload that wires the base class's OnCellEditorCreated as the editor
        /// callback.
        /// </summary>
        internal Microsoft.AspNetCore.Components.RenderFragment GetCellEditorFragment(GridControlRange range)
        {
            var pair = ConvertToPanelRange(range);
            return GetCellEditorFragment(pair.Range, OnCellEditorCreated);
        }

        /// <summary>
        /// Ending an edit is handled by the row, which gets the local range, the column and the
        /// editor instance along with the cancel flag.
        /// </summary>
        public virtual void OnEditEnded(GridCellRange range, Microsoft.AspNetCore.Components.ComponentBase editor, bool editCancelled)
        {
            var row = Grid.Rows[range.Row];
            var col = Grid.Columns[range.Column];
            row.OnEditEnded(range, col, editor, editCancelled);
        }

        /// <summary>
        /// Converts the global range first; the editor is passed through unchanged.
        /// </summary>
        public override void OnEditEnded(GridControlRange range, Microsoft.AspNetCore.Components.ComponentBase editor, bool editCancelled)
        {
            var pair = ConvertToPanelRange(range);
            OnEditEnded(pair.Range, editor, editCancelled);
        }

        /// <summary>
        /// The grid makes the drag decision from the header flag and the local column index.
        /// </summary>
        protected internal virtual bool CanDragColumn(bool isHeader, int column)
        {
            return Grid.CanDragColumn(isHeader, column);
        }

        /// <summary>
        /// Column dragging starts only from the column header rows; any other row returns false.
        /// </summary>
        protected internal sealed override bool CanDragColumn(int row, int column)
        {
            if (row >= ColumnHeaderRowsCount)
            {
                return false;
            }
            var pair = ConvertToPanelColumnIndex(column);
            return CanDragColumn(pair.IsHeader, pair.Column);
        }

        protected internal virtual bool CanDropColumn(bool isHeader, int from, int to)
        {
            return Grid.CanDropColumn(isHeader, from, to);
        }

        /// <summary>
        /// A column can move only within its own collection: from global 0 to global 3 with 1 row
        /// header column mixes a header and a data column and returns false without asking the
        /// grid.
        /// </summary>
        protected internal sealed override bool CanDropColumn(int from, int to)
        {
            var pairFrom = ConvertToPanelColumnIndex(from);
            var pairTo = ConvertToPanelColumnIndex(to);
            return pairFrom.IsHeader == pairTo.IsHeader && CanDropColumn(pairFrom.IsHeader, pairFrom.Column, pairTo.Column);
        }

        protected internal virtual bool CanDragRow(bool isHeader, int row)
        {
            return Grid.CanDragRow(isHeader, row);
        }

        /// <summary>
        /// Row dragging starts only from the row header columns.
        /// </summary>
        protected internal sealed override bool CanDragRow(int row, int column)
        {
            if (column >= RowHeaderColumnsCount)
            {
                return false;
            }

            var pair = ConvertToPanelRowIndex(row);
            return CanDragRow(pair.IsHeader, pair.Column);
        }

        protected internal virtual bool CanDropRow(bool isHeader, int from, int to)
        {
            return Grid.CanDropRow(isHeader, from, to);
        }

        /// <summary>
        /// Rows likewise move only within one collection, header rows among header rows and data
        /// rows among data rows.
        /// </summary>
        protected internal sealed override bool CanDropRow(int from, int to)
        {
            var pairFrom = ConvertToPanelRowIndex(from);
            var pairTo = ConvertToPanelRowIndex(to);
            return pairFrom.IsHeader == pairTo.IsHeader && CanDropRow(pairFrom.IsHeader, pairFrom.Column, pairTo.Column);
        }

        /// <summary>
        /// Returns the grid's task directly so the caller awaits the actual move.
        /// </summary>
        protected internal virtual Task DropColumnAsync(bool isHeader, int from, int to)
        {
            return Grid.DropColumnAsync(isHeader, from, to);
        }

        /// <summary>
        /// When the two indices fall in different collections nothing is moved and the task
        /// completes without error.
        /// </summary>
        protected internal sealed override async Task DropColumnAsync(int from, int to)
        {
            var pairFrom = ConvertToPanelColumnIndex(from);
            var pairTo = ConvertToPanelColumnIndex(to);
            if (pairFrom.IsHeader == pairTo.IsHeader)
            {
                await DropColumnAsync(pairFrom.IsHeader, pairFrom.Column, pairTo.Column);
            }
        }

        protected internal virtual Task DropRowAsync(bool isHeader, int from, int to)
        {
            return Grid.DropRowAsync(isHeader, from, to);
        }

        /// <summary>
        /// Same rule for rows: a cross-collection drop is skipped silently.
        /// </summary>
        protected internal sealed override async Task DropRowAsync(int from, int to)
        {
            var pairFrom = ConvertToPanelRowIndex(from);
            var pairTo = ConvertToPanelRowIndex(to);
            if (pairFrom.IsHeader == pairTo.IsHeader)
            {
                await DropRowAsync(pairFrom.IsHeader, pairFrom.Column, pairTo.Column);
            }
        }

        /// <summary>
        /// Maps a global range to a region and a region-local range with an inclusive end; a null
        /// or empty range gives (null, null).
        /// </summary>
        internal (GridCellType? CellType, GridCellRange Range) ConvertToPanelRange(GridControlRange range)
        {
            if (range == null || range.IsEmpty)
            {
                return (null, null);
            }

            // The region is chosen from the range's first row and column only. With 1 header row
            // and 1 header column, a range starting at (0, 0) is TopLeft, (0, 3) is ColumnHeader,
            // (4, 0) is RowHeader and (4, 3) is Cell.
            var cellType = range.Row >= ColumnHeaderRowsCount
                            ? (range.Column >= RowHeaderColumnsCount
                                ? GridCellType.Cell
                                : GridCellType.RowHeader)
                            : (range.Column >= RowHeaderColumnsCount
                                ? GridCellType.ColumnHeader
                                : GridCellType.TopLeft);

            // Header offsets are removed only along the axis where the region lies past the
            // headers: ColumnHeader keeps its row and loses the column offset, RowHeader keeps its
            // column and loses the row offset.
            var row = range.Row - (cellType == GridCellType.TopLeft || cellType == GridCellType.ColumnHeader ? 0 : ColumnHeaderRowsCount);
            var col = range.Column - (cellType == GridCellType.TopLeft || cellType == GridCellType.RowHeader ? 0 : RowHeaderColumnsCount);

            // GridControlRange stores counts while GridCellRange stores inclusive ends, so a 3-row
            // range starting at local row 2 ends at row 4.
            var row2 = row + range.RowsCount - 1;
            var col2 = col + range.ColumnsCount - 1;
            return (cellType, new GridCellRange(row, col, row2, col2));
        }

        /// <summary>
        /// Reverse of ConvertToPanelRange, adding the header offsets back and turning inclusive
        /// ends into counts.
        /// </summary>
        internal GridControlRange ConvertToGlobalRange(GridCellType? cellType, GridCellRange range)
        {
            // A null range with a known type stands for the whole region and returns its full
            // extent, for example the ColumnHeader region starting at (0, RowHeaderColumnsCount)
            // with ColumnHeaderRowsCount rows and CellsColumnsCount columns.
            if (range == null)
            {
                if (!cellType.HasValue)
                {
                    return null;
                }
                else
                {
                    switch (cellType.Value)
                    {
                        case GridCellType.Cell:
                            return new GridControlRange(ColumnHeaderRowsCount, RowHeaderColumnsCount, CellsRowsCount, CellsColumnsCount);
                        case GridCellType.ColumnHeader:
                            return new GridControlRange(0, RowHeaderColumnsCount, ColumnHeaderRowsCount, CellsColumnsCount);
                        case GridCellType.RowHeader:
                            return new GridControlRange(ColumnHeaderRowsCount, 0, CellsRowsCount, RowHeaderColumnsCount);
                        case GridCellType.TopLeft:
                        default:
                            return new GridControlRange(0, 0, ColumnHeaderRowsCount, RowHeaderColumnsCount);
                    }
                }
            }

            // Without a region type the range is treated as data-region coordinates.
            cellType = cellType ?? GridCellType.Cell;

            // A negative row index is kept unchanged instead of being offset.
            var row = (range.Row < 0 ? range.Row : range.Row + (new[] { GridCellType.ColumnHeader, GridCellType.TopLeft }.Contains(cellType.Value) ? 0 : ColumnHeaderRowsCount));
            var col = (range.Column < 0 ? range.Column : range.Column + (new[] { GridCellType.RowHeader, GridCellType.TopLeft }.Contains(cellType.Value) ? 0 : RowHeaderColumnsCount));
            // A negative start gives a count of 0 on that axis. Example: ColumnHeader with local
            // columns 2 to 4 and 1 row header column becomes global column 3 with 3 columns, while
            // row 0 stays row 0.
            var r = range.Row < 0 ? 0 : (range.Row2 - range.Row + 1);
            var c = range.Column < 0 ? 0 : (range.Column2 - range.Column + 1);
            return new GridControlRange(row, col, r, c);
        }

        /// <summary>
        /// Header rows are already global; a data row is shifted past the column header rows, so
        /// with 2 header rows data row 5 becomes global row 7.
        /// </summary>
        internal int ConvertToGlobalRow(bool isHeader, int row)
        {
            return (isHeader ? 0 : ColumnHeaderRowsCount) + row;
        }

        /// <summary>
        /// Same for columns: with 1 row header column, data column 0 becomes global column 1.
        /// </summary>
        internal int ConvertToGlobalColumn(bool isHeader, int col)
        {
            return (isHeader ? 0 : RowHeaderColumnsCount) + col;
        }

        /// <summary>
        /// Any index below RowHeaderColumnsCount is a header column and keeps its value; the rest
        /// are shifted down, so global 4 with 2 header columns gives (false, 2).
        /// </summary>
        internal (bool IsHeader, int Column) ConvertToPanelColumnIndex(int column)
        {
            var isHeader = column < RowHeaderColumnsCount;
            return (isHeader, isHeader ? column : column - RowHeaderColumnsCount);
        }

        /// <summary>
        /// Row counterpart; the second element is named Column but holds the local row index.
        /// </summary>
        internal (bool IsHeader, int Column) ConvertToPanelRowIndex(int row)
        {
            var isHeader = row < ColumnHeaderRowsCount;
            return (isHeader, isHeader ? row : row - ColumnHeaderRowsCount);
        }

        /// <summary>
        /// Translates a region-local column change into a global one and forwards it to the base
        /// adapter; only the starting indices are shifted, and item counts pass through unchanged.
        /// </summary>
        protected internal void OnColumnsChanging(GridCellFactoryNotifyChange change)
        {
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    // Added columns are placed at the new starting index shifted by the header
                    // offset when they are data columns.
                    base.OnColumnsChanging(GridControlAdapterNotifyChange.CreateAddChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Remove:
                    // Removals are located by the old starting index, since the items no longer
                    // exist at a new position.
                    base.OnColumnsChanging(GridControlAdapterNotifyChange.CreateRemoveChange(
                        ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex), change.OldItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Replace:
                    // Replace carries no animation flag and uses the new starting index together
                    // with both the old and new item counts.
                    base.OnColumnsChanging(GridControlAdapterNotifyChange.CreateReplaceChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex), change.OldItemsCount,
                        change.NewItemsCount));
                    break;

                case GridControlAdapterNotifyChangeAction.Move:
                    // Both ends of a move are converted with the same header flag, so a move is
                    // expressed within a single collection.
                    base.OnColumnsChanging(GridControlAdapterNotifyChange.CreateMoveChange(
                        ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex),
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Reset:
                    // Reset carries no index, so no conversion is needed.
                    base.OnColumnsChanging(GridControlAdapterNotifyChange.CreateResetChange());
                    break;

                case GridControlAdapterNotifyChangeAction.Visibility:
                    // Visibility changes keep the IsVisible flag and the count of affected
                    // columns.
                    base.OnColumnsChanging(GridControlAdapterNotifyChange.CreateVisibilityChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsVisible, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Dimension:
                    // A dimension change names only the starting column.
                    base.OnColumnsChanging(GridControlAdapterNotifyChange.CreateDimensionChange(ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex)));
                    break;
            }
        }

        /// <summary>
        /// Counterpart of OnColumnsChanging that reports the completed change through
        /// base.OnColumnsChanged, using the same index conversions case by case.
        /// </summary>
        protected internal void OnColumnsChanged(GridCellFactoryNotifyChange change)
        {
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    base.OnColumnsChanged(GridControlAdapterNotifyChange.CreateAddChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Remove:
                    base.OnColumnsChanged(GridControlAdapterNotifyChange.CreateRemoveChange(
                        ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex), change.OldItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Replace:
                    base.OnColumnsChanged(GridControlAdapterNotifyChange.CreateReplaceChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex), change.OldItemsCount,
                        change.NewItemsCount));
                    break;

                case GridControlAdapterNotifyChangeAction.Move:
                    base.OnColumnsChanged(GridControlAdapterNotifyChange.CreateMoveChange(
                        ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex),
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Reset:
                    base.OnColumnsChanged(GridControlAdapterNotifyChange.CreateResetChange());
                    break;

                case GridControlAdapterNotifyChangeAction.Visibility:
                    base.OnColumnsChanged(GridControlAdapterNotifyChange.CreateVisibilityChange(
                        ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsVisible, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Dimension:
                    base.OnColumnsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex)));
                    break;
            }
        }

        /// <summary>
        /// Row version of the column notification: local row indices are shifted by
        /// ColumnHeaderRowsCount for data rows before reaching base.OnRowsChanging.
        /// </summary>
        protected internal void OnRowsChanging(GridCellFactoryNotifyChange change)
        {
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    // With 1 column header row, data rows added at local index 0 are reported at
                    // global row 1.
                    base.OnRowsChanging(GridControlAdapterNotifyChange.CreateAddChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Remove:
                    base.OnRowsChanging(GridControlAdapterNotifyChange.CreateRemoveChange(
                        ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex), change.OldItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Replace:
                    // Replace again omits the animation flag and reports both the old and new item
                    // counts.
                    base.OnRowsChanging(GridControlAdapterNotifyChange.CreateReplaceChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex), change.OldItemsCount,
                        change.NewItemsCount));
                    break;

                case GridControlAdapterNotifyChangeAction.Move:
                    // Both move ends use the same header flag, so a row move stays inside header
                    // rows or inside data rows.
                    base.OnRowsChanging(GridControlAdapterNotifyChange.CreateMoveChange(
                        ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex),
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Reset:
                    base.OnRowsChanging(GridControlAdapterNotifyChange.CreateResetChange());
                    break;

                case GridControlAdapterNotifyChangeAction.Visibility:
                    base.OnRowsChanging(GridControlAdapterNotifyChange.CreateVisibilityChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsVisible, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Dimension:
                    // A height change names only the starting row in global coordinates.
                    base.OnRowsChanging(GridControlAdapterNotifyChange.CreateDimensionChange(ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex)));
                    break;
            }
        }

        /// <summary>
        /// Completion counterpart of OnRowsChanging, forwarding to base.OnRowsChanged with the same
        /// conversions.
        /// </summary>
        protected internal void OnRowsChanged(GridCellFactoryNotifyChange change)
        {
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    base.OnRowsChanged(GridControlAdapterNotifyChange.CreateAddChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Remove:
                    base.OnRowsChanged(GridControlAdapterNotifyChange.CreateRemoveChange(
                        ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex), change.OldItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Replace:
                    base.OnRowsChanged(GridControlAdapterNotifyChange.CreateReplaceChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex), change.OldItemsCount,
                        change.NewItemsCount));
                    break;

                case GridControlAdapterNotifyChangeAction.Move:
                    // Old and new positions are both shifted by the same offset, so a data row
                    // moved from local 2 to 5 with 1 header row is reported as 3 to 6.
                    base.OnRowsChanged(GridControlAdapterNotifyChange.CreateMoveChange(
                        ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex),
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Reset:
                    base.OnRowsChanged(GridControlAdapterNotifyChange.CreateResetChange());
                    break;

                case GridControlAdapterNotifyChangeAction.Visibility:
                    // Visibility changes pass the IsVisible flag, the item count and the animation
                    // flag through unchanged.
                    base.OnRowsChanged(GridControlAdapterNotifyChange.CreateVisibilityChange(
                        ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex), change.NewItemsCount,
                        change.IsVisible, change.IsAnimated));
                    break;

                case GridControlAdapterNotifyChangeAction.Dimension:
                    base.OnRowsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex)));
                    break;
            }
        }
    }
}
