using C1.DataCollection;
using System;
using System.Linq;
using System.Threading.Tasks;

#nullable enable

namespace C1.WinUI.Grid
{
    public partial class FlexGrid
    {
        private GridRow Row(int i)
        {
            return Rows[i];
        }

        /// <summary>
        /// Removes the rows between the specified indexes from the source collection.
        /// </summary>
        /// <param name="row">The index of the first row to delete.</param>
        /// <param name="row2">The index of the last row to delete.</param>
        internal async Task RemoveRowsAsync(int row, int row2)
        {
            // Nothing is removed when the grid is read-only or a pending row edit cannot be
            // committed.
            if (IsReadOnly || !await FinishRowEditing())
            {
                return;
            }

            // chain data collections to keep only one
            // (in case of hierarchical grouping)
            var bound = Enumerable.Range(row, row2 - row + 1).Select(i => Rows[i]).OfType<GridBoundRow>().ToArray();
            // The bulk path needs every bound row to come from a single collection, so rows from
            // separate groups fall through to the per-row loop.
            var sources = bound.Select(r => r.DataCollection).Distinct().ToList();
            var indices = bound.Select(r => r.DataIndex).ToList();
            // One range call is used only for two or more rows whose data indexes rise by one,
            // e.g. 4,5,6 gives RemoveRange(4, 3); 4,6 falls back to the loop.
            if (bound.Length > 1 && sources.Count == 1 &&
                indices.SequenceEqual(Enumerable.Range(indices[0], indices.Count)) && // row must be contiguous!
                sources[0].CanRemoveRange(indices[0], indices.Count))
            {
                var rowIndices = bound.Select(r => r.Index).ToList();
                try
                {
                    // Rows are marked as removing before the header refresh, so the row headers
                    // can draw them in that state while the removal is awaited.
                    _removingRows.AddRange(rowIndices);
                    for (int c = 0; c < CellFactory.RowHeaderColumnsCount; c++)
                    {
                        foreach (int i in _removingRows)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(i, c));
                        }
                    }
                    _editingRowState = GridRowEditingState.Removing;
                    await sources[0].RemoveRangeAsync(indices[0], indices.Count);
                }
                finally
                {
                    // The row indexes were added as one block, so the same span is taken out again
                    // even if the removal throws.
                    _removingRows.RemoveRange(_removingRows.IndexOf(rowIndices[0]), rowIndices.Count);
                    _editingRowState = GridRowEditingState.Normal;
                }
                return;
            }

            // remove rows b/w [row, row2]
            foreach (GridBoundRow? bRow in bound)
            {
                // Rows whose collection refuses removal are skipped rather than stopping the whole
                // span.
                if (bRow?.DataCollection?.CanRemove(bRow.DataIndex) != true)
                {
                    continue;
                }

                int r = bRow.Index;
                try
                {
                    _removingRows.Add(r);
                    _editingRowState = GridRowEditingState.Removing;
                    for (int c = 0; c < CellFactory.RowHeaderColumnsCount; c++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(r, c));
                    }
                    // Rows are removed one at a time, each awaited, with the removing state set
                    // only around that row.
                    await bRow.DataCollection.RemoveAsync(bRow.DataIndex);
                }
                finally
                {
                    _removingRows.Remove(r);
                    _editingRowState = GridRowEditingState.Normal;
                }
            }
        }

        // A repeat of FlexGrid.ClipboardAndSave.cs's Paste(), the public one that also reduces a single merged range; left out.
#if FLEXGRID_ROWS_PASTE
        /// <summary>
        /// Errors from reading the clipboard or applying the text are swallowed, so a failed paste
        /// leaves the grid unchanged.
        /// </summary>
        internal async void Paste()
        {
            try
            {
                // In cell selection mode only the cursor range is pasted into, otherwise the whole
                // selection is used.
                GridCellRange? range = SelectionMode == GridSelectionMode.Cell ? CursorRange : Selection;
                if (range != null)
                {
                    string? clipText = C1.WinUI.Core.ClipboardEx.GetText();
                    SetClipString(clipText, range);
                }
            }
            catch // it's OK not to paste
            {
            }
        }
#endif
    }
}
