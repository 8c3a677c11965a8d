using System;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the shape of bar points.
    /// </summary>
    public enum BarShape
    {
        /// <summary>
        /// None.
        /// </summary>
        None,
        /// <summary>
        /// Thick bar.
        /// </summary>
        ThickBar,
        /// <summary>
        /// Top bar.
        /// </summary>
        TopBar,
        /// <summary>
        /// Middle bar.
        /// </summary>
        MiddleBar,
        /// <summary>
        /// Bottom bar.
        /// </summary>
        BottomBar,
        /// <summary>
        /// Top line.
        /// </summary>
        TopLine,
        /// <summary>
        /// Middle line.
        /// </summary>
        MiddleLine,
        /// <summary>
        /// Bottom line.
        /// </summary>
        BottomLine,
        /// <summary>
        /// Frame.
        /// </summary>
        Frame,
        /// <summary>
        /// Half frame.
        /// </summary>
        HalfFrame,
        LeftTriangle, RightTriangle, // the triangle shapes the bar style dialog draws
    }
}
