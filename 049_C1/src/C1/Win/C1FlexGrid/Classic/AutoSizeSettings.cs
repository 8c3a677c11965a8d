namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Indicates whether the height or width of the cell is the determinant when the auto size occurs.
    /// </summary>
    public enum AutoSizeSettings
    {
        /// <summary>
        /// Cell width is automatically set to fit the longest cell in the column.
        /// </summary>
        flexAutoSizeColWidth,
        /// <summary>
        /// Cell height is automatically set to fit the tallest cell in the row.
        /// </summary>
        flexAutoSizeRowHeight
    }
}
