/*
 * Represents an octagon. Each overload reaches the container constructor, which calls FilledShape
 * with the container and sets the start and end points. ShapeType reports Octagon.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Octagon.
    internal class OctagonShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Gives start (0,0), end (-1,-1) and a null container.
        /// </summary>
        public OctagonShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public OctagonShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Integer form: the coordinates pass through unchanged, with a null container.
        /// </summary>
        public OctagonShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public OctagonShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Octagon; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
