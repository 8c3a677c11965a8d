// Written from its callers (203's OLAP grid and its group events): a rectangular range of cells of the older WPF grid,
// from (Row, Column) to (Row2, Column2) in either order.
using System;
using System.Windows;

namespace BELVIVAN.FlexGrid
{
    /// <summary>
    /// A range of cells, given by two corner cells.
    /// </summary>
    public struct CellRange : IEquatable<CellRange>
    {
        int _row, _col, _row2, _col2;

        /// <summary>The empty range (no cell).</summary>
        public static readonly CellRange Empty = new CellRange(-1, -1);

        /// <summary>A range of one cell.</summary>
        public CellRange(int row, int column) : this(row, column, row, column)
        {
        }

        /// <summary>A range between two corner cells.</summary>
        public CellRange(int row, int column, int row2, int column2)
        {
            _row = row;
            _col = column;
            _row2 = row2;
            _col2 = column2;
        }

        /// <summary>The range of the cell element (as the grid's cell factory made it for that range).</summary>
        public CellRange(FrameworkElement cell) : this(CellFactory.GetCellRange(cell))
        {
        }

        CellRange(CellRange range) : this(range._row, range._col, range._row2, range._col2)
        {
        }

        /// <summary>Gets or sets the row of the first corner.</summary>
        public int Row { get { return _row; } set { _row = value; } }
        /// <summary>Gets or sets the column of the first corner.</summary>
        public int Column { get { return _col; } set { _col = value; } }
        /// <summary>Gets or sets the row of the second corner.</summary>
        public int Row2 { get { return _row2; } set { _row2 = value; } }
        /// <summary>Gets or sets the column of the second corner.</summary>
        public int Column2 { get { return _col2; } set { _col2 = value; } }

        /// <summary>Gets the top row.</summary>
        public int TopRow { get { return Math.Min(_row, _row2); } }
        /// <summary>Gets the bottom row.</summary>
        public int BottomRow { get { return Math.Max(_row, _row2); } }
        /// <summary>Gets the left column.</summary>
        public int LeftColumn { get { return Math.Min(_col, _col2); } }
        /// <summary>Gets the right column.</summary>
        public int RightColumn { get { return Math.Max(_col, _col2); } }
        /// <summary>Gets the number of rows in the range.</summary>
        public int RowSpan { get { return BottomRow - TopRow + 1; } }
        /// <summary>Gets the number of columns in the range.</summary>
        public int ColumnSpan { get { return RightColumn - LeftColumn + 1; } }
        /// <summary>Gets whether the range holds one cell.</summary>
        public bool IsSingleCell { get { return _row == _row2 && _col == _col2; } }
        /// <summary>Gets whether the range holds cells (its corners are not negative).</summary>
        public bool IsValid { get { return _row > -1 && _col > -1 && _row2 > -1 && _col2 > -1; } }

        /// <summary>Gets whether the range holds the given cell.</summary>
        public bool Contains(int row, int column)
        {
            return row >= TopRow && row <= BottomRow && column >= LeftColumn && column <= RightColumn;
        }

        /// <summary>Gets whether the range holds the whole of another range.</summary>
        public bool Contains(CellRange range)
        {
            return Contains(range.TopRow, range.LeftColumn) && Contains(range.BottomRow, range.RightColumn);
        }

        /// <summary>Gets whether two ranges have the same corners.</summary>
        public bool Equals(CellRange other)
        {
            return _row == other._row && _col == other._col && _row2 == other._row2 && _col2 == other._col2;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return obj is CellRange && Equals((CellRange)obj);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return ((_row * 397 ^ _col) * 397 ^ _row2) * 397 ^ _col2;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return string.Format("({0},{1})-({2},{3})", _row, _col, _row2, _col2);
        }
    }
}
