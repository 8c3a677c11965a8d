/*
 * Represents a chevron. Whichever constructor is used, control reaches the container overload,
 * which passes the container to FilledShape and stores the start and end points. ShapeType reports
 * Chevron.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Chevron.
    internal class ChevronShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Uses start (0,0), end (-1,-1) and a null container.
        /// </summary>
        public ChevronShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Each double coordinate is cast to int, so (3.99, -1.5) is stored as (3, -1).
        /// </summary>
        public ChevronShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public ChevronShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public ChevronShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Chevron; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
