/*
 * Represents a home-plate shape. All constructors end in the container overload, which hands the
 * container to FilledShape and stores StartPoint and EndPoint. ShapeType reports HomePlate.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a HomePlate.
    internal class HomePlateShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// With no arguments the shape gets start (0,0), end (-1,-1) and no container.
        /// </summary>
        public HomePlateShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Each coordinate is cast to int, which drops the fraction: (1.9, 1.1) becomes (1, 1).
        /// </summary>
        public HomePlateShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public HomePlateShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public HomePlateShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.HomePlate; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
