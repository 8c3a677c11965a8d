/*
 * Represents a donut shape. The constructors differ only in their inputs, and all end in the
 * container overload, which calls FilledShape and sets StartPoint and EndPoint.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Donut.
    internal class DonutShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// The default start is (0,0) and the default end is (-1,-1), with no container.
        /// </summary>
        public DonutShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public DonutShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public DonutShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public DonutShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Fixed to the Donut kind, whatever the points or container.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Donut; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
