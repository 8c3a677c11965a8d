/*
 * Describes a rectangular block of grid cells by its inclusive first and last row and column, with
 * helpers to enumerate, test and compare such blocks. The two-corner constructor orders the
 * corners, but the properties stay settable, so the checks below assume Row <= Row2 and Column <=
 * Column2. Equality is by value over the four coordinates, and both operators go through Equals.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.Grid
{
    public class GridCellRange
    {
        #region object model
        public GridCellRange(int row, int col)
        {
            this.Column = col;
            this.Row = row;
            this.Column2 = col;
            this.Row2 = row;
        }

        /// <summary>
        /// Corners may come in any order: (5,3) and (2,1) give Row 2, Column 1, Row2 5, Column2 3.
        /// </summary>
        public GridCellRange(int row1, int col1, int row2, int col2)
        {
            this.Column = Math.Min(col1, col2);
            this.Row = Math.Min(row1, row2);
            this.Column2 = Math.Max(col1, col2);
            this.Row2 = Math.Max(row1, row2);
        }

        public GridCellRange(GridCellRange range)
        {
            this.Column = range.Column;
            this.Column2 = range.Column2;
            this.Row = range.Row;
            this.Row2 = range.Row2;
        }

        public int Column { get; set; }

        public int Row { get; set; }

        public int Column2 { get; set; }

        public int Row2 { get; set; }

        #endregion object model

        public bool IsSingleCell
        {
            get
            {
                return this.Row == this.Row2 && this.Column == this.Column2;
            }
        }

        public IEnumerable<GridCellRange> Cells
        {
            get
            {
                // Yields row by row and left to right within a row, one new single-cell range per
                // cell, so a 2x3 block gives six.
                for (int i = this.Row; i <= this.Row2; i++)
                {
                    for (int j = this.Column; j <= this.Column2; j++)
                    {
                        yield return new GridCellRange(i, j);
                    }
                }
            }
        }

        internal IEnumerable<int> Columns
        {
            get
            {
                for (int i = Column; i <= Column2; i++)
                    yield return i;
            }
        }

        internal IEnumerable<int> Rows
        {
            get
            {
                for (int i = Row; i <= Row2; i++)
                    yield return i;
            }
        }

        /// <summary>
        /// The ranges intersect when their row spans overlap and their column spans overlap; each
        /// span test checks whether either start lies inside the other span. A null range never
        /// intersects.
        /// </summary>
        public bool Intersects(GridCellRange range)
        {
            return range != null
              && 
              ((range.Row >= this.Row && range.Row <= this.Row2 ||
                 this.Row >= range.Row && this.Row <= range.Row2) 
              &&
              (range.Column >= this.Column && range.Column <= this.Column2 ||
                 this.Column >= range.Column && this.Column <= range.Column2));
        }

        /// <summary>
        /// Only the top-left and bottom-right corners are tested, which covers the whole block when
        /// rng's corners are ordered.
        /// </summary>
        public bool Contains(GridCellRange rng)
        {
            return Contains(rng.Row, rng.Column) && Contains(rng.Row2, rng.Column2);
        }

        public bool Contains(int row, int col)
        {
            return row >= this.Row && row <= this.Row2 && col >= this.Column && col <= this.Column2;
        }

        public bool ContainsRow(int row)
        {
            return row >= this.Row && row <= this.Row2;
        }

        public bool ContainsColumn(int col)
        {
            return col >= this.Column && col <= this.Column2;
        }

        public override string ToString()
        {
            if (this.IsSingleCell)
            {
                return String.Format("({0},{1})", this.Row, this.Column);
            }
            else
            {
                return String.Format("({0},{1})->({2},{3})", this.Row, this.Column, this.Row2, this.Column2);
            }
        }

        public override bool Equals(object obj)
        {
            return obj is GridCellRange r
                && r.Row == this.Row 
                && r.Column == this.Column
                && r.Row2 == this.Row2
                && r.Column2 == this.Column2;
        }

        /// <summary>
        /// XOR keeps equal ranges at equal hashes; repeated values cancel, so the single cell (1,2)
        /// hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return Row.GetHashCode() ^ Row2.GetHashCode() ^ Column.GetHashCode() ^ Column2.GetHashCode();
        }

        public static bool operator ==(GridCellRange r1, GridCellRange r2)
        {
            // cover null cases and same references
            if (ReferenceEquals(r1, r2)) return true;
            // Reached only when the references differ, so one null side means the ranges differ.
            if (r1 is null || r2 is null) return false;

            return r1.Equals(r2);
        }

        public static bool operator !=(GridCellRange r1, GridCellRange r2)
        {
            return !(r1 == r2);
        }
    }
}
