/*
 * Represents a parallelogram. All four constructors funnel into the container overload, which
 * passes the container to FilledShape and stores StartPoint and EndPoint as integer coordinates.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Parallelogram.
    internal class ParallelogramShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Default placement is start (0,0) and end (-1,-1), with no container.
        /// </summary>
        public ParallelogramShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Fractions are dropped toward zero, so (3.3, -3.3) becomes (3, -3).
        /// </summary>
        public ParallelogramShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public ParallelogramShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public ParallelogramShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Parallelogram; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
