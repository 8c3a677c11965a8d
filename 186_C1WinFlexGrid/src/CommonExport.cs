/*
 * Builds the list of cell ranges to export from the grid's current selection. Several ranges are
 * kept only when they all cover the same rows or all cover the same columns; any mismatch replaces
 * them with the single grid.Selection range, and zero or one range is copied unchanged.
 */
using System.Collections.Generic;

namespace C1.Win.FlexGrid
{
    static class CommonExport
    {
        internal static List<CellRange> GetSelectedRanges(this C1FlexGridBase grid)
        {
            var selectedRanges = new List<CellRange>();
            var selRanges = grid.SelectionRanges;
            if (selRanges.Count > 1)
            {
                var firstSelRange = selRanges[0];
                var secondSelRange = selRanges[1];
                // The first two ranges fix the mode: the same r1 and r2 means row-aligned, which
                // also wins when they share columns too; for example, rows 2-5 with columns 0-1
                // and rows 2-5 with columns 3-4 pass.
                var isRowSelection = secondSelRange.r1 == firstSelRange.r1 && secondSelRange.r2 == firstSelRange.r2;
                foreach (var selectionRange in selRanges)
                {
                    // A later range with rows 6-7 would break the row match, dropping everything
                    // gathered so far.
                    if ((isRowSelection && (selectionRange.r1 != firstSelRange.r1 ||
                                            selectionRange.r2 != firstSelRange.r2)))
                    {
                        selectedRanges.Clear();
                        selectedRanges.Add(grid.Selection);
                        break;
                    }

                    if (!isRowSelection && (selectionRange.c1 != firstSelRange.c1 ||
                                            selectionRange.c2 != firstSelRange.c2))
                    {
                        selectedRanges.Clear();
                        selectedRanges.Add(grid.Selection);
                        break;
                    }

                    selectedRanges.Add(selectionRange);
                }
            }
            else
            {
                selectedRanges.AddRange(selRanges);
            }

            return selectedRanges;
        }
    }
}
