namespace C1.Blazor.Chart
{
    /// <summary>
    /// Specifies the horizontal position of an element relative to the containing element.
    /// </summary>
    public enum HorizontalAlignment
    {
        /// <summary>
        /// Align the element to the left side of its container.
        /// </summary>
        Left,

        /// <summary>
        /// Center the element about the center of its container.
        /// </summary>
        Center,

        /// <summary>
        /// Align the element to the right side of its container.
        /// </summary>
        Right
    }
}
