/*
 * Represents a hexagon. The constructors only vary their inputs, and all reach the container
 * overload, which passes the container to FilledShape and sets the two corner points.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Hexagon.
    internal class HexagonShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// The default corners are (0,0) and (-1,-1), with no container.
        /// </summary>
        public HexagonShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public HexagonShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public HexagonShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public HexagonShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Reports the Hexagon kind; AnchorType below is fixed at Default.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Hexagon; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
