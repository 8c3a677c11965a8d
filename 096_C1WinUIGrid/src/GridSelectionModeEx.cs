/*
 * Classifies GridSelectionMode values through extension methods: three of them pair the single and
 * range variants of cell, row and column selection, and IsMultiple is true only for the three
 * range variants.
 */
namespace C1.WinUI.Grid
{
    internal static class GridSelectionModeEx
    {
        public static bool IsCellSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Cell || selectionMode == GridSelectionMode.CellRange;
        }

        public static bool IsRowSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Row || selectionMode == GridSelectionMode.RowRange;
        }

        public static bool IsColumnSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Column || selectionMode == GridSelectionMode.ColumnRange;
        }

        public static bool IsMultiple(this GridSelectionMode selectionMode)
        {
            switch (selectionMode)
            {
                case GridSelectionMode.CellRange:
                case GridSelectionMode.RowRange:
                case GridSelectionMode.ColumnRange:
                    return true;
            }
            // Cell, Row, Column and any other value fall through here to false, so they count as
            // single selection.
            return false;
        }
    }
}
