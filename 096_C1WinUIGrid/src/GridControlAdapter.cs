/*
 * Maps grid positions to sizes and cell content for a C1GridControl. It keeps a RowInfo or
 * ColumnInfo entry per index, plus running desired and rendered lengths, so pixel offsets and
 * index lookups stay cheap. Entries are fetched lazily through the virtual
 * GetRowInfo/GetColumnInfo, cached, and then adjusted by measured cell sizes and by star-column
 * layout. Change notifications (add, remove, replace, move, reset, visibility, dimension) keep the
 * info lists and both length lists aligned before the matching event is raised. Assigning Grid
 * sends a reset for both axes, which builds those lists; most other members call back into Grid
 * for layout, selection, editing and input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using C1.WinUI;
using C1.WinUI.Core;
using C1.DataCollection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Windows.Foundation;
using Windows.UI.Text.Core;


namespace C1.WinUI.Grid
{
    /// <summary>
    /// Base adapter: without overrides it reports fixed counts, uniform default rows and columns,
    /// no merging, no editing, no resizing and no dragging, so a subclass supplies the real
    /// behavior through the virtual members.
    /// </summary>
    public class GridControlAdapter
    {
        /// <summary>
        /// Cached default row, built on the first DefaultRow read; a Dimension change with index -1
        /// sets it back to null so GetDefaultRow is asked again.
        /// </summary>
        GridControlAdapter.RowInfo _defaultRowInfo;
        GridControlAdapter.ColumnInfo _defaultColumnInfo;
        /// <summary>
        /// Fallback width for the default column, for a ColumnInfo given a default GridLength, and
        /// for Auto columns that have no measured width yet.
        /// </summary>
        internal static double DEFAULT_COLUMN_WIDTH = 150;
        internal const double DEFAULT_ROW_HEIGHT = 40;
        internal const double DEFAULT_ROW_MINHEIGHT = 0;
        internal const double DEFAULT_ROW_MAXHEIGHT = double.PositiveInfinity;
        internal const double DEFAULT_COLUMN_MINWIDTH = 0;
        internal const double DEFAULT_COLUMN_MAXWIDTH = double.PositiveInfinity;
        /// <summary>
        /// Desired row heights by index; GetDesiredExtentSize reads offsets from this list, while
        /// positions, hit testing and GetRowOffset use the render list.
        /// </summary>
        C1LengthList _rowsDesiredSizes;
        C1LengthList _rowsRenderSizes;
        /// <summary>
        /// Lazily filled RowInfo cache where a null entry means not loaded yet. Index i in _rows,
        /// _rowsDesiredSizes and _rowsRenderSizes refers to the same row, and every insert, remove,
        /// move and clear in this class touches all three.
        /// </summary>
        C1DynamicList<RowInfo> _rows;
        C1LengthList _columnsDesiredSizes;
        C1LengthList _columnsRenderSizes;
        /// <summary>
        /// Column counterpart of _rows; it stays index-aligned with _columnsDesiredSizes and
        /// _columnsRenderSizes in the same way.
        /// </summary>
        C1DynamicList<ColumnInfo> _columns;
        
        /// <summary>
        /// Allocates nothing. The lists stay null until a Reset or a default Dimension change runs
        /// InvalidateAllRows/InvalidateAllColumns, which the Grid setter triggers.
        /// </summary>
        protected internal GridControlAdapter()
        {
        }

        C1GridControl _grid;
        public C1GridControl Grid
        {
            get
            {
                return _grid;
            }
            // Sends Changing before Changed for both axes. The Reset handled in
            // OnRowsChanged/OnColumnsChanged rebuilds the size lists from RowsCount, ColumnsCount
            // and the default sizes; with a null grid the lists are rebuilt empty.
            internal set
            {
                _grid = value;
                OnRowsChanging(GridControlAdapterNotifyChange.CreateResetChange());
                OnColumnsChanging(GridControlAdapterNotifyChange.CreateResetChange());
                OnRowsChanged(GridControlAdapterNotifyChange.CreateResetChange());
                OnColumnsChanged(GridControlAdapterNotifyChange.CreateResetChange());
            }
        }

        /// <summary>
        /// The base containment test is identity only; an override can report other adapters as
        /// contained.
        /// </summary>
        internal protected virtual bool Contains(GridControlAdapter adapter)
        {
            return this == adapter;
        }

        /// <summary>
        /// Covers every row and column; GetDesiredExtentSize uses it when called without a range.
        /// </summary>
        internal GridControlRange FullRange
        {
            get
            {
                return new GridControlRange(0, 0, RowsCount, ColumnsCount);
            }
        }

        /// <summary>
        /// The base count is fixed; the column size lists are created with this many entries on
        /// each reset.
        /// </summary>
        public virtual int ColumnsCount
        {
            get {
                return 10000;
            }
        }

        public virtual int RowsCount
        {
            get {
                return 10000;
            }
        }

        /// <summary>
        /// The base navigable range is the whole grid, the same as FullRange.
        /// </summary>
        public virtual GridControlRange NavigableRange
        {
            get
            {
                return new GridControlRange(0, 0, RowsCount, ColumnsCount);
            }
        }

        /// <summary>
        /// Compares only the far edges against the counts. Example: with 10000 rows, Row 9990 with
        /// RowsCount 10 passes and RowsCount 11 fails.
        /// </summary>
        internal bool IsValidRange(GridControlRange range)
        {
            return range.Row + range.RowsCount <= RowsCount
                && range.Column + range.ColumnsCount <= ColumnsCount;
        }

        /// <summary>
        /// Built once from GetDefaultColumn. A star or auto width is replaced by
        /// DEFAULT_COLUMN_WIDTH because GetColumnAtPosition divides by Width.Value to guess a start
        /// column, and InvalidateAllColumns fills the size lists with its RenderWidth. Visibility
        /// is forced on so the default never renders as zero.
        /// </summary>
        public GridControlAdapter.ColumnInfo DefaultColumn
        {
            get
            {
                if (_defaultColumnInfo == null)
                {
                    _defaultColumnInfo = GetDefaultColumn();
                    if (!_defaultColumnInfo.Width.IsAbsolute)
                    {
                        _defaultColumnInfo.Width = new GridLength(DEFAULT_COLUMN_WIDTH);
                    }
                    _defaultColumnInfo.IsVisible = true;
                }
                return _defaultColumnInfo;
            }
        }

        /// <summary>
        /// Built once from GetDefaultRow with the same normalization: a non-absolute height becomes
        /// DEFAULT_ROW_HEIGHT and visibility is forced on, since GetRowAtPosition divides by
        /// Height.Value and InvalidateAllRows fills with RenderHeight.
        /// </summary>
        public GridControlAdapter.RowInfo DefaultRow
        {
            get
            {
                if (_defaultRowInfo == null)
                {
                    _defaultRowInfo = GetDefaultRow();
                    if (!_defaultRowInfo.Height.IsAbsolute)
                    {
                        _defaultRowInfo.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                    }
                    _defaultRowInfo.IsVisible = true;
                }
                return _defaultRowInfo;
            }
        }

        /// <summary>
        /// Default column factory: DEFAULT_COLUMN_WIDTH wide, zero minimum, unbounded maximum,
        /// visible. An override may return any ColumnInfo; DefaultColumn normalizes it.
        /// </summary>
        public virtual GridControlAdapter.ColumnInfo GetDefaultColumn()
        {
            return new GridControlAdapter.ColumnInfo(new GridLength(DEFAULT_COLUMN_WIDTH), DEFAULT_COLUMN_MINWIDTH, DEFAULT_COLUMN_MAXWIDTH, true);
        }

        /// <summary>
        /// Default row factory with DEFAULT_ROW_HEIGHT, zero minimum, unbounded maximum, visible;
        /// DefaultRow normalizes whatever an override returns.
        /// </summary>
        public virtual GridControlAdapter.RowInfo GetDefaultRow()
        {
            return new GridControlAdapter.RowInfo(new GridLength(DEFAULT_ROW_HEIGHT), DEFAULT_ROW_MINHEIGHT, DEFAULT_ROW_MAXHEIGHT, true);
        }

        /// <summary>
        /// Returns the one DefaultColumn instance for every index, so with the base behavior all
        /// cached columns are the same object and share its saved desired and render widths.
        /// </summary>
        protected internal virtual GridControlAdapter.ColumnInfo GetColumnInfo(int column)
        {
            return DefaultColumn;
        }

        /// <summary>
        /// Returns the shared DefaultRow for every index, so base rows all share one RowInfo and
        /// its saved desired height.
        /// </summary>
        protected internal virtual GridControlAdapter.RowInfo GetRowInfo(int row)
        {
            return DefaultRow;
        }

        /// <summary>
        /// Identity: the base adapter merges no cells.
        /// </summary>
        protected internal virtual GridControlRange GetMergedRange(GridControlRange range)
        {
            return range;
        }

        /// <summary>
        /// The base refuses interactive resizing. SetColumnWidth only reports a Dimension change
        /// for that column; that clears its cached entry so the next LoadColumnInfo fetches it
        /// again.
        /// </summary>
        protected internal virtual bool CanSetColumnWidth(int row, int column)
        {
            return false;
        }

        protected internal virtual void SetColumnWidth(int column, double width)
        {
            OnColumnsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(column));
        }

        protected internal virtual bool CanSetRowHeight(int row, int column)
        {
            return false;
        }

        /// <summary>
        /// Reports a Dimension change for one row, which clears its cache slot; the height argument
        /// itself is not stored here.
        /// </summary>
        protected internal virtual void SetRowHeight(int row, double height)
        {
            OnRowsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(row));
        }

        /// <summary>
        /// The base opts out of measured sizing; when an override returns true, the internal
        /// overload below stores the measured size.
        /// </summary>
        protected internal virtual bool SaveDesiredCellSize(GridControlRange range)
        {
            return false;
        }

        /// <summary>
        /// Returns the cached entry, or fetches it through GetColumnInfo, caches it and records its
        /// desired and render widths. The grid is told that one column changed width only when the
        /// render list's SetItem returns nonzero.
        /// </summary>
        internal ColumnInfo LoadColumnInfo(int column)
        {
            ColumnInfo ci = _columns[column];
            if(ci == null)
            {
                ci = GetColumnInfo(column);
                _columns[column] = ci;
                _columnsDesiredSizes[column] = ci.DesiredWidth;
                if (_columnsRenderSizes.SetItem(column, ci.RenderWidth) != 0)
                {
                    Grid.OnColumnWidthChanged(column, 1);
                }
            }
            return ci;
        }

        /// <summary>
        /// Row counterpart of LoadColumnInfo: fetch on a null slot, cache, record desired and
        /// render heights, and notify the grid for one row when the render SetItem returns nonzero.
        /// </summary>
        internal RowInfo LoadRowInfo(int row)
        {
            RowInfo ri = _rows[row];
            if (ri == null)
            {
                ri = GetRowInfo(row);
                _rows[row] = ri;
                _rowsDesiredSizes[row] = ri.DesiredHeight;
                if (_rowsRenderSizes.SetItem(row, ri.RenderHeight) != 0)
                {
                    Grid.OnRowHeightChanged(row, 1);
                }
            }
            return ri;
        }

        /// <summary>
        /// Leading edge of a column measured from column 0 with render widths.
        /// </summary>
        public double GetColumnOffset(int column)
        {
            return GetColumnOffset(0, column);
        }

        /// <summary>
        /// Distance between two column edges as a difference of running offsets. Example: with
        /// every column at 150, going from 2 to 5 gives 450, and going from 5 to 2 gives -450.
        /// </summary>
        public double GetColumnOffset(int fromColumn, int toColumn)
        {
            return _columnsRenderSizes.GetOffset(toColumn) - _columnsRenderSizes.GetOffset(fromColumn);
        }

        public double GetRowOffset(int row)
        {
            return GetRowOffset(0, row);
        }

        /// <summary>
        /// Same difference-of-offsets calculation over rendered row heights.
        /// </summary>
        public double GetRowOffset(int fromRow, int toRow)
        {
            return _rowsRenderSizes.GetOffset(toRow) - _rowsRenderSizes.GetOffset(fromRow);
        }

        /// <summary>
        /// Sums desired lengths, not rendered ones. An empty range returns a zero size before any
        /// list is read, and null means the whole grid. Example: columns 1 and 2 desiring 100 and
        /// 80 give a width of 180.
        /// </summary>
        internal Size GetDesiredExtentSize(GridControlRange range = null)
        {
            if (range != null && range.IsEmpty)
            {
                return new Size();
            }
            if (range == null)
            {
                range = FullRange;
            }
            int colStart = range.Column;
            int colEnd = range.Column + range.ColumnsCount;
            int rowStart = range.Row;
            int rowEnd = range.Row + range.RowsCount;
            double w = _columnsDesiredSizes.GetOffset(colEnd) - _columnsDesiredSizes.GetOffset(colStart);
            double h = _rowsDesiredSizes.GetOffset(rowEnd) - _rowsDesiredSizes.GetOffset(rowStart);
            return new Size(w, h);
        }

        /// <summary>
        /// Render-based extent, built from the column offsets at the range's start and end edges.
        /// </summary>
        internal double GetExtentWidth(GridControlRange range)
        {
            return GetColumnOffset(range.Column, range.Column + range.ColumnsCount);
        }

        internal double GetExtentHeight(GridControlRange range)
        {
            return GetRowOffset(range.Row, range.Row + range.RowsCount);
        }

        internal Size GetExtentSize(GridControlRange range)
        {
            return new Size(GetExtentWidth(range), GetExtentHeight(range));
        }

        /// <summary>
        /// Feeds a measured cell size back into sizing, but only when the virtual
        /// SaveDesiredCellSize(range) agrees. A width changes only for a single-column range and a
        /// height only for a single-row range, so a cell spanning several never alters one;
        /// unloaded entries are skipped. Both lists are updated and the grid notified only when the
        /// info accepts a larger value.
        /// </summary>
        internal void SaveDesiredCellSize(GridControlRange range, Size desiredSize)
        {
            if (SaveDesiredCellSize(range))
            {
                if (range.IsSingleColumn)
                {
                    ColumnInfo ci = _columns[range.Column];
                    if (ci != null && ci.SaveDesiredWidth(desiredSize.Width))
                    {
                        _columnsDesiredSizes.SetItem(range.Column, ci.DesiredWidth);
                        _columnsRenderSizes.SetItem(range.Column, ci.RenderWidth);
                        Grid.OnColumnWidthChanged(range.Column, 1);
                    }
                }
                if (range.IsSingleRow)
                {
                    RowInfo ri = _rows[range.Row];
                    if (ri != null && ri.SaveDesiredHeight(desiredSize.Height))
                    {
                        _rowsDesiredSizes.SetItem(range.Row, ri.DesiredHeight);
                        _rowsRenderSizes.SetItem(range.Row, ri.RenderHeight);
                        Grid.OnRowHeightChanged(range.Row, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the cached render length directly; no info is loaded here, unlike LoadColumnInfo.
        /// </summary>
        internal double GetColumnRenderWidth(int column)
        {
            return _columnsRenderSizes[column];
        }

        internal double GetRowRenderHeight(int row)
        {
            return _rowsRenderSizes[row];
        }

        /// <summary>
        /// The rectangle is relative to displayRange's top-left: x and y are offsets from its first
        /// column and row, and width and height sum render sizes over the covered indices. Example:
        /// a display starting at column 3 and a cell at column 5, with 150-wide columns, gives x =
        /// 300.
        /// </summary>
        internal Windows.Foundation.Rect GetCellPosition(GridControlRange displayRange, GridControlRange range)
        {
            double x = GetColumnOffset(displayRange.Column, range.Column);
            double y = GetRowOffset(displayRange.Row, range.Row);
            double w = range.Columns.Sum(i => GetColumnRenderWidth(i));
            double h = range.Rows.Sum(i => GetRowRenderHeight(i));
            return new Windows.Foundation.Rect(x, y, w, h);
        }

        /// <summary>
        /// Finds the row at a pixel position measured from displayRange's first row. With floor it
        /// returns the row containing the position; without floor it returns the exclusive end
        /// index, which is one past the row the position falls in. Example: rows 40 high from row 0
        /// and position 100 give 2 with floor and 3 without.
        /// </summary>
        internal int GetRowAtPosition(GridControlRange displayRange, double position, bool floor)
        {
            // Starting guess assumes every row has the default height: floor(100 / 40) = 2, passed
            // through MathEx.Between with the display range's bounds.
            int startRow = MathEx.Between(displayRange.Row, displayRange.Row + displayRange.RowsCount,
                (int)Math.Floor(position / DefaultRow.Height.Value), true);
            // Actual offset of the guessed row, from which the scan walks forward or backward to
            // correct the guess for rows of other heights.
            double offset = GetRowOffset(displayRange.Row, startRow);
            if (position >= offset)
            {
                for (int row = startRow; row < displayRange.Row + displayRange.RowsCount; row++)
                {
                    double size = GetRowRenderHeight(row);
                    // A position exactly on a row's bottom edge counts as inside that row: with
                    // floor, position 120 returns row 2, not 3.
                    if (floor && offset + size >= position)
                    {
                        return row;
                    }
                    offset += size;
                    if (!floor && offset >= position)
                    {
                        return row + 1;
                    }
                }
                // Past the last row: the exclusive end of the display range.
                return displayRange.Row + displayRange.RowsCount;
            }
            else
            {
                // The guess overshot because earlier rows are taller than the default, so the scan
                // walks back subtracting each preceding row's height.
                for (int row = startRow; row > displayRange.Row; row--)
                {
                    double size = GetRowRenderHeight(row - 1);
                    if (!floor && offset - size <= position)
                    {
                        return row;
                    }
                    offset -= size;
                    if (floor && offset <= position)
                    {
                        return row - 1;
                    }
                }
                // Before the first row: clamp to the display range start.
                return displayRange.Row;
            }
        }

        /// <summary>
        /// Column counterpart of GetRowAtPosition: floor gives the column containing the position
        /// and non-floor gives the exclusive end, starting from a guess based on the default column
        /// width.
        /// </summary>
        internal int GetColumnAtPosition(GridControlRange displayRange, double position, bool floor)
        {
            int startColumn = MathEx.Between(displayRange.Column, displayRange.Column + displayRange.ColumnsCount,
                (int)Math.Floor(position / DefaultColumn.Width.Value), true);
            double offset = GetColumnOffset(displayRange.Column, startColumn);
            if (position >= offset)
            {
                for (int column = startColumn; column < displayRange.Column + displayRange.ColumnsCount; column++)
                {
                    double size = GetColumnRenderWidth(column);
                    if (floor && offset + size >= position)
                    {
                        return column;
                    }
                    offset += size;
                    if (!floor && offset >= position)
                    {
                        return column + 1;
                    }
                }
                return displayRange.Column + displayRange.ColumnsCount;
            }
            else
            {
                for (int column = startColumn; column > displayRange.Column; column--)
                {
                    double size = GetColumnRenderWidth(column - 1);
                    if (!floor && offset - size <= position)
                    {
                        return column;
                    }
                    offset -= size;
                    if (floor && offset <= position)
                    {
                        return column - 1;
                    }
                }
                return displayRange.Column;
            }
        }

        /// <summary>
        /// Top and left are floored to the containing index; bottom and right become exclusive ends
        /// capped at the display range end. Example: 40-high rows from 0 with top 50 and bottom 130
        /// give rows 1 and 4, so Row 1 and RowsCount 3.
        /// </summary>
        internal GridControlRange GetCellsInViewport(GridControlRange displayRange, Rect viewport)
        {
            int row = GetRowAtPosition(displayRange, viewport.Top, true);
            int row2 = GetRowAtPosition(displayRange, viewport.Bottom, false);
            int column = GetColumnAtPosition(displayRange, viewport.Left, true);
            int column2 = GetColumnAtPosition(displayRange, viewport.Right, false);
            return new GridControlRange(row, column,
                Math.Min(displayRange.Row + displayRange.RowsCount, row2) - row,
                Math.Min(displayRange.Column + displayRange.ColumnsCount, column2) - column);
        }

        /// <summary>
        /// Lazy iterator: each step loads and caches the row's info, hidden rows are loaded but
        /// skipped, and count is the number of indices scanned, not rows yielded.
        /// </summary>
        internal IEnumerable<(int Index, RowInfo Info)> EnumerateRows(int from, int count)
        {
            for (int i = from; i < from + count; i++)
            {
                RowInfo info = LoadRowInfo(i);
                if (info.IsVisible)
                {
                    yield return (i, info);
                }
            }
        }

        /// <summary>
        /// Column counterpart of EnumerateRows: it loads each index in turn and yields only visible
        /// columns.
        /// </summary>
        internal IEnumerable<(int Index, ColumnInfo Info)> EnumerateColumns(int from, int count)
        {
            for (int i = from; i < from + count; i++)
            {
                ColumnInfo info = LoadColumnInfo(i);
                if (info.IsVisible)
                {
                    yield return (i, info);
                }
            }
        }

        /// <summary>
        /// Splits the grid's viewport width among star columns. Fixed, auto and frozen columns
        /// subtract their render widths first, and the star columns share what is left by weight.
        /// Example: a 500 viewport, a 100 column, then 1* and 3*: size = 400 / 4 = 100, the first
        /// gets 100, and the last takes the remaining 300.
        /// </summary>
        internal void ComputeStarColumns()
        {
            // Nothing to do unless some entry returned by _columns.GetItems() has a star width.
            if (!_columns.GetItems().Any(ci => ci.Item2.Width.IsStar))
            {
                return;
            }
            List<(int Index, ColumnInfo Info)> starColumns = new List<(int Index, ColumnInfo Info)>();
            double viewportWidth = Grid.ViewportWidth;
            int frozenColumns = GetFrozenColumns();
            // The scan stops once the remaining width reaches zero, so columns after that point
            // are neither loaded here nor given a star width.
            for (int column = 0; viewportWidth > 0 && column < ColumnsCount; column++)
            {
                ColumnInfo info = LoadColumnInfo(column);
                if (info.IsVisible)
                {
                    // A star column inside the frozen area is treated like a fixed one and
                    // subtracts its current render width.
                    if (column >= frozenColumns && info.Width.IsStar)
                    {
                        starColumns.Add((column, info));
                    }
                    else
                    {
                        viewportWidth -= info.RenderWidth;
                    }
                }
            }
            if (starColumns.Count > 0)
            {
                // Width per star unit, after dropping columns whose minimum exceeds their share.
                double size = CalculateStarColumnSize(starColumns, viewportWidth);
                for (int i = 0; i < starColumns.Count; i++)
                {
                    (int index, ColumnInfo info) = starColumns[i];
                    bool isLast = i == starColumns.Count - 1;
                    // Each column gets at least its finite minimum. The last one takes all
                    // remaining width instead of a rounded share, so rounding never leaves a gap
                    // or overflow. Example: remaining 250 goes entirely to the last column.
                    double width = Math.Max(double.IsFinite(info.MinWidth) ? info.MinWidth : 0, isLast
                        ? viewportWidth
                        : Math.Round(info.Width.Value * size));
                    // The render list is written only when the saved width changed.
                    if (info.SaveRenderWidth(width))
                    {
                        _columnsRenderSizes[index] = width;
                    }
                    // Uses RenderWidth, not width, because RenderWidth also honors MinWidth and a
                    // larger saved value.
                    viewportWidth -= info.RenderWidth;
                }
            }
        }

        /// <summary>
        /// Finds the pixels per star unit. Any column whose minimum exceeds its share is pinned:
        /// its saved render width goes to 0, its minimum is taken from the available width, and it
        /// leaves the pool, then the loop starts again. Example: 400 with 1* min 150 and 3* min 0:
        /// 100 per unit gives 100 &lt; 150, so the first is pinned, leaving 250 / 3 ≈ 83.33.
        /// </summary>
        static double CalculateStarColumnSize(IEnumerable<(int Index, ColumnInfo Info)> starColumns, double viewportWidth)
        {
            List<(int Index, ColumnInfo Info)> columns = new List<(int Index, ColumnInfo Info)>(starColumns);
            double size;
            while (true)
            {
                // Once the minimums have used up all space, every remaining star share is zero.
                if (viewportWidth < 0) return 0;
                double weight = columns.Sum(p => p.Info.Width.Value);
                size = Math.Max(0, viewportWidth) / weight;
                bool removed = false;
                foreach ((int index, ColumnInfo info) in columns)
                {
                    double width = info.Width.Value * size;
                    if (info.MinWidth > width)
                    {
                        // Resetting the saved width lets RenderWidth fall back to MinWidth when
                        // ComputeStarColumns applies its Math.Max.
                        info.SaveRenderWidth(0);
                        viewportWidth -= info.MinWidth; // NOTE: should not use 'width' because it may be different when rendered
                        // Removing while enumerating is followed at once by break, so the foreach
                        // never continues over the changed list.
                        columns.Remove((index, info));
                        removed = true;
                        break;
                    }
                }
                if (!removed)
                {
                    break;
                }
            }
            return size;
        }

        /// <summary>
        /// Clears the saved render width of every entry from GetItems. Star columns then drop back
        /// to their minimum until ComputeStarColumns runs again; absolute and auto columns ignore
        /// this value.
        /// </summary>
        private void ResetStarColumns()
        {
            foreach (Tuple<int, ColumnInfo> pair in _columns.GetItems())
            {
                pair.Item2.SaveRenderWidth(0);
            }
        }

        /// <summary>
        /// The base has no frozen rows or columns; ComputeStarColumns treats columns below
        /// GetFrozenColumns as fixed.
        /// </summary>
        public virtual int GetFrozenRows()
        {
            return 0;
        }

        public virtual int GetFrozenColumns()
        {
            return 0;
        }

        /// <summary>
        /// The base shows no freezing separators, matching its zero frozen rows and columns.
        /// </summary>
        public virtual bool IsHorizontalFreezingSeparatorVisible()
        {
            return false;
        }

        public virtual bool IsVerticalFreezingSeparatorVisible()
        {
            return false;
        }

        internal void OnFrozenRowsChanged()
        {
            Grid.OnFrozenRowsChanged();
        }

        /// <summary>
        /// Star widths are reset before the grid reacts: a column that just became frozen is no
        /// longer re-shared and would otherwise keep its old star width.
        /// </summary>
        internal void OnFrozenColumnsChanged()
        {
            ResetStarColumns();
            Grid.OnFrozenColumnsChanged();
        }

        /// <summary>
        /// Order matters: the background is cleared so a value set earlier on this view does not
        /// carry over, PrepareCell assigns the base style, ApplySelectionState merges on top of
        /// that style, and hover state comes last.
        /// </summary>
        internal void PrepareCell(GridControlRange range, GridControlCellView cell, bool applySelection, Thickness internalBorders)
        {
            cell.ClearValue(Microsoft.UI.Xaml.Controls.Control.BackgroundProperty);
            PrepareCell(range, cell, internalBorders);
            if (applySelection)
            {
                ApplySelectionState(range, cell);
            }
            UpdateMouseOver(range, cell);
        }

        internal void UpdateMouseOver(GridControlRange range, GridControlCellView cell)
        {
            cell.IsMouseOver = IsMouseOverRange(range);
        }

        /// <summary>
        /// Borders appear only on the sides whose grid lines are enabled, each GridLinesWidth wide
        /// and combined with internalBorders through Multiply. The cell style is then reset to the
        /// grid's ActualCellStyle.
        /// </summary>
        public virtual void PrepareCell(GridControlRange range, GridControlCellView cell, Thickness internalBorders)
        {
            bool vline = Grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);
            bool hline = Grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);
            cell.BorderBrush = Grid.GridLinesBrush;
            cell.BorderThickness = ThicknessEx.Create(vline ? Grid.GridLinesWidth : 0, hline ? Grid.GridLinesWidth : 0, vline ? Grid.GridLinesWidth : 0, hline ? Grid.GridLinesWidth : 0)
                .Multiply(internalBorders);
            cell.Style = Grid.ActualCellStyle;
        }

        /// <summary>
        /// The base returns the same kind for every cell.
        /// </summary>
        public virtual object GetCellKind(GridControlRange range)
        {
            return typeof(object);
        }

        /// <summary>
        /// The base creates a plain cell view regardless of the requested kind.
        /// </summary>
        public virtual GridControlCellView CreateCell(GridControlRange range, object cellContentType)
        {
            return new GridControlCellView();
        }

        public virtual void BindCell(GridControlRange range, GridControlCellView cell)
        {
        }

        public virtual void UnbindCell(GridControlRange range, GridControlCellView cell)
        {
        }


        // overridable

        public virtual string GetCellText(GridControlRange range)
        {
            return null;
        }

        public virtual void SetCellValue(GridControlRange range, object value)
        {
        }

        /// <summary>
        /// Editing is off by default, and CreateCellEditor returns no editor.
        /// </summary>
        public virtual bool AllowEditing(GridControlRange range)
        {
            return false;
        }

        public virtual FrameworkElement CreateCellEditor(GridControlRange range)
        {
            return null;
        }

        public virtual void OnEditEnded(GridControlRange range, FrameworkElement editor, bool editCancelled)
        {
        }

        /// <summary>
        /// The base edit hooks only forward to the grid. An override that skips the base call keeps
        /// the grid's handler from running on this path.
        /// </summary>
        protected internal virtual void OnBeginningEdit(GridControlEditEventArgs e)
        {
            Grid.OnBeginningEdit(e);
        }

        protected internal virtual void OnPrepareCellForEdit(GridControlEditEventArgs e)
        {
            Grid.OnPrepareCellForEdit(e);
        }

        protected internal virtual void OnCellEditEnding(GridControlEditEventArgs e)
        {
            Grid.OnCellEditEnding(e);
        }

        protected internal virtual void OnCellEditEnded(GridControlEditEventArgs e)
        {
            Grid.OnCellEditEnded(e);
        }

        /// <summary>
        /// Raised from the On* methods below; the Changed events fire after the adapter's own lists
        /// have been updated.
        /// </summary>
        internal event EventHandler<GridControlAdapterNotifyChange> RowsChanging, RowsChanged, ColumnsChanging, ColumnsChanged;

        internal protected virtual void OnRowsChanging(GridControlAdapterNotifyChange change)
        {
            RowsChanging?.Invoke(this, change);
        }

        /// <summary>
        /// Updates the row caches for the change, then raises RowsChanged so handlers see lists
        /// that already match the new row layout.
        /// </summary>
        internal protected virtual void OnRowsChanged(GridControlAdapterNotifyChange change)
        {
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    ShiftRows(change.NewStartingIndex, change.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    ShrinkRows(change.OldStartingIndex, change.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    // A same-size replace keeps positions and only clears the cached entries.
                    // Otherwise the old block is removed and the new one inserted, so later rows
                    // shift by the difference.
                    if (change.OldItemsCount == change.NewItemsCount)
                    {
                        InvalidateRows(change.OldStartingIndex, change.OldItemsCount);
                    }
                    else
                    {
                        ShrinkRows(change.OldStartingIndex, change.OldItemsCount);
                        ShiftRows(change.NewStartingIndex, change.NewItemsCount);
                    }
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    MoveRows(change.OldStartingIndex, change.NewStartingIndex, change.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    InvalidateAllRows();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    UpdateRowsVisibility(change.NewStartingIndex, change.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Dimension:
                    // Index -1 means the default row changed: the cached default is dropped and
                    // every row list rebuilt from the new default height.
                    if (change.NewStartingIndex == -1)
                    {
                        _defaultRowInfo = null;
                        InvalidateAllRows();
                    }
                    else
                    {
                        InvalidateRows(change.NewStartingIndex, 1);
                    }
                    break;
            }
            RowsChanged?.Invoke(this, change);
        }

        internal protected void OnColumnsChanging(GridControlAdapterNotifyChange change)
        {
            ColumnsChanging?.Invoke(this, change);
        }

        /// <summary>
        /// Column counterpart of OnRowsChanged, except that Replace always clears the old range in
        /// place without removing or inserting entries.
        /// </summary>
        internal protected void OnColumnsChanged(GridControlAdapterNotifyChange change)
        {
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    ShiftColumns(change.NewStartingIndex, change.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    ShrinkColumns(change.OldStartingIndex, change.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    InvalidateColumns(change.OldStartingIndex, change.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    MoveColumns(change.OldStartingIndex, change.NewStartingIndex, change.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    InvalidateAllColumns();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    UpdateColumnsVisibility(change.NewStartingIndex, change.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Dimension:
                    if (change.NewStartingIndex == -1)
                    {
                        _defaultColumnInfo = null;
                        InvalidateAllColumns();
                    }
                    else
                    {
                        InvalidateColumns(change.NewStartingIndex, 1);
                    }
                    break;
            }
            ColumnsChanged?.Invoke(this, change);
        }

        /// <summary>
        /// Inserts empty slots in all three row lists; a non-positive count changes nothing.
        /// </summary>
        private void ShiftRows(int startingIndex, int count)
        {
            if (count > 0)
            {
                _rows.InsertRange(startingIndex, count);
                _rowsDesiredSizes.InsertRange(startingIndex, count);
                _rowsRenderSizes.InsertRange(startingIndex, count);
            }
        }
        private void ShiftColumns(int startingIndex, int count)
        {
            if (count > 0)
            {
                _columns.InsertRange(startingIndex, count);
                _columnsDesiredSizes.InsertRange(startingIndex, count);
                _columnsRenderSizes.InsertRange(startingIndex, count);
            }
        }

        /// <summary>
        /// Removes the same block from all three row lists; a non-positive count changes nothing.
        /// </summary>
        private void ShrinkRows(int startingIndex, int count)
        {
            if (count > 0)
            {
                _rows.RemoveRange(startingIndex, count);
                _rowsDesiredSizes.RemoveRange(startingIndex, count);
                _rowsRenderSizes.RemoveRange(startingIndex, count);
            }
        }
        private void ShrinkColumns(int startingIndex, int count)
        {
            if (count > 0)
            {
                _columns.RemoveRange(startingIndex, count);
                _columnsDesiredSizes.RemoveRange(startingIndex, count);
                _columnsRenderSizes.RemoveRange(startingIndex, count);
            }
        }

        /// <summary>
        /// Moves a block in all three lists; an unchanged index returns early.
        /// </summary>
        private void MoveRows(int oldIndex, int newIndex, int itemsCount)
        {
            if (oldIndex == newIndex)
                return;
            _rows.MoveRange(oldIndex, newIndex, itemsCount);
            _rowsDesiredSizes.MoveRange(oldIndex, newIndex, itemsCount);
            _rowsRenderSizes.MoveRange(oldIndex, newIndex, itemsCount);
        }
        private void MoveColumns(int oldIndex, int newIndex, int itemsCount)
        {
            if (oldIndex == newIndex)
                return;
            _columns.MoveRange(oldIndex, newIndex, itemsCount);
            _columnsDesiredSizes.MoveRange(oldIndex, newIndex, itemsCount);
            _columnsRenderSizes.MoveRange(oldIndex, newIndex, itemsCount);
        }

        /// <summary>
        /// Rebuilds the row lists. With no grid they start empty; otherwise they have RowsCount
        /// entries, and both length lists are filled with the default row's render height.
        /// </summary>
        void InvalidateAllRows()
        {
            if (Grid == null)
            {
                _rows = new C1DynamicList<RowInfo>(0, 1000);
                _rowsRenderSizes = new C1LengthList(0, 0, 1000);
                _rowsDesiredSizes = new C1LengthList(0, 0, 1000);
                return;
            }
            _rows = new C1DynamicList<RowInfo>(RowsCount, 1000);
            _rowsRenderSizes = new C1LengthList(RowsCount, DefaultRow.RenderHeight, 10);
            _rowsDesiredSizes = new C1LengthList(RowsCount, DefaultRow.RenderHeight, 10);
        }

        void InvalidateAllColumns()
        {
            if (Grid == null)
            {
                _columns = new C1DynamicList<ColumnInfo>(0, 1000);
                _columnsRenderSizes = new C1LengthList(0, 0, 1000);
                _columnsDesiredSizes = new C1LengthList(0, 0, 1000);
                return;
            }
            _columns = new C1DynamicList<ColumnInfo>(ColumnsCount, 1000);
            _columnsRenderSizes = new C1LengthList(ColumnsCount, DefaultColumn.RenderWidth, 10);
            _columnsDesiredSizes = new C1LengthList(ColumnsCount, DefaultColumn.RenderWidth, 10);
        }

        /// <summary>
        /// Clears the cache slots and lengths so the next LoadRowInfo fetches the rows again.
        /// </summary>
        private void InvalidateRows(int startingIndex, int count)
        {
            _rows.ClearRange(startingIndex, count);
            _rowsRenderSizes.ClearRange(startingIndex, count);
            _rowsDesiredSizes.ClearRange(startingIndex, count);
        }

        /// <summary>
        /// Clears cached column entries and both length lists for the block, so the next
        /// LoadColumnInfo fetches them again.
        /// </summary>
        private void InvalidateColumns(int startingIndex, int count)
        {
            _columns.ClearRange(startingIndex, count);
            _columnsDesiredSizes.ClearRange(startingIndex, count);
            _columnsRenderSizes.ClearRange(startingIndex, count);
        }

        /// <summary>
        /// Unlike InvalidateRows, reloads the affected rows right away so hidden rows get zero
        /// heights at once, then notifies the grid about the whole block.
        /// </summary>
        private void UpdateRowsVisibility(int startingIndex, int count)
        {
            _rows.ClearRange(startingIndex, count);
            _rowsDesiredSizes.ClearRange(startingIndex, count);
            _rowsRenderSizes.ClearRange(startingIndex, count);
            for (int row = startingIndex; row < startingIndex + count; row++)
            {
                RowInfo info = GetRowInfo(row);
                _rows[row] = info;
                _rowsDesiredSizes[row] = info.DesiredHeight;
                _rowsRenderSizes[row] = info.RenderHeight;
            }
            Grid.OnRowHeightChanged(startingIndex, count);
        }

        /// <summary>
        /// Reloads the affected columns right away so their widths, including zero for hidden ones,
        /// take effect, then notifies the grid about the block.
        /// </summary>
        private void UpdateColumnsVisibility(int startingIndex, int count)
        {
            _columns.ClearRange(startingIndex, count);
            _columnsDesiredSizes.ClearRange(startingIndex, count);
            _columnsRenderSizes.ClearRange(startingIndex, count);
            for (int column = startingIndex; column < startingIndex + count; column++)
            {
                ColumnInfo info = GetColumnInfo(column);
                _columns[column] = info;
                _columnsDesiredSizes[column] = info.DesiredWidth;
                _columnsRenderSizes[column] = info.RenderWidth;
            }
            Grid.OnColumnWidthChanged(startingIndex, count);
        }

        /// <summary>
        /// Selection and cursor hooks forward to the grid; overrides can act before or after the
        /// base call.
        /// </summary>
        protected internal virtual void OnSelectionChanging(GridControlRangeEventArgs e)
        {
            Grid.OnSelectionChanging(e);
        }

        protected internal virtual void OnSelectionChanged(GridControlRangeEventArgs e)
        {
            Grid.OnSelectionChanged(e);
        }

        protected internal virtual void OnCursorChanging(GridControlRangeEventArgs e)
        {
            Grid.OnCursorChanging(e);
        }

        protected internal virtual void OnCursorChanged(GridControlRangeEventArgs e)
        {
            Grid.OnCursorChanged(e);
        }

        /// <summary>
        /// Hover state comes from the grid; UpdateMouseOver copies it onto the cell view.
        /// </summary>
        protected internal virtual bool IsMouseOverRange(GridControlRange range)
        {
            return Grid.IsMouseOverRange(range);
        }

        /// <summary>
        /// Only the Selected state changes the look. A selected cell gets a new style that merges
        /// its current style with the cursor style when it intersects the cursor range, or with the
        /// selection style otherwise. Other cells keep their style from PrepareCell.
        /// </summary>
        internal protected virtual void ApplySelectionState(GridControlRange range, GridControlCellView cell)
        {
            GridSelectedState state = Grid.GetSelectedState(range);
            bool isSelected = state == GridSelectedState.Selected;
            bool isCursor = range.Intersects(Grid.CursorRange);
            cell.IsSelected = isSelected;
            if (isSelected)
            {
                // A new Style is built rather than changing cell.Style, so the grid's shared cell
                // style is never altered.
                Style newStyle = new Style(typeof(GridControlCellView));
                newStyle.Merge(cell.Style);
                if (isCursor)
                {
                    newStyle.Merge(Grid.ActualCursorStyle);
                }
                else
                {
                    newStyle.Merge(Grid.ActualSelectionStyle);
                }
                cell.Style = newStyle;
            }
        }

        /// <summary>
        /// Row and column dragging are disabled by default.
        /// </summary>
        protected internal virtual bool CanDragColumn(int row, int column)
        {
            return false;
        }

        protected internal virtual bool CanDropColumn(int from, int to)
        {
            return false;
        }

        protected internal virtual bool CanDragRow(int row, int column)
        {
            return false;
        }

        protected internal virtual bool CanDropRow(int from, int to)
        {
            return false;
        }

        /// <summary>
        /// Already-completed tasks: the base drop does nothing.
        /// </summary>
        protected internal virtual Task DropColumnAsync(int from, int to)
        {
            return Task.FromResult(true);
        }

        protected internal virtual Task DropRowAsync(int from, int to)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Tap, long-press and pointer hooks forward to the grid's handlers.
        /// </summary>
        protected internal virtual void OnCellTapped(GridControlTapEventArgs e)
        {
            Grid.OnCellTapped(e);
        }

        protected internal virtual void OnCellDoubleTapped(GridControlTapEventArgs e)
        {
            Grid.OnCellDoubleTapped(e);
        }

        protected internal virtual void OnCellLongPressed(GridControlTapEventArgs e)
        {
            Grid.OnCellLongPressed(e);
        }

        protected internal virtual void OnCellPointerEntered(GridControlInputEventArgs e)
        {
            Grid.OnCellPointerEntered(e);
        }

        protected internal virtual void OnCellPointerExited(GridControlInputEventArgs e)
        {
            Grid.OnCellPointerExited(e);
        }

        internal protected virtual void OnTextInput(CoreTextTextUpdatingEventArgs e)
        {
            Grid.HandleInput(e);
        }

        /// <summary>
        /// Returns the grid's result, which tells the caller whether the key was handled.
        /// </summary>
        internal protected virtual bool OnKeyDown(KeyRoutedEventArgs e)
        {
            return Grid.HandleKeyDown(e);
        }

        #region ColumnInfo
        /// <summary>
        /// Column sizing data: a width (absolute, auto or star), limits and visibility, plus a
        /// measured desired width and an assigned render width that are not part of equality.
        /// </summary>
        public class ColumnInfo
        {
            /// <summary>
            /// Null means nothing measured or assigned yet, which DesiredWidth and RenderWidth
            /// treat as their fallbacks.
            /// </summary>
            private double? _desiredWidth, _renderWidth;
            public ColumnInfo(GridLength width, double minWidth, double maxWidth, bool isVisible)
            {
                // A negative or infinite minimum becomes 0 and a negative maximum becomes
                // unbounded; NaN passes through and later means use the measured width as the
                // floor.
                if (minWidth < 0 || double.IsInfinity(minWidth))
                    minWidth = GridControlAdapter.DEFAULT_COLUMN_MINWIDTH;
                if (maxWidth < 0)
                    maxWidth = GridControlAdapter.DEFAULT_COLUMN_MAXWIDTH;
                // A default GridLength becomes DEFAULT_COLUMN_WIDTH.
                if (GridLengthEx.IsDefault(width))
                    width = new GridLength(GridControlAdapter.DEFAULT_COLUMN_WIDTH);
                // Absolute widths are clamped to the maximum and then to the minimum, so the
                // minimum wins. Example: width 300, max 200, min 250 gives 200, then 250.
                if (width.IsAbsolute)
                {
                    if (DoubleEx.IsFinite(maxWidth) && maxWidth < width.Value)
                        width = new GridLength(maxWidth);
                    if (!double.IsNaN(minWidth) && minWidth > width.Value)
                        width = new GridLength(minWidth);
                }
                Width = width;
                MinWidth = minWidth;
                MaxWidth = maxWidth;
                IsVisible = isVisible;
            }
            public GridLength Width { get; internal set; }
            public double MinWidth { get; internal set; }
            public double MaxWidth { get; internal set; }
            public bool IsVisible { get; internal set; }

            /// <summary>
            /// Zero when hidden; the fixed value when absolute. Otherwise the floor is MinWidth, or
            /// the measured width when MinWidth is NaN. Auto adds the measured width or the 150
            /// fallback, and star stays at the floor.
            /// </summary>
            public double DesiredWidth
            {
                get
                {
                    if (!IsVisible)
                        return 0;
                    if (Width.IsAbsolute)
                        return Width.Value;
                    double width = double.IsNaN(MinWidth) ? _desiredWidth ?? 0 : MinWidth;
                    if (Width.IsAuto)
                        return Math.Max(width, _desiredWidth ?? GridControlAdapter.DEFAULT_COLUMN_WIDTH);
                    return width;
                }
            }

            /// <summary>
            /// Same as DesiredWidth except that star columns use the saved render width. Example:
            /// star with min 50 and saved 120 gives 120; before any width is saved it gives 50.
            /// </summary>
            public double RenderWidth
            {
                get
                {
                    if (!IsVisible)
                        return 0;
                    if (Width.IsAbsolute)
                        return Width.Value;
                    double width = double.IsNaN(MinWidth) ? _desiredWidth ?? 0 : MinWidth;
                    if (Width.IsAuto)
                        return Math.Max(width, _desiredWidth ?? GridControlAdapter.DEFAULT_COLUMN_WIDTH);
                    return Math.Max(width, _renderWidth ?? 0);
                }
            }
            /// <summary>
            /// Accepts only growth, and never for absolute columns or for star columns with a real
            /// minimum. A lifted comparison against null is false, so the first measurement is
            /// always stored. Example: 120 is stored, and a later 90 is ignored.
            /// </summary>
            internal bool SaveDesiredWidth(double width)
            {
                if (Width.IsAbsolute)
                    return false;
                if (Width.IsStar && !double.IsNaN(MinWidth))
                    return false;
                if (width <= _desiredWidth)
                    return false;
                _desiredWidth = width;
                return true;
            }
            /// <summary>
            /// Returns true only on change; the first call returns true because a value never
            /// equals null.
            /// </summary>
            internal bool SaveRenderWidth(double renderWidth)
            {
                if (renderWidth == _renderWidth)
                    return false;
                _renderWidth = renderWidth;
                return true;
            }
            /// <summary>
            /// Value equality through the operator below; the saved desired and render widths are
            /// ignored.
            /// </summary>
            public override bool Equals(object obj)
            {
                ColumnInfo info = obj as ColumnInfo;
                return info != null && info == this;
            }
            /// <summary>
            /// XOR of the four compared fields, so equal infos hash alike.
            /// </summary>
            public override int GetHashCode()
            {
                return Width.GetHashCode()
                    ^ MinWidth.GetHashCode()
                    ^ MaxWidth.GetHashCode()
                    ^ IsVisible.GetHashCode();
            }
            /// <summary>
            /// Reference-equal and null cases come first; after that the width, both limits and
            /// visibility are compared field by field.
            /// </summary>
            public static bool operator ==(ColumnInfo a, ColumnInfo b)
            {
                if (ReferenceEquals(a, b))
                    return true;
                if (a is null || b is null)
                    return false;
                return GridLengthEx.IsSame(a.Width, b.Width)
                    && DoubleEx.EqualsOrBothNanOrInfinity(a.MinWidth, b.MinWidth)
                    && DoubleEx.EqualsOrBothNanOrInfinity(a.MaxWidth, b.MaxWidth)
                    && a.IsVisible == b.IsVisible;
            }
            public static bool operator !=(ColumnInfo a, ColumnInfo b)
            {
                return !(a == b);
            }
        }
        #endregion

        #region RowInfo
        /// <summary>
        /// Row sizing data like ColumnInfo, but with no star sizing and no stored render height.
        /// </summary>
        public class RowInfo
        {
            private double? _desiredHeight;
            public RowInfo(GridLength height, double minHeight, double maxHeight, bool isVisible)
            {
                if (minHeight < 0 || double.IsInfinity(minHeight))
                    minHeight = GridControlAdapter.DEFAULT_ROW_MINHEIGHT;
                if (maxHeight < 0)
                    maxHeight = GridControlAdapter.DEFAULT_ROW_MAXHEIGHT;
                // Rows cannot be star-sized: a star or default height becomes DEFAULT_ROW_HEIGHT.
                // Absolute heights are then clamped to the maximum and then the minimum.
                if (GridLengthEx.IsDefault(height) || height.IsStar)
                    height = new GridLength(DEFAULT_ROW_HEIGHT);
                if (height.IsAbsolute)
                {
                    if (DoubleEx.IsFinite(maxHeight) && maxHeight < height.Value)
                        height = new GridLength(maxHeight);
                    if (!double.IsNaN(minHeight) && minHeight > height.Value)
                        height = new GridLength(minHeight);
                }
                Height = height;
                MinHeight = minHeight;
                MaxHeight = maxHeight;
                IsVisible = isVisible;
            }
            public GridLength Height { get; internal set; }
            public double MinHeight { get; private set; }
            public double MaxHeight { get; private set; }
            public bool IsVisible { get; internal set; }

            /// <summary>
            /// Zero when hidden and the fixed value when absolute. Otherwise it is the larger of
            /// the floor (MinHeight, or the measured height when MinHeight is NaN) and the measured
            /// height, falling back to DEFAULT_ROW_HEIGHT.
            /// </summary>
            public double DesiredHeight
            {
                get
                {
                    if (!IsVisible)
                        return 0;
                    GridLength height = Height;
                    if (height.IsAbsolute)
                        return height.Value;
                    double min = double.IsNaN(MinHeight) ? _desiredHeight ?? 0 : MinHeight;
                    return Math.Max(min, _desiredHeight ?? GridControlAdapter.DEFAULT_ROW_HEIGHT);
                }
            }

            /// <summary>
            /// Auto rows use the larger of the floor and the measured height or its fallback. Any
            /// other non-absolute kind returns only the floor, never below 0.
            /// </summary>
            public double RenderHeight
            {
                get
                {
                    if (!IsVisible)
                        return 0;
                    if (Height.IsAbsolute)
                        return Height.Value;
                    double height = double.IsNaN(MinHeight) ? _desiredHeight ?? 0 : MinHeight;
                    if (Height.IsAuto)
                        return Math.Max(height, _desiredHeight ?? GridControlAdapter.DEFAULT_ROW_HEIGHT);
                    return Math.Max(height, 0);
                }
            }
            /// <summary>
            /// Stores only growth and never for absolute rows; the first value is always taken
            /// because a comparison with null is false.
            /// </summary>
            internal bool SaveDesiredHeight(double height)
            {
                if (Height.IsAbsolute)
                    return false;
                if (height <= _desiredHeight)
                    return false;
                _desiredHeight = height;
                return true;
            }
            /// <summary>
            /// Value equality on height, limits and visibility; the measured height is ignored.
            /// </summary>
            public override bool Equals(object obj)
            {
                RowInfo info = obj as RowInfo;
                return info != null && info == this;
            }
            public override int GetHashCode()
            {
                return Height.GetHashCode()
                    ^ MinHeight.GetHashCode()
                    ^ MaxHeight.GetHashCode()
                    ^ IsVisible.GetHashCode();
            }
            /// <summary>
            /// Compares the same fields as ColumnInfo's operator after the reference and null
            /// checks.
            /// </summary>
            public static bool operator ==(RowInfo a, RowInfo b)
            {
                if (ReferenceEquals(a, b))
                    return true;
                if (a is null || b is null)
                    return false;
                return GridLengthEx.IsSame(a.Height, b.Height)
                    && DoubleEx.EqualsOrBothNanOrInfinity(a.MinHeight, b.MinHeight)
                    && DoubleEx.EqualsOrBothNanOrInfinity(a.MaxHeight, b.MaxHeight)
                    && a.IsVisible == b.IsVisible;
            }
            public static bool operator !=(RowInfo a, RowInfo b)
            {
                return !(a == b);
            }
        }
        #endregion
    }
}
