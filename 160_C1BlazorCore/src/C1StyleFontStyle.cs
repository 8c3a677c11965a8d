using System.Linq;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Style of font.
    /// </summary>
    public enum C1StyleFontStyle
    {
        /// <summary>
        /// Normal.
        /// </summary>
        Normal,

        /// <summary>
        /// Italic.
        /// </summary>
        Italic,

        /// <summary>
        /// Oblique.
        /// </summary>
        Oblique,

        /// <summary>
        /// Sets this property to its default value.
        /// </summary>
        Initial,

        /// <summary>
        /// Inherits this property from its parent element.
        /// </summary>
        Inherit,
    }
}
