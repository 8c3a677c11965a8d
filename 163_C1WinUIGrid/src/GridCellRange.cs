using System;
using System.Collections.Generic;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Describes a rectangular cell range in a <see cref="FlexGrid"/>.
    /// </summary>
    public class GridCellRange
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellRange"/> class.
        /// </summary>
        /// <param name="row">The zero-based row index.</param>
        /// <param name="col">The zero-based column index.</param>
        public GridCellRange(int row, int col)
        {
            this.Column = col;
            this.Row = row;
            this.Column2 = col;
            this.Row2 = row;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellRange"/> class.
        /// </summary>
        /// <param name="row1">The zero-based row index of the first extent of the range.</param>
        /// <param name="col1">The zero-based column index of the first extent of the range.</param>
        /// <param name="row2">The zero-based row index of the second extent of the range.</param>
        /// <param name="col2">The zero-based column index of the second extent of the range.</param>
        public GridCellRange(int row1, int col1, int row2, int col2)
        {
            // The corners are normalized so Row <= Row2 and Column <= Column2 holds however the
            // two extents are passed, e.g. (5,3,2,1) becomes rows 2..5 and columns 1..3. The
            // setters do not enforce this afterwards.
            this.Column = Math.Min(col1, col2);
            this.Row = Math.Min(row1, row2);
            this.Column2 = Math.Max(col1, col2);
            this.Row2 = Math.Max(row1, row2);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellRange"/> class.
        /// </summary>
        /// <param name="range">
        /// <see cref="GridCellRange"/> that is used to initialize rows/columns.
        /// </param>
        public GridCellRange(GridCellRange range)
        {
            Column = range.Column;
            Column2 = range.Column2;
            Row = range.Row;
            Row2 = range.Row2;
        }

        /// <summary>
        /// Gets or sets the zero-based index of the first column in the range.
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the zero-based index of the first row in the range.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the zero-based index of the second column in the range.
        /// </summary>
        public int Column2 { get; set; }

        /// <summary>
        /// Gets or sets the zero-based index of the second row in the range.
        /// </summary>
        public int Row2 { get; set; }

        /// <summary>
        /// Gets a value indicating whether the range consists of a single cell.
        /// </summary>
        public bool IsSingleCell
        {
            get { return Row == Row2 && Column == Column2; }
        }

        /// <summary>
        /// Gets an enumerable object that exposes the <see cref="GridCellRange"/> objects that 
        /// comprise this range containing a single cell.
        /// </summary>
        public IEnumerable<GridCellRange> Cells
        {
            get
            {
                // Cells are yielded row by row, left to right. The sequence is empty if the bounds
                // were set out of order through the setters.
                for (var r = Row; r <= Row2; r++)
                {
                    for (var c = Column; c <= Column2; c++)
                    {
                        yield return new GridCellRange(r, c);
                    }
                }
            }
        }

        internal IEnumerable<int> Columns
        {
            get
            {
                for (var c = Column; c <= Column2; c++)
                {
                    yield return c;
                }
            }
        }

        internal IEnumerable<int> Rows
        {
            get
            {
                for (var r = Row; r <= Row2; r++)
                {
                    yield return r;
                }
            }
        }

        /// <summary>
        /// Determines whether the two ranges intersect.
        /// </summary>
        /// <param name="range">The range to check.</param>
        /// <returns>Returns <see langword="true" /> if the ranges intersect, otherwise <see langword="false" />.</returns>
        public bool Intersects(GridCellRange range)
        {
            if (range == null)
            {
                return false;
            }

            // Ranges overlap when, on each axis, the other range starts inside this one or starts
            // before it and reaches into it. A null range never intersects.
            return ((range.Row >= Row && range.Row <= Row2) || (range.Row < Row && range.Row2 >= Row)) &&
                   ((range.Column >= Column && range.Column <= Column2) || (range.Column < Column && range.Column2 >= Column));
        }

        /// <summary>
        /// Determines whether the range contains the specified range.
        /// </summary>
        /// <param name="rng">The range to check.</param>
        /// <returns>Returns <see langword="true" /> if this range contains the specified range, otherwise <see langword="false" />.</returns>
        public bool Contains(GridCellRange rng)
        {
            // Checking both corners is enough because ranges are rectangles. It throws when rng is
            // null.
            return this.Contains(rng.Row, rng.Column) && this.Contains(rng.Row2, rng.Column2);
        }

        /// <summary>
        /// Determines whether the range contains the specified row and column.
        /// </summary>
        /// <param name="row">The index of the row to check.</param>
        /// <param name="col">The index of the column to check.</param>
        /// <returns>Returns <see langword="true" /> if this range contains the specified row and column, otherwise <see langword="false" />.</returns>
        public bool Contains(int row, int col)
        {
            return row >= Row && row <= Row2 && col >= Column && col <= Column2;
        }

        /// <summary>
        /// Determines whether the range contains the specified row.
        /// </summary>
        /// <param name="row">The index of the row to check.</param>
        /// <returns>Returns <see langword="true" /> if this range includes the specified row, otherwise <see langword="false" />.</returns>
        public bool ContainsRow(int row)
        {
            return row >= Row && row <= Row2;
        }

        /// <summary>
        /// Determines whether the range contains the specified column.
        /// </summary>
        /// <param name="col">The index of the column to check.</param>
        /// <returns>Returns <see langword="true" /> if this range contains the specified row, otherwise <see langword="false" />.</returns>
        public bool ContainsColumn(int col)
        {
            return col >= Column && col <= Column2;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            return IsSingleCell ? string.Format("({0},{1})", Row, Column) : string.Format("({0},{1})->({2},{3})", Row, Column, Row2, Column2);
        }

        /// <summary>
        /// Determines whether the specified <see cref="GridCellRange" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="GridCellRange" /> to compare with this instance.</param>
        public override bool Equals(object obj)
        {
            var r = obj as GridCellRange;
            return r != null && (r.Row == Row && r.Column == Column && r.Row2 == Row2 && r.Column2 == Column2);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the four bounds makes ranges with swapped values, such as (1,2)->(3,4) and
            // (2,1)->(4,3), share a hash. That only costs collisions, since Equals compares each
            // bound.
            return Row.GetHashCode() ^ Row2.GetHashCode() ^ Column.GetHashCode() ^ Column2.GetHashCode();
        }

        /// <summary>
        /// The comparison operator.
        /// </summary>
        /// <param name="r1">The first cell range.</param>
        /// <param name="r2">The second cell range.</param>
        public static bool operator ==(GridCellRange r1, GridCellRange r2)
        {
            // A reference check comes first so that two nulls compare equal without calling
            // Equals.
            if (ReferenceEquals(r1, r2))
            {
                return true;
            }

            if (ReferenceEquals(r1, null) || ReferenceEquals(r2, null))
            {
                return false;
            }

            return r1.Equals(r2);
        }

        /// <summary>
        /// The inequality operator.
        /// </summary>
        /// <param name="r1">The first cell range.</param>
        /// <param name="r2">The second cell range.</param>
        public static bool operator !=(GridCellRange r1, GridCellRange r2)
        {
            return !(r1 == r2);
        }
    }
}
