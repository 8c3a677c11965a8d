using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using C1.Blazor.Core;
using C1.DataCollection;
using C1.Blazor.Input;
using C1Core = C1.Blazor.Core;

namespace C1.Blazor.Grid
{
    // Provide observable and/or virtual source of data, row and column properties and behaviors
    public class GridControlAdapter
    {
        /// <summary>
        /// The grid served by this adapter; many members dereference it without a null check, so
        /// they need Grid assigned first.
        /// </summary>
        private C1GridControl _grid;

        // Default column width
        internal static double DEFAULT_COLUMN_WIDTH = 150;
        /// <summary>
        /// Built lazily by DefaultRow and cleared by a whole-axis Dimension change, so the next
        /// access queries GetDefaultRow again.
        /// </summary>
        private RowInfo _defaultRowInfo;
        /// <summary>
        /// Built lazily by DefaultColumn and cleared by a whole-axis Dimension change, so the next
        /// access queries GetDefaultColumn again.
        /// </summary>
        private ColumnInfo _defaultColumnInfo;

        /// <summary>
        /// Used when a RowInfo is given a default or star height, when a GetDefaultRow override
        /// returns a non-absolute height, and as the fallback desired height before any content is
        /// measured.
        /// </summary>
        internal const double DEFAULT_ROW_HEIGHT = 41.0;
        internal const double DEFAULT_ROW_MINHEIGHT = 0.0;
        /// <summary>
        /// Positive infinity means no upper limit; the constructors only clamp against a finite
        /// maximum.
        /// </summary>
        internal const double DEFAULT_ROW_MAXHEIGHT = double.PositiveInfinity;

        internal const double DEFAULT_COLUMN_MINWIDTH = 0.0;
        internal const double DEFAULT_COLUMN_MAXWIDTH = double.PositiveInfinity;

        // Lengthes lists
        private C1LengthList _rowsDesiredSizes;
        /// <summary>
        /// Per-row render heights; the code treats GetOffset(i) as the top of row i, so the
        /// distance between two rows is a difference of two offsets. The desired-size list beside
        /// it has the same length and index layout.
        /// </summary>
        private C1LengthList _rowsRenderSizes;

        // Collection instance for unbounded rows layout
        private C1DynamicList<RowInfo> _rows;

        // Lengthes lists
        private C1LengthList _columnsDesiredSizes;
        /// <summary>
        /// Column counterpart of the row length lists: render widths feed hit-testing, cell
        /// positions and extents, while desired widths feed GetDesiredExtentSize.
        /// </summary>
        private C1LengthList _columnsRenderSizes;

        // Collection instance for unbounded columns layout
        private C1DynamicList<ColumnInfo> _columns;

        // Not available to external code
        protected internal GridControlAdapter()
        {
        }

        public C1GridControl Grid
        {
            get
            {
                return _grid;
            }
            internal set
            {
                // Assigning a grid raises the Changing notifications for both axes before the
                // Changed ones; the Reset action makes OnRowsChanged and OnColumnsChanged recreate
                // every cache, and InvalidateAllRows and InvalidateAllColumns size them from
                // RowsCount and ColumnsCount only once Grid is non-null.
                _grid = value;
                // Inform grid about changed columns and rows
                OnRowsChanging(GridControlAdapterNotifyChange.CreateResetChange());
                OnColumnsChanging(GridControlAdapterNotifyChange.CreateResetChange());
                OnRowsChanged(GridControlAdapterNotifyChange.CreateResetChange());
                OnColumnsChanged(GridControlAdapterNotifyChange.CreateResetChange());
            }
        }


        // Return true if this grid adapter instance contains child adapter provided as argument.
        // This method is virtual to allow InnnerGridsAdapter instance search child adapters in
        // the hierarchy.
        protected internal virtual bool Contains(GridControlAdapter adapter)
        {
            // The base adapter has no children, so it matches only itself by reference; overrides
            // can extend the search.
            return this == adapter;
        }

        internal GridControlRange FullRange
        {
            get
            {
                // Spans every row and column from (0, 0); GetDesiredExtentSize uses it when no
                // range is passed.
                return new GridControlRange(0, 0, RowsCount, ColumnsCount);
            }
        }

        public virtual int ColumnsCount
        {
            // Placeholder count used until a subclass overrides it; the column caches are sized
            // from this value on each reset.
            get { return 10000; }
        }

        public virtual int RowsCount
        {
            get { return 10000; }
        }

        // Return a range of cells the user is allowed to navigate to. First row usually occupied by
        // the column headers, so begin from 0 and increse rows count accordingly.
        public virtual GridControlRange NavigableRange
        {
            // The base implementation allows navigation across the whole full range.
            get { return new GridControlRange(0, 0, RowsCount, ColumnsCount); }
        }


        // Return true if the range contains valid cells - within rows and columns count.
        internal bool IsValidRange(GridControlRange range)
        {
            // Only the far ends are checked: with RowsCount 10000, a range starting at row 9998
            // with 2 rows ends at 10000 and passes, while 3 rows would fail.
            return range.Row + range.RowsCount <= RowsCount
                && range.Column + range.ColumnsCount <= ColumnsCount;
        }

        public ColumnInfo DefaultColumn
        {
            get
            {
                // The info is built once and then reused; a whole-axis Dimension change clears the
                // field to force a rebuild.
                if (_defaultColumnInfo == null)
                {
                    _defaultColumnInfo = GetDefaultColumn();
                    // A default column whose width is auto or star gets the fixed default width,
                    // so DefaultColumn.Width.Value is always an absolute pixel width;
                    // GetColumnAtPosition divides by it and InvalidateAllColumns seeds the length
                    // lists with its RenderWidth.
                    if (!_defaultColumnInfo.Width.IsAbsolute)
                    {
                        _defaultColumnInfo.Width = new GridLength(DEFAULT_COLUMN_WIDTH);
                    }
                    // Forced visible because hidden infos report 0 for every size, which would
                    // seed the length lists with zero widths.
                    _defaultColumnInfo.IsVisible = true;
                }
                return _defaultColumnInfo;
            }
        }

