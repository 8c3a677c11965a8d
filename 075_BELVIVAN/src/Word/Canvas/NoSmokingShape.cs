/*
 * Represents a no-smoking symbol shape. All constructors chain to the container overload, which
 * hands the container to FilledShape and records StartPoint and EndPoint.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a NoSmoking.
    internal class NoSmokingShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// The no-argument form uses start (0,0), end (-1,-1) and no container.
        /// </summary>
        public NoSmokingShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The casts truncate toward zero, turning (15.5, 0.5) into (15, 0).
        /// </summary>
        public NoSmokingShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public NoSmokingShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public NoSmokingShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.NoSmoking; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
