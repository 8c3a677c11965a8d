namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Determines the TAB key's behavior when the user tabs past the last cell.
    /// </summary>
    public enum TabBehaviorSettings
    {
        /// <summary>
        /// Tabs go from one control to the next.
        /// </summary>
        flexTabControls,
        /// <summary>
        /// Tabs go from cell to cell in the grid.
        /// </summary>
        flexTabCells
    }
}
