/*
 * Represents a diamond for the canvas. Every overload funnels into the container constructor,
 * which hands the container to FilledShape and records the two points. ShapeType reports Diamond
 * and AnchorType reports Default.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Diamond.
    internal class DiamondShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Without arguments the shape gets start (0,0), end (-1,-1) and a null container.
        /// </summary>
        public DiamondShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The casts drop fractions toward zero, so (10.6, 20.2) becomes (10, 20).
        /// </summary>
        public DiamondShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public DiamondShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public DiamondShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Diamond; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
