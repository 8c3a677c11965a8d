using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies the style of dashed lines.
    /// </summary>
    internal enum DashStyle {
        /// <summary>
        /// Implicit values run from Solid at 0 to Custom at 5; reordering changes stored values.
        /// </summary>
        Solid, Dash, Dot, DashDot, DashDotDot, Custom
    }
}
