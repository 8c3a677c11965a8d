/*
 * Represents a can shape. The overloads differ only in how the corners are given, and all of them
 * reach the container constructor, which calls FilledShape and sets StartPoint and EndPoint.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Can.
    internal class CanShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Starts at (0,0) with end (-1,-1) and no container.
        /// </summary>
        public CanShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public CanShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public CanShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public CanShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Fixed tag that marks this class as the Can kind; it does not depend on the points.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Can; }
        }
        
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
