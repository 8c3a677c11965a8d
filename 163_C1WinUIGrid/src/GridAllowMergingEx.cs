/*
 * Extension methods turn a GridAllowMerging setting into yes/no answers for each kind of grid
 * area. Each test compares for equality with named values rather than testing bits. All enables
 * every area, and AllHeaders enables both header kinds. Cells, ColumnHeaders and RowHeaders each
 * enable only their own area.
 */
#nullable enable

namespace C1.WinUI.Grid
{
    internal static class GridAllowMergingEx
    {
        public static bool MergeCells(this GridAllowMerging allowMerging)
        {
            return allowMerging == GridAllowMerging.Cells || allowMerging == GridAllowMerging.All;
        }

        public static bool MergeColumnHeaders(this GridAllowMerging allowMerging)
        {
            return allowMerging == GridAllowMerging.ColumnHeaders || allowMerging == GridAllowMerging.AllHeaders || allowMerging == GridAllowMerging.All;
        }

        public static bool MergeRowHeaders(this GridAllowMerging allowMerging)
        {
            return allowMerging == GridAllowMerging.RowHeaders || allowMerging == GridAllowMerging.AllHeaders || allowMerging == GridAllowMerging.All;
        }

        public static bool MergeTopLeftCells(this GridAllowMerging allowMerging)
        {
            // The top-left corner needs both header tests to pass, so only AllHeaders and All
            // enable it. ColumnHeaders alone gives false here.
            return allowMerging.MergeColumnHeaders() && allowMerging.MergeRowHeaders();
        }

        public static bool CanMergeCellType(this GridAllowMerging allowMerging, GridCellType cellType)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    return allowMerging.MergeCells();
                case GridCellType.ColumnHeader:
                    return allowMerging.MergeColumnHeaders();
                case GridCellType.RowHeader:
                    return allowMerging.MergeRowHeaders();
                case GridCellType.TopLeft:
                    return allowMerging.MergeTopLeftCells();
                // Cell types not listed above fall back to the rule for ordinary cells.
                default:
                    return allowMerging.MergeCells();
            }
        }
    }
}
