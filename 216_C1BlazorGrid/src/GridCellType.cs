namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the type of cell within grid.
    /// </summary>
    public enum GridCellType
    {
        /// <summary>
        /// Cell of <see cref="FlexGrid"/>.
        /// </summary>
        Cell,
        /// <summary>
        /// Column header of <see cref="FlexGrid"/>.
        /// </summary>
        ColumnHeader,
        /// <summary>
        /// Row header of <see cref="FlexGrid"/>.
        /// </summary>
        RowHeader,
        /// <summary>
        /// The cell, located on the intersection of row and column headers of <see cref="FlexGrid"/>.
        /// </summary>
        TopLeft
    }
}
