namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Determines if a the specified style applies just to a single cell, or to a whole range 
    /// of cells.
    /// </summary>
    public enum FillStyleSettings
    {
        /// <summary>
        /// Specified style applies to a single cell.
        /// </summary>
        flexFillSingle,
        /// <summary>
        /// Specified style applies to a range of cells.
        /// </summary>
        flexFillRepeat
    }
}
