namespace C1.Win.FlexGrid
{
    /// <summary>
    /// The export's name for the grid's CellRange.Contains(row, col), whose parameters the
    /// exporter names cellRow and cellCol.
    /// </summary>
    internal static class CellRangeExtensions
    {
        public static bool Contains(this CellRange range, int cellRow, int cellCol)
        {
            return range.Contains(cellRow, cellCol);
        }
    }
}
