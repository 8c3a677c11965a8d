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
    }
}
