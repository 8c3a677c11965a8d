/*
 * Describes an arc for the canvas. Every constructor ends in the container overload, which passes
 * the container to FilledShape, sets StartPoint and EndPoint, and starts Adjust at 0.5. ShapeType
 * reports Arc and AnchorType reports Default.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Arc.
    internal class ArcShape : FilledShape
    {
        #region Private Fields
        private float _adjust;
        /// <summary>
        /// Stays null until the Verticies setter is called.
        /// </summary>
        private int[,] _verticies;

        #endregion        

        #region Public Consructors

        /// <summary>
        /// With no arguments the shape gets start (0,0), end (-1,-1) and no container.
        /// </summary>
        public ArcShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The int casts truncate toward zero, so (12.7, -3.9) becomes (12, -3).
        /// </summary>
        public ArcShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public ArcShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public ArcShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
            this._adjust = 0.5f;
        }
        #endregion

        #region Public Properties
        public float Adjust
        {
            get { return _adjust; }
            // Out-of-range values are clamped rather than rejected: -0.2 stores 0, 1.5 stores 1,
            // and 0.3 is kept.
            set
            {
                if (value < 0)
                    _adjust = 0;
                else if (value > 1)
                    _adjust = 1;
                else
                    _adjust = value;
            }
        }

        public int[,] Verticies
        {
            get { return _verticies; }
            // Keeps the caller's array reference, so later edits to that array show here; null is
            // accepted.
            set { _verticies = value; }
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Arc; }
        }
        
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
