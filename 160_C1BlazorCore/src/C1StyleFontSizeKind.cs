using System.Linq;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies the kind of font size.
    /// </summary>
    public enum C1StyleFontSizeKind
    {
        /// <summary>
        /// Medium.
        /// </summary>
        Medium,

        /// <summary>
        /// Small.
        /// </summary>
        Small,

        /// <summary>
        /// XSmall.
        /// </summary>
        XSmall,

        /// <summary>
        /// XXSmall.
        /// </summary>
        XXSmall,

        /// <summary>
        /// Large.
        /// </summary>
        Large,

        /// <summary>
        /// XLarge.
        /// </summary>
        XLarge,

        /// <summary>
        /// XXLarge.
        /// </summary>
        XXLarge,

        /// <summary>
        /// Smaller.
        /// </summary>
        Smaller,

        /// <summary>
        /// Larger.
        /// </summary>
        Larger,

        /// <summary>
        /// Length kind.
        /// </summary>
        Length,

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
