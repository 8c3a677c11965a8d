/*
 * Represents a rectangle. Every constructor ends in the container overload, which hands the
 * container to FilledShape and sets StartPoint and EndPoint. ShapeType reports Rectangle.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Rectangle.
    internal class RectangleShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Unlike the other default constructors shown, this one uses (0,0) for both points rather
        /// than an end of (-1,-1).
        /// </summary>
        public RectangleShape()
            : this(null, 0, 0, 0, 0)
        {
        }

        /// <summary>
        /// The casts truncate toward zero: (5.6, 2.2) becomes (5, 2).
        /// </summary>
        public RectangleShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public RectangleShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public RectangleShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Rectangle; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }   
}
