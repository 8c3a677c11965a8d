/*
 * Represents a flowchart alternate-process box. Each constructor ends in the container overload,
 * which passes the container to FilledShape and stores StartPoint and EndPoint as whole-number
 * coordinates. ShapeType reports FlowChartAlternateProcess and AnchorType reports Default.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // Defines a FlowChartAlternateProcess.
    internal class FlowChartAlternateProcessShape : FilledShape
    {
        #region Public Consructors

        /// <summary>
        /// The no-argument form uses start (0,0), end (-1,-1) and no container.
        /// </summary>
        public FlowChartAlternateProcessShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Casting truncates fractional coordinates, so (2.5, 9.7) is stored as (2, 9).
        /// </summary>
        public FlowChartAlternateProcessShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public FlowChartAlternateProcessShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public FlowChartAlternateProcessShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Public Properties
        internal override ShapeType ShapeType
        {
            get { return ShapeType.FlowChartAlternateProcess; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
