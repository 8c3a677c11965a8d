/*
 * Turns key presses and typed text into grid actions. Arrow, page, Home and End keys move the
 * cursor or resize the selection, Tab cycles through cells, Enter, F2 and Escape start or end
 * edits, and Ctrl+A selects everything. Navigation generally closes any open edit through
 * Grid.FinishEditing first and moves only if that succeeds. Moves are computed against the
 * navigable range trimmed to visible rows and columns, and SumRows and SumColumns step over merged
 * blocks and hidden rows or columns. With Shift in a range selection mode, the selection grows or
 * shrinks at an edge instead of the cursor moving.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using C1.WinUI.Core;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.System;
using Windows.UI.Text.Core;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Handles all keyboard operations of the grid.
    /// </summary>
    public class GridControlKeyboardHandler
    {
        /// <summary>
        /// True only while StartEditingByKeystroke runs; HandleKeyDown skips Tab cycling during
        /// that time.
        /// </summary>
        private bool _isEnteringText = false;

        /// <summary>
        /// Must be assigned before any input arrives, because every method here dereferences it.
        /// </summary>
        public C1GridControl Grid { get; internal set; }

        /// <summary>
        /// Does nothing while an edit is open. Otherwise, typed text opens an editor at the cursor,
        /// seeded with that text.
        /// </summary>
        protected internal virtual void HandleInput(CoreTextTextUpdatingEventArgs e)
        {
            if (Grid.EditorRange == null)
            {
                StartEditingByKeystroke(e);
            }
        }

        /// <summary>
        /// Handles keyboard command.
        /// </summary>
        /// <param name="e">Event args containing the key and modifier information.</param>
        /// <returns>True if command was handled.</returns>
        protected internal virtual bool HandleKeyDown(KeyRoutedEventArgs e)
        {
            bool alt = e.IsAltPressed();
            bool cmd = e.IsCommandPressed();
            bool ctrl = e.IsCtrlPressed();
            bool shift = e.IsShiftPressed();
            var key = e.GetKey();
            // False in right-to-left layout, which swaps the column direction of Left and Right:
            // Left then moves to a higher column.
            bool vertical = !Grid.IsRTL();

            // In Cycle mode, Tab moves across cells and wraps between rows, unless an edit is
            // being opened from typed text at that moment.
            if (key == VirtualKey.Tab && Grid.KeyActionTab == GridTabAction.Cycle
                                       && !_isEnteringText)
            {
                var navigableRange = GetVisibleNavigableRange();
                if (Grid.CursorRange != null)
                {
                    // If CursorRange is the first range with Tab key and Shift is pressed; or
                    //  is last range with Tab key and Shift is not pressed, then we're finished editing.
                    if (shift && Grid.CursorRange.Row == 0 && Grid.CursorRange.Column == 0 ||
                        !shift && Grid.CursorRange.Row2 == navigableRange.Row2 && Grid.CursorRange.Column2 == navigableRange.Column2)
                    {
                        // Returning false leaves Tab unhandled at either end of the cycle.
                        return false;
                    }
                }
                // Moves only if any open edit accepts closing; the key is reported as handled
                // either way.
                if (Grid.FinishEditing(false, true))
                {
                    if (shift)
                    {
                        // Shift is passed to Navigate as false, so Shift+Tab moves the cursor back
                        // one cell instead of extending a selection.
                        Navigate(navigableRange, -1, 0, false, false, true);
                    }
                    else
                    {
                        Navigate(navigableRange, 1, 0, false, false, true);
                    }
                }
                return true;
            }

            if (key == VirtualKey.Left)
            {
                // Arrow keys navigate only when there is no edit or the edit is not full, ending
                // the edit first. During a full edit, the key falls through to return false and is
                // left to the editor.
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        // Ctrl jumps to the edge of the visible navigable range, and Shift resizes
                        // the selection; both are decided in Navigate.
                        Navigate(GetVisibleNavigableRange(), vertical ? -1 : 1, 0, shift, ctrl, false);
                    }
                    return true;
                }
            }
            else if (key == VirtualKey.Right)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        Navigate(GetVisibleNavigableRange(), vertical ? 1 : -1, 0, shift, ctrl, false);
                    }
                    return true;
                }
            }
            else if (key == VirtualKey.Up)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        Navigate(GetVisibleNavigableRange(), 0, -1, shift, ctrl, false);
                    }
                    return true;
                }
            }
            else if (key == VirtualKey.Down)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        Navigate(GetVisibleNavigableRange(), 0, 1, shift, ctrl, false);
                    }
                    return true;
                }
            }
            else if (key == VirtualKey.PageUp)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        // One page is the number of rows in ViewRange, e.g. with 20 rows in view,
                        // PageUp moves 20 visible rows up.
                        int delta = Grid.ViewRange.RowsCount;
                        NavigatePageUpDown(GetVisibleNavigableRange(), -delta, shift);
                    }
                    return true;
                }
            }
            else if (key == VirtualKey.PageDown)
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        int delta = Grid.ViewRange.RowsCount;
                        NavigatePageUpDown(GetVisibleNavigableRange(), delta, shift);
                    }
                    return true;
                }
            }
            else if (key == VirtualKey.Home)
            {
                // Home and End end edits even in full-edit mode and always pass ctrl true, so they
                // jump to the first or last column; with Ctrl they also jump to the first or last
                // row. They still fall through to return false.
                if (Grid.FinishEditing(false, true))
                {
                    Navigate(GetVisibleNavigableRange(), -1, ctrl ? -1 : 0, shift, true, false);
                }
            }
            else if (key == VirtualKey.End)
            {
                if (Grid.FinishEditing(false, true))
                {
                    Navigate(GetVisibleNavigableRange(), 1, ctrl ? 1 : 0, shift, true, false);
                }
            }
            // Allow F2 to start full editing even when move focus is not set to cell editor.
            else if (key == VirtualKey.F2 || alt && key == VirtualKey.Enter)
            {
                // Opens a full, focused edit at the cursor; does nothing if an edit is already
                // open.
                if (Grid.EditorRange == null && Grid.CursorRange != null)
                    {
                        return Grid.StartEditing(Grid.CursorRange, true, true);
                    }
            }
            else if (key == VirtualKey.Enter)
            {
                bool res = false;

                // Finalize any current editing with the above change.
                if (Grid.EditorRange != null)
                {
                    // Commits the open edit (cancelEdits false) and counts the key as handled.
                    Grid.FinishEditing(false);
                    res = true;
                }

                // Move cursor down, if requested
                if (Grid.EditorRange == null && Grid.KeyActionEnter == GridEnterAction.MoveDown && Grid.CursorRange != null)
                {
                    // Moves to the next row index directly, without SumRows. At the last visible
                    // navigable row, Enter is unhandled unless it has just committed an edit.
                    if (Grid.CursorRange.Row < GetVisibleNavigableRange().Row2)
                    {
                        if (Grid.SetCursor(Grid.CursorRange.Row + 1, Grid.CursorRange.Column))
                        {
                            Grid.Select(Grid.CursorRange, true, false);
                        }
                        res = true;
                    }
                }

                return res;
            }
            else if (key == VirtualKey.Escape)
            {
                // Escape cancels an open edit and returns the finish result; with no edit, it is
                // unhandled.
                if (Grid.EditorRange != null)
                {
                    return Grid.FinishEditing(true);
                }
            }
            else if (key == VirtualKey.A && (ctrl || cmd))
            {
                // Ctrl or Command with A selects all cells.
                Grid.SelectAll();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens an edit that is neither full nor focused at the cursor. It then writes the typed
        /// text into the editor's first TextBox, focuses it and puts the caret at the end, e.g.
        /// typing 7 leaves the text 7 with the caret after it. The finally block resets
        /// _isEnteringText even when starting the edit throws.
        /// </summary>
        private async Task StartEditingByKeystroke(CoreTextTextUpdatingEventArgs e)
        {
            try
            {
                _isEnteringText = true;
                if (Grid.CursorRange != null && Grid.StartEditing(Grid.CursorRange, false, false))
                {
                    TextBox? textbox = Grid.ActiveEditor?.GetChildren(true).OfType<TextBox>().FirstOrDefault();
                    if (textbox != null)
                    {
                        textbox.Text = e.Text;
                        textbox.Focus();
                        textbox.SelectionStart = textbox.Text.Length;
                    }
                }
            }
            finally
            {
                _isEnteringText = false;
            }
        }

        /// <summary>
        /// Handles three cases. With Shift in a range selection mode, it resizes the selection and
        /// leaves the cursor in place. Otherwise it picks a new cell by cycling (Tab), by jumping
        /// to an edge (Ctrl) or by stepping deltaX columns and deltaY rows. It then sets the
        /// cursor, scrolls to its merged range and selects that range.
        /// </summary>
        private void Navigate(GridControlRange navigableRange, int deltaX, int deltaY, bool shift, bool ctrl, bool cycle = false)
        {
            GridControlRange cursor = Grid.CursorRange!;
            // Without a cursor, movement starts from cell (0,0), unless the navigable range is
            // empty.
            if (cursor == null)
            {
                if (navigableRange.IsEmpty)
                {
                    return;
                }
                cursor = new GridControlRange(0, 0);
            }

            var selection = Grid.Selection;

            // Shift resizes only in range selection modes and only with an existing selection; in
            // any other case, Shift+arrow just moves the cursor below.
            if (shift && selection != null &&
                Grid.SelectionMode is GridSelectionMode.CellRange or
                    GridSelectionMode.RowRange or
                    GridSelectionMode.ColumnRange)
            {
                // The new selection.
                GridControlRange? newSelection = null;

                // The moving cell (cell that remains within view) relative to new selection. In Excel Tab moves between cells
                // while Shift+Tab remains on the same relative cell.
                GridControlRange? movingCell = null;

                // Ctrl+Shift extends from the cursor to the far end. For example, with the cursor
                // on row 10 of 50 rows, Down selects rows 10-49. Up selects from the navigable top
                // row through the cursor's bottom row.
                if (ctrl)
                {
                    newSelection = selection;
                    movingCell = cursor;

                    // Always expand selection if pressing control.

                    // Expand selection to bottom row of view.
                    if (deltaY != 0)
                    {
                        newSelection = new GridControlRange(
                            deltaY > 0 ? cursor!.Row : navigableRange.Row,
                            newSelection.Column,
                            deltaY > 0 ? Grid.Adapter.RowsCount - cursor!.Row : cursor!.Row + cursor.RowsCount - navigableRange.Row,
                            newSelection.ColumnsCount);

                        // movingCell is the row that is scrolled into view: the last row when
                        // going down, the navigable top when going up.
                        movingCell = new GridControlRange(
                            deltaY > 0 ? Grid.Adapter.RowsCount - 1 : navigableRange.Row,
                            movingCell.Column);
                    }
                    // Expand selection to far column of view.
                    if (deltaX != 0)
                    {
                        newSelection = new GridControlRange(
                            newSelection.Row,
                            deltaX > 0 ? cursor!.Column : navigableRange.Column,
                            newSelection.RowsCount,
                            deltaX > 0 ? Grid.Adapter.ColumnsCount - cursor!.Column : cursor.Column + cursor.ColumnsCount - navigableRange.Column);

                        movingCell = new GridControlRange(movingCell.Row,
                            deltaX > 0 ? Grid.Adapter.ColumnsCount - 1 : navigableRange.Column);
                    }

                    // Expand any merged ranges.
                    newSelection = Grid.ExpandToMergedRanges(newSelection);
                }
                else
                {
                    // Without Ctrl, Shift first tries to drop the edge row away from the direction
                    // of travel, and grows only if that row holds the cursor. For example, rows
                    // 3-6 with the cursor on 6 and Down become rows 4-6; with the cursor on 3,
                    // they become rows 3-7.
                    if (deltaY != 0 &&
                        !ReduceSelectionVertically(selection!, cursor!, deltaY, out newSelection, out movingCell))
                    {
                        AugmentSelectionVertically(navigableRange, selection!, cursor!, deltaY, out newSelection, out movingCell);
                    }

                    // Same rule by columns, e.g. columns 2-5 with the cursor in column 2 and Right
                    // become columns 2-6.
                    if (deltaX != 0 &&
                        !ReduceSelectionHorizontally(selection!, cursor!, deltaX, out newSelection, out movingCell))
                    {
                        AugmentSelectionHorizontally(navigableRange, selection!, cursor!, deltaX, out newSelection, out movingCell);
                    }
                }

                // The cursor stays put while the selection changes; only the moving edge, whose
                // unused axis is -1, is scrolled into view.
                if (newSelection != null && newSelection != selection)
                {
                    Grid.Select(newSelection, false, true);
                    Grid.ScrollIntoView(movingCell!, 8, true);
                }
                return;
            }

            GridControlRange? cursorPos = null;
            if (cycle)
            {

				// Tab wraps across rows and skips merged continuations; see GetNextRange.
				cursorPos = GetNextRange(navigableRange, cursor, deltaX, deltaY);
			}
            else if (ctrl)
            {
                // Ctrl jumps to the first or last visible navigable row or column along each
                // nonzero delta and keeps the other coordinate.
                cursorPos = new GridControlRange(
                    deltaY == 0 ?
                        cursor.Row :
                        deltaY < 0 ?
                            navigableRange.Row :
                            navigableRange.Row2,
                    deltaX == 0 ?
                        cursor.Column :
                        deltaX < 0 ?
                            navigableRange.Column :
                            navigableRange.Column2
                );
            }
            else
            {
                // A plain step moves delta visible cells past merged blocks and then clamps to the
                // visible navigable range, e.g. from row 4 with row 5 hidden, Down lands on row 6.
                cursorPos = new GridControlRange(
                    MathEx.Between(
                        navigableRange.Row,
                        navigableRange.Row2,
                        SumRows(navigableRange, cursor.Row, cursor.Column, deltaY)),
                    MathEx.Between(
                        navigableRange.Column,
                        navigableRange.Column2,
                        SumColumns(navigableRange, cursor.Row, cursor.Column, deltaX))
                );
            }

            // Scrolling and selection use the merged range that contains the new cursor, so a
            // merged block is selected whole.
            if (Grid.SetCursor(cursorPos.Row, cursorPos.Column) && Grid.CursorRange != null)
            {
                GridControlRange range = Grid.Adapter.GetMergedRange(Grid.CursorRange!)!;
                Grid.ScrollIntoView(range, 8, true);
                if (Grid.SelectionMode != GridSelectionMode.None)
                {
                    Grid.Select(range, false, true);
                }
            }
        }

        /// <summary>
        /// Without Shift, or outside CellRange and RowRange modes, it moves the cursor deltaY
        /// visible rows, keeps the column and scrolls a page from the old cursor row. With Shift,
        /// it grows or shrinks the selection's row span by a page.
        /// </summary>
        private void NavigatePageUpDown(GridControlRange navigableRange, int deltaY, bool shift)
        {
            GridControlRange cursor = Grid.CursorRange!;
            // Unlike Navigate, paging does nothing when there is no cursor.
            if (cursor == null)
            {
                return;
            }

            var selection = Grid.Selection;
            var grid = Grid;
            var adapter = grid.Adapter;

            // ColumnRange is not included here, so in that mode Shift+PageUp or PageDown moves the
            // cursor instead.
            if (shift && selection != null &&
                grid.SelectionMode is GridSelectionMode.CellRange or GridSelectionMode.RowRange)
            {
                GridControlRange? newSelection = null;
                GridControlRange? newCursor = null;
                bool toTop = false;

                if (deltaY != 0)
                {
                    var rows = adapter.RowsCount;

                    // If moving down and the selection doesn't reach the end.
                    if (deltaY > 0 && selection.Row + selection.RowsCount < rows ||

                        // If moving up and the selection isn't at the top or spans several rows.
                        (deltaY < 0 &&
                        (
                            selection.Row > navigableRange.Row ||
                            (
                                selection.RowsCount > 1 &&
                                selection.RowsCount < rows
                            )
                        )))
                    {
                        int row;
                        int rowsCount;
                        // going down
                        if (deltaY > 0)
                        {
                            row = selection.Row;
                            // The cursor is below the selection start.
                            if (cursor.Row > row)
                            {
                                // The cursor is below the start, so the top edge moves down a
                                // page. For example, rows 10-40, cursor 40 and a 20-row page give
                                // rows 30-40. If the page is larger than the selection, it
                                // restarts at the cursor row spanning deltaY rows.
                                row += deltaY;
                                rowsCount = selection.RowsCount - deltaY;
                                if (rowsCount < 0)
                                {
                                    row = cursor.Row;
                                    rowsCount = deltaY;
                                }
                                toTop = true;
                            }
                                // The cursor is at the selection start.
                            else
                            {
                                // The cursor is at the start, so the span grows by a page, clipped
                                // to the last row. For example, rows 10-14 with a 20-row page and
                                // 100 rows give rows 10-34.
                                row = cursor.Row;
                                rowsCount = selection.RowsCount + deltaY;
                                if (row + rowsCount > rows)
                                {
                                    rowsCount = rows - row;
                                }
                            }
                        }
                            // going up
                        else
                        {
                            // top is the row found at the viewport's top edge; it decides which of
                            // the two upward cases below applies.
                            int top = adapter.GetRowAtPosition(grid.ContentPanel.DisplayRange, grid.ContentPanel.Viewport.Top, true);

                            // If selection isn't on the top.
                            if (top > 1)
                            {
                                row = selection.Row;
                                // The cursor is below the start, so the top edge moves up a page
                                // but not past the navigable top. For example, rows 30-40 with a
                                // 20-row page give rows 10-40.
                                if (cursor.Row > row)
                                {
                                    row += deltaY;
                                    if (row < navigableRange.Row)
                                    {
                                        row = navigableRange.Row;
                                    }

                                    rowsCount = selection.RowsCount - deltaY;
                                    toTop = true;
                                }
                                else
                                {
                                    // The cursor is at the start, so the span shrinks by a page,
                                    // e.g. rows 10-34 give rows 10-14. If it would go negative,
                                    // the selection flips above the cursor: rows 50-54 with the
                                    // cursor on 50 give rows 30-50. An exact zero keeps one row.
                                    rowsCount = selection.RowsCount + deltaY;
                                    if (rowsCount < 0)
                                    {
                                        row += deltaY;
                                        rowsCount = -deltaY + 1;
                                        if (row < navigableRange.Row)
                                        {
                                            row = navigableRange.Row;
                                            rowsCount = cursor.Row - row + 1;
                                        }

                                        toTop = true;
                                    }
                                    else if (rowsCount == 0)
                                    {
                                        rowsCount = 1;
                                    }
                                }
                            }
                            else
                            {
                                // Near the top, the start is clamped to the navigable top and the
                                // span is capped to end at the cursor. For example, rows 5-8 with
                                // the cursor on 8 and a 20-row page give rows 0-8 when the
                                // navigable top is 0.
                                row = Math.Max(navigableRange.Row, selection.Row + deltaY);
                                rowsCount = selection.Row + selection.RowsCount - deltaY;
                                if (row + rowsCount > cursor.Row)
                                {
                                    rowsCount = cursor.Row - row + 1;
                                }

                                toTop = true;
                            }
                        }

                        newSelection = new GridControlRange(row, selection.Column, rowsCount, selection.ColumnsCount);
                        newSelection = grid.ExpandToMergedRanges(newSelection);
                        // newCursor only carries the row to scroll to: the new top when toTop is
                        // set, otherwise the new bottom.
                        newCursor = new GridControlRange(toTop ? newSelection.Row : newSelection.Row + Math.Max(0, newSelection.RowsCount - 1), -1);
                    }
                }
                else
                {
                    // A zero delta with Shift changes nothing.
                    return;
                }

                if (newSelection != null && newSelection != selection)
                {
                    // Scrolls from the old moving edge of the selection to the new one before
                    // applying the selection.
                    grid.ScrollAPage(toTop ? selection.Row : selection.Row + selection.RowsCount - 1, newCursor!.Row, true);
                    grid.Select(newSelection, false, true);
                }
                return;
            }

            // A column delta of 0 makes SumColumns return the column unchanged, so only the row
            // moves.
            GridControlRange cursorPos = new(
                MathEx.Between(
                navigableRange.Row,
                navigableRange.Row2,
                SumRows(navigableRange, cursor.Row, cursor.Column, deltaY)),
                MathEx.Between(
                navigableRange.Column,
                navigableRange.Column2,
                SumColumns(navigableRange, cursor.Row, cursor.Column, 0))
            );

            if (grid.SetCursor(cursorPos.Row, cursorPos.Column) && Grid.CursorRange != null)
            {
                GridControlRange range = grid.Adapter.GetMergedRange(Grid.CursorRange!)!;
                // Scrolls a page measured from the old cursor row to the new one.
                grid.ScrollAPage(cursor.Row, range.Row, true);
                if (grid.SelectionMode != GridSelectionMode.None)
                {
                    grid.Select(range, false, true);
                }
            }
        }

        /// <summary>
        /// Trims hidden rows and columns from both ends of the adapter's navigable range; hidden
        /// ones in the interior stay. For example, rows 0-9 with rows 0 and 9 hidden give rows 1-8.
        /// If all are hidden, Math.Max turns the counts into 0.
        /// </summary>
        private GridControlRange GetVisibleNavigableRange()
        {
            // find the first col and row that are visible and include them in the grid.
            GridControlRange navigableRange = Grid.Adapter.NavigableRange!;
            int row = navigableRange.Row;
            while (row <= navigableRange.Row2 && !Grid.Adapter.GetRowInfo(row).IsVisible)
            {
                row++;
            }

            int row2 = navigableRange.Row2;
            while (row2 >= navigableRange.Row && !Grid.Adapter.GetRowInfo(row2).IsVisible)
            {
                row2--;
            }

            int column = navigableRange.Column;
            while (column <= navigableRange.Column2 && !Grid.Adapter.GetColumnInfo(column).IsVisible)
            {
                column++;
            }

            int column2 = navigableRange.Column2;
            while (column2 >= navigableRange.Column && !Grid.Adapter.GetColumnInfo(column2).IsVisible)
            {
                column2--;
            }

            return new GridControlRange(row, column, Math.Max(0, row2 - row + 1), Math.Max(0, column2 - column + 1));
        }

        /// <summary>
        /// Moves one step: past the last column it wraps to the next row's first column, and from
        /// the last row it wraps to row 0. Going back, it wraps to the previous row's last column,
        /// and from row 0 to the last row. Cells that continue a merged block from an earlier row
        /// are skipped.
        /// </summary>
        private GridControlRange GetNextRange(GridControlRange navigableRange, GridControlRange current, int deltaX, int deltaY)
        {
            bool found = false;
            var row = SumRows(navigableRange, current.Row, current.Column, deltaY);
            // SumColumns may return a column just past either edge, which the loop below turns
            // into a wrap.
            var column = SumColumns(navigableRange, current.Row, current.Column, deltaX);

            while (row <= navigableRange.Row2 && !found)
            {
                while (column <= navigableRange.Column2 + 1 /* to eventually go down a row */  && !found)
                {
                    if (column > navigableRange.Column2)
                    {
                        column = navigableRange.Column;
                        row = row + 1 > navigableRange.Row2 ? 0 : row + 1;
                    }
                    else if (column < navigableRange.Column)
                    {
                        column = navigableRange.Column2;
                        row = row - 1 < 0 ? navigableRange.Row2 : row - 1;
                    }

                    var range = Grid.Adapter.GetMergedRange(new GridControlRange(row, column));
                    // if we intersect with a previous column, advance to next.
                    if (range.Row < row)
                    {
                        // Jumps past the merged block in the direction of travel, e.g. a block
                        // spanning columns 3-5 with deltaX 1 continues at column 6.
                        column = Math.Sign(deltaX) > 0 ? range.Column2 + 1 : range.Column - 1;
                        continue;
                    }

                    found = true;
                }
            }

            return new GridControlRange(row, column);
        }

        /// <summary>
        /// edge is the full-width row on the side away from travel: the top row when moving down,
        /// the bottom row when moving up, widened to merged cells. If it does not hold the cursor,
        /// it is removed, and the new top (down) or bottom (up) becomes the row scrolled to.
        /// </summary>
        private bool ReduceSelectionVertically(GridControlRange selection, GridControlRange cursor, int deltaY, out GridControlRange newSelection, out GridControlRange movingCell)
        {
            var edge = new GridControlRange(deltaY > 0 ? selection.Row
                : selection.Row + selection.RowsCount - 1,
                selection.Column, 1, selection.ColumnsCount);

            // Respect any merged ranges.
            edge = Grid.ExpandToMergedRanges(edge);

            // If the cursor is in the interior selection, then we reduce the selection.
            if (!edge.Intersects(cursor))
            {
                newSelection = selection.SubstractRows(edge);
                movingCell = new GridControlRange(deltaY >= 0 ? newSelection.Row : newSelection.Row + newSelection.RowsCount - 1, -1);
                return true;
            }
            else
            {
                newSelection = null;
                movingCell = null;
                return false;
            }
        }

        /// <summary>
        /// Grows by one row in the direction of deltaY while there is room. Going down needs the
        /// selection end to be below Adapter.RowsCount; going up needs the start to be below the
        /// navigable top. For example, rows 3-6 going up become rows 2-6, widened to merged cells.
        /// </summary>
        private bool AugmentSelectionVertically(GridControlRange navigableRange, GridControlRange selection, GridControlRange cursor, int deltaY,
            out GridControlRange newSelection, out GridControlRange movingCell)
        {
            if ((deltaY > 0 && selection.Row + selection.RowsCount < Grid.Adapter.RowsCount) ||
                (deltaY < 0 && selection.Row > navigableRange.Row))
            {
                var edge = new GridControlRange(deltaY > 0 ?
                    selection.Row : selection.Row - 1,
                    selection.Column, selection.RowsCount + 1,
                    selection.ColumnsCount);
                newSelection = Grid.ExpandToMergedRanges(edge);

                // The far edge of the grown selection becomes the row scrolled to.
                movingCell = new GridControlRange(deltaY > 0 ? newSelection.Row + Math.Max(0, newSelection.RowsCount - 1) : newSelection.Row, -1);
                return true;
            }
            else
            {
                newSelection = null;
                movingCell = null;
                return false;
            }
        }

        /// <summary>
        /// Column form of ReduceSelectionVertically: drops the left column when moving right and
        /// the right column when moving left, unless that column holds the cursor.
        /// </summary>
        private bool ReduceSelectionHorizontally(GridControlRange selection, GridControlRange cursor, int deltaX, out GridControlRange newSelection, out GridControlRange movingCell)
        {
            int edgeColumn = deltaX > 0 ? selection.Column : selection.Column + selection.ColumnsCount - 1;
            var edge = new GridControlRange(selection.Row, edgeColumn, selection.RowsCount, 1);

            // Respect any merged ranges.
            edge = Grid.ExpandToMergedRanges(edge);

            // If the cursor is in the interior selection, then we reduce the selection.
            if (!edge.Intersects(cursor))
            {
                newSelection = selection.SubstractColumns(edge);
                movingCell = new GridControlRange(-1, deltaX > 0 ? newSelection.Column : newSelection.Column + newSelection.ColumnsCount - 1);
                return true;
            }
            else
            {
                newSelection = null;
                movingCell = null;
                return false;
            }
        }

        /// <summary>
        /// Column form of AugmentSelectionVertically. For example, columns 2-5 going left become
        /// columns 1-5 while the start is right of the navigable first column.
        /// </summary>
        private bool AugmentSelectionHorizontally(GridControlRange navigableRange, GridControlRange selection, GridControlRange cursor, int deltaX,
            out GridControlRange newSelection, out GridControlRange movingCell)
        {
            if ((deltaX > 0 && selection.Column + selection.ColumnsCount < Grid.Adapter.ColumnsCount) ||
                (deltaX < 0 && selection.Column > navigableRange.Column))
            {
                int edgeColumn = deltaX > 0 ? selection.Column : selection.Column - 1;
                var edge = new GridControlRange(selection.Row, edgeColumn, selection.RowsCount, selection.ColumnsCount + 1);

                // Respect any merged ranges.
                newSelection = Grid.ExpandToMergedRanges(edge);

                movingCell = new GridControlRange(-1, deltaX > 0 ? newSelection.Column + Math.Max(0, newSelection.ColumnsCount - 1) : newSelection.Column);
                return true;
            }
            else
            {
                newSelection = null;
                movingCell = null;
                return false;
            }
        }

        /// <summary>
        /// Steps delta visible rows from row in the given column, counting each merged block as one
        /// step and skipping hidden rows. For example, with rows 2-4 merged, Down from row 2 gives
        /// row 5.
        /// </summary>
        private int SumRows(GridControlRange navigableRange, int row, int column, int delta)
        {
            int result = row;
            var curRow = row;
            while (Math.Abs(delta) > 0)
            {
                var range = Grid.Adapter.GetMergedRange(new GridControlRange(curRow, column));
                curRow = Math.Sign(delta) > 0 ? range.Row2 + 1 : range.Row - 1;
                // Leaving 0 to navigableRange.Row2 stops the walk and keeps the last visible row
                // reached, so the result stays in range.
                if (curRow < 0 || curRow > navigableRange.Row2)
                {
                    break;
                }
                if (Grid.Adapter.GetRowInfo(curRow).IsVisible)
                {
                    delta -= Math.Sign(delta);
                    result = curRow;
                }
            }
            return result;
        }

        /// <summary>
        /// Same walk over columns, but stepping past either end returns that out-of-range column
        /// (for example -1) instead of the last valid one.
        /// </summary>
        private int SumColumns(GridControlRange navigableRange, int row, int column, int delta)
        {
            int result = column;
            var curColumn = column;
            while (Math.Abs(delta) > 0)
            {
                var range = Grid.Adapter.GetMergedRange(new GridControlRange(row, curColumn));
                curColumn = Math.Sign(delta) > 0 ? range.Column2 + 1 : range.Column - 1;
                if (curColumn < 0 || curColumn > navigableRange.Column2)
                {
                    // GetNextRange relies on this value to wrap to another row, while Navigate
                    // clamps it with MathEx.Between.
                    result = curColumn;
                    break;
                }
                if (Grid.Adapter.GetColumnInfo(curColumn).IsVisible)
                {
                    delta -= Math.Sign(delta);
                    result = curColumn;
                }
            }
            return result;
        }
    }
}
