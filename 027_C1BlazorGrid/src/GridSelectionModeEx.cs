namespace C1.Blazor.Grid
{
    /// <summary>
    /// Extension checks over GridSelectionMode. Each pairs a single mode with its Range form, so a
    /// mode matching none of the listed values, such as any other enum member, returns false from
    /// every check.
    /// </summary>
    internal static class GridSelectionModeEx
    {
        /// <summary>
        /// Is cell mode or cell range mode. 
        /// </summary>
        public static bool IsCellSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Cell || selectionMode == GridSelectionMode.CellRange;
        }

        /// <summary>
        /// Is row mode or row range mode.
        /// </summary>
        public static bool IsRowSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Row || selectionMode == GridSelectionMode.RowRange;
        }

        /// <summary>
        /// Is column mode or column range mode.
        /// </summary>
        public static bool IsColumnSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Column || selectionMode == GridSelectionMode.ColumnRange;
        }

        /// <summary>
        /// Is cell range,row range or column range.
        /// </summary>
        public static bool IsMultiple(this GridSelectionMode selectionMode)
        {
            // Only the Range forms count as multiple; Cell, Row and Column return false here
            // though they pass the kind checks above.
            return selectionMode == GridSelectionMode.CellRange || selectionMode == GridSelectionMode.RowRange || 
                selectionMode == GridSelectionMode.ColumnRange;
        }
    }
}
