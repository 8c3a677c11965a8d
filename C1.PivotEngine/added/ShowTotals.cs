namespace C1.PivotEngine
{
    /// <summary>
    /// Specifies what totals to show in a pivot engine aggregating values.
    /// </summary>
    public enum ShowTotals
    {
        /// <summary>
        /// Do not show any totals in the result.
        /// </summary>
        None = 0,
        /// <summary>
        /// Show only grand totals in the pivot result.
        /// </summary>
        GrandTotals = 1,
        /// <summary>
        /// Show complete subtotals in the pivot result.
        /// </summary>
        Subtotals = 2,
        /// <summary>
        /// Same as <see cref="None"/>.
        /// </summary>
        Nothing = None,
        /// <summary>
        /// Same as <see cref="GrandTotals"/>.
        /// </summary>
        Grand = GrandTotals,
        /// <summary>
        /// Same as <see cref="Subtotals"/>: grand totals and subtotals.
        /// </summary>
        GrandTotalsAndSubTotals = Subtotals
    }
}
