using System;

namespace BELVIVAN.Word.Canvas {
    /// <summary>
    /// Enum ShadowType
    /// </summary>
    internal enum ShadowType : byte {
        /// <summary>
        /// The offset
        /// </summary>
        Offset,
        /// <summary>
        /// The double
        /// </summary>
        Double,
        /// <summary>
        /// The rich
        /// </summary>
        Rich,
        /// <summary>
        /// The shape
        /// </summary>
        Shape,
        /// <summary>
        /// The drawing
        /// </summary>
        Drawing,
        /// <summary>
        /// The emboss
        /// </summary>
        Emboss
    }
}
