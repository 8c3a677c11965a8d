using System;
using System.Linq;
using System.Collections.Generic;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a rectangular range of cells within <see cref="C1GridControl"/>.
    /// </summary>
    public class GridControlRange
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridControlRange"/> class.
        /// </summary>
        /// <param name="row">Index of the first row.</param>
        /// <param name="column">Index of the first column.</param>
        /// <param name="rowsCount">Number of rows included the first row.</param>
        /// <param name="columnsCount">Number of columns included the first column.</param>
        public GridControlRange(int row, int column, int rowsCount, int columnsCount)
        {
            // Counts are stored as given with no check, so a zero count makes the range empty and
            // a negative count gives a Row2 or Column2 before the start.
            Row = row;
            Column = column;
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridControlRange"/> class.
        /// </summary>
        /// <param name="row">Index of the row.</param>
        /// <param name="column">Index of the column.</param>
        public GridControlRange(int row, int column)
            : this(row, column, 1, 1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridControlRange"/> class.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> will be create from.</param>
        public GridControlRange(GridControlRange range)
            : this(range.Row, range.Column, range.RowsCount, range.ColumnsCount)
        {
        }

        /// <summary>
        /// Gets the index of the first row in the range.
        /// </summary>
        public int Row { get; internal set; }

        /// <summary>
        /// Gets the index of the first column in the range.
        /// </summary>
        public int Column { get; internal set; }

        /// <summary>
        /// Gets the number of rows the range contains.
        /// </summary>
        public int RowsCount { get; internal set; }

        /// <summary>
        /// Gets the number of columns the range contains.
        /// </summary>
        public int ColumnsCount { get; internal set; }

        /// <summary>
        /// Gets the index of the last row inside the range. Equals to Row + RowsCount - 1.
        /// </summary>
        internal int Row2
        {
            // Inclusive end index: Row 3 with RowsCount 2 gives 4; an empty range gives Row - 1.
            get => Row + RowsCount - 1;
        }

        /// <summary>
        /// Gets the index of the last column inside the range. Equals to Column + ColumnsCount - 1.
        /// </summary>
        internal int Column2
        {
            get => Column + ColumnsCount - 1;
        }

        /// <summary>
        /// Gets the enumerable sequence with index of each row included into the <see cref="GridControlRange"/>.
        /// </summary>
        /// <returns>Enumerable sequence of all rows indexes.</returns>
        public IEnumerable<int> Rows
        {
            // Enumerable.Range throws ArgumentOutOfRangeException for a negative count, so this
            // works only when RowsCount is zero or more; zero gives an empty sequence.
            get => Enumerable.Range(Row, RowsCount);
        }

        /// <summary>
        /// Gets the enumerable sequence with index of each column included into the <see cref="GridControlRange"/>.
        /// </summary>
        /// <returns>Enumerable sequence of all columns indexes.</returns>
        public IEnumerable<int> Columns
        {
            get => Enumerable.Range(Column, ColumnsCount);
        }

        /// <summary>
        /// Gets the enumerable sequence with <see cref="GridControlRange"/> for each cell included into the current <see cref="GridControlRange"/>.
        /// </summary>
        /// <returns>Enumerable sequence of all cell ranges.</returns>
        public IEnumerable<GridControlRange> Cells
        {
            get
            {
                // Lazy iterator, row-major order: every column of the first row comes before the
                // next row. Each pass reads the current bounds and builds new single-cell ranges.
                foreach (var r in Rows)
                    foreach (var c in Columns)
                        yield return new GridControlRange(r, c);
            }
        }

        /// <summary>
        /// Returns a value that indicates whether the range is only for a single column.
        /// </summary>
        public bool IsSingleColumn
        {
            get => ColumnsCount == 1;
        }

        /// <summary>
        /// Returns a value that indicates whether the range is only for a single row.
        /// </summary>
        public bool IsSingleRow
        {
            get => RowsCount == 1;
        }

        /// <summary>
        /// Returns a value that indicates whether the range is only for a single cell.
        /// </summary>
        public bool IsSingleCell
        {
            get => IsSingleColumn && IsSingleRow;
        }

        /// <summary>
        /// Returns a value that indicates whether the range is empty.
        /// </summary>
        public bool IsEmpty
        {
            // A range with zero rows or zero columns counts as empty whatever its start, so an
            // empty range need not equal Empty.
            get => ColumnsCount == 0 || RowsCount == 0;
        }

        /// <summary>
        /// Gets an empty <see cref="GridControlRange"/>.
        /// </summary>
        public static GridControlRange Empty { get; } = new GridControlRange(0, 0, 0, 0);

        /// <summary>
        /// Returns a hash value for the current range instance.
        /// </summary>
        /// <returns>A signed number indicating the position of the <see cref="GridControlRange"/> comparing to other <see cref="GridControlRange"/> and suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // XOR of the four fields keeps equal ranges on equal hashes, but swapped values
            // collide, such as (1,2,3,4) and (2,1,4,3). Because the fields have internal setters,
            // a range used as a dictionary key must not change afterwards.
            return Row.GetHashCode() ^ Column.GetHashCode() ^ RowsCount.GetHashCode() ^ ColumnsCount.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current range.
        /// </summary>
        /// <param name="obj">The Object to compare with the current <see cref="GridControlRange"/>.</param>
        /// <returns>True if the specified Object is equal to the current <see cref="GridControlRange"/>; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as GridControlRange;

            // Compares all four fields, so two empty ranges at different starts are not equal.
            return other != null && (other.Row == Row && other.Column == Column && other.RowsCount == RowsCount && other.ColumnsCount == ColumnsCount);
        }

        /// <summary>
        /// Indicates whether a specified <see cref="GridControlRange"/> is equal to another range.
        /// </summary>
        /// <param name="a">First <see cref="GridControlRange"/> to compare.</param>
        /// <param name="b">Second <see cref="GridControlRange"/> to compare.</param>
        /// <returns>True if both objects are equal; otherwise, False.</returns>
        public static bool operator ==(GridControlRange a, GridControlRange b)
        {
            // ReferenceEquals and "is null" avoid calling this operator recursively, and they make
            // two nulls equal.
            if (ReferenceEquals(a, b))
                return true;

            if (a is null || b is null)
                return false;

            return a.Row == b.Row && a.Column == b.Column && a.RowsCount == b.RowsCount && a.ColumnsCount == b.ColumnsCount;
        }

        /// <summary>
        /// Indicates whether a specified <see cref="GridControlRange"/> is not equal to another range.
        /// </summary>
        /// <param name="a">First <see cref="GridControlRange"/> to compare.</param>
        /// <param name="b">Second <see cref="GridControlRange"/> to compare.</param>
        /// <returns>True if both objects are not equal; otherwise, False.</returns>
        public static bool operator !=(GridControlRange a, GridControlRange b)
        {
            return !(a == b);
        }


        /// <summary>
        /// Returns a string representation of the <see cref="GridControlRange"/>.
        /// </summary>
        /// <returns>Human-readable text that describes the <see cref="GridControlRange"/>.</returns>
        public override string ToString()
        {
            // Same zero-count test as IsEmpty, so any empty range prints "Empty" whatever its
            // start.
            if (RowsCount == 0 || ColumnsCount == 0)
                return "Empty";

            // Shows inclusive ends: Row 2, Column 1, RowsCount 3, ColumnsCount 2 prints
            // "(2,1)->(4,2)".
            if (RowsCount > 1 || ColumnsCount > 1)
                return string.Format("({0},{1})->({2},{3})", Row, Column, Row + RowsCount - 1, Column + ColumnsCount - 1);

            return string.Format("({0},{1})", Row, Column);
        }

        /// <summary>
        /// Determines whether a specified range overlaps with the current range.
        /// </summary>
        /// <param name="range">Range to check if it intersects with the current range.</param>
        /// <returns>True if the specified range overlaps with the current range; False otherwise.</returns>
        public bool Intersects(GridControlRange range)
        {
            // A null argument gives false. Both axes must overlap for the ranges to intersect.
            return range != null && Intersects(Row, RowsCount, range.Row, range.RowsCount) && Intersects(Column, ColumnsCount, range.Column, range.ColumnsCount);
        }

        /// <summary>
        /// Half-open test on one axis. Spans [i, i+iCount) and [j, j+jCount) overlap only when the
        /// earlier one ends after the later one starts. A zero count never overlaps, and neither
        /// does a start equal to the other's end: (2,3) against (5,1) gives false.
        /// </summary>
        bool Intersects(int i, int iCount, int j, int jCount)
        {
            if (iCount == 0 || jCount == 0)
                return false;
            else if (i <= j)
                return i + iCount > j;
            else
                return j + jCount > i;
        }

        /// <summary>
        /// Returns a target range that represents the intersection of the current range and a specified range.
        /// </summary>
        /// <param name="range">The range to intersect with the current range.</param>
        /// <returns>A new range that is formed by the intersection of the current range and the specified range;
        /// otherwise, <value>null</value> if there is no intersection.</returns>
        public GridControlRange Intersection(GridControlRange range)
        {
            // Returns null, not Empty, when there is no overlap, so callers must check for null.
            if (!Intersects(range))
                return null;

            var r = Math.Max(Row, range.Row);
            var c = Math.Max(Column, range.Column);
            // Exclusive ends are used so the count is just end minus start: rows 2..4 and 4..6
            // give start 4, end 5, count 1.
            var r2 = Math.Min(Row + RowsCount, range.Row + range.RowsCount);
            var c2 = Math.Min(Column + ColumnsCount, range.Column + range.ColumnsCount);

            return new GridControlRange(r, c, r2 - r, c2 - c);
        }

        /// <summary>
        /// Returns a target range which represents a union of the current range and specified range.
        /// </summary>
        /// <param name="range">The range to unite with the current range.</param>
        /// <returns>A new range that is formed by the union of the current range and the specified range.</returns>
        public GridControlRange Union(GridControlRange range)
        {
            // Gives the bounding box, so it can include cells that are in neither range. Unlike
            // Intersects there is no null check, and an empty range still moves the bounds.
            var r = Math.Min(Row, range.Row);
            var c = Math.Min(Column, range.Column);
            var r2 = Math.Max(Row + RowsCount, range.Row + range.RowsCount);
            var c2 = Math.Max(Column + ColumnsCount, range.Column + range.ColumnsCount);

            return new GridControlRange(r, c, r2 - r, c2 - c);
        }

        /// <summary>
        /// Returns a target range which represents the rows of the current range which are not overlapping the specified range.
        /// </summary>
        /// <param name="range">The range to exclude from the current range.</param>
        /// <returns>A new range that holds the rows that are not part of the range that is passed as an argument.</returns>
        public GridControlRange SubstractRows(GridControlRange range)
        {
            // Keeps one block. If the excluded rows start below Row, the block before them is
            // kept; otherwise the block after their end is kept. When the excluded rows sit inside
            // the range, the part after them is lost.
            int row = range.Row > Row ? Row : Math.Max(Row, range.Row + range.RowsCount);
            // Rows 0..9 minus rows 3..4 gives start 0, count 3. Rows 0..9 minus rows 0..2 gives
            // start 3, count 7. Full coverage gives count zero, also when the excluded rows end
            // past Row2.
            int rowsCount = range.Row > Row ? Math.Min(RowsCount, range.Row - Row) : Math.Max(0, RowsCount - Math.Max(0, range.Row + range.RowsCount - Row));

            return new GridControlRange(row, Column, rowsCount, ColumnsCount);
        }

        /// <summary>
        /// Returns a target range which represents the columns of the current range which are not overlapping the <paramref name="range"/>.
        /// </summary>
        /// <param name="range">The range to exclude from the current range.</param>
        /// <returns>A new range that holds the columns that are not part of the range that is passed as an argument.</returns>
        public GridControlRange SubstractColumns(GridControlRange range)
        {
            // Same one-block rule as SubstractRows, applied to columns: a cut that starts after
            // Column keeps the left part, otherwise the part right of the cut is kept.
            int column = range.Column > Column ? Column : Math.Max(Column, range.Column + range.ColumnsCount);
            // Columns 5..9 minus columns 4..6 gives start 7, count 5 - 2 = 3.
            int columnsCount = range.Column > Column ? Math.Min(ColumnsCount, range.Column - Column) : Math.Max(0, ColumnsCount - Math.Max(0, range.Column + range.ColumnsCount - Column));

            return new GridControlRange(Row, column, RowsCount, columnsCount);
        }

        /// <summary>
        /// Determines whether the current range contains a specified row.
        /// </summary>
        /// <param name="row">Index of the row to test for.</param>
        /// <returns>True if the range contains the specified row; False otherwise.</returns>
        public bool ContainsRow(int row)
        {
            // Treats the row as a one-row span, so it gives false for an empty range.
            return Intersects(Row, RowsCount, row, 1);
        }

        /// <summary>
        /// Determines whether the current range contains a specified column.
        /// </summary>
        /// <param name="column">Index of the column to test for.</param>
        /// <returns>True if the range contains the specified column; False otherwise.</returns>
        public bool ContainsColumn(int column)
        {
            return Intersects(Column, ColumnsCount, column, 1);
        }

        /// <summary>
        /// Determines whether the specified range of rows intersects with the current range.
        /// </summary>
        /// <param name="startingIndex">Start index for checking the rows.</param>
        /// <param name="count">Rows count for checking.</param>
        /// <returns>True if the specfied range of row overlapps the current range, False otherweise.</returns>
        internal bool IntersectsRows(int startingIndex, int count)
        {
            // A zero count gives false even when startingIndex falls inside the range.
            return Intersects(Row, RowsCount, startingIndex, count);
        }

        /// <summary>
        /// Determines whether the specified range of columns intersects with the current range.
        /// </summary>
        /// <param name="startingIndex">Start index for checking the columns.</param>
        /// <param name="count">Columns count for checking.</param>
        /// <returns>True if the specfied range of columns overlapps the current range, False otherweise.</returns>
        internal bool IntersectsColumns(int startingIndex, int count)
        {
            return Intersects(Column, ColumnsCount, startingIndex, count);
        }
    }
}
