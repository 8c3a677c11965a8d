/*
 * Represents a plaque shape. The constructors differ only in input form, and all reach the
 * container overload, which calls FilledShape and records the two points.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Plaque.
    internal class PlaqueShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Without arguments the shape gets start (0,0), end (-1,-1) and no container.
        /// </summary>
        public PlaqueShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public PlaqueShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public PlaqueShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public PlaqueShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Fixed to the Plaque kind; AnchorType below is fixed at Default.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Plaque; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
