/*
 * Represents a balloon shape on the canvas. Each constructor chains to the container overload,
 * which passes the container to FilledShape and records the two corner points.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a  Balloon.
    internal class BalloonShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Default placement is start (0,0) and end (-1,-1), with no container.
        /// </summary>
        public BalloonShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The casts truncate fractional point coordinates, so (7.5, 0.9) becomes (7, 0).
        /// </summary>
        public BalloonShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public BalloonShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public BalloonShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Balloon; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
