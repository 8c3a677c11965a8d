/*
 * Represents a cube shape. All constructors route to the container overload, which calls the
 * FilledShape constructor with the container and then sets StartPoint and EndPoint.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Cube.
    internal class CubeShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// The default corners are (0,0) and (-1,-1), and no container is passed.
        /// </summary>
        public CubeShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public CubeShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Integer form: passes a null container and the coordinates unchanged.
        /// </summary>
        public CubeShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public CubeShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Cube; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
