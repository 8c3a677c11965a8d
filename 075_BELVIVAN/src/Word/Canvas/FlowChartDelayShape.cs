/*
 * Represents a flowchart delay shape. All four constructors reach the container overload, which
 * gives the container to FilledShape and then sets the start and end points.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a FlowChartDelay.
    internal class FlowChartDelayShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Defaults to start (0,0), end (-1,-1) and a null container.
        /// </summary>
        public FlowChartDelayShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The int casts drop fractions: (6.3, 4.8) becomes (6, 4).
        /// </summary>
        public FlowChartDelayShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public FlowChartDelayShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public FlowChartDelayShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Fixed tag for the FlowChartDelay kind.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.FlowChartDelay; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
