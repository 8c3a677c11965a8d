using System;
using System.Drawing;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents the result of a hit test performed on a <see cref="C1FlexGrid"/> control.
    /// </summary>
    public struct HitTestInfo
    {
        /// <summary>
        /// Any negative row or column is stored as -1, so callers only need to test for -1 to
        /// detect "outside any row or column".
        /// </summary>
        internal HitTestInfo(int x, int y, int row, int col, HitTestTypeEnum type, bool footer = false)
        {
            Row = row < 0 ? -1 : row;
            Column = col < 0 ? -1 : col;
            Point = new Point(x, y);
            Type = type;
            IsFooter = footer;
        }

        /// <summary>
        /// Gets the mouse row at the specified coordinates.
        /// </summary>
        public int Row
        {
            get;
        }

        /// <summary>
        /// Gets the mouse column at the specified coordinates.
        /// </summary>
        public int Column
        {
            get;
        }

        /// <summary>
        /// Gets the mouse point at the specified coordinates.
        /// </summary>
        public Point Point
        {
            get;
        }

        /// <summary>
        /// Gets the mouse x at the specified coordinates.
        /// </summary>
        public int X
        {
            get { return Point.X; }
        }

        /// <summary>
        /// Gets the mouse y at the specified coordinates.
        /// </summary>
        public int Y
        {
            get { return Point.Y; }
        }

        /// <summary>
        /// Gets the grid area at the specified coordinates.
        /// </summary>
        public HitTestTypeEnum Type
        {
            get;
        }

        /// <summary>
        /// Gets the value indicating if the hit test result is on the footer row or to the right of it.
        /// </summary>
        public bool IsFooter
        {
            get;
        }

    }
}
