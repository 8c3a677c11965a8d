using C1.Util.Localization;
using System.ComponentModel;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Specifies how borders are drawn.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BordersModeEnum
    {
        /// <summary>
        /// Only outside borders are drawn.
        /// Such behavior imitates the way borders work in C1Report and similar programs.
        /// </summary>
        Default,
        /// <summary>
        /// Borders are drawn around each cell.
        /// This mode is in fact obsolete and offered for compatibility: specifying this option
        /// causes borders to be expanded, so that drawing can match some old behavior
        /// (required for example for tests based on raster images).
        /// </summary>
        C1Report,
        /// <summary>
        /// Borders are drawn around each cell.
        /// Such behavior imitates the way borders work in Microsoft's Reporting Services.
        /// </summary>
        Rdl,
        // The name the WPF report engine (037) writes for the mode of its documents.
        Pen = Default,
    }

    /// <summary>
    /// Specifies how borders are drawn where they are split.
    /// </summary>
    public enum BordersSplitMode
    {
        /// <summary>
        /// No special split.
        /// </summary>
        None,
        Continue = None, // the name the fragments use
        /// <summary>
        /// Square split.
        /// </summary>
        Square,
        /// <summary>
        /// Round split.
        /// </summary>
        Round,
        // The names the WPF report engine (037) writes for a border that is cut where its object is split, with no
        // border drawn along the cut (its bricks leave room for one unless the mode is one of these).
        DoNotSplit = None, Never = None, Split = None, SplitOuterBorders = None,
    }
}
