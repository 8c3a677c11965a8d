/*
 * Represents a pentagon. Every constructor ends in the container overload, which hands the
 * container to FilledShape and sets StartPoint and EndPoint. ShapeType reports Pentagon.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Pentagon.
    internal class PentagonShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Uses start (0,0), end (-1,-1) and a null container.
        /// </summary>
        public PentagonShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Casting truncates: (11.99, 7.01) becomes (11, 7).
        /// </summary>
        public PentagonShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public PentagonShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public PentagonShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Pentagon; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
