using System.Linq;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Indicate the background image from either image url or gradient.
    /// </summary>
    public enum C1StyleBackgroundImageKind
    {
        /// <summary>
        /// No background image.
        /// </summary>
        None,

        /// <summary>
        /// Image URL.
        /// </summary>
        Url,

        /// <summary>
        /// <see cref="C1StyleLinearGradient"/>
        /// </summary>
        LinearGradient,

        /// <summary>
        /// <see cref="C1StyleRadialGradient"/>
        /// </summary>
        RadialGradient,

        /// <summary>
        /// <see cref="C1StyleRepeatingLinearGradient"/>
        /// </summary>
        RepeatingLinearGradient,

        /// <summary>
        /// <see cref="C1StyleRepeatingRadialGradient"/>
        /// </summary>
        RepeatingRadialGradient,

        /// <summary>
        /// Sets this property to its default value.
        /// </summary>
        Initial,

        /// <summary>
        /// Inherits this property from its parent element.
        /// </summary>
        Inherit
    }
}
