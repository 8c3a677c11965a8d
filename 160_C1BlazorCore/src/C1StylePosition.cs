namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies how an element or text is positioned in a document.
    /// </summary>
    public enum C1StylePosition
    {
        /// <summary>
        /// The element is positioned according to the normal flow of the document.
        /// </summary>
        Static,

        /// <summary>
        /// The element is offset relative to its normal position.
        /// </summary>
        Relative,

        /// <summary>
        /// The element is positioned relative to the viewport.
        /// </summary>
        Fixed,

        /// <summary>
        /// The element is positioned relative to its closest positioned ancestor.
        /// </summary>
        Absolute,

        /// <summary>
        /// The element is positioned based on the scroll position.
        /// </summary>
        Sticky
    }
}
