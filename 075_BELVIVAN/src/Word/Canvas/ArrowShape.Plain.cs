/*
 * Describes an arrow shape for the canvas. All four constructors end in the container overload,
 * which hands the container to FilledShape and sets StartPoint and EndPoint. ShapeType reports
 * Arrow.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a  Arrow.
    internal class ArrowShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Called without arguments, the shape gets start (0,0), end (-1,-1) and a null container.
        /// </summary>
        public ArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Coordinates are cast to int, which drops fractions toward zero: (4.9, 2.1) gives (4, 2).
        /// </summary>
        public ArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public ArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public ArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Arrow; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
