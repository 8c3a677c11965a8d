/*
 * Works out which block of cells a given cell is drawn as part of, by combining a row's own merge
 * with content-based merging of neighbouring cells whose text is equal. The public entry point
 * picks the panel and a merge direction from the cell type; the static helpers then grow a single
 * cell along one axis and optionally widen that run along the other. Growth steps over hidden rows
 * and columns and stops at different text, group rows, the open editor, the frozen boundary and
 * the edge of the given extent.
 */
#pragma warning disable 1591
using System;
using System.Linq;

namespace C1.Blazor.Grid
{
    public class GridMergeManager
    {
        public FlexGrid Grid { get; internal set; }

        public GridAllowMerging AllowMerging
        {
            // Read from the grid on every access, so a change there applies to the next merge
            // without notifying this object.
            get { return Grid.ActualAllowMerging; }
        }

        public virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // The row gets the first say through its own GetMergedRange; content merging below is
            // tried only if that leaves a single cell.
            var row = Grid.GetRow(cellType, range.Row);
            var col = Grid.GetColumn(cellType, range.Column);
            range = row.GetMergedRange(cellType, range, col);

            if (range.IsSingleCell)
            {
                switch (cellType)
                {
                    case GridCellType.Cell:
                        // While an editor is open over this cell, the whole editor range is
                        // returned so the cell renders as one block with the editor.
                        if (Grid.EditorRange != null && Grid.EditorRange.Contains(range))
                            return Grid.EditorRange;
                        if (AllowMerging.MergeCells())
                            return GetMergedRange(Grid.Cells, Grid.Cells.DisplayRange, range, true, true);
                        break;
                    case GridCellType.ColumnHeader:
                        if (AllowMerging.MergeColumnHeaders())
                            return GetMergedRange(Grid.ColumnHeaders, Grid.ColumnHeaders.DisplayRange, range, false, true);
                        break;
                    case GridCellType.RowHeader:
                        if (AllowMerging.MergeRowHeaders())
                            return GetMergedRange(Grid.RowHeaders, Grid.RowHeaders.DisplayRange, range, true, true);
                        break;
                    case GridCellType.TopLeft:
                        if (AllowMerging.MergeTopLeftCells())
                            return GetMergedRange(Grid.TopLeftCells, Grid.TopLeftCells.DisplayRange, range, true, true);
                        break;
                }
            }

            // Panels with merging off, and ranges the row already merged, come back unchanged.
            return range;
        }

