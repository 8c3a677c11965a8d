namespace C1.FlexPivot
{
    /// <summary>
    /// Specifies what totals to show (the earlier names of <see cref="C1.PivotEngine.ShowTotals"/>).
    /// </summary>
    public enum ShowTotals
    {
        /// <summary>
        /// Do not show any totals in the result.
        /// </summary>
        Nothing = 0,
        /// <summary>
        /// Show only grand totals.
        /// </summary>
        Grand = 1,
        /// <summary>
        /// Show grand totals and subtotals.
        /// </summary>
        Subtotals = 2
    }

    /// <summary>
    /// The pivot engine under its earlier name, with the totals settings typed by the earlier enum.
    /// </summary>
    public class C1FlexPivotEngine : C1.PivotEngine.C1PivotEngine
    {
        /// <summary>
        /// Gets or sets the type of total rows to include in the output table.
        /// </summary>
        public new ShowTotals ShowTotalsRows
        {
            get { return (ShowTotals)(int)base.ShowTotalsRows; }
            set { base.ShowTotalsRows = (C1.PivotEngine.ShowTotals)(int)value; }
        }

        /// <summary>
        /// Gets or sets the type of total columns to include in the output table.
        /// </summary>
        public new ShowTotals ShowTotalsColumns
        {
            get { return (ShowTotals)(int)base.ShowTotalsColumns; }
            set { base.ShowTotalsColumns = (C1.PivotEngine.ShowTotals)(int)value; }
        }
    }
}
