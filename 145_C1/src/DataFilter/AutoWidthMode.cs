namespace C1.DataFilter
{
    /// <summary>
    /// Specifies whether and how filters automatically expand horizontally to occupy the full width of <see cref="C1DataFilter"/>.
    /// </summary>
    public enum AutoWidthMode
    {
        /// <summary>
        /// Filters are not automatically resized.
        /// </summary>
        None,

        /// <summary>
        /// Filters are automatically resized so that they occupy the full width of the <see cref="C1DataFilter"/>.
        /// </summary>
        Grow,
    }
}
