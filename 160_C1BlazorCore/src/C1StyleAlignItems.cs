using System.Linq;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies how flex items are aligned along the 
    /// cross axis of the current line of the flex container. 
    /// This is similar to C1StyleJustifyContent but for the cross-axis 
    /// (perpendicular to the main-axis).
    /// </summary>
    public enum C1StyleAlignItems
    {
        /// <summary>
        /// Items are stretched to fit the container.
        /// </summary>
        Stretch,

        /// <summary>
        /// Items are positioned at the center of the container.
        /// </summary>
        Center,

        /// <summary>
        /// Items are positioned at the beginning of the container.
        /// </summary>
        FlexStart,

        /// <summary>
        /// Items are positioned at the end of the container.
        /// </summary>
        FlexEnd,

        /// <summary>
        /// Items are positioned at the baseline of the container.
        /// </summary>
        Baseline,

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
