namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Controls the selection behavior when the user uses the mouse 
    /// or keyboard to select cells on the grid.
    /// </summary>
    public enum SelModeSettings
    {
        /// <summary>
        /// Selections can overlap, users must select cells manually.
        /// </summary>
        flexSelectionFree,
        /// <summary>
        /// Selections can overlap, automatically selects the row the user clicks in.
        /// </summary>
        flexSelectionByRow,
        /// <summary>
        /// Selections can overlap, automatically selects the column the user clicks in.
        /// </summary>
        flexSelectionByColumn,
        /// <summary>
        /// Selections do not overlap, automatically selects the row that users 
        /// click in, automatically extends the selection to cover the entire column.
        /// </summary>
        flexSelectionListBox
    }
}
