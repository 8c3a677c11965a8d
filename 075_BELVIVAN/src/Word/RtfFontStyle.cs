using System;

namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies the style information applied to text.
    /// </summary>
    [Flags()]
    internal enum RtfFontStyle {
        /// <summary>
        /// Flag bits: Regular is 0, so Bold | Italic is 3 and adding Underline gives 7.
        /// </summary>
        Bold = 1,
        Italic = 2,
        Regular = 0,
        Strikeout = 8,
        Underline = 4
    }
}
