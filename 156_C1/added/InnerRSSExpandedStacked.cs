namespace C1.BarCode
{
    /// <summary>
    /// GS1 DataBar Expanded Stacked (RSS Expanded Stacked): the pairs of the Expanded symbol on
    /// RowCount rows.
    /// </summary>
    internal class InnerRSSExpandedStacked : InnerRSSExpanded
    {
        /// <summary>
        /// Rows, 1 to 11.
        /// </summary>
        public int RowCount = 2;

        protected override int Rows
        {
            get { return RowCount; }
        }
    }
}
