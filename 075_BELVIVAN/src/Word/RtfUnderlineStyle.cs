using System;

namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies the underline style for text.
    /// </summary>
    internal enum RtfUnderlineStyle : byte {
        /// <summary>
        /// Heavy variants reuse their base value with an extra digit, so Dotted 4 becomes
        /// DottedHeavy 41 and Wave 11 becomes WavyHeavy 111.
        /// </summary>
        None = 0,
        /// <summary>
        /// The single line.
        /// </summary>
        Single = 1,
        /// <summary>
        /// The word line.
        /// </summary>
        ByWord = 2,
        /// <summary>
        /// The double line.
        /// </summary>
        Double = 3,
        /// <summary>
        /// The dotted line.
        /// </summary>
        Dotted = 4,
        /// <summary>
        /// The dotted heavy line.
        /// </summary>
        DottedHeavy = 41,
        /// <summary>
        /// The hidden line.
        /// </summary>
        Hidden = 5,
        /// <summary>
        /// The thick line.
        /// </summary>
        Thick = 6,
        /// <summary>
        /// The dash line.
        /// </summary>
        Dash = 7,
        /// <summary>
        /// The dashed heavy line.
        /// </summary>
        DashedHeavy = 71,
        /// <summary>
        /// The dot line.
        /// </summary>
        Dot = 8,
        /// <summary>
        /// The dot dash line.
        /// </summary>
        DotDash = 9,
        /// <summary>
        /// The dot dash heavy line.
        /// </summary>
        DotDashHeavy = 91,
        /// <summary>
        /// The dot dot dash line.
        /// </summary>
        DotDotDash = 10,
        /// <summary>
        /// The dot dot dash heavy line.
        /// </summary>
        DotDotDashHeavy = 101,
        /// <summary>
        /// The wave line.
        /// </summary>
        Wave=11,
        /// <summary>
        /// The wavy heavy line.
        /// </summary>
        WavyHeavy=111,
        /// <summary>
        /// The wavy double line.
        /// </summary>
        WavyDouble = 112,
        /// <summary>
        /// The dash long line.
        /// </summary>
        DashLong = 12,
        /// <summary>
        /// The dash long heavy line.
        /// </summary>
        DashLongHeavy = 121
    }
}
