/*
 * Represents a star. All constructors funnel into the container overload, which calls FilledShape
 * with the container and stores StartPoint and EndPoint. ShapeType reports Star and AnchorType
 * reports Default.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Star.
    internal class StarShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Uses start (0,0), end (-1,-1) and no container.
        /// </summary>
        public StarShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The casts drop fractions: (2.2, 3.8) becomes (2, 3).
        /// </summary>
        public StarShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public StarShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public StarShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Star; }
        }
        
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
