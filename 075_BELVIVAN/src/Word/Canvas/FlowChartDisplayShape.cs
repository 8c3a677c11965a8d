/*
 * Represents a flowchart display shape. Every overload funnels into the container constructor,
 * which calls FilledShape with the container and records StartPoint and EndPoint. ShapeType
 * reports FlowChartDisplay.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a FlowChartDisplay.
    internal class FlowChartDisplayShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// Starts at (0,0) with end (-1,-1) and a null container.
        /// </summary>
        public FlowChartDisplayShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The casts truncate toward zero, so (-2.7, 5.1) becomes (-2, 5).
        /// </summary>
        public FlowChartDisplayShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public FlowChartDisplayShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public FlowChartDisplayShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.FlowChartDisplay; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
