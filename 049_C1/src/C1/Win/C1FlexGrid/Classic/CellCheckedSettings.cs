namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Determines how cells in the specified range are formatted to display a check box.
    /// </summary>
    public enum CellCheckedSettings
    {
        /// <summary>
        /// Do not display a check box.
        /// </summary>
        flexNoCheckbox,
        /// <summary>
        /// Format cells as check boxes.
        /// </summary>
        flexChecked,
        /// <summary>
        /// Format cells as unchecked check boxes.
        /// </summary>
        flexUnchecked,
        /// <summary>
        /// Format cells as three-state check boxes.
        /// </summary>
        flexTSChecked,
        /// <summary>
        /// Format cells as unchecked three-state check boxes.
        /// </summary>
        flexTSUnchecked,
        /// <summary>
        /// Format cells as three-state check boxes.
        /// </summary>
        flexTSGrayed
    }
}
