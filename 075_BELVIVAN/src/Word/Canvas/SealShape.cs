/*
 * Represents the Seal shape kind. Each overload ends in the container constructor, which hands the
 * container to FilledShape and sets the start and end points.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Seal.
    internal class SealShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// The no-argument form uses start (0,0), end (-1,-1) and a null container.
        /// </summary>
        public SealShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Casting truncates toward zero: (0.4, 6.6) becomes (0, 6).
        /// </summary>
        public SealShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public SealShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public SealShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Seal; }
        }
        
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
