/*
 * Represents the Seal8 shape kind. Every constructor chains to the container overload, which
 * passes the container to FilledShape and sets StartPoint and EndPoint.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Seal8.
    internal class Seal8Shape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Uses start (0,0), end (-1,-1) and no container.
        /// </summary>
        public Seal8Shape()
            : this(null, 0, 0, -1, -1)
{
        }

        /// <summary>
        /// The casts truncate toward zero, so (3.7, 8.2) becomes (3, 8).
        /// </summary>
        public Seal8Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public Seal8Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public Seal8Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Fixed tag for the Seal8 kind.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Seal8; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
