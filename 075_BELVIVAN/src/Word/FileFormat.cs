using System;

namespace BELVIVAN.Word {
    /// <summary>
    /// Enum FileFormat
    /// </summary>
    internal enum FileFormat {
        /// <summary>
        /// The RTF
        /// </summary>
        Rtf,
        /// <summary>
        /// The openxml
        /// </summary>
        OpenXml,
        /// <summary>
        /// The text
        /// </summary>
        Text
    }
}
