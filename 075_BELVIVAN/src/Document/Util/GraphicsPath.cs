using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Diagnostics.Tracing;
using System.Drawing.Text;

namespace BELVIVAN.Document.Util {
    /// <summary>
    /// Specifies how lines are joined.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum LineJoin {
        /// <summary>
        /// Mitered join.
        /// </summary>
        Miter = 0,
        /// <summary>
        /// Beveled join.
        /// </summary>
        Bevel = 1,
        /// <summary>
        /// Rounded join.
        /// </summary>
        Round = 2,
        /// <summary>
        /// Mitered or beveled join.
        /// </summary>
        MiterOrBevel = 3,
    }

    /// <summary>
    /// Specifies the smoothing mode.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum SmoothingMode {
        /// <summary>
        /// Invalid mode.
        /// </summary>
        Invalid = -1,
        /// <summary>
        /// Default mode.
        /// </summary>
        Default = 0,
        /// <summary>
        /// High speed.
        /// </summary>
        HighSpeed = 1,
        /// <summary>
        /// High quality.
        /// </summary>
        HighQuality = 2,
        /// <summary>
        /// No smoothing.
        /// </summary>
        None = 3,
        /// <summary>
        /// Antialiased.
        /// </summary>
        AntiAlias = 4,
    }

    /// <summary>
    /// Specifies the direction in which an arc is drawn.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum SweepDirection {
        /// <summary>
        /// Counterclockwise.
        /// </summary>
        CounterClockwise = 0,
        /// <summary>
        /// Clockwise.
        /// </summary>
        Clockwise = 1,
    }
}
