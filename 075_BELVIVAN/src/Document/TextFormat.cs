using System;
using System.ComponentModel;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Flags enum, so Underline and Strikeout can be combined.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Flags]
    public enum C1TextDecoration
    {
        None = 0,
        Underline = 1,
        Strikeout = 2,
        // The names the WPF report engine (037) writes for these values.
        Strikethrough = Strikeout, LineThrough = Strikeout,
    }

    /// <summary>
    /// Grow-only and shrink-only modes limit automatic font sizing to a single direction.
    /// </summary>
    public enum TextFitMode
    {
        None,
        AutoFontSize,
        AutoCharSpacing,
        AutoFontGrowOnly,
        AutoFontShrinkOnly,
        AutoEllipsis,
        // The name the WPF report engine (037) writes for this value.
        NoFit = None,
    }
}
