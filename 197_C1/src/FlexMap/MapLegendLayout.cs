namespace C1.FlexMap
{
    /// <summary>
    /// Specifies the layout of the <see cref="MapLegend"/> collection items.
    /// </summary>
    public enum MapLegendLayout
    {
        /// <summary>
        /// Items are ordered according to available space.
        /// </summary>
        AutoTable = 0x00000000,
        /// <summary>
        /// Items are ordered in a single column.
        /// </summary>
        Column = 0x00000001,
        /// <summary>
        /// Items are ordered in a single row.
        /// </summary>
        Row = 0x00000002,
        /// <summary>
        /// Items are ordered in a wide table.
        /// </summary>
        WideTable = 0x00000003,
        /// <summary>
        /// Items are ordered in a tall table.
        /// </summary>
        TallTable = 0x00000004,
    }
}
