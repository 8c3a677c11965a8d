namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Sets the range you want to clear.
    /// </summary>
    public enum ClearWhereSettings
    {
        /// <summary>
        /// Clears everywhere.
        /// </summary>
        flexClearEverywhere,
        /// <summary>
        /// Clears non-fixed cells.
        /// </summary>
        flexClearScrollable,
        /// <summary>
        /// Clears cells you selected.
        /// </summary>
        flexClearSelection
    }
}
