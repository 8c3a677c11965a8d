using System;
using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Word.Canvas {
    /// <summary>
    /// Enum PictureViewType
    /// </summary>
    internal enum PictureViewType {
        /// <summary>
        /// The automatic
        /// </summary>
        Auto,
        /// <summary>
        /// The grayscale
        /// </summary>
        GrayScale,
        /// <summary>
        /// The black and white
        /// </summary>
        BlackAndWhite
    }
}
