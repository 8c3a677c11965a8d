/*
 * Represents a plus sign. Every constructor ends in the container overload, which passes the
 * container to FilledShape, sets the two points and starts Adjust at 0.5. The Adjust setter keeps
 * later values within 0 to 1.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a Plus.
    internal class PlusShape : FilledShape
    {
        #region Private Fields
        /// <summary>
        /// The constructor sets this directly to 0.5; all other writes go through the clamping
        /// setter.
        /// </summary>
        private float _adjust;
        #endregion

        #region Public Consructors

        /// <summary>
        /// Uses start (0,0), end (-1,-1) and no container.
        /// </summary>
        public PlusShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The casts truncate toward zero, so (6.8, -2.4) becomes (6, -2).
        /// </summary>
        public PlusShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public PlusShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public PlusShape(IShapeContainer container, int x1, int y1, int x2, int y2)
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
            // Out-of-range values are clamped: -1 stores 0, 2.5 stores 1, and 0.75 is kept.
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

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Plus; }
        }
        
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }

}