        public RowInfo DefaultRow
        {
            get
            {
                if (_defaultRowInfo == null)
                {
                    _defaultRowInfo = GetDefaultRow();
                    // Forced to an absolute height for the same reasons as DefaultColumn:
                    // GetRowAtPosition divides by it and InvalidateAllRows seeds the row length
                    // lists with DefaultRow.RenderHeight.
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
        /// Sizing rules for one column plus two cached measurements: the largest content width
        /// reported through SaveDesiredWidth and the width assigned by star distribution. Equality
        /// compares only the four public settings.
        /// </summary>
        public class ColumnInfo
        {
            public ColumnInfo(GridLength width, double minWidth, double maxWidth, bool isVisible)
            {
                // Negative or infinite minimums become 0; NaN passes through unchanged and makes
                // the size getters use the measured width as the minimum.
                if(minWidth < 0 || double.IsInfinity(minWidth))
                {
                    minWidth = 0;
                }
                // A negative maximum means no limit.
                if (maxWidth < 0)
                {
                    maxWidth = double.PositiveInfinity;
                }

                // A width that GridLengthEx.IsDefault reports is replaced by the 150-pixel
                // default.
                if (GridLengthEx.IsDefault(width))
                {
                    width = new GridLength(DEFAULT_COLUMN_WIDTH);
                }
                // Absolute widths are clamped to the maximum first and the minimum second, so the
                // minimum wins a conflict: width 200 with MinWidth 300 and MaxWidth 120 becomes
                // 120 and then 300. Auto and star widths are not clamped here.
                if (width.IsAbsolute)
                {
                    if (maxWidth.IsFinite() && maxWidth < width.Value)
                    {
                        width = new GridLength(maxWidth);
                    }
                    if (!double.IsNaN(minWidth) && minWidth > width.Value)
                    {
                        width = new GridLength(minWidth);
                    }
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
            /// Both stay null until measured or distributed; the getters then fall back to the
            /// default width or 0.
            /// </summary>
            private double? _desiredWidth;
            private double? _renderWidth;

            /// <summary>
            /// The width the column asks for: 0 when hidden, the fixed value when absolute,
            /// max(MinWidth, measured or 150) when auto, and just the minimum when star. Example:
            /// auto with MinWidth 100 and measured 80 gives 100; with nothing measured it gives
            /// 150.
            /// </summary>
            public double DesiredWidth
            {
                get
                {
                    if(IsVisible == false)
                    {
                        return 0.0;
                    }

                    if (Width.IsAbsolute)
                    {
                        return Width.Value;
                    }

                    // A NaN MinWidth makes the measured width, or 0 when none, act as the minimum.
                    var minWidth = double.IsNaN(MinWidth) ? (_desiredWidth ?? 0.0) : MinWidth;
                    if (Width.IsAuto)
                    {
                        return Math.Max(minWidth, _desiredWidth ?? DEFAULT_COLUMN_WIDTH);
                    }
                    else
                    {
                        return minWidth;
                    }
                }
            }

            /// <summary>
            /// Same as DesiredWidth except for star columns, which use the width assigned by
            /// ComputeStarColumns and never go below the minimum: star with MinWidth 50 and an
            /// assigned 120 renders at 120, and at 50 before any assignment.
            /// </summary>
            public double RenderWidth
            {
                get
                {
                    if (IsVisible == false)
                    {
                        return 0.0;
                    }

                    if (Width.IsAbsolute)
                    {
                        return Width.Value;
                    }

                    var minWidth = double.IsNaN(MinWidth) ? (_desiredWidth ?? 0.0) : MinWidth;
                    if (Width.IsAuto)
                    {
                        return Math.Max(minWidth, _desiredWidth ?? DEFAULT_COLUMN_WIDTH);
                    }
                    else
                    {
                        return Math.Max(minWidth, _renderWidth ?? 0.0);
                    }
                }
            }

            /// <summary>
            /// Records measured content width only where it can affect a size and only when it
            /// grows; true tells the caller to refresh the length lists. Absolute columns and star
            /// columns with a numeric MinWidth ignore it. Before the first save _desiredWidth is
            /// null, the lifted comparison is false and any value is stored; afterwards saving 80
            /// then 60 returns false, and then 90 returns true.
            /// </summary>
            internal bool SaveDesiredWidth(double width)
            {
                if (Width.IsAbsolute)
                {
                    return false;
                }

                if (Width.IsStar && !double.IsNaN(MinWidth))
                {
                    return false;
                }

                if (width <= _desiredWidth)
                {
                    return false;
                }

                _desiredWidth = width;
                return true;
            }

            /// <summary>
            /// Returns true only when the assigned width differs from the stored one, letting
            /// ComputeStarColumns skip unchanged entries; the first call stores because null never
            /// equals a number.
            /// </summary>
            internal bool SaveRenderWidth(double renderWidth)
            {
                if (renderWidth == _renderWidth)
                {
                    return false;
                }

                _renderWidth = renderWidth;
                return true;
            }

            public override bool Equals(object obj)
            {
                var colInfo = obj as ColumnInfo;
                // Delegates to the == operator, so two distinct infos with the same width, limits
                // and visibility are equal; cached measurements are ignored.
                return colInfo != null && colInfo == this;
            }

            public override int GetHashCode()
            {
                // Combines the same four properties that == compares.
                return Width.GetHashCode() ^
                    MinWidth.GetHashCode() ^
                    MaxWidth.GetHashCode() ^
                    IsVisible.GetHashCode();
            }

            public static bool operator ==(ColumnInfo a, ColumnInfo b)
            {
                // Two nulls compare equal; exactly one null compares unequal.
                if (ReferenceEquals(a, b)) return true;
                if (a is null || b is null) return false;

                // Widths are compared with GridLengthEx.IsSame and limits with
                // DoubleEx.EqualsOrBothNanOrInfinity.
                return GridLengthEx.IsSame(a.Width, b.Width) && 
                    DoubleEx.EqualsOrBothNanOrInfinity(a.MinWidth, b.MinWidth) && 
                    DoubleEx.EqualsOrBothNanOrInfinity(a.MaxWidth, b.MaxWidth) &&
                    a.IsVisible == b.IsVisible;
            }

            public static bool operator !=(ColumnInfo a, ColumnInfo b)
            {
                return !(a == b);
            }
        }

        /// <summary>
        /// Row counterpart of ColumnInfo with a single cached measurement, the largest content
        /// height; rows take no part in star distribution.
        /// </summary>
        public class RowInfo
        {
            public RowInfo(GridLength height, double minHeight, double maxHeight, bool isVisible)
            {
                if (minHeight < 0 || double.IsInfinity(minHeight))
                {
                    minHeight = 0;
                }
                if (maxHeight < 0)
                {
                    maxHeight = double.PositiveInfinity;
                }

                // Star heights are not kept for rows; like default heights they fall back to the
                // 41-pixel default.
                if (GridLengthEx.IsDefault(height) || height.IsStar)
                {
                    height = new GridLength(DEFAULT_ROW_HEIGHT);
                }
                if (height.IsAbsolute)
                {
                    if (maxHeight.IsFinite() && maxHeight < height.Value)
                    {
                        height = new GridLength(maxHeight);
                    }
                    // Clamped to the maximum first and the minimum second, so a minimum larger
                    // than the maximum wins.
                    if (!double.IsNaN(minHeight) && minHeight > height.Value)
                    {
                        height = new GridLength(minHeight);
                    }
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

            private double? _desiredHeight;
            /// <summary>
            /// Any non-absolute height reports max(MinHeight, measured or 41): a row measured at 60
            /// with MinHeight 0 desires 60, and an unmeasured one 41.
            /// </summary>
            public double DesiredHeight
            {
                get
                {
                    if (IsVisible == false)
                    {
                        return 0;
                    }

                    if (Height.IsAbsolute)
                    {
                        return Height.Value;
                    }

                    var minHeight = double.IsNaN(MinHeight) ? (_desiredHeight ?? 0.0) : MinHeight;
                    return Math.Max(minHeight, _desiredHeight ?? DEFAULT_ROW_HEIGHT);
                }
            }

            /// <summary>
            /// Auto rows render at their desired height; other non-absolute heights render at their
            /// minimum only, since RowInfo keeps no assigned render height.
            /// </summary>
            public double RenderHeight
            {
                get
                {
                    if (IsVisible == false)
                    {
                        return 0;
                    }

                    if (Height.IsAbsolute)
                    {
                        return Height.Value;
                    }

                    var minHeight = double.IsNaN(MinHeight) ? (_desiredHeight ?? 0.0) : MinHeight;
                    if (Height.IsAuto)
                    {
                        return Math.Max(minHeight, _desiredHeight ?? DEFAULT_ROW_HEIGHT);
                    }
                    else
                    {
                        return Math.Max(minHeight, 0);
                    }

                }
            }

            /// <summary>
            /// Same grow-only rule as SaveDesiredWidth but without the star exception; absolute
            /// rows reject measurements.
            /// </summary>
            internal bool SaveDesiredHeight(double height)
            {
                if (Height.IsAbsolute)
                {
                    return false;
                }

                if (height <= _desiredHeight)
                {
                    return false;
                }

                _desiredHeight = height;
                return true;
            }

            public override bool Equals(object obj)
            {
                var rowInfo = obj as RowInfo;
                // Same value comparison as ColumnInfo.Equals, through ==.
                return rowInfo != null && rowInfo == this;
            }

            public override int GetHashCode()
            {
                return Height.GetHashCode() ^ MinHeight.GetHashCode() ^ MaxHeight.GetHashCode() ^ IsVisible.GetHashCode();
            }

            public static bool operator ==(RowInfo a, RowInfo b)
            {
                if (ReferenceEquals(a, b)) return true;
                if (a is null || b is null) return false;

                return GridLengthEx.IsSame(a.Height, b.Height) && 
                    DoubleEx.EqualsOrBothNanOrInfinity(a.MinHeight, b.MinHeight) &&
                    DoubleEx.EqualsOrBothNanOrInfinity(a.MaxHeight, b.MaxHeight) &&
                    a.IsVisible == b.IsVisible;
            }

            public static bool operator !=(RowInfo a, RowInfo b)
            {
                return !(a == b);
            }
        }


        public virtual ColumnInfo GetDefaultColumn()
        {
            // Base default: 150 pixels wide, no minimum, no maximum, visible. An override may
            // return any info; DefaultColumn then forces an absolute width and visibility.
            return new ColumnInfo(
                new GridLength(DEFAULT_COLUMN_WIDTH),
                DEFAULT_COLUMN_MINWIDTH,
                DEFAULT_COLUMN_MAXWIDTH,
                isVisible: true
                );
        }

        public virtual RowInfo GetDefaultRow()
        {
            // Base default: 41 pixels high, no minimum, no maximum, visible; DefaultRow forces an
            // absolute height on whatever an override returns.
            return new RowInfo(
                new GridLength(DEFAULT_ROW_HEIGHT),
                DEFAULT_ROW_MINHEIGHT,
                DEFAULT_ROW_MAXHEIGHT,
                isVisible: true
                );
        }

        /// <summary>
        /// Return info instance for given column. Users must override and
        /// return their own instances, otherwise the function returns default
        /// column info instance.
        /// </summary>
        protected internal virtual ColumnInfo GetColumnInfo(int column)
        {
            // Every index shares the DefaultColumn instance, whose absolute width makes it ignore
            // measurements.
            return DefaultColumn;
        }

        /// <summary>
        /// Return info instance for given row. Users must override and
        /// return their own instances, otherwise the function returns default
        /// row info instance.
        /// </summary>
        protected internal virtual RowInfo GetRowInfo(int row)
        {
            // Every index shares the DefaultRow instance, whose absolute height makes it ignore
            // measurements.
            return DefaultRow;
        }

        /// <summary>
        /// Return merged range for cell in <paramref name="range"/>. If there are merged cells
        /// in the range, they will return merged range, otherwise the API will return range
        /// as is. Default implementation return given range. Custom adapter may support merging
        /// function.
        /// </summary>
        protected internal virtual GridControlRange GetMergedRange(GridControlRange range)
        {
            // No merging in the base adapter: every cell is its own range.
            return range;
        }

        /// <summary>
        /// Return true if adapter is able to set column width from UI
        /// </summary>
        protected internal virtual bool CanSetColumnWidth(int row, int column)
        {
            // Returning false turns off resizing columns from the UI.
            return false;
        }

        /// <summary>
        /// Allow users to set width from user interactions
        /// </summary>
        protected internal virtual void SetColumnWidth(int column, double width)
        {
            // The base adapter stores nothing; it only raises a Dimension change for the column,
            // which clears that column's cached info and sizes so the next LoadColumnInfo queries
            // GetColumnInfo again. An override that keeps the width can call this afterwards to
            // refresh.
            OnColumnsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(column));
        }

        /// <summary>
        /// Return true if adapter is able to set height from UI
        /// </summary>
        protected internal virtual bool CanSetRowHeight(int row, int column)
        {
            return false;
        }

        /// <summary>
        /// Allow users to set height from user interactions
        /// </summary>
        protected internal virtual void SetRowHeight(int row, double height)
        {
            // Row counterpart: raises a Dimension change that clears this row's slot in all three
            // row caches.
            OnRowsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(row));
        }

        /// <summary>
        /// Return true if given cell can save auto size into cell info instance
        /// Default behavior is false. Custom adapter may support changing auto size value
        /// </summary>
        protected internal virtual bool SaveDesiredCellSize(GridControlRange range)
        {
            // Gate for the internal SaveDesiredCellSize overload; false means measured cell sizes
            // are discarded.
            return false;
        }

        /// <summary>
        /// Load the column info if not loaded yet and store its sizes
        /// </summary>
        internal ColumnInfo LoadColumnInfo(int column)
        {
            // A null slot means the column has not been loaded since the last reset, invalidation
            // or insertion.
            var colInfo = _columns[column];
            if(colInfo == null)
            {
                // GetColumnInfo is called here and in UpdateColumnsVisibility; its result stays
                // cached until the slot is cleared.
                colInfo = GetColumnInfo(column);
                _columns[column] = colInfo;
                _columnsDesiredSizes[column] = colInfo.DesiredWidth;
                // A nonzero result from SetItem triggers OnColumnWidthChanged for this one column;
                // the desired list is written through its indexer without any notification.
                if (_columnsRenderSizes.SetItem(column, colInfo.RenderWidth) != 0)
                {
                    Grid.OnColumnWidthChanged(column, 1);
                }
            }
            return colInfo;
        }

        /// <summary>
        /// Load the row info if not loaded yet and store its sizes
        /// </summary>
        internal RowInfo LoadRowInfo(int row)
        {
            // Row counterpart of LoadColumnInfo: a null slot is filled from GetRowInfo and both
            // length lists are updated.
            var rowInfo = _rows[row];
            if (rowInfo == null)
            {
                rowInfo = GetRowInfo(row);
                _rows[row] = rowInfo;
                _rowsDesiredSizes[row] = rowInfo.DesiredHeight;
                if (_rowsRenderSizes.SetItem(row, rowInfo.RenderHeight) != 0)
                {
                    Grid.OnRowHeightChanged(row, 1);
                }
            }
            return rowInfo;
        }

        /// <summary>
        /// Return the offset of the given column from the first one.
        /// </summary>
        public double GetColumnOffset(int column)
        {
            // Offset from the first column; with render widths 150, 100 and 80, column 2 starts at
            // 250.
            return GetColumnOffset(0, column);
        }

        /// <summary>
        /// Return the offset of the given column from the first one.
        /// </summary>
        public double GetColumnOffset(int fromColumn, int toColumn)
        {
            // Difference of two starting offsets: with the same widths, column 1 to column 3 is
            // 100 + 80 = 180. A reversed pair gives a negative distance.
            return _columnsRenderSizes.GetOffset(toColumn) - _columnsRenderSizes.GetOffset(fromColumn);
        }

        /// <summary>
        /// Return the offset of the given row from the first one.
        /// </summary>
        public double GetRowOffset(int row)
        {
            return GetRowOffset(0, row);
        }

        /// <summary>
        /// Return the offset of the given row from the first one.
        /// </summary>
        public double GetRowOffset(int fromRow, int toRow)
        {
            // Difference of two row starting offsets, the vertical counterpart of GetColumnOffset.
            return _rowsRenderSizes.GetOffset(toRow) - _rowsRenderSizes.GetOffset(fromRow);
        }

        /// <summary>
        /// The size the range would like to occupy, read from the desired lists rather than the
        /// render lists, so star columns contribute only their minimum and not their distributed
        /// share.
        /// </summary>
        internal C1Size GetDesiredExtentSize(GridControlRange range = null)
        {
            // An empty range yields a zero size; a null range means the full grid.
            if(range != null && range.IsEmpty)
            {
                return new C1Size();
            }
            
            range = range == null ? FullRange : range;

            int fromColumn = range.Column;
            int toColumn = range.Column + range.ColumnsCount;
            int fromRow = range.Row;
            int toRow = range.Row + range.RowsCount;
            double height = _rowsDesiredSizes.GetOffset(toRow) - _rowsDesiredSizes.GetOffset(fromRow);
            double width = _columnsDesiredSizes.GetOffset(toColumn) - _columnsDesiredSizes.GetOffset(fromColumn);
            return new C1Size(width, height);
        }

        internal double GetExtentWidth(GridControlRange range)
        {
            // Render width of the columns from range.Column up to the column just after the range.
            return GetColumnOffset(range.Column, range.Column + range.ColumnsCount);
        }

        internal double GetExtentHeight(GridControlRange range)
        {
            return GetRowOffset(range.Row, range.Row + range.RowsCount);
        }

        internal C1Size GetExtentSize(GridControlRange range)
        {
            // Extent from render sizes, the counterpart of GetDesiredExtentSize.
            return new C1Size(GetExtentWidth(range), GetExtentHeight(range));
        }

        /// <summary>
        /// Feeds measured cell content back into the size caches, but only when the adapter opts in
        /// through the virtual overload.
        /// </summary>
        internal void SaveDesiredCellSize(GridControlRange range, C1Size desiredSize)
        {
            if (!SaveDesiredCellSize(range))
            {
                return;
            }

            // Only a cell spanning one column can change that column's width; a merged cell over
            // several columns leaves widths alone. The same holds for rows below.
            if(range.IsSingleColumn)
            {
                var colInfo = _columns[range.Column];
                // Unloaded columns with a null slot are skipped, and a false from SaveDesiredWidth
                // means the measurement did not grow or does not apply, so nothing is refreshed.
                if(colInfo?.SaveDesiredWidth(desiredSize.Width) == true)
                {
                    // Both lists are rewritten because an auto column's desired and render widths
                    // both come from the measured width.
                    _columnsDesiredSizes.SetItem(range.Column, colInfo.DesiredWidth);
                    _columnsRenderSizes.SetItem(range.Column, colInfo.RenderWidth);
                    Grid.OnColumnWidthChanged(range.Column, 1);
                }
            }

            if(range.IsSingleRow)
            {
                var rowInfo = _rows[range.Row];
                // Same as for columns: only a loaded row whose measured height grew updates both
                // row lists and notifies the grid.
                if (rowInfo?.SaveDesiredHeight(desiredSize.Height) == true)
                {
                    _rowsDesiredSizes.SetItem(range.Row, rowInfo.DesiredHeight);
                    _rowsRenderSizes.SetItem(range.Row, rowInfo.RenderHeight);
                    Grid.OnRowHeightChanged(range.Row, 1);
                }
            }
        }

        internal double GetColumnRenderWidth(int column)
        {
            // Direct read of the cached render width, without loading the column info first.
            return _columnsRenderSizes[column];
        }

        internal double GetRowRenderHeight(int row)
        {
            return _rowsRenderSizes[row];
        }

        /// <summary>
        /// Return the rectangle the cell occupies based on display range
        /// </summary>
        internal C1Rect GetCellPosition(GridControlRange displayRange, GridControlRange range)
        {
            // The position is relative to the display range's first row and column, so a cell at
            // column 4 in a display range starting at column 2 has its left edge at the widths of
            // columns 2 and 3.
            double left = GetColumnOffset(displayRange.Column, range.Column);
            double top = GetRowOffset(displayRange.Row, range.Row);
            // Width and height sum every column and row the range covers, so merged ranges get
            // their full span.
            double width = range.Columns.Sum(i => GetColumnRenderWidth(i));
            double height = range.Rows.Sum(i => GetRowRenderHeight(i));
            return new C1Rect(left, top, width, height);
        }

        /// <summary>
        /// Maps a pixel position, measured from the top of displayRange.Row, to a row index. With
        /// floor true it returns the row containing the position; with floor false it returns the
        /// index after the row whose bottom edge reaches the position, usable as an exclusive end.
        /// Results stay between displayRange.Row and its end index.
        /// </summary>
        internal int GetRowAtPosition(GridControlRange displayRange, double position, bool floor)
        {
            // The starting guess assumes every row has the default height and is passed with the
            // display range's start and end to MathEx.Between; the walks below correct it when
            // rows differ.
            int defRow = MathEx.Between(displayRange.Row, displayRange.Row + displayRange.RowsCount,
                (int)Math.Floor(position / DefaultRow.Height.Value));
            double offset = GetRowOffset(displayRange.Row, defRow);

            // Example with 41-pixel rows from row 0 and position 100: the guess is row 2 at offset
            // 82; floor returns 2 because 82 + 41 >= 100, while non-floor adds the height to reach
            // 123 and returns 3.
            if(position >= offset)
            {
                // moving to the subsequent rows until position is in the row range
                for (int i = defRow; i < displayRange.Row + displayRange.RowsCount; i++)
                {
                    double height = GetRowRenderHeight(i);
                    if (floor && offset + height >= position)
                    {
                        return i;
                    }
                    offset += height;

                    if (!floor && offset >= position)
                    {
                        return i + 1;
                    }
                }
                // A position past the last displayed row resolves to the end index.
                return displayRange.Row + displayRange.RowsCount;
            }
            else
            {
                // moving to the previous rows until position is in the row range
                for (int i = defRow; i > displayRange.Row; i--)
                {
                    // When the guess overshoots because earlier rows are taller than the default,
                    // the walk steps back one row at a time, subtracting heights until the offset
                    // drops to the position.
                    double height = GetRowRenderHeight(i - 1);
                    if (!floor && offset - height <= position)
                    {
                        return i;
                    }
                    offset -= height;

                    if (floor && offset <= position)
                    {
                        return i - 1;
                    }
                }
                // A position before the first displayed row resolves to displayRange.Row.
                return displayRange.Row;
            }
        }

        /// <summary>
        /// Column counterpart of GetRowAtPosition; the guess divides by DefaultColumn's width,
        /// which DefaultColumn keeps absolute.
        /// </summary>
        internal int GetColumnAtPosition(GridControlRange displayRange, double position, bool floor)
        {
            int defCol = MathEx.Between(displayRange.Column, displayRange.Column + displayRange.ColumnsCount,
                (int)Math.Floor(position / DefaultColumn.Width.Value));
            double offset = GetColumnOffset(displayRange.Column, defCol);

            if(position >= offset)
            {
                // moving to the subsequent columns until position is in the column range
                for (int i = defCol; i < displayRange.Column + displayRange.ColumnsCount; i++)
                {
                    double width = GetColumnRenderWidth(i);
                    if (floor && offset + width >= position)
                    {
                        return i;
                    }
                    offset += width;

                    if (!floor && offset >= position)
                    {
                        return i + 1;
                    }
                }
                return displayRange.Column + displayRange.ColumnsCount;
            }
            else
            {
                // moving to the previous columns until position is in the column range
                for (int i = defCol; i > displayRange.Column; i--)
                {
                    double width = GetColumnRenderWidth(i - 1);
                    if (!floor && offset - width <= position)
                    {
                        return i;
                    }
                    offset -= width;

                    if (floor && offset <= position)
                    {
                        return i - 1;
                    }
                }
                return displayRange.Column;
            }
        }

        /// <summary>
        /// Converts a viewport rectangle into the cells it touches: top and left use floor lookups,
        /// bottom and right use exclusive ends. Example with 41-pixel rows from row 0 and a
        /// viewport from 100 to 200: top row 2, bottom end 5 because 205 &gt;= 200, so rows 2, 3
        /// and 4.
        /// </summary>
        internal GridControlRange GetCellsInViewport(GridControlRange displayRange, C1Rect viewport)
        {
            int toprow = GetRowAtPosition(displayRange, viewport.Top, true);
            int bottomrow = GetRowAtPosition(displayRange, viewport.Bottom, false);
            int leftColumn = GetColumnAtPosition(displayRange, viewport.Left, true);
            int rightColumn = GetColumnAtPosition(displayRange, viewport.Right, false);
            // Counts are taken from the ends clipped to the display range.
            return new GridControlRange(
                toprow,
                leftColumn,
                Math.Min(displayRange.Row + displayRange.RowsCount, bottomrow) - toprow,
                Math.Min(displayRange.Column + displayRange.ColumnsCount, rightColumn) - leftColumn);
        }


        /// <summary>
        /// Deferred: each row info is loaded and cached only as the caller iterates; hidden rows
        /// are loaded but not yielded.
        /// </summary>
        internal IEnumerable<(int, RowInfo)> EnumerateRows(int from, int count)
        {
            for(int i = from; i < from + count; ++i)
            {
                var row = LoadRowInfo(i);
                if(row.IsVisible)
                {
                    yield return (i, row);
                }
            }
        }

        /// <summary>
        /// Deferred like EnumerateRows: columns are loaded as iterated and hidden ones are skipped.
        /// </summary>
        internal IEnumerable<(int, ColumnInfo)> EnumerateColumns(int from, int count)
        {
            for (int i = from; i < from + count; ++i)
            {
                var column = LoadColumnInfo(i);
                if (column.IsVisible)
                {
                    yield return (i, column);
                }
            }
        }

        /// <summary>
        /// Returns the width per star weight for the given columns. A column whose share falls
        /// below its MinWidth is taken out, the available width shrinks by that minimum, and the
        /// rest are shared again. Example: 300 pixels over weights 1 and 2 gives 100 per weight;
        /// the weight-2 column with MinWidth 250 would get 200, so it is removed, 50 pixels remain,
        /// and the answer is 50 per weight.
        /// </summary>
        private static double CalculateStarColumnSize(
            IEnumerable<(int, ColumnInfo)> starColumns,
            double viewportWidth)
        {
            // A copy, because columns are removed during the retries.
            var columns = new List<(int, ColumnInfo)>(starColumns);

            do
            {
                // Once the minimums have used up the available width, there is nothing left to
                // share.
                if(viewportWidth < 0)
                {
                    return 0;
                }

                var sumWeights = columns.Sum(p => p.Item2.Width.Value);
                double widthPerWeight = Math.Max(0, viewportWidth) / sumWeights;

                // Detect columns that are narrower than its MinWidth and if such column exist
                // then start the whole process all over again.
                var minWidthColumnDiscovered = false;
                foreach ((int, ColumnInfo) colInfo in columns)
                {
                    double width = (colInfo.Item2).Width.Value * widthPerWeight;
                    if (colInfo.Item2.MinWidth > width)
                    {
                        // The removed column's assigned width drops to 0 here; ComputeStarColumns
                        // later raises it to at least its minimum.
                        colInfo.Item2.SaveRenderWidth(0);

                        // Reduce available viewport width and remove min width column
                        viewportWidth -= colInfo.Item2.MinWidth;
                        columns.Remove(colInfo);
                        minWidthColumnDiscovered = true;
                        // Leaves the foreach right after Remove so the list is not iterated after
                        // being modified, then restarts with the new totals.
                        break;
                    }
                }

                if(minWidthColumnDiscovered)
                {
                    // Retry from start
                    continue;
                }

                // Return when all columns width are OK
                return widthPerWeight;
            }
            while (true);
        }

        /// <summary>
        /// Sets the assigned width of every loaded column to 0 without touching the render list;
        /// non-star columns ignore this value, and star columns then see the next
        /// ComputeStarColumns assignment as a change and rewrite their render sizes.
        /// </summary>
        private void ResetStarColumns()
        {
            foreach (var colInfo in _columns.GetItems(ignoreDefault: true))
            {
                colInfo.Item2.SaveRenderWidth(0);
            }
        }

        /// <summary>
        /// Splits the viewport width left over by fixed, auto and frozen columns among visible
        /// unfrozen star columns in proportion to their weights. Skipped entirely when no loaded
        /// column is star.
        /// </summary>
        internal void ComputeStarColumns()
        {
            // If there is no star-sized column then skip this whole function:
            if (_columns.GetItems(ignoreDefault: true).Any(ci => ci.Item2.Width.IsStar))
            {

                var starColumns = new List<(int, ColumnInfo)>();

                double unusedWidth = Grid.ViewportWidth;
                int frozenColumns = GetFrozenColumns();
                // Columns are loaded from the first one while width remains; once the running
                // total uses up the viewport, later columns are neither loaded nor collected, so
                // they get no share.
                for (int i = 0; unusedWidth > 0 && i < ColumnsCount; i++)
                {
                    var colInfo = LoadColumnInfo(i);
                    if (colInfo.IsVisible)
                    {
                        // Frozen star columns count like fixed columns and subtract their current
                        // render width.
                        if (i >= frozenColumns && colInfo.Width.IsStar)
                        {
                            starColumns.Add((i, colInfo));
                        }
                        else
                        {
                            unusedWidth -= colInfo.RenderWidth;
                        }
                    }
                }

                if (starColumns.Count > 0)
                {
                    // Example: a 1000-pixel viewport with one 150-pixel column and star weights 1
                    // and 2 leaves 850, so 283.33 per weight; the first star column gets
                    // round(283.33) = 283.
                    double widthPerWeight = CalculateStarColumnSize(starColumns, unusedWidth);
                    for (int j = 0; j < starColumns.Count; j++)
                    {
                        var cw = starColumns[j];
                        var isLast = (j == starColumns.Count - 1);
                        // The last star column takes whatever remains instead of a rounded share,
                        // which absorbs rounding: continuing the example it gets 850 - 283 = 567,
                        // filling exactly 1000. Each column is raised to its finite MinWidth when
                        // that is larger.
                        var renderWidth = Math.Max(
                            cw.Item2.MinWidth.IsFinite() ? cw.Item2.MinWidth : 0.0,
                            isLast ? unusedWidth : Math.Round(cw.Item2.Width.Value * widthPerWeight));

                        if (cw.Item2.SaveRenderWidth(renderWidth))
                        {
                            // Only changed entries are written to the render list, through the
                            // indexer, so no width-change notification is raised here.
                            _columnsRenderSizes[cw.Item1] = renderWidth;
                        }

                        // Subtracts the width the column actually renders, including any minimum
                        // that exceeded its share.
                        unusedWidth -= cw.Item2.RenderWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the row caches from scratch. Without a grid they are empty; with one they hold
        /// RowsCount slots, and both length lists are seeded with DefaultRow.RenderHeight until
        /// rows are loaded with their real sizes.
        /// </summary>
        private void InvalidateAllRows()
        {
            if (Grid == null)
            {
                _rows = new C1.DataCollection.C1DynamicList<RowInfo>(0, 1000);
                _rowsRenderSizes = new C1LengthList(0, 0.0, 1000);
                _rowsDesiredSizes = new C1LengthList(0, 0.0, 1000);
            }
            else
            {
                _rows = new C1.DataCollection.C1DynamicList<RowInfo>(RowsCount, 1000);
                // Reading DefaultRow here builds the default row again if a whole-axis Dimension
                // change has just cleared it.
                _rowsRenderSizes = new C1LengthList(RowsCount, DefaultRow.RenderHeight, 10);
                _rowsDesiredSizes = new C1LengthList(RowsCount, DefaultRow.RenderHeight, 10);
            }
        }

        private void InvalidateAllColumns()
        {
            if (Grid == null)
            {
                _columns = new C1.DataCollection.C1DynamicList<ColumnInfo>(0, 1000);
                _columnsRenderSizes = new C1LengthList(0, 0.0, 1000);
                _columnsDesiredSizes = new C1LengthList(0, 0.0, 1000);
            }
            else
            {
                _columns = new C1.DataCollection.C1DynamicList<ColumnInfo>(ColumnsCount, 1000);
                _columnsRenderSizes = new C1LengthList(ColumnsCount, DefaultColumn.RenderWidth, 10);
                _columnsDesiredSizes = new C1LengthList(ColumnsCount, DefaultColumn.RenderWidth, 10);
            }
        }

        /// <summary>
        /// Clears cached infos and sizes in place; the next LoadRowInfo for these indexes queries
        /// GetRowInfo again.
        /// </summary>
        private void InvalidateRows(int startingIndex, int count)
        {
            _rows.ClearRange(startingIndex, count);
            _rowsRenderSizes.ClearRange(startingIndex, count);
            _rowsDesiredSizes.ClearRange(startingIndex, count);
        }

        private void InvalidateColumns(int startingIndex, int count)
        {
            _columns.ClearRange(startingIndex, count);
            _columnsDesiredSizes.ClearRange(startingIndex, count);
            _columnsRenderSizes.ClearRange(startingIndex, count);
        }

        /// <summary>
        /// Opens empty slots for inserted rows so cached entries after them keep matching their
        /// data indexes; a count of 0 or less changes nothing.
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
        /// Removes the slots of deleted rows so later entries move up to their new indexes.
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
        /// Moves cached infos and both size lists together, keeping all three aligned.
        /// </summary>
        private void MoveRows(int oldIndex, int newIndex, int itemsCount)
        {
            if (oldIndex == newIndex)
            {
                return;
            }

            _rows.MoveRange(oldIndex, newIndex, itemsCount);
            _rowsDesiredSizes.MoveRange(oldIndex, newIndex, itemsCount);
            _rowsRenderSizes.MoveRange(oldIndex, newIndex, itemsCount);
        }

        private void MoveColumns(int oldIndex, int newIndex, int itemsCount)
        {
            if (oldIndex == newIndex)
            {
                return;
            }

            _columns.MoveRange(oldIndex, newIndex, itemsCount);
            _columnsDesiredSizes.MoveRange(oldIndex, newIndex, itemsCount);
            _columnsRenderSizes.MoveRange(oldIndex, newIndex, itemsCount);
        }

        /// <summary>
        /// Unlike InvalidateRows, reloads every affected row at once and writes its sizes, then
        /// notifies the grid of the whole range, so newly hidden rows drop to 0 height in the
        /// offsets immediately.
        /// </summary>
        private void UpdateRowsVisibility(int startingIndex, int count)
        {
            _rows.ClearRange(startingIndex, count);
            _rowsDesiredSizes.ClearRange(startingIndex, count);
            _rowsRenderSizes.ClearRange(startingIndex, count);

            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                // Invalidate, then reset - to recalculate offset and sizes
                var rowInfo = GetRowInfo(i);
                // Written through the indexers, so there is no per-row notification; the single
                // OnRowHeightChanged after the loop covers the range.
                _rows[i] = rowInfo;
                _rowsDesiredSizes[i] = rowInfo.DesiredHeight;
                _rowsRenderSizes[i] = rowInfo.RenderHeight;
            }
            Grid.OnRowHeightChanged(startingIndex, count);
        }

        /// <summary>
        /// Column counterpart of UpdateRowsVisibility.
        /// </summary>
        private void UpdateColumnsVisibility(int startingIndex, int count)
        {
            _columns.ClearRange(startingIndex, count);
            _columnsDesiredSizes.ClearRange(startingIndex, count);
            _columnsRenderSizes.ClearRange(startingIndex, count);

            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                // Invalidate, then reset - to recalculate offset and sizes
                var columnInfo = GetColumnInfo(i);
                _columns[i] = columnInfo;
                _columnsDesiredSizes[i] = columnInfo.DesiredWidth;
                _columnsRenderSizes[i] = columnInfo.RenderWidth;
            }
            Grid.OnColumnWidthChanged(startingIndex, count);
        }


        /// <summary>
        /// Return the number of frozen rows the adapter supports
        /// </summary>
        public virtual int GetFrozenRows()
        {
            return 0;
        }

        /// <summary>
        /// Return the number of frozen columns the adapter supports
        /// </summary>
        public virtual int GetFrozenColumns()
        {
            // No frozen columns by default, so ComputeStarColumns includes every star column in
            // the distribution.
            return 0;
        }

        /// <summary>
        /// Return whether the horizontal freezing separator is visible.
        /// </summary>
        public virtual bool IsHorizontalFreezingSeparatorVisible()
        {
            return false;
        }

        /// <summary>
        /// Return whether the vertical freezing separator is visible.
        /// </summary>
        public virtual bool IsVerticalFreezingSeparatorVisible()
        {
            return false;
        }

        internal void OnFrozenRowsChanged()
        {
        }

        internal void OnFrozenColumnsChanged()
        {
            // Frozen columns leave the star pool, so assigned star widths are zeroed to make the
            // next ComputeStarColumns rewrite every star column's render size.
            ResetStarColumns();
        }


        /// <summary>
        /// Prepare cell style based on basic grid properties like gridlines,
        /// cell's selected style, etc.
        /// </summary>
        internal void PrepareCellStyle(GridControlRange range, C1Style style, bool applySelection, C1Thickness internalBorders)
        {
            // The virtual overload runs first; when applySelection is true, ApplySelectionState
            // runs once more after it.
            PrepareCellStyle(range, style, internalBorders);
            if(applySelection)
            {
                ApplySelectionState(range, style);
            }
        }

        /// <summary>
        /// Prepare cell style based on basic grid properties like gridlines,
        /// cell's selected style, etc.
        /// </summary>
        public virtual void PrepareCellStyle(GridControlRange range, C1Style style, C1Thickness internalBorders)
        {
            // Builds the base cell appearance: merges the grid's cell style, derives border widths
            // from the grid-line settings, sets the border color and finally merges selection or
            // cursor styling.
            var grid = Grid;

            // Each flag tests its own GridLinesVisibility value.
            var horizontalLines = grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);
            var verticalLines = grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);
            style.Merge(grid.ActualCellStyle);
            // Vertical grid lines fill the first and third thickness values and horizontal lines
            // the second and fourth; horizontal-only lines of width 1 give (0, 1, 0, 1) before the
            // result is multiplied by internalBorders.
            style.BorderWidth = ThicknessEx.Create(
                verticalLines ? grid.GridLinesWidth : 0,
                horizontalLines ? grid.GridLinesWidth : 0,
                verticalLines ? grid.GridLinesWidth : 0,
                horizontalLines ? grid.GridLinesWidth : 0).Multiply(internalBorders);
            style.BorderColor = grid.GridLinesBrush;
            ApplySelectionState(range, style);
        }


        /// <summary>
        /// Return cell contents if the cell is non empty. Default return NULL. Custom
        /// adapter should provide own contents.
        /// </summary>
        public virtual RenderFragment GetCellContentRenderFragment(GridControlRange range)
        {
            // A null fragment means there is nothing to render for the cell.
            return null;
        }

        /// <summary>
        /// Provide cell text. Default behavior returns NULL.
        /// </summary>
        public virtual string GetCellText(GridControlRange range)
        {
            return null;
        }

        /// <summary>
        /// Set custom cell value
        /// </summary>
        public virtual void SetCellValue(GridControlRange range, object value)
        {

        }

        /// <summary>
        /// Determine if grid cell can be edited. Default behaviour return FALSE. Adapter
        /// should reimplement this through editable property or binding property
        /// </summary>
        public virtual bool AllowEditing(GridControlRange range)
        {
            // Cells are read-only in the base adapter.
            return false;
        }

        internal RenderFragment GetCellEditorFragment(GridControlRange range)
        {
            // Passes OnCellEditorCreated as the callback, so an override that builds an editor
            // only has to invoke the given action to hand the editor to the grid.
            return GetCellEditorFragment(range, OnCellEditorCreated);
        }

        /// <summary>
        /// Return the cell editor render fragment. Default implementation return NULL
        /// Custom adapter should return it's own DOM fragment.
        /// </summary>
        protected internal virtual RenderFragment GetCellEditorFragment(GridControlRange range, Action<ComponentBase> editorCreated)
        {
            return null;
        }

        /// <summary>
        /// Callback invokde by dynamically created component just after the component was created but before the editor gets focus
        /// </summary>
        protected internal virtual void OnCellEditorCreated(ComponentBase editor)
        {
            // Forwards the new editor to the grid; an override that skips the base call keeps the
            // editor from the grid.
            Grid.OnCellEditorCreated(editor);
        }

        public virtual void OnEditEnded(GridControlRange range, ComponentBase editor, bool editCancelled)
        {
        }

        protected internal virtual void OnBeginningEdit(GridControlEditEventArgs e)
        {
            // Editing notifications pass straight to the grid; an override can run its own logic
            // before or instead of the base call.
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
        /// Raised by the matching On methods; the Changed events fire only after the caches have
        /// been adjusted.
        /// </summary>
        internal event EventHandler<GridControlAdapterNotifyChange> RowsChanging;
        internal event EventHandler<GridControlAdapterNotifyChange> RowsChanged;
        internal event EventHandler<GridControlAdapterNotifyChange> ColumnsChanging;
        internal event EventHandler<GridControlAdapterNotifyChange> ColumnsChanged;

        protected internal virtual void OnRowsChanging(GridControlAdapterNotifyChange change)
        {
            RowsChanging?.Invoke(this, change);
        }

        protected internal virtual void OnRowsChanged(GridControlAdapterNotifyChange change)
        {
            // Each action keeps the row info list and both length lists in step with the data; an
            // action not listed changes no cache but still raises RowsChanged.
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    ShiftRows(change.NewStartingIndex, change.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    ShrinkRows(change.OldStartingIndex, change.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    // With equal counts the entries are replaced in place, so only cached values
                    // go stale. With different counts the old rows are removed and the new ones
                    // inserted: 3 rows replaced by 2 at index 5 removes 5 to 7 and opens 2 slots
                    // at 5.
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
                    // The size of the moved block is taken from NewItemsCount.
                    MoveRows(change.OldStartingIndex, change.NewStartingIndex, change.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    InvalidateAllRows();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    UpdateRowsVisibility(change.NewStartingIndex, change.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Dimension:
                    // An index of -1 stands for every row; the default row is dropped too, so the
                    // rebuilt lists are seeded from a fresh GetDefaultRow.
                    if (change.NewStartingIndex == -1)
                    {
                        // All rows changed
                        _defaultRowInfo = null;
                        InvalidateAllRows();
                    }
                    else
                    {
                        // A single-row dimension change clears just that slot.
                        InvalidateRows(change.NewStartingIndex, 1);
                    }
                    break;
            }

            // Raised after the caches are updated, so handlers read the new offsets.
            RowsChanged?.Invoke(this, change);
        }

        protected internal void OnColumnsChanging(GridControlAdapterNotifyChange change)
        {
            ColumnsChanging?.Invoke(this, change);
        }

        protected internal void OnColumnsChanged(GridControlAdapterNotifyChange change)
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
                    // Column replacement clears the old range in place and leaves the list lengths
                    // unchanged, whatever the new count.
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
                    // An index of -1 stands for every column; the default column is dropped so the
                    // rebuilt lists are seeded from a fresh GetDefaultColumn.
                    if (change.NewStartingIndex == -1)
                    {
                        // All column changed
                        _defaultColumnInfo = null;
                        InvalidateAllColumns();
                    }
                    else
                    {
                        InvalidateColumns(change.NewStartingIndex, 1);
                    }
                    break;
            }

            // Raised after the column caches are updated, so handlers read the new offsets.
            ColumnsChanged?.Invoke(this, change);
        }

        protected internal virtual void OnSelectionChanging(GridControlRangeEventArgs e)
        {
            // Selection and cursor notifications are forwarded to the grid unchanged.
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
        /// Return true if the range is mouse hovered
        /// </summary>
        protected internal virtual bool IsMouseOverRange(GridControlRange range)
        {
            return false;
        }

        /// <summary>
        /// Different grid variant like MultiRow, PivotGrid may decides how to paint
        /// their own selected state therefore behaviour may be modified in custom versions
        /// </summary>
        protected internal virtual void ApplySelectionState(GridControlRange range, C1Style style)
        {
            // Only selected cells are restyled: a selected cell that also intersects the cursor
            // gets the cursor style, other selected cells the selection style, and unselected
            // cells nothing, even under the cursor.
            var selected = Grid.GetSelectedState(range) == GridSelectedState.Selected;
            var cursorSelected = range.Intersects(Grid.CursorRange);

            if (selected)
            {
                if (cursorSelected)
                {
                    style.Merge(Grid.ActualCursorStyle);
                }
                else
                {
                    style.Merge(Grid.ActualSelectionStyle);
                }
            }
        }

        /// <summary>
        /// Return true if the column is dragable
        /// </summary>
        protected internal virtual bool CanDragColumn(int row, int column)
        {
            // Dragging columns and rows is off in the base adapter.
            return false;
        }

        /// <summary>
        /// Return true if drop to given position is allowed
        /// </summary>
        protected internal virtual bool CanDropColumn(int from, int to)
        {
            return false;
        }

        /// <summary>
        /// Return true if the row is dragable
        /// </summary>
        protected internal virtual bool CanDragRow(int row, int column)
        {
            return false;
        }

        /// <summary>
        /// Return true if drop to given position is allowed
        /// </summary>
        protected internal virtual bool CanDropRow(int from, int to)
        {
            return false;
        }

        /// <summary>
        /// Drop column to given position
        /// </summary>
        protected internal virtual Task DropColumnAsync(int from, int to)
        {
            // The base adapter moves nothing and returns an already-completed task.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Drop row to given position
        /// </summary>
        protected internal virtual Task DropRowAsync(int from, int to)
        {
            // Same as DropColumnAsync: nothing moves and an already-completed task is returned.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Do whatever actions needed when cell tapped
        /// </summary>
        protected internal virtual void OnCellTapped(GridControlTapEventArgs e)
        {
            // Tap notifications are forwarded to the grid unchanged.
            Grid.OnCellTapped(e);
        }

        /// <summary>
        /// Do whatever actions needed when cell double tapped
        /// </summary>
        protected internal virtual void OnCellDoubleTapped(GridControlTapEventArgs e)
        {
            Grid.OnCellDoubleTapped(e);
        }

        protected internal virtual void OnTextInput(ChangeEventArgs e)
        {
            // Text input is handed to the grid unchanged.
            Grid.HandleInput(e);
        }

        /// <summary>
        /// Handle key down inside the grid
        /// </summary>
        protected internal virtual bool OnKeyDown(KeyboardEventArgs e)
        {
            // Returns whatever the grid's own key handling reports.
            return Grid.HandleKeyDown(e);
        }
    }
}
