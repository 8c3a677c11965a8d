/*
 * Computes which neighbouring cells of a grid panel display as one merged block. It first asks the
 * row for its own merged range. If that range is a single cell, it grows outward over visible
 * neighbours whose cell text is equal. The grid's AllowMerging setting picks which panels merge
 * and in which direction. Growth never crosses the editor range, a frozen/scrollable boundary, a
 * group row (when extending rows) or a column/row that disallows merging. In the two-direction
 * case, the range grows first along one axis and then along the other, keeping the result
 * rectangular.
 */
using C1.WinUI.GridControl;
using Microsoft.UI.Xaml.Controls;
using System;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Manages merging of cells in a GridPanel.
    /// </summary>
    public class GridMergeManager
    {
        /// <summary>
        /// Gets the <see cref="FlexGrid"/> where the GridMergeManager is applied.
        /// </summary>
        public FlexGrid Grid { get; internal set; }

        /// <summary>
        /// Gets the <see cref="GridAllowMerging"/> of the managed GridPanel.
        /// </summary>
        public GridAllowMerging AllowMerging { get { return this.Grid.ActualAllowMerging; } }

        /// <summary>
        /// Gets a cell range that represents the merged cells within the specified cell.
        /// </summary>
        /// <param name="cellType">The cell type of the GridPanel.</param>
        /// <param name="range">Cell range.</param>
        /// <returns>A cell range that represents the merged cells within the specified cell.</returns>
        public virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // The row gets the first say. A multi-cell result from it is returned unchanged,
            // because only single cells go on to text-based merging.
            GridRow row = Grid.GetRow(cellType, range.Row);
            GridColumn column = Grid.GetColumn(cellType, range.Column);
            range = row.GetMergedRange(cellType, range, column);

            // Every call below passes !mergeNullOrWhitespace, i.e. false, so empty or
            // whitespace-only cells never start a merge.
            const bool expand = true;
            const bool mergeNullOrWhitespace = true;

            if (range.IsSingleCell)
            {
                switch (cellType)
                {
                    case GridCellType.Cell:
                        // A cell inside the open editor reports the whole editor range, so editing
                        // never sees a text-merged block.
                        if (Grid.EditorRange != null && Grid.EditorRange.Contains(range))
                        {
                            return Grid.EditorRange;
                        }
                        if (AllowMerging.MergeCells())
                        {
                            return GetMergedRange(Grid.Cells, Grid.Cells.DisplayRange, range, true, expand, !mergeNullOrWhitespace);
                        }
                        break;

                    case GridCellType.ColumnHeader:
                        if (AllowMerging.MergeColumnHeaders())
                        {
                            // Column headers pass vertical = false: they merge horizontally first,
                            // then try to extend rows.
                            return GetMergedRange(Grid.ColumnHeaders, Grid.ColumnHeaders.DisplayRange, range, !mergeNullOrWhitespace, expand, !mergeNullOrWhitespace);
                        }
                        break;

                    case GridCellType.RowHeader:
                        if (AllowMerging.MergeRowHeaders())
                        {
                            return GetMergedRange(Grid.RowHeaders, Grid.RowHeaders.DisplayRange, range, true, expand, !mergeNullOrWhitespace);
                        }
                        break;

                    case GridCellType.TopLeft:
                        if (AllowMerging.MergeTopLeftCells())
                        {
                            return GetMergedRange(Grid.TopLeftCells, Grid.TopLeftCells.DisplayRange, range, vertical: true, expand, !mergeNullOrWhitespace);
                        }
                        break;
                }
            }
            return range;
        }

        /// <summary>
        /// With expand false, the cell merges along one axis only. With expand true, the
        /// primary-axis merge is computed first. Neighbours on the other axis are then added only
        /// if their own primary-axis merge spans exactly the same extent.
        /// </summary>
        protected static GridCellRange GetMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range, bool vertical = true, bool expand = false, bool mergeNullOrWhitespace = false)
        {
            if (!expand)
            {
                if (vertical)
                {
                    return GetVerticallyMergedRange(panel, extentRange, range, mergeNullOrWhitespace);
                }
                return GetHorizontallyMergedRange(panel, extentRange, range, mergeNullOrWhitespace);
            }

            if (vertical)
            {
                var result = GetVerticallyMergedRange(panel, extentRange, range, mergeNullOrWhitespace);
                // rng is the same object as extentRange, not a copy, so the frozen clamp also
                // changes the range passed to the later helper calls.
                var rng = extentRange;
                // Frozen and scrollable columns are merged separately. The scan bounds shrink to
                // the frozen block when the start column lies in it.
                var isFrozen = result.Column < panel.FrozenColumns;
                if (isFrozen)
                {
                    rng.Column = 0;
                    rng.Column2 = panel.FrozenColumns - 1;
                }

                var text = panel.GetCellText(result);
                // The loop condition reads as (c < FrozenColumns) == isFrozen, since < binds
                // tighter than ==. Example: with 2 frozen columns and a start at column 3, the
                // leftward scan stops before column 1.
                if (mergeNullOrWhitespace || !string.IsNullOrWhiteSpace(text))
                {
                    // extend merged range to the left
                    for (var c = result.Column - 1; c >= rng.Column && (c < panel.FrozenColumns == isFrozen); c--)
                    {
                        GridColumn col = panel.Columns[c];
                        // Hidden columns are skipped rather than ending the scan, so a merge can
                        // span across them.
                        if (col.IsVisible)
                        {
                            if (!col.AllowMerging || IntersectsEditing(panel, result.Row, c))
                            {
                                break;
                            }
                            var value = panel.GetCellText(new GridCellRange(result.Row, c));
                            if (!Equals(text, value))
                            {
                                break;
                            }
                            var rng2 = GetVerticallyMergedRange(panel, extentRange, new GridCellRange(result.Row, c), mergeNullOrWhitespace);
                            // The neighbour's vertical merge must cover the same rows. Otherwise
                            // widening would make the block non-rectangular.
                            if (rng2.Row != result.Row || rng2.Row2 != result.Row2)
                            {
                                break;
                            }
                            result.Column = c;
                        }
                    }

                    // extend merged range to the right
                    for (var c = result.Column + 1; c <= rng.Column2 && (c < panel.FrozenColumns == isFrozen); c++)
                    {
                        GridColumn col = panel.Columns[c];
                        if (col.IsVisible)
                        {
                            if (!col.AllowMerging || IntersectsEditing(panel, result.Row, c))
                            {
                                break;
                            }
                            var value = panel.GetCellText(new GridCellRange(result.Row, c));
                            if (!Equals(text, value))
                            {
                                break;
                            }
                            var rng2 = GetVerticallyMergedRange(panel, extentRange, new GridCellRange(result.Row, c), mergeNullOrWhitespace);
                            if (rng2.Row != result.Row || rng2.Row2 != result.Row2)
                            {
                                break;
                            }
                            result.Column2 = c;
                        }
                    }
                }
                return result;
            }
            else
            {
                var result = GetHorizontallyMergedRange(panel, extentRange, range, mergeNullOrWhitespace);
                var rng = extentRange;
                // Mirror of the vertical branch with rows and columns swapped. Group rows and rows
                // that disallow merging also end the scan here.
                var isFrozen = result.Row < panel.FrozenRows;
                if (isFrozen)
                {
                    rng.Row = 0;
                    rng.Row2 = panel.FrozenRows - 1;
                }

                var text = panel.GetCellText(result);
                if (mergeNullOrWhitespace || !string.IsNullOrWhiteSpace(text))
                {
                    // extend merged range to the up
                    for (var r = result.Row - 1; r >= rng.Row && (r < panel.FrozenRows == isFrozen); r--)
                    {
                        GridRow row = panel.Rows[r];
                        if (row.IsVisible)
                        {
                            if (!row.AllowMerging || row is GridGroupRow || IntersectsEditing(panel, r, result.Column))
                            {
                                break;
                            }
                            var value = panel.GetCellText(new GridCellRange(r, result.Column));
                            if (!Equals(text, value))
                            {
                                break;
                            }
                            var rng2 = GetHorizontallyMergedRange(panel, extentRange, new GridCellRange(r, result.Column), mergeNullOrWhitespace);
                            if (rng2.Column != result.Column || rng2.Column2 != result.Column2)
                            {
                                break;
                            }
                            result.Row = r;
                        }
                    }

                    // extend merged range to the down
                    for (var r = result.Row + 1; r <= rng.Row2 && (r < panel.FrozenRows == isFrozen); r++)
                    {
                        GridRow row = panel.Rows[r];
                        if (row.IsVisible)
                        {
                            if (!row.AllowMerging || row is GridGroupRow || IntersectsEditing(panel, r, result.Column))
                            {
                                break;
                            }
                            var value = panel.GetCellText(new GridCellRange(r, result.Column));
                            if (!Equals(text, value))
                            {
                                break;
                            }
                            var rng2 = GetHorizontallyMergedRange(panel, extentRange, new GridCellRange(r, result.Column), mergeNullOrWhitespace);
                            if (rng2.Column != result.Column || rng2.Column2 != result.Column2)
                            {
                                break;
                            }
                            result.Row2 = r;
                        }
                    }
                }
                return result;
            }
        }

        private static GridCellRange GetHorizontallyMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range, bool mergeNullOrWhitespace)
        {
            var result = new GridCellRange(range);
            var rng = extentRange;
            var isFrozen = result.Column < panel.FrozenColumns;
            if (isFrozen)
            {
                rng.Column = 0;
                rng.Column2 = panel.FrozenColumns - 1;
            }

            // Only a single cell in a row that allows merging is widened. The column's
            // AllowMerging flag is not consulted on this axis.
            if (result.IsSingleCell && panel.Rows[result.Row].AllowMerging)
            {
                var text = panel.GetCellText(result);
                if (mergeNullOrWhitespace || !string.IsNullOrWhiteSpace(text))
                {
                    // extend merged range to the left
                    for (int c = result.Column - 1; c >= rng.Column && (c < panel.FrozenColumns == isFrozen); c--)
                    {
                        if (panel.Columns[c].IsVisible)
                        {
                            if (IntersectsEditing(panel, result.Row, c))
                            {
                                break;
                            }
                            var value = panel.GetCellText(new GridCellRange(result.Row, c));
                            if (!Equals(text, value))
                            {
                                break;
                            }
                            result.Column = c;
                        }
                    }

                    // extend merged range to the right
                    for (int c = result.Column + 1; c <= rng.Column2 && (c < panel.FrozenColumns == isFrozen); c++)
                    {
                        if (panel.Columns[c].IsVisible)
                        {
                            if (IntersectsEditing(panel, result.Row, c))
                            {
                                break;
                            }
                            var value = panel.GetCellText(new GridCellRange(result.Row, c));
                            if (!Equals(text, value))
                            {
                                break;
                            }
                            result.Column2 = c;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Grows a cell up and down over visible rows with equal text. Only the column's
        /// AllowMerging flag and group rows limit it, so each row's own flag is not checked here.
        /// </summary>
        private static GridCellRange GetVerticallyMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range, bool mergeNullOrWhitespace)
        {
            var result = new GridCellRange(range);
            var rng = extentRange;
            var isFrozen = result.Row < panel.FrozenRows;
            if (isFrozen)
            {
                rng.Row = 0;
                rng.Row2 = panel.FrozenRows - 1;
            }

            if (panel.Columns[result.Column].AllowMerging)
            {
                var text = panel.GetCellText(result);
                if (mergeNullOrWhitespace || !string.IsNullOrWhiteSpace(text))
                {
                    // extend merged range to the up
                    for (var r = result.Row - 1; r >= rng.Row && (r < panel.FrozenRows == isFrozen); r--)
                    {
                        GridRow row = panel.Rows[r];
                        if (row.IsVisible)
                        {
                            // A group row ends the scan, so merges never pass through a group
                            // header.
                            if (row is GridGroupRow || IntersectsEditing(panel, r, result.Column))
                            {
                                break;
                            }
                            var value = panel.GetCellText(new GridCellRange(r, result.Column));
                            if (!Equals(text, value))
                            {
                                break;
                            }
                            result.Row = r;
                        }
                    }

                    // extend merged range to the down
                    for (var r = result.Row + 1; r <= rng.Row2 && (r < panel.FrozenRows == isFrozen); r++)
                    {
                        GridRow row = panel.Rows[r];
                        if (row.IsVisible)
                        {
                            if (row is GridGroupRow || IntersectsEditing(panel, r, result.Column))
                            {
                                break;
                            }
                            var value = panel.GetCellText(new GridCellRange(r, result.Column));
                            if (!Equals(text, value))
                            {
                                break;
                            }
                            result.Row2 = r;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only the data-cell panel has an editor, so header and top-left cells never count as
        /// intersecting it. For a single cell this amounts to the editor range containing it.
        /// </summary>
        private static bool IntersectsEditing(GridPanel panel, int row, int col)
        {
            if (panel.CellType == GridCellType.Cell)
            {
                var range = panel.Grid.EditorRange;
                if (range != null)
                {
                    var rng = new GridCellRange(row, col);
                    return rng.Intersects(range);
                }
            }
            return false;
        }
    }
}
