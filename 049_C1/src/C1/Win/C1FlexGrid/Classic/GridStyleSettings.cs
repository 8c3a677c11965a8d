namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Sets the grid lines displayed between grid cells.
    /// </summary>
    public enum GridStyleSettings
    {
        /// <summary>
        /// No grid lines.
        /// </summary>
        flexGridNone,
        /// <summary>
        /// Flat grid lines.
        /// </summary>
        flexGridFlat,
        /// <summary>
        /// Inset grid lines.
        /// </summary>
        flexGridInset,
        /// <summary>
        /// Raised grid lines.
        /// </summary>
        flexGridRaised,
        /// <summary>
        /// Flat horizontal grid lines.
        /// </summary>
        flexGridFlatHorz,
        /// <summary>
        /// Inset horizontal grid lines.
        /// </summary>
        flexGridInsetHorz,
        /// <summary>
        /// Raised horizontal grid lines.
        /// </summary>
        flexGridRaisedHorz,
        /// <summary>
        /// Every other horizontal grid line.
        /// </summary>
        flexGridSkipHorz,
        /// <summary>
        /// Flat vertical grid lines.
        /// </summary>
        flexGridFlatVert,
        /// <summary>
        /// Inset vertical grid lines.
        /// </summary>
        flexGridInsetVert,
        /// <summary>
        /// Raised vertical grid lines.
        /// </summary>
        flexGridRaisedVert,
        /// <summary>
        /// Every other vertical grid line.
        /// </summary>
        flexGridSkipVert,
        /// <summary>
        /// Explorer grid lines.
        /// </summary>
        flexGridExplorer,
        /// <summary>
        /// Excel sytle grid lines.
        /// </summary>
        flexGridExcel
    }
}
