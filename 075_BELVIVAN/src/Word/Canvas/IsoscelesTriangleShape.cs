/*
 * Represents an isosceles triangle. Every constructor chains to the container overload, which
 * passes the container to FilledShape and sets the start and end points.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a IsoscelesTriangle.
    internal class IsoscelesTriangleShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Uses start (0,0), end (-1,-1) and a null container.
        /// </summary>
        public IsoscelesTriangleShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The int casts truncate toward zero, so (8.4, -6.6) becomes (8, -6).
        /// </summary>
        public IsoscelesTriangleShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public IsoscelesTriangleShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public IsoscelesTriangleShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns the ShapeType member spelled IsocelesTriangle, so search for that spelling when
        /// tracing this kind.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.IsocelesTriangle; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
