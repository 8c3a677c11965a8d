using System.Linq;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies the direction in which text flows. 
    /// </summary>
    public enum FlowDirection
    {
        /// <summary>
        /// The default mode.
        /// </summary>
        Default,
        /// <summary>
        /// The text flows from left to right.
        /// </summary>
        LeftToRight,
        /// <summary>
        /// The text flows from right to left.
        /// </summary>
        RightToLeft
    }
}
