using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies the text flow in the layout rectangle.
    /// </summary>
    internal enum RtfTextFlow {
        /// <summary>
        /// The left to right.
        /// </summary>
        LeftToRight, 
        /// <summary>
        /// The top to bottom.
        /// </summary>
        TopToBottom, 
        /// <summary>
        /// The bottom to top.
        /// </summary>
        BottomToTop,
        // Added: the export filters' name for a flow not set, the model's default LeftToRight.
        Undefined = LeftToRight
    }
}
