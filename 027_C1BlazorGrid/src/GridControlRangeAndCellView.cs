using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.Grid
{
    // Represents cell range structure.
    // Row and Column indexes can have different semantic: indexes in grid context, coordinates in viewport or data source, etc.
    // The appropriate semantic depends on context.
    public class GridControlRange
    {
        // Initializes a instance.
        // Row - starting row index.
        // Column - starting column index.
        // RowsCount - rows count.
        // ColumnsCount - columns count.
        // This construction doesn't validate range boundaries.
        public GridControlRange(int row, int column, int rowsCount, int columnsCount)
        {
            Row = row;
            Column = column;
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }

        // Initializes a instance representing a cell.
        // Row - starting row index.
        // Column - starting column index.
        // Initial ranges have cell count values set to 1.
        public GridControlRange(int row, int column)
            : this(row, column, 1, 1)
        {
        }

        // Copy ctor.
        public GridControlRange(GridControlRange range)
            : this(range.Row, range.Column, range.RowsCount, range.ColumnsCount)
        {
        }

        // Starting row index.
        public int Row { get; internal set; }

        // Starting column index.
        public int Column { get; internal set; }

        // Rows count.
        public int RowsCount { get; internal set; }

        // Columns count.
        public int ColumnsCount { get; internal set; }

        // Ending row index (last row in range).
        internal int Row2
        {
            // With RowsCount 0 this is Row - 1, so it is not a valid row for an empty range.
            get { return Row + RowsCount - 1; }
        }

        // Ending column index (last column in range).
        internal int Column2
        {
            get { return Column + ColumnsCount - 1; }
        }

        // Gets enumerator for row indexes.
        public IEnumerable<int> Rows
        {
            get { return Enumerable.Range(Row, RowsCount); }
        }

        // Gets enumerator for column indexes.
        public IEnumerable<int> Columns
        {
            get { return Enumerable.Range(Column, ColumnsCount); }
        }

        /// <summary>
        /// A shared instance. Its setters are internal, so code in this assembly must not mutate
        /// it.
        /// </summary>
        public static GridControlRange Empty { get; } = new GridControlRange(0, 0, 0, 0);

        // Gets enumerator for cell range.
        public IEnumerable<GridControlRange> Cells
        {
            get
            {
                // Yields a new single-cell range per cell, row by row. An empty range yields
                // nothing.
                foreach (var row in Rows)
                    foreach (var c in Columns)
                        yield return new GridControlRange(row, c);
            }
        }

        // Gets a value indicating whether range represent a single column.
        public bool IsSingleColumn
        {
            get { return ColumnsCount == 1; }
        }

        // Gets a value indicating whether range represent a single row.
        public bool IsSingleRow
        {
            get { return RowsCount == 1; }
        }

        // Gets a value indicating whether range represent a single cell.
        public bool IsSingleCell
        {
            get { return IsSingleColumn && IsSingleRow; }
        }

        // Gets a value indicating whether range represent an empty range.
        public bool IsEmpty
        {
            get { return ColumnsCount == 0 || RowsCount == 0; }
        }

        public override int GetHashCode()
        {
            // XOR of the four fields is symmetric, so ranges with swapped values, such as (1,2,..)
            // and (2,1,..), share a hash. That is allowed but adds collisions in hashed sets.
            return Row.GetHashCode() ^ Column.GetHashCode() ^ RowsCount.GetHashCode() ^ ColumnsCount.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Equality is by value. == below uses the same four fields, so the two stay
            // consistent.
            return obj is GridControlRange range && range.Row == Row && range.Column == Column && range.RowsCount == RowsCount && range.ColumnsCount == ColumnsCount;

        }

        public static bool operator ==(GridControlRange a, GridControlRange b)
        {
            // Covers both operands being null before fields are read.
            if (ReferenceEquals(a, b))
                return true;

            if (a is null || b is null)
                return false;

            return a.Row == b.Row && a.Column == b.Column && a.RowsCount == b.RowsCount && a.ColumnsCount == b.ColumnsCount;
        }

        public static bool operator !=(GridControlRange a, GridControlRange b)
        {
            return !(a == b);
        }

        // Gets a value indicating whether intersects with another range.
        public bool Intersects(GridControlRange range)
        {
            return range is not null && Intersects(Row, RowsCount, range.Row, range.RowsCount) && Intersects(Column, ColumnsCount, range.Column, range.ColumnsCount);
        }

        /// <summary>
        /// Tests two half-open intervals [i, i+iCount) and [j, j+jCount). A zero count never
        /// intersects, so an empty range overlaps nothing, not even itself.
        /// </summary>
        private bool Intersects(int i, int iCount, int j, int jCount)
        {
            if (iCount == 0 || jCount == 0)
                return false;

            if (i <= j)
                return i + iCount > j;

            return j + jCount > i;
        }

        public GridControlRange Intersection(GridControlRange range)
        {
            // Returns null rather than Empty when the ranges don't overlap, so callers have to
            // check for null.
            if (!Intersects(range))
                return null;

            var r = Math.Max(Row, range.Row);
            var c = Math.Max(Column, range.Column);
            // Bounds are exclusive ends, so the counts come out as r2 - r without a +1. Example:
            // rows 2..5 (count 4) and rows 4..9 give r 4, r2 6, count 2.
            var r2 = Math.Min(Row + RowsCount, range.Row + range.RowsCount);
            var c2 = Math.Min(Column + ColumnsCount, range.Column + range.ColumnsCount);

            return new GridControlRange(r, c, r2 - r, c2 - c);
        }

        public GridControlRange Union(GridControlRange range)
        {
            // The result is the bounding box, so cells lying in neither range are included when
            // the two do not touch. Example: rows 0..1 and rows 5..6 give rows 0..6. Empty ranges
            // are not skipped and still widen the result.
            var r = Math.Min(Row, range.Row);
            var c = Math.Min(Column, range.Column);
            var r2 = Math.Max(Row + RowsCount, range.Row + range.RowsCount);
            var c2 = Math.Max(Column + ColumnsCount, range.Column + range.ColumnsCount);

            return new GridControlRange(r, c, r2 - r, c2 - c);
        }

        // Subtracts rows of specified range from current rows interval.
        // The logical operation performs (this - range).
        public GridControlRange SubstractRows(GridControlRange range)
        {
            // When range starts below this one, keep the head and stop before it. Example: this
            // rows 2..9 (Row 2, RowsCount 8), range Row 5 gives rows 2..4 (count 3). Otherwise the
            // head is cut and the start moves to the end of range.
            var row = (range.Row > Row) ? Row : Math.Max(Row, range.Row + range.RowsCount);
            // In the head-cut branch the count stops at zero when range reaches past this one's
            // end. Example: this 2..9, range Row 0 count 20 gives count 0.
            var rows = (range.Row > Row) ? Math.Min(RowsCount, range.Row - Row) : Math.Max(0, RowsCount - Math.Max(0, range.Row + range.RowsCount - Row));

            return new GridControlRange(row, Column, rows, ColumnsCount);
        }

        // Subtracts columns of specified range from current columns interval.
        // The logical operation performs (this - range).
        public GridControlRange SubstractColumns(GridControlRange range)
        {
            // Mirrors SubstractRows for columns: a range starting to the right keeps the left
            // part, else the left part up to range's end is removed.
            var column = (range.Column > Column) ? Column : Math.Max(Column, range.Column + range.ColumnsCount);
            // Count is clamped at zero, so a range covering this whole interval gives an empty
            // range.
            var columns = (range.Column > Column) ? Math.Min(ColumnsCount, range.Column - Column) : Math.Max(0, ColumnsCount - Math.Max(0, range.Column + range.ColumnsCount - Column));

            return new GridControlRange(Row, column, RowsCount, columns);
        }

        public bool ContainsRow(int row)
        {
            return Intersects(Row, RowsCount, row, 1);
        }

        public bool ContainsColumn(int column)
        {
            return Intersects(Column, ColumnsCount, column, 1);
        }

        internal bool IntersectsRows(int startingIndex, int count)
        {
            return Intersects(Row, RowsCount, startingIndex, count);
        }

        internal bool IntersectsColumns(int startingIndex, int count)
        {
            return Intersects(Column, ColumnsCount, startingIndex, count);
        }

        public override string ToString()
        {
            // A range with a zero count prints "Empty" whatever its start is.
            if (RowsCount != 0 && ColumnsCount != 0)
            {
                if (RowsCount > 1 || ColumnsCount > 1)
                {
                    return string.Format("({0},{1})->({2},{3})", Row, Column, Row + RowsCount - 1, Column + ColumnsCount - 1);
                }
                else
                {
                    return string.Format("({0},{1})", Row, Column);
                }
            }

            return "Empty";
        }
    }

    /// <summary>
    /// Cell visual with selection and hover state held as dependency properties, so it exposes them
    /// as Blazor parameters.
    /// </summary>
    [C1Control(CheckLicense=false)]
    public class GridControlCellView : C1Border
    {
        // private fields for dependency properties

        [C1DependencyProperty]
        private C1Color _selectedBrush;
        [C1DependencyProperty]
        private C1Color _mouseOverBrush;
        [C1DependencyProperty]
        private bool _isMouseOver;
        [C1DependencyProperty]
        private bool _isSelected;

        #region DependencyProperties

        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyPropertyEx.Register<GridControlCellView, C1Color>("SelectedBrush", null, null, (c, o, n) => { });

        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<GridControlCellView, C1Color>("MouseOverBrush", null, null, (c, o, n) => { });

        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyPropertyEx.Register<GridControlCellView, bool>("IsMouseOver", false, null, (c, o, n) => { });

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyPropertyEx.Register<GridControlCellView, bool>("IsSelected", false, null, (c, o, n) => { });

        #endregion DependencyProperties

        private bool IsUIInitialized { get; set; }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                IsUIInitialized = true;
            }
        }

        internal ThemeEx Theme { get; set; }

        public GridControlCellView()
            : base()
        {
            Theme = ThemeEx.ForContext(this);

            InitializeModel();
        }

        protected override void Dispose(bool disposing)
        {
            // Guards against a second dispose call re-running base cleanup.
            if (IsDisposed)
                return;

            base.Dispose(disposing);

            // IsUIInitialized is set only after the first render, so disposing before the first
            // render leaves it false.
            if (disposing && IsUIInitialized)
            {
                IsUIInitialized = false;
            }
        }

        private void InitializeModel()
        {
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            // The third argument is passed as true on every parameter write.
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        // groupname=Appearance
        [Parameter]
        public C1Color SelectedBrush
        {
            get { return (C1Color)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }

        }

        // groupname=Appearance
        [Parameter]
        public C1Color MouseOverBrush
        {
            get { return (C1Color)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }

        }
        // groupname=Appearance
        [Parameter]
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            set { SetValue(IsMouseOverProperty, value); }
        }

        // groupname=Appearance
        [Parameter]
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
    }
}
