namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the position of sort icon inside grid column header.
    /// </summary>
    public enum GridSortIconPosition
    {
        /// <summary>
        /// Shows sort icon at the left of a column header.
        /// </summary>
        Left,
        /// <summary>
        /// Shows sort icon next to column header text.
        /// </summary>
        Inline,
        /// <summary>
        /// Shows sort icon at the right of a column header.
        /// </summary>
        Right
    }
}
