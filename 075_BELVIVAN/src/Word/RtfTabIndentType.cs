using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies the kind of indent applied to text.
    /// </summary>
    internal enum RtfTabIndentType {
        /// <summary>Clear indent.</summary>
        Clear,
        /// <summary>Left indent.</summary>
        Left,
        /// <summary>Center indent.</summary>
        Center,
        /// <summary>Right indent.</summary>
        Right
    }
}