        /// <summary>
        /// With expand false this merges along one axis only; with expand true it merges along the
        /// main axis first, then widens that run one neighbour at a time along the other axis while
        /// each neighbour's own run covers exactly the same span.
        /// </summary>
        protected static GridCellRange GetMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range, bool vertical = true, bool expand = false, bool mergeNullOrWhitespace = false)
        {
            if (expand)
            {
                if (vertical)
                {
                    // rv is a new range from the helper, so widening it leaves the caller's range
                    // untouched.
                    GridCellRange rv = GetVerticallyMergedRange(panel, extentRange, range, mergeNullOrWhitespace); // vertically merged
                    GridCellRange er = extentRange;
                    // A frozen start column keeps widening inside the frozen columns, and the loop
                    // conditions stop at the frozen edge from either side: with 2 frozen columns a
                    // run at column 1 can reach column 0 but not 2, and a run at column 3 stops
                    // before column 1.
                    bool isFrozenCol = rv.Column < panel.FrozenColumns;
                    if (isFrozenCol)
                    {
                        er.Column = 0;
                        er.Column2 = panel.FrozenColumns - 1;
                    }
                    string neighborText, text = panel.GetCellText(rv);
                    // Blank text is not widened unless asked, so empty cells stay separate.
                    if (mergeNullOrWhitespace || !String.IsNullOrWhiteSpace(text))
                    {
                        for (int col = rv.Column - 1; col >= er.Column && (col < panel.FrozenColumns == isFrozenCol); col--) // expand to the left
                        {
                            var c = panel.Columns[col];
                            if (!c.IsVisible)
                                continue;
                            // Unlike the helpers, widening also honours the neighbour column's
                            // AllowMerging, and a neighbour touching the open editor ends it.
                            if (!c.AllowMerging || IntersectsEditing(panel, rv.Row, col))
                                break;
                            neighborText = panel.GetCellText(new GridCellRange(rv.Row, col));
                            if (!Object.Equals(text, neighborText))
                                break;
                            // The neighbour must merge over exactly the same rows: if rows 2-4 of
                            // column 1 match, column 2 joins only when its own vertical run is
                            // also rows 2-4, which keeps the result rectangular.
                            var t = GetVerticallyMergedRange(panel, extentRange, new GridCellRange(rv.Row, col), mergeNullOrWhitespace);
                            if (t.Row != rv.Row || t.Row2 != rv.Row2)
                                break;
                            rv.Column = col;
                        }
                        // Starts just right of the possibly widened left edge; columns already
                        // matched compare equal again, so the scan passes them and continues past
                        // the start.
                        for (int col = rv.Column + 1; col <= er.Column2 && (col < panel.FrozenColumns == isFrozenCol); col++) // expand to the right
                        {
                            var c = panel.Columns[col];
                            if (!c.IsVisible)
                                continue;
                            if (!c.AllowMerging || IntersectsEditing(panel, rv.Row, col))
                                break;
                            neighborText = panel.GetCellText(new GridCellRange(rv.Row, col));
                            if (!Object.Equals(text, neighborText))
                                break;
                            var t = GetVerticallyMergedRange(panel, extentRange, new GridCellRange(rv.Row, col), mergeNullOrWhitespace);
                            if (t.Row != rv.Row || t.Row2 != rv.Row2)
                                break;
                            rv.Column2 = col;
                        }
                    }
                    return rv;
                }
                else
                {
                    GridCellRange rh = GetHorizontallyMergedRange(panel, extentRange, range, mergeNullOrWhitespace); // horizontally merged
                    GridCellRange er = extentRange;
                    // Mirror of the vertical case: a frozen start row keeps widening inside the
                    // frozen rows.
                    bool isFrozenRow = rh.Row < panel.FrozenRows;
                    if (isFrozenRow)
                    {
                        er.Row = 0;
                        er.Row2 = panel.FrozenRows - 1;
                    }
                    string neighborText, text = panel.GetCellText(rh);
                    if (mergeNullOrWhitespace || !String.IsNullOrWhiteSpace(text))
                    {
                        for (int row = rh.Row - 1; row >= er.Row && (row < panel.FrozenRows == isFrozenRow); row--) // expand to the top
                        {
                            var r = panel.Rows[row];
                            if (!r.IsVisible)
                                continue;
                            // Rows must allow merging and must not be group rows, and each
                            // neighbour's horizontal run has to cover the same columns.
                            if (!r.AllowMerging || r is GridGroupRow || IntersectsEditing(panel, row, rh.Column))
                                break; // we don't want to merge Group Rows
                            neighborText = panel.GetCellText(new GridCellRange(row, rh.Column));
                            if (!Object.Equals(text, neighborText))
                                break;
                            var t = GetHorizontallyMergedRange(panel, extentRange, new GridCellRange(row, rh.Column), mergeNullOrWhitespace);
                            if (t.Column != rh.Column || t.Column2 != rh.Column2)
                                break;
                            rh.Row = row;
                        }
                        for (int row = rh.Row + 1; row <= er.Row2 && (row < panel.FrozenRows == isFrozenRow); row++)  // expand to the bottom
                        {
                            var r = panel.Rows[row];
                            if (!r.IsVisible)
                                continue;
                            if (!r.AllowMerging || r is GridGroupRow || IntersectsEditing(panel, row, rh.Column))
                                break; // we don't want to merge Group Rows
                            neighborText = panel.GetCellText(new GridCellRange(row, rh.Column));
                            if (!Object.Equals(text, neighborText))
                                break;
                            var t = GetHorizontallyMergedRange(panel, extentRange, new GridCellRange(row, rh.Column), mergeNullOrWhitespace);
                            if (t.Column != rh.Column || t.Column2 != rh.Column2)
                                break;
                            rh.Row2 = row;
                        }
                    }
                    return rh;
                }
            }

            if (vertical)
            {
                // Without expand, only the main axis is merged.
                return GetVerticallyMergedRange(panel, extentRange, range, mergeNullOrWhitespace); // vertically merged
            }
            else
            {
                return GetHorizontallyMergedRange(panel, extentRange, range, mergeNullOrWhitespace); // horizontally merged
            }
        }

        /// <summary>
        /// "Expands" given range horizontally to merge with adjacent cells with the same content
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="extentRange">The range inside which to perform merging (may not be the whole extent of the panel)</param>
        /// <param name="range">Original range</param>
        /// <param name="mergeNullOrWhitespace">whether to merge null or white-space cells</param>
        /// <returns>The new range</returns>
        private static GridCellRange GetHorizontallyMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range, bool mergeNullOrWhitespace)
        {
            // Works on a copy, so the caller's range is left unchanged.
            GridCellRange newRange = new GridCellRange(range);
            GridCellRange er = extentRange;
            bool isFrozenCol = newRange.Column < panel.FrozenColumns;
            if (isFrozenCol)
            {
                er.Column = 0;
                er.Column2 = panel.FrozenColumns - 1;
            }
            // Only a single cell grows, and only if its row allows merging; otherwise the copy is
            // returned as is.
            if (newRange.IsSingleCell && panel.Rows[newRange.Row].AllowMerging)
            {
                string neighborText, text = panel.GetCellText(newRange);
                if (mergeNullOrWhitespace || !String.IsNullOrWhiteSpace(text))
                {
                    for (int col = newRange.Column - 1; col >= er.Column && (col < panel.FrozenColumns == isFrozenCol); col--) // expand to the left
                    {
                        // Hidden columns are stepped over, so a run can span them when the visible
                        // cells on both sides match.
                        if (!panel.Columns[col].IsVisible)
                            continue;
                        if (IntersectsEditing(panel, newRange.Row, col))
                            break;
                        neighborText = panel.GetCellText(new GridCellRange(newRange.Row, col));
                        if (!Object.Equals(text, neighborText))
                            break;
                        newRange.Column = col;
                    }
                    for (int col = newRange.Column + 1; col <= er.Column2 && (col < panel.FrozenColumns == isFrozenCol); col++) // expand to the right
                    {
                        if (!panel.Columns[col].IsVisible)
                            continue;
                        if (IntersectsEditing(panel, newRange.Row, col))
                            break;
                        neighborText = panel.GetCellText(new GridCellRange(newRange.Row, col));
                        if (!Object.Equals(text, neighborText))
                            break;
                        newRange.Column2 = col;
                    }
                }
            }
            return newRange;
        }

        /// <summary>
        /// "Expands" given range vertically to merge with adjacent cells with the same content
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="extentRange">The range inside which to perform merging (may not be the whole extent of the panel)</param>
        /// <param name="range">Original range</param>
        /// <param name="mergeNullOrWhitespace">whether to merge null or white-space cells</param>
        /// <returns>The new range</returns>
        private static GridCellRange GetVerticallyMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range, bool mergeNullOrWhitespace)
        {
            GridCellRange newRange = new GridCellRange(range);
            GridCellRange er = extentRange;
            bool isFrozenRow = newRange.Row < panel.FrozenRows;
            if (isFrozenRow)
            {
                er.Row = 0;
                er.Row2 = panel.FrozenRows - 1;
            }
            // Gated by the column's AllowMerging; unlike the horizontal helper, the start range is
            // not required to be a single cell.
            if (panel.Columns[newRange.Column].AllowMerging)
            {
                string neighborText, text = panel.GetCellText(newRange);
                if (mergeNullOrWhitespace || !String.IsNullOrWhiteSpace(text))
                {
                    for (int row = newRange.Row - 1; row >= er.Row && (row < panel.FrozenRows == isFrozenRow); row--) // expand to the top
                    {
                        var r = panel.Rows[row];
                        if (!r.IsVisible)
                            continue;
                        // Group rows end the run, as does any cell under the open editor.
                        if (r is GridGroupRow || IntersectsEditing(panel, row, newRange.Column))
                            break; // we don't want to merge Group Rows
                        neighborText = panel.GetCellText(new GridCellRange(row, newRange.Column));
                        if (!Object.Equals(text, neighborText))
                            break;
                        newRange.Row = row;
                    }
                    // Starts just below the new top edge; rows matched on the way up compare equal
                    // again, so the run continues past the start row.
                    for (int row = newRange.Row + 1; row <= er.Row2 && (row < panel.FrozenRows == isFrozenRow); row++)  // expand to the bottom
                    {
                        var r = panel.Rows[row];
                        if (!r.IsVisible)
                            continue;
                        if (r is GridGroupRow || IntersectsEditing(panel, row, newRange.Column))
                            break; // we don't want to merge Group Rows
                        neighborText = panel.GetCellText(new GridCellRange(row, newRange.Column));
                        if (!Object.Equals(text, neighborText))
                            break;
                        newRange.Row2 = row;
                    }
                }
            }
            return newRange;
        }

        private static bool IntersectsEditing(GridPanel panel, int row, int col)
        {
            // Only the data-cell panel can hold an editor; other panels never report an
            // intersection.
            if (panel.CellType == GridCellType.Cell && panel.Grid.EditorRange is GridCellRange r)
            {
                // Tests the one cell against the editor range: cell (3,2) against an editor on
                // (3,0)->(3,4) gives true.
                var range = new GridCellRange(row, col);
                return range.Intersects(r);
            }
            return false;
        }
    }
}
