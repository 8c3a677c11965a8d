using System.Linq;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies the weight (or boldness) of the font.
    /// </summary>
    public enum C1StyleFontWeightKind
    {
        /// <summary>
        /// The value will be 100, 200, 300, ... 900.
        /// </summary>
        Custom,

        /// <summary>
        /// Normal.
        /// </summary>
        Normal,

        /// <summary>
        /// Bold.
        /// </summary>
        Bold,

        /// <summary>
        /// Bolder.
        /// </summary>
        Bolder,

        /// <summary>
        /// Lighter.
        /// </summary>
        Lighter,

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
