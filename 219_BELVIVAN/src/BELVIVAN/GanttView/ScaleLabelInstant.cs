using System;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the instant a label represents. 
    /// </summary>
    public enum ScaleLabelInstant
    {
        /// <summary>
        /// Start
        /// </summary>
        Start,
        /// <summary>
        /// End
        /// </summary>
        End,
        /// <summary>
        /// Middle
        /// </summary>
        Middle,
        /// <summary>
        /// Range
        /// </summary>
        Range,
        /// <summary>
        /// Range Overlapped
        /// </summary>
        RangeOverlapped,
    }
}
