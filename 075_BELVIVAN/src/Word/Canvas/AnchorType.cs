using System;
using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Word.Canvas {
    /// <summary>
    /// Enum AnchorType
    /// </summary>
    internal enum AnchorType : ushort {
        /// <summary>
        /// The default
        /// </summary>
        Default = 0x0000,
        /// <summary>
        /// The picture
        /// </summary>
        Picture = 0x0002,
        /// <summary>
        /// The comment
        /// </summary>
        Comment = 0x0003
    }
}
