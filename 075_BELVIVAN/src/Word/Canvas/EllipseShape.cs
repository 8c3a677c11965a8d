/*
 * Represents an ellipse. All constructors chain to the container overload, which passes the
 * container to FilledShape and sets the start and end points from integer coordinates.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Elipse.
    internal class EllipseShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Gives start (0,0), end (-1,-1) and a null container.
        /// </summary>
        public EllipseShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Point values are cast to int, truncating toward zero: (0.8, -0.8) becomes (0, 0).
        /// </summary>
        public EllipseShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public EllipseShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public EllipseShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Ellipse; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
