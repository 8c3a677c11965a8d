/*
 * Represents a trapezoid. All four constructors chain to the container overload, which hands the
 * container to FilledShape and records StartPoint and EndPoint.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Trapezoid.
    internal class TrapezoidShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Uses start (0,0), end (-1,-1) and a null container.
        /// </summary>
        public TrapezoidShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The int casts truncate, so (13.7, 13.2) becomes (13, 13).
        /// </summary>
        public TrapezoidShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TrapezoidShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TrapezoidShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Fixed tag for the Trapezoid kind, whatever the points.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Trapezoid; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
