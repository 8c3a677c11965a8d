/*
 * Represents a rectangle with rounded corners. All constructors chain to the container overload,
 * which passes the container to FilledShape, sets the two points and starts ArcSize at 10923.
 */
using System;
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a RoundRectangle.
    internal class RoundRectangleShape : FilledShape
    {
        #region Private Fields
        /// <summary>
        /// Never negative once it is set through ArcSize; there is no upper limit.
        /// </summary>
        private int _arcSize;
        #endregion

        #region Public Consructors

        /// <summary>
        /// Uses start (0,0), end (-1,-1) and no container.
        /// </summary>
        public RoundRectangleShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The casts truncate toward zero, so (20.9, 1.5) becomes (20, 1).
        /// </summary>
        public RoundRectangleShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public RoundRectangleShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public RoundRectangleShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
            this._arcSize = 10923;
        }
        #endregion

        #region Public Properties
        public int ArcSize    
        {
            get { return _arcSize; }
            // Math.Max turns negative values into 0, so -40 stores 0 while 50000 is kept
            // unchanged.
            set { _arcSize = Math.Max(0, value); }
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.RoundRectangle; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
