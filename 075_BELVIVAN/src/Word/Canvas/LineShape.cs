/*
 * Represents a straight line. It derives from LinedShape rather than FilledShape, and every
 * constructor ends in the container overload, which passes the container to that base and sets the
 * two endpoints.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Line.
    internal class LineShape : LinedShape
    {
        #region Public Consructors

        /// <summary>
        /// Defaults to start (0,0), end (-1,-1) and no container.
        /// </summary>
        public LineShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The casts truncate toward zero, so (14.6, 3.2) becomes (14, 3).
        /// </summary>
        public LineShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public LineShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public LineShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Line; }
        }
        
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
