namespace C1.FlexMap
{
    /// <summary>
    /// Specifies the type of visuals of a <see cref="MapLegendItem"/>.
    /// </summary>
    public enum MapLegendItemKind
    {
        /// <summary>
        /// The <see cref="MapLegendItem"/> has no visuals.
        /// </summary>
        None,
        /// <summary>
        /// The <see cref="MapLegendItem"/> displays a marker.
        /// </summary>
        Marker,
        /// <summary>
        /// The <see cref="MapLegendItem"/> displays a line.
        /// </summary>
        Line,
        /// <summary>
        /// The <see cref="MapLegendItem"/> displays a rectangle.
        /// </summary>
        Rectangle,
    }
}
