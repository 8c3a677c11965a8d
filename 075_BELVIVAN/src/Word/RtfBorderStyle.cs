using System;
using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies the mode to use when drawing a border.
    /// </summary>
    internal enum RtfBorderStyle {
        /// <summary>The undefined.</summary>
        Undefined = 0,
        /// <summary>The single.</summary>
        Single = 1,
        /// <summary>The double thick.</summary>
        DoubleThick = 2,
        /// <summary>The shadowed.</summary>
        Shadowed = 3,
        /// <summary>The dotted.</summary>
        Dotted = 4,
        /// <summary>The dashed.</summary>
        Dashed = 5,
        /// <summary>The dash small.</summary>
        DashSmall = 6,
        /// <summary>The hairline.</summary>
        Hairline = 7,
        /// <summary>The double.</summary>
        Double = 8,
        /// <summary>The dot dash.</summary>
        DotDash = 9,
        /// <summary>The dot dot dash.</summary>
        DotDotDash = 10,
        /// <summary>The triple.</summary>
        Triple = 11,
        /// <summary>The thick thin.</summary>
        ThickThin = 12,
        /// <summary>The thin thick.</summary>
        ThinThick = 13,
        /// <summary>The thin thick thin.</summary>
        ThinThickThin = 14,
        /// <summary>The thick thin medium.</summary>
        ThickThinMedium = 15,
        /// <summary>The thin thick medium.</summary>
        ThinThickMedium = 16,
        /// <summary>The thin thick thin medium.</summary>
        ThinThickThinMedium = 17,
        /// <summary>The thick thin large.</summary>
        ThickThinLarge = 18,
        /// <summary>The thin thick large.</summary>
        ThinThickLarge = 19,
        /// <summary>The thin thick thin large.</summary>
        ThinThickThinLarge = 20,
        /// <summary>The wavy.</summary>
        Wavy = 21,
        /// <summary>The double wavy.</summary>
        DoubleWavy = 22,
        /// <summary>The dash dot stroked.</summary>
        DashDotStroked = 23,
        /// <summary>The emboss.</summary>
        Emboss = 24,
        /// <summary>The engrave.</summary>
        Engrave = 25,
        // Added: the export filters' name for no border, the model's Undefined.
        None = Undefined
    }
}
