/*
 * Represents a thick arrow. Every constructor reaches the container overload, which passes the
 * container to FilledShape and sets the two corner points as integers.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a  ThickArrow.
    internal class ThickArrowShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Defaults to start (0,0), end (-1,-1) and no container.
        /// </summary>
        public ThickArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The casts truncate toward zero: (-1.5, 4.5) becomes (-1, 4).
        /// </summary>
        public ThickArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public ThickArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public ThickArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Fixed tag for the ThickArrow kind.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.ThickArrow; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
