namespace C1.WinUI.Grid
{
    /// <summary>
    /// Specifies how cells will be highlighted when the user moves the mouse.
    /// </summary>
    public enum GridMouseOverMode
    {
        /// <summary>
        /// No highlight.
        /// </summary>
        None,
        /// <summary>
        /// Highlight selected cells.
        /// </summary>
        Selection,
        /// <summary>
        /// Highlight current cell.
        /// </summary>
        Cell,
        /// <summary>
        /// Highlight current row.
        /// </summary>
        Row,
        /// <summary>
        /// Highlight current column.
        /// </summary>
        Column
    }
}
