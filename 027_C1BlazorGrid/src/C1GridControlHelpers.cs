using C1.Blazor.Core;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Runs the cell edit lifecycle for one grid. At most one cell range is edited at a time, and
    /// EditorRange being non-null is what marks an edit as in progress.
    /// </summary>
    internal class GridControlEditHandler
    {
        public GridControlEditHandler(C1GridControl grid)
        {
            Grid = grid;
        }

        private C1GridControl Grid { get; set; }

        public ComponentBase ActiveEditor { get; private set; }

        public GridControlRange EditorRange { get; private set; }

        #region Editing

        /// <summary>
        /// Starts editing a cell in the control.
        /// Editing a cell means creation of new editor on its location, which shows visual controls that support manipulation with focus and potential changes of the cell content.
        /// </summary>
        /// <param name="row">The index of the row in which edit starts.</param>
        /// <param name="col">The index of the column in which edit starts.</param>
        /// <param name="fullEdit">Whether to use full edit mode. If an editor has been created at the moment, this argument is ignored.</param>
        /// <param name="focus">Whether to focus the editor after edit starts.</param>
        /// <returns>Whether edit has actually started.</returns>
        public bool StartEditing(int row, int col, bool fullEdit, bool focus)
        {
            // edit ending finished
            if (!FinishEditing(false, false))
                return false;

            // check merge range
            GridControlRange range = new GridControlRange(row, col);
            // Editing always targets the whole merged block, so the events, cursor and refresh
            // below all see the block rather than the single clicked cell.
            range = Grid.Adapter.GetMergedRange(range);

            // allow editing
            if (!Grid.Adapter.AllowEditing(range))
                return false;

            // move cursor there
            if (!Grid.SetCursor(range.Row, range.Column))
                return false;
            // edit starting
            GridControlEditEventArgs args = new GridControlEditEventArgs(true, range, null, false);
            // Beginning-edit is raised only after the cursor has moved. A cancel here still leaves
            // the cursor on the cell.
            Grid.Adapter.OnBeginningEdit(args);
            if (args.Cancel)
                return false;

            // scroll the cell to center
            Grid.ScrollIntoView(range, 8, false);

            // start editing the cell at next update
            this.FullEdit = fullEdit;
            // FullEdit and Focus are stored rather than applied now, because the editor component
            // does not exist yet. OnCellEditorCreated reads them once the refresh has rendered it.
            this.Focus = focus;
            // EditorRange must be set before Refresh, so the render pass sees the cell as being
            // edited and creates its editor.
            EditorRange = range;

            // redraw
            Grid.Refresh(EditorRange);

            // Returning true means editing was requested, not that an editor exists. ActiveEditor
            // stays null until OnCellEditorCreated runs.
            return true;
        }

        internal void OnCellEditorCreated(ComponentBase editor)
        {
            // edit starting finished
            GridControlEditEventArgs args = new GridControlEditEventArgs(false, EditorRange, editor, false);
            // This is raised before ActiveEditor is assigned, so handlers get the editor through
            // the event args rather than through ActiveEditor.
            Grid.Adapter.OnPrepareCellForEdit(args);

            // redraw
            ActiveEditor = editor;
            // The range is redrawn now that the editor is registered, so the cell renders with the
            // live editor.
            RebindRange(EditorRange);

            // focus cell editor
            if (Focus)
            {
                // This is fire-and-forget: FocusEditor is async void and continues after this
                // method returns.
                FocusEditor();
            }
        }

        /// <summary>
        /// The editor must be initialized before its children can be searched and focused, hence
        /// the await. A text box is preferred so that typing overwrites its whole content.
        /// Otherwise the first descendant view gets focus.
        /// </summary>
        private async void FocusEditor()
        {
            if (ActiveEditor is C1View)
            {
                // Non-C1View editors are searched straight away, without waiting for
                // initialization.
                await (ActiveEditor as C1View).AwaitInitialized();
            }
            var textBox = ActiveEditor.GetChildren(true, true).OfType<C1TextBox>().FirstOrDefault();
            if (textBox != null)
            {
                ((C1View)textBox).Focus();
                // Selecting all the text means the first keystroke replaces the existing value
                // instead of appending to it.
                textBox.SelectAll();
            }
            else
            {
                var view = ActiveEditor.GetChildren(true, true).OfType<C1View>().FirstOrDefault();
                if (view != null)
                    view.Focus();
            }
        }

        /// <summary>
        /// Finishes editing of cell content.
        /// Editing a cell means creation of new editor on its location, which shows visual controls that support manipulation with focus and potential changes of the cell content.
        /// </summary>
        /// <param name="cancelEdits">Whether cancel the changes made to the cell in editor.</param>
        /// <param name="cancellable">Whether to enable cancelation by the end user.</param>
        /// <returns>Whether edit has actually ended.</returns>
        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            // no editor is active
            if (EditorRange == null)
                return true;

            // edit ending
            GridControlRange range = EditorRange;
            // The third argument lets handlers veto ending the edit. With cancellable false, any
            // veto is ignored below.
            GridControlEditEventArgs args = new GridControlEditEventArgs(cancellable, range, null, cancelEdits);
            Grid.Adapter.OnCellEditEnding(args);
            // When cancellable is false, ending the edit always goes ahead, whatever handlers set
            // on args.Cancel.
            bool result = !cancellable || !args.Cancel;

            if (result)
            {
                // edit ending finished
                Grid.Adapter.OnEditEnded(range, ActiveEditor, cancelEdits);

                // The editor state is cleared before the dimension change and refresh, so that
                // re-rendering draws the plain cell instead of the editor again.
                ActiveEditor = null;
                EditorRange = null;

                // raise dimension change to initiate the repositioning of controls in the row,
                // which contains content bigger than the default cell size (edited cell might changed the row height).
                Grid.Adapter.OnRowsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(range.Row));

                // redraw
                Grid.Refresh(Grid.ExpandToMergedRanges(range));
                // The final ended event is raised after the redraw, with a non-cancellable args
                // object.
                Grid.Adapter.OnCellEditEnded(new GridControlEditEventArgs(false, range, null, cancelEdits));

                // focus grid control itself
                Grid.Focus();
            }

            // A false result leaves EditorRange and ActiveEditor untouched, so the edit is still
            // active.
            return result;
        }

        /// <summary>
        /// This keeps the edited range in step when rows or columns shift. It does nothing when no
        /// edit is active, and passing null ends tracking of the range.
        /// </summary>
        internal void MoveRange(GridControlRange range)
        {
            if (EditorRange != null)
            {
                // The new position is widened to its merged block, matching how StartEditing
                // stores the range.
                EditorRange = range != null ? Grid.Adapter.GetMergedRange(range) : null;
            }
        }

        private void RebindRange(GridControlRange range)
        {
            Grid.Refresh(range);
        }

        #endregion Editing

        /// <summary>
        /// A negative row or column stands for a header. A column header counts as editing when the
        /// edited range contains that column, and a row header when it contains that row.
        /// </summary>
        internal bool GetEditingState(GridControlRange range)
        {
            if (EditorRange == null)
            {
                return false;
            }

            if (range.Row < 0 && EditorRange.ContainsColumn(range.Column) ||
                range.Column < 0 && EditorRange.ContainsRow(range.Row))
            {
                return true;
            }

            // Any overlap with the edited range counts, not just exact equality.
            return range != null && EditorRange.Intersects(range);
        }

        /// <summary>
        /// Both default to true and are overwritten only by StartEditing.
        /// </summary>
        public bool FullEdit { get; private set; } = true;

        public bool Focus { get; private set; } = true;
    }

    /// <summary>
    /// Keyboard-based interaction handler for the <see cref="C1GridControl"/>.
    /// </summary>
    public class GridControlKeyboardHandler
    {
        /// <summary>
        /// Set while a typed character is starting an edit. It stops Tab from being treated as grid
        /// navigation during that window.
        /// </summary>
        private bool _isEnteringText = false;

        /// <summary>
        /// Gets reference to the <see cref="C1GridControl"/> that the handler is associated with.
        /// </summary>
        public C1GridControl Grid { get; internal set; }

        /// <summary>
        /// Handles text input.
        /// </summary>
        /// <param name="e">Text to enter into focus.</param>
        protected internal virtual void HandleInput(ChangeEventArgs e)
        {
            // A text event with no value starts nothing.
            if (e.Value == null)
                return;
            // A keystroke starts an edit only when none is active. Otherwise the text belongs to
            // the current editor.
            if (Grid.EditorRange == null)
                StartEditingByKeystroke(e);
        }

        /// <summary>
        /// Handles key down events.
        /// </summary>
        /// <param name="e">Info about pressed key.</param>
        /// <returns>True if key press is handled, false otherwise.</returns>
        protected internal virtual bool HandleKeyDown(KeyboardEventArgs e)
        {
            // The modifier flags and key name are read once, because every branch below depends on
            // them.
            bool alt = KeyboardEx.IsAltPressed(e);
            bool command = KeyboardEx.IsCommandPressed(e);
            bool ctrl = KeyboardEx.IsCtrlPressed(e);
            bool shift = KeyboardEx.IsShiftPressed(e);
            string key = KeyboardEx.GetKey(e);
            // In right-to-left layout, horizontal arrows are mirrored.
            bool leftToRight = !Grid.IsRTL();

            // navigate with tab
            if (key == "Tab" && Grid.KeyActionTab == GridTabAction.Cycle && !_isEnteringText)
            {
                // ensure editors do not capture tab by default
                GridControlRange navigableRange = GetVisibleNavigableRange();
                // Without a cursor, the boundary check is skipped and Tab always navigates.
                if (Grid.CursorRange != null)
                {
                    // Shift+Tab on the first cell, or Tab on the last visible cell, is not handled
                    // here. The event is left to the editor or the browser instead of wrapping
                    // around.
                    if ((shift && Grid.CursorRange.Row == 0 && Grid.CursorRange.Column == 0) ||
                        (!shift && Grid.CursorRange.Row2 == navigableRange.Row2 && Grid.CursorRange.Column2 == navigableRange.Column2))
                    {
                        // forbid cycling during navigation on active editor (allow for tabbing to loop in editor)
                        // we don't want NumberEditor capture Tab at the first or last cell and other editor loses the ability to Tab
                        return false;
                    }
                }
                // Navigation happens only if the edit actually ends. Tab is still reported as
                // handled either way, so focus does not leave the grid while a veto is active.
                if (Grid.FinishEditing(false, true))
                {
                    if (shift)
                        Navigate(navigableRange, -1, 0, false, false, true);
                    else
                        Navigate(navigableRange, +1, 0, false, false, true);
                }
                // Arrow and page keys are taken by the grid only when no editor exists or the
                // editor is not in full edit mode. In full edit mode the key falls through to the
                // editor, for caret movement.
                return true;
            }

            // navigate with arrows, page, home, end
            if (key == "ArrowLeft")
            {
                // If a handler vetoes ending the edit, the key is still consumed and the cursor
                // stays put.
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                        Navigate(GetVisibleNavigableRange(), leftToRight ? -1 : +1, 0, shift, ctrl, false);
                    return true;
                }
            }
            else if (key == "ArrowRight")
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                        Navigate(GetVisibleNavigableRange(), leftToRight ? +1 : -1, 0, shift, ctrl, false);
                    return true;
                }
            }
            else if (key == "ArrowUp")
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                        Navigate(GetVisibleNavigableRange(), 0, -1, shift, ctrl, false);
                    return true;
                }
            }
            else if (key == "ArrowDown")
            {
                if (Grid.EditorRange == null || !Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                        Navigate(GetVisibleNavigableRange(), 0, +1, shift, ctrl, false);
                    return true;
                }
            }
            else if (key == "PageUp")
            {
                if (this.Grid.EditorRange == null || !this.Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        // One page equals the number of rows currently in view. For example, 20
                        // visible rows make PageDown move 20 visible rows.
                        int pageRows = Grid.ViewRange.RowsCount;
                        NavigatePageUpDown(this.GetVisibleNavigableRange(), -pageRows, shift);
                    }
                    return true;
                }
            }
            else if (key == "PageDown")
            {
                if (this.Grid.EditorRange == null || !this.Grid.FullEdit)
                {
                    if (Grid.FinishEditing(false, true))
                    {
                        int pageRows = Grid.ViewRange.RowsCount;
                        this.NavigatePageUpDown(this.GetVisibleNavigableRange(), pageRows, shift);
                    }
                    return true;
                }
            }
            else if (key == "Home")
            {
                // Home always jumps to the first column (ctrl is passed as true). With Ctrl it
                // also jumps to the first row. These branches never report the key as handled.
                if (Grid.FinishEditing(false, true))
                    this.Navigate(this.GetVisibleNavigableRange(), -1, ctrl ? -1 : 0, shift, true, false);
            }
            else if (key == "End")
            {
                if (Grid.FinishEditing(false, true))
                    this.Navigate(this.GetVisibleNavigableRange(), +1, ctrl ? +1 : 0, shift, true, false);
            }
            // F2 or ALT+ENTER starts edit
            else if (key == "F2" || (alt && key == "Enter"))
            {
                // F2 and Alt+Enter open a full edit with focus, but only when no edit is active
                // and a cursor exists.
                if (Grid.EditorRange == null && Grid.CursorRange != null)
                {
                    return this.Grid.StartEditing(Grid.CursorRange, true, true);
                }
            }
            else if (key == "Enter")
            {
                // Enter ends an active edit and then may move down in the same keypress. The move
                // runs only if the edit really ended.
                bool result = false;
                if (Grid.EditorRange != null)
                {
                    // enter finishes edit
                    Grid.FinishEditing(false);
                    result = true;
                }
                // The move down stops at the last visible navigable row. It never wraps.
                if (Grid.EditorRange == null && Grid.KeyActionEnter == GridEnterAction.MoveDown && Grid.CursorRange != null && Grid.CursorRange.Row < GetVisibleNavigableRange().Row2)
                {
                    // enter moves down
                    if (Grid.SetCursor(Grid.CursorRange.Row + 1, Grid.CursorRange.Column))
                        Grid.Select(Grid.CursorRange, true, false);
                    result = true;
                }
                return result;
            }
            // Escape cancels edit
            else if (key == "Escape")
            {
                if (Grid.EditorRange != null)
                {
                    // Escape discards changes: cancelEdits is true.
                    return Grid.FinishEditing(true);
                }
            }
            // Process CTRL-A selection
            else if (key == "KeyA" && (ctrl || command))
            {
                // Ctrl+A and Cmd+A both select everything, whether or not an edit is active.
                Grid.SelectAll();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts a non-full edit from a typed character, then hands focus to the editor's text
        /// box. The flag is always reset in finally, even if an await throws.
        /// </summary>
        private async Task StartEditingByKeystroke(ChangeEventArgs e)
        {
            try
            {
                _isEnteringText = true;
                if (this.Grid.CursorRange != null && this.Grid.StartEditing(this.Grid.CursorRange, false, false))
                {
                    // The one-millisecond delay yields so the refresh started by StartEditing can
                    // render and register the editor before it is looked up.
                    await Task.Delay(1);
                    if (this.Grid.ActiveEditor as C1View is not null)
                        await (this.Grid.ActiveEditor as C1View).AwaitInitialized();
                    // ActiveEditor may still be null if the editor was not created in time. In
                    // that case no text box is found and focus stays where it is.
                    C1TextBox textbox = this.Grid.ActiveEditor?.GetChildren(true, true).OfType<C1TextBox>().FirstOrDefault();
                    if (textbox != null)
                    {
                        await ((C1View)textbox).AwaitInitialized();
                        await this.Grid.TransferFocus(textbox);
                    }
                }
                else
                {
                    // If the edit did not start, the hidden input is cleared so the typed
                    // character does not linger in it.
                    await Grid.ClearHiddenTextBox();
                }
            }
            finally
            {
                _isEnteringText = false;
            }
        }

        #region Navigation

        /// <summary>
        /// deltaX and deltaY are steps in visible cells. With cycle set, movement wraps across
        /// rows; with ctrl set, it jumps to the edge of the navigable range. Shift together with a
        /// range selection mode changes the selection instead of moving the cursor.
        /// </summary>
        private void Navigate(GridControlRange navigableRange, int deltaX, int deltaY, bool shift, bool ctrl, bool cycle = false)
        {
            // initialize
            GridControlRange cursor = this.Grid.CursorRange;
            if (cursor == null)
            {
                if (navigableRange.IsEmpty)
                    return;
                // With no cursor but a non-empty range, movement starts from cell (0,0).
                cursor = new GridControlRange(0, 0);
            }

            // shift+: expands or contracts selection
            GridControlRange selection = this.Grid.Selection;
            // Single-cell or none selection modes ignore Shift and just move the cursor.
            if (shift && selection != null && (Grid.SelectionMode == GridSelectionMode.CellRange || Grid.SelectionMode == GridSelectionMode.RowRange || Grid.SelectionMode == GridSelectionMode.ColumnRange))
            {
                GridControlRange newSelection = null;
                GridControlRange movingCell = null;

                // ctrl+shift+: extends
                if (ctrl)
                {
                    newSelection = selection;
                    movingCell = cursor;
                    if (deltaY != 0)
                    {
                        // Ctrl + Shift + Up/Down
                        newSelection = new GridControlRange(
                            deltaY > 0 ? cursor.Row : navigableRange.Row,
                            newSelection.Column,
                            deltaY > 0 ? Grid.Adapter.RowsCount - cursor.Row : cursor.Row + cursor.RowsCount - navigableRange.Row,
                            newSelection.ColumnsCount);
                        // The moving cell marks the edge that gets scrolled into view: the last
                        // row when going down, the first navigable row when going up.
                        movingCell = new GridControlRange(deltaY > 0 ? Grid.Adapter.RowsCount - 1 : navigableRange.Row, movingCell.Column);
                    }
                    if (deltaX != 0)
                    {
                        // Ctrl + Shift + Left/Right
                        newSelection = new GridControlRange(
                            newSelection.Row,
                            deltaX > 0 ? cursor.Column : navigableRange.Column,
                            newSelection.RowsCount,
                            deltaX > 0 ? Grid.Adapter.ColumnsCount - cursor.Column : cursor.Column + cursor.ColumnsCount - navigableRange.Column);
                        movingCell = new GridControlRange(movingCell.Row, deltaX > 0 ? Grid.Adapter.ColumnsCount - 1 : navigableRange.Column);
                    }
                    // The extended range is widened so that no merged block is cut in half.
                    newSelection = Grid.ExpandToMergedRanges(newSelection);
                }
                // shift+: pulls cursor with selection augmentation
                else
                {
                    // Shift first tries to shrink the selection from the edge away from the
                    // cursor. Only when that edge touches the cursor does the selection grow. A
                    // horizontal result overwrites a vertical one, which is fine because only one
                    // delta is non-zero per key.
                    if (deltaY != 0 && !ReduceSelectionVertically(selection, cursor, deltaY, out newSelection, out movingCell))
                        AugmentSelectionVertically(navigableRange, selection, cursor, deltaY, out newSelection, out movingCell);
                    if (deltaX != 0 && !ReduceSelectionHorizontally(selection, cursor, deltaX, out newSelection, out movingCell))
                        AugmentSelectionHorizontally(navigableRange, selection, cursor, deltaX, out newSelection, out movingCell);
                }

                // An unchanged or missing result skips both selecting and scrolling.
                if (newSelection != null && newSelection != selection)
                {
                    Grid.Select(newSelection, false, true);
                    Grid.ScrollIntoView(movingCell, 8, true);
                }
            }
            // just move cursor without selection update
            else
            {
                // normal: calculate next valid cell and update
                GridControlRange newCursor = null;
                if (cycle)
                {
                    // Tab navigation wraps to the next or previous row at the column edges and
                    // skips cells covered by a merge.
                    newCursor = GetNextRange(navigableRange, cursor, deltaX, deltaY);
                }
                else if (ctrl)
                {
                    newCursor = new GridControlRange(
                        deltaY == 0 ? cursor.Row : (deltaY < 0 ? navigableRange.Row : navigableRange.Row2),
                        deltaX == 0 ? cursor.Column : (deltaX < 0 ? navigableRange.Column : navigableRange.Column2));
                }
                else
                {
                    // Plain movement counts only visible rows and columns, and the result is held
                    // within the navigable range.
                    newCursor = new GridControlRange(
                        MathEx.Between(navigableRange.Row, navigableRange.Row2, SumRows(navigableRange, cursor.Row, cursor.Column, deltaY), true),
                        MathEx.Between(navigableRange.Column, navigableRange.Column2, SumColumns(navigableRange, cursor.Row, cursor.Column, deltaX), true));
                }
                if (Grid.SetCursor(newCursor.Row, newCursor.Column) && Grid.CursorRange != null)
                {
                    // The cursor is widened to its merged block, so the scroll and selection cover
                    // the whole block.
                    GridControlRange mergedCursor = Grid.Adapter.GetMergedRange(Grid.CursorRange);
                    // move cursor into view
                    Grid.ScrollIntoView(mergedCursor, 8, true);
                    // select only if selection currently exists
                    if (Grid.SelectionMode != C1.Blazor.Grid.GridSelectionMode.None)
                        Grid.Select(mergedCursor, false, true);
                }
            }
        }

        /// <summary>
        /// Page movement of deltaY rows (negative for up). Shift grows or shrinks the row selection
        /// by a page, then scrolls by a page anchored at the selection edge.
        /// </summary>
        private void NavigatePageUpDown(GridControlRange navigableRange, int deltaY, bool shift)
        {
            // initialize
            GridControlRange cursor = Grid.CursorRange;
            // Without a cursor, paging does nothing.
            if (cursor == null)
                return;

            // shift+: expands or contracts selection
            GridControlRange selection = Grid.Selection;
            C1GridControl owner = Grid;
            GridControlAdapter adapter = owner.Adapter;
            if (shift && selection != null && (owner.SelectionMode == GridSelectionMode.CellRange || owner.SelectionMode == GridSelectionMode.RowRange))
            {
                GridControlRange newSelection = selection;
                GridControlRange movingCell = cursor;
                GridControlRange selectionToScroll = null;
                bool scrollToStart = false;
                if (deltaY != 0)
                {
                    int rowsCount = adapter.RowsCount;
                    // selecting down
                    if (deltaY > 0 && newSelection.Row + newSelection.RowsCount < rowsCount ||
                        deltaY < 0 && (newSelection.Row > navigableRange.Row || newSelection.RowsCount > 1 && newSelection.RowsCount < rowsCount))
                    {
                        // selecting down
                        int y;
                        int h;
                        if (deltaY > 0)
                        {
                            y = newSelection.Row;
                            // When the cursor is below the top of the selection, the top edge
                            // moves down by a page, so the selection shrinks toward the cursor. If
                            // that would leave a negative height, the selection restarts at the
                            // cursor and is one page tall.
                            if (movingCell.Row > y)
                            {
                                // already at start - scroll only
                                y += deltaY;
                                h = newSelection.RowsCount - deltaY;
                                if (h < 0)
                                {
                                    y = movingCell.Row;
                                    h = deltaY;
                                }
                                scrollToStart = true;
                            }
                            else
                            {
                                y = movingCell.Row;
                                h = newSelection.RowsCount + deltaY;
                                // Growing downward is clipped to the last row. For example, with
                                // rowsCount 50, y 40 and h 15, h becomes 10.
                                if (y + h > rowsCount)
                                {
                                    h = rowsCount - y;
                                }
                            }
                        }
                        // selecting up
                        else
                        {
                            // This branch applies once the viewport has scrolled past its first
                            // rows. Otherwise the selection is grown upward directly from its top.
                            if (adapter.GetRowAtPosition(Grid.ContentPanel.DisplayRange, Grid.ContentPanel.Viewport.Top, true) > 1)
                            {
                                y = newSelection.Row;
                                if (movingCell.Row > y)
                                {
                                    // already at start - scroll only
                                    y += deltaY;
                                    if (y < navigableRange.Row)
                                        y = navigableRange.Row;
                                    h = newSelection.RowsCount - deltaY;
                                    scrollToStart = true;
                                }
                                else
                                {
                                    h = newSelection.RowsCount + deltaY;
                                    if (h < 0)
                                    {
                                        y += deltaY;
                                        // Crossing above the top turns the selection around, so it
                                        // grows up from the anchor. Clamping to the first
                                        // navigable row keeps its bottom on the cursor.
                                        h = -deltaY + 1;
                                        if (y < navigableRange.Row)
                                        {
                                            y = navigableRange.Row;
                                            h = movingCell.Row - y + 1;
                                        }
                                        scrollToStart = true;
                                    }
                                    else if (h == 0)
                                        h = 1;
                                }
                            }
                            else
                            {
                                y = Math.Max(navigableRange.Row, newSelection.Row + deltaY);
                                h = newSelection.Row + newSelection.RowsCount - deltaY;
                                if (y + h > movingCell.Row)
                                    h = movingCell.Row - y + 1;
                                scrollToStart = true;
                            }
                        }
                        // expand
                        GridControlRange extendedSelectionY = new GridControlRange(y, newSelection.Column, h, newSelection.ColumnsCount);
                        // Merged blocks are absorbed so the paged selection never splits one.
                        newSelection = owner.ExpandToMergedRanges(extendedSelectionY);
                        selectionToScroll = new GridControlRange(
                              scrollToStart ? newSelection.Row : newSelection.Row + Math.Max(0, newSelection.RowsCount - 1),
                              -1);
                    }
                }
                if (newSelection != null && newSelection != selection)
                {
                    // The page scroll runs from the old edge to the new one, with the start or end
                    // edge chosen by scrollToStart.
                    owner.ScrollAPage(scrollToStart ? selection.Row : selection.Row + selection.RowsCount - 1, selectionToScroll.Row, true);
                    owner.Select(newSelection, false, true);
                }
            }
            // just move cursor without selection update
            else
            {
                // normal: calculate next valid cell and update
                GridControlRange newCursor =
                        new GridControlRange(
                        MathEx.Between(navigableRange.Row, navigableRange.Row2, SumRows(navigableRange, cursor.Row, cursor.Column, deltaY), true),
                        MathEx.Between(navigableRange.Column, navigableRange.Column2, SumColumns(navigableRange, cursor.Row, cursor.Column, 0), true));
                // Without Shift, only the row changes by a page; the column delta is 0.
                if (owner.SetCursor(newCursor.Row, newCursor.Column) && Grid.CursorRange != null)
                {
                    GridControlRange mergedCursor = owner.Adapter.GetMergedRange(Grid.CursorRange);
                    // move cursor into view
                    owner.ScrollAPage(cursor.Row, mergedCursor.Row, true);
                    // select only if selection currently exists
                    if (owner.SelectionMode != GridSelectionMode.None)
                        owner.Select(mergedCursor, false, true);
                }
            }
        }

        /// <summary>
        /// Trims hidden rows and columns off each end of the adapter's navigable range. Hidden ones
        /// in the middle remain. If everything is hidden, the counts become 0 and the range is
        /// empty.
        /// </summary>
        private GridControlRange GetVisibleNavigableRange()
        {
            var range = this.Grid.Adapter.NavigableRange;
            var row = range.Row;
            var col = range.Column;
            var row2 = range.Row2;
            var col2 = range.Column2;
            while (row <= range.Row2 && !this.Grid.Adapter.GetRowInfo(row).IsVisible)
            {
                row++;
            }
            while (row2 >= range.Row && !this.Grid.Adapter.GetRowInfo(row2).IsVisible)
            {
                row2--;
            }
            while (col <= range.Column2 && !this.Grid.Adapter.GetColumnInfo(col).IsVisible)
            {
                col++;
            }
            while (col2 >= range.Column && !this.Grid.Adapter.GetColumnInfo(col2).IsVisible)
            {
                col2--;
            }
            return new GridControlRange(row, col, Math.Max(0, row2 - row + 1), Math.Max(0, col2 - col + 1));
        }

        /// <summary>
        /// Steps from the current cell to the next one and wraps at the column edges. Cells whose
        /// merge starts in an earlier row are skipped, so each merged block is visited only from
        /// its first row.
        /// </summary>
        private GridControlRange GetNextRange(GridControlRange navigableRange, GridControlRange current, int deltaX, int deltaY)
        {
            bool valid = false;
            int y = SumRows(navigableRange, current.Row, current.Column, deltaY);
            int x = SumColumns(navigableRange, current.Row, current.Column, deltaX);
            while (y <= navigableRange.Row2 && !valid)
            {
                while (x <= navigableRange.Column2 + 1 && !valid)
                {
                    if (x > navigableRange.Column2)
                    {
                        x = navigableRange.Column;
                        // Passing the last column goes to the first column of the next row, and
                        // after the last row it wraps to row 0.
                        y = y + 1 > navigableRange.Row2 ? 0 : y + 1;
                    }
                    else if (x < navigableRange.Column)
                    {
                        x = navigableRange.Column2;
                        y = y - 1 < 0 ? navigableRange.Row2 : y - 1;
                    }
                    var mergedRange = Grid.Adapter.GetMergedRange(new GridControlRange(y, x));
                    if (mergedRange.Row < y)
                    {
                        // A cell that continues a merge from above is skipped, jumping past the
                        // merge in the direction of travel.
                        x = Math.Sign(deltaX) > 0 ? mergedRange.Column2 + 1 : mergedRange.Column - 1;
                    }
                    else
                    {
                        valid = true;
                    }
                }
            }
            return new GridControlRange(y, x);
        }

        /// <summary>
        /// Tries to drop the edge row slice opposite to the direction of travel: the top slice when
        /// moving down, the bottom slice when moving up. This fails when that slice holds the
        /// cursor, which is the selection anchor.
        /// </summary>
        private bool ReduceSelectionVertically(GridControlRange selection, GridControlRange cursor, int deltaY, out GridControlRange newSelection, out GridControlRange movingCell)
        {
            // try to get next row to cut
            var rowSelection = new GridControlRange(deltaY > 0 ? selection.Row : selection.Row + selection.RowsCount - 1,
                selection.Column, 1, selection.ColumnsCount);
            // The slice is widened over merged blocks, so a whole merge is removed at once.
            rowSelection = Grid.ExpandToMergedRanges(rowSelection);

            // cursor is outside slice - remove slice and update
            if (!rowSelection.Intersects(cursor))
            {
                newSelection = selection.SubstractRows(rowSelection);
                movingCell = new GridControlRange(deltaY > 0 ? newSelection.Row : newSelection.Row + newSelection.RowsCount - 1, -1);
                return true;
            }

            // no change
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// Adds one row on the side away from the cursor. Downward growth is bounded by the row
        /// count and upward growth by the first navigable row.
        /// </summary>
        private bool AugmentSelectionVertically(GridControlRange navigableRange, GridControlRange selection, GridControlRange cursor, int deltaY, out GridControlRange newSelection, out GridControlRange movingCell)
        {
            if ((deltaY > 0 && selection.Row + selection.RowsCount < Grid.Adapter.RowsCount) || (deltaY < 0 && selection.Row > navigableRange.Row))
            {
                // add slice
                GridControlRange cell = new GridControlRange(
                    deltaY > 0 ? selection.Row : selection.Row - 1, selection.Column,
                    selection.RowsCount + 1, selection.ColumnsCount);
                newSelection = Grid.ExpandToMergedRanges(cell);
                movingCell = new GridControlRange(
                    deltaY > 0 ? newSelection.Row + Math.Max(0, newSelection.RowsCount - 1) : newSelection.Row, -1);
                return true;
            }

            // no more slices
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// This is the column counterpart of ReduceSelectionVertically. The left or right edge
        /// slice is removed unless it contains the cursor.
        /// </summary>
        private bool ReduceSelectionHorizontally(GridControlRange selection, GridControlRange cursor, int deltaX, out GridControlRange newSelection, out GridControlRange movingCell)
        {
            // try to get next slice
            int colIndex = deltaX > 0 ? selection.Column : selection.Column + selection.ColumnsCount - 1;
            GridControlRange sliceSelection = new GridControlRange(selection.Row, colIndex, selection.RowsCount, 1);
            sliceSelection = Grid.ExpandToMergedRanges(sliceSelection);

            // cursor is outside slice - remove slice and update
            if (!sliceSelection.Intersects(cursor))
            {
                newSelection = selection.SubstractColumns(sliceSelection);
                movingCell = new GridControlRange(-1, deltaX > 0 ? newSelection.Column : newSelection.Column + newSelection.ColumnsCount - 1);
                return true;
            }

            // no change
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// This is the column counterpart of AugmentSelectionVertically. One column is added,
        /// bounded by the column count or the first navigable column.
        /// </summary>
        private bool AugmentSelectionHorizontally(GridControlRange navigableRange, GridControlRange selection, GridControlRange cursor, int deltaX, out GridControlRange newSelection, out GridControlRange movingCell)
        {
            // try to get next slice
            if ((deltaX > 0 && selection.Column + selection.ColumnsCount < Grid.Adapter.ColumnsCount) || (deltaX < 0 && selection.Column > navigableRange.Column))
            {
                int colIndex = deltaX > 0 ? selection.Column : selection.Column - 1;
                GridControlRange sliceSelection = new GridControlRange(selection.Row, colIndex,
                    selection.RowsCount, selection.ColumnsCount + 1);
                newSelection = Grid.ExpandToMergedRanges(sliceSelection);
                movingCell = new GridControlRange(-1,
                    deltaX > 0 ? newSelection.Column + Math.Max(0, newSelection.ColumnsCount - 1) : newSelection.Column);
                return true;
            }

            // no more slices
            newSelection = null;
            movingCell = null;
            return false;
        }

        /// <summary>
        /// Moves delta visible rows from row, jumping over whole merged blocks in the given column
        /// and not counting hidden rows. It stops at the last valid row if the range edge comes
        /// first.
        /// </summary>
        private int SumRows(GridControlRange navigableRange, int row, int column, int delta)
        {
            int result = row;
            int current = row;
            while (Math.Abs(delta) > 0)
            {
                GridControlRange mergedRange = Grid.Adapter.GetMergedRange(new GridControlRange(current, column));
                current = Math.Sign(delta) > 0 ? mergedRange.Row2 + 1 : mergedRange.Row - 1;
                if (current < 0 || current > navigableRange.Row2)
                    break;
                if (Grid.Adapter.GetRowInfo(current).IsVisible)
                {
                    delta -= Math.Sign(delta);
                    result = current;
                }
            }
            return result;
        }

        /// <summary>
        /// Works like SumRows for columns, except that at the edge it returns the out-of-range
        /// index itself. For example, stepping right from the last column returns Column2 + 1,
        /// which is how GetNextRange detects a wrap.
        /// </summary>
        private int SumColumns(GridControlRange navigableRange, int row, int column, int delta)
        {
            int  result = column;
            int current = column;
            while (Math.Abs(delta) > 0)
            {
                GridControlRange mergedRange = Grid.Adapter.GetMergedRange(new GridControlRange(row, current));
                current = Math.Sign(delta) > 0 ? mergedRange.Column2 + 1 : mergedRange.Column - 1;
                if (current < 0 || current > navigableRange.Column2)
                {
                    result = current;
                    break;
                }
                if (Grid.Adapter.GetColumnInfo(current).IsVisible)
                {
                    delta -= Math.Sign(delta);
                    result = current;
                }
            }
            return result;
        }
        #endregion Navigation
    }

    /// <summary>
    /// Represents the width or height of a Grid.Column or Grid.Row.
    /// </summary>
    /// <remarks>
    /// GridLength with value of type Auto is not supported (will throw a <see cref="NotSupportedException"/>).
    /// For the same results, use <see cref="GridLengthEx.Default"/> value.
    /// </remarks>
    [System.Diagnostics.DebuggerDisplay("{Value}.{GridUnitType}")]
    public struct GridLength
    {
        /// <summary>
        /// Star is created once, with weight 1.
        /// </summary>
        static GridLength()
        {
            Star = new GridLength(1, GridUnitType.Star);
        }

        /// <summary>
        /// Initializes a new instance of the GridLength structure using a passed in <see cref="double" />.
        /// </summary>
        /// <param name="value">A passed in value.</param>
        public GridLength(double value) : this(value, GridUnitType.Absolute)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GridLength structure by using pixel and GridUnitType values.
        /// </summary>
        /// <param name="value">A pixel value.</param>
        /// <param name="type">The GridUnitType value of the size.</param>
        public GridLength(double value, GridUnitType type)
        {
            this.Value = value;
            this.GridUnitType = type;
        }

        /// <summary>
        /// Gets a value that represents a length that fills the available space after all other lengths are accounted for.
        /// </summary>
        public static GridLength Star { get; }

        /// <summary>
        /// Gets the <see cref="GridUnitType" /> for this <see cref="GridLength" />.
        /// </summary>
        /// <returns>
        /// The <see cref="GridUnitType" /> for this <see cref="GridLength" />.
        /// </returns>
        public GridUnitType GridUnitType { get; private set; }

        /// <summary>
        /// Gets a value that represents a length.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="GridLength" /> has a <see cref="GridUnitType" />
        /// value of <see cref="GridUnitType.Absolute" />; otherwise, <c>false</c>.
        /// The default is <c>false</c>.
        /// </value>
        public bool IsAbsolute
        {
            // A default-constructed value has a unit type of 0, so it is treated as Absolute only
            // if Absolute is the enum's zero value.
            get { return this.GridUnitType == GridUnitType.Absolute; }
        }

        /// <summary>
        /// Gets a value that represents a length that sizes to the content that it contains.
        /// </summary>
        /// <value>
        /// Always <c>false</c>, as Auto lengths are not supported.
        /// </value>
        public bool IsAuto
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value that represents a length that is a weighted proportion of available space.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="GridLength" /> has a <see cref="GridUnitType" />
        /// value of <see cref="GridUnitType.Star" />; otherwise, <c>false</c>.
        /// The default is <c>false</c>.
        /// </value>
        public bool IsStar
        {
            get { return this.GridUnitType == GridUnitType.Star; }
        }

        /// <summary>
        /// Gets the value for this <see cref="GridLength" />.
        /// </summary>
        /// <returns>
        /// The value for this <see cref="GridLength" />.
        /// </returns>
        public double Value { get; private set; }

        /// <summary>
        /// Indicates whether an object is identical to this instance.
        /// </summary>
        /// <param name="obj">The object to compare against this <see cref="GridLength" /> instance.</param>
        /// <returns>
        /// <c>true</c> if the two values are identical; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (!(obj is GridLength length))
                return false;
            // Exact double equality is used, so values that differ only by rounding are unequal.
            return length.GridUnitType == this.GridUnitType && length.Value == this.Value;
        }

        /// <summary>
        /// Returns a hash code value.
        /// </summary>
        /// <returns>
        /// A hash code value.
        /// </returns>
        public override int GetHashCode()
        {
            return Value.GetHashCode() ^ this.GridUnitType.GetHashCode();
        }

        /// <summary>
        /// Returns a string representation of GridLength in the form value.unit type.
        /// </summary>
        /// <returns>A string representation of this GridLength instance.</returns>
        public override string ToString()
        {
            return string.Format("{0}.{1}", Value, GridUnitType);
        }

        /// <summary>
        /// Makes a GridLength with specified width and <see cref="GridUnitType.Absolute"/> unit type.
        /// </summary>
        /// <param name="absoluteValue">Specified width (absolute).</param>
        /// <returns>Instance of <see cref="GridLength"/> based on specified values.</returns>
        public static implicit operator GridLength(double absoluteValue)
        {
            return new GridLength(absoluteValue);
        }

        /// <summary>
        /// Converts from string to a GridLength.
        /// </summary>
        /// <param name="lengthString">String representation of GridLength.</param>
        /// <returns>Instance of <see cref="GridLength"/> based on specified values.</returns>
        public static implicit operator GridLength(string lengthString)
        {
            return GridLength.Parse(lengthString);
        }

        /// <summary>
        /// Parses a GridLength value.
        /// </summary>
        /// <param name="lengthString">String to parse from.</param>
        /// <returns>Instance of <see cref="GridLength"/> based on specified values.</returns>
        public static GridLength Parse(string lengthString)
        {
            // Null or whitespace becomes an empty string, and matching ignores case.
            lengthString = lengthString?.Trim()?.ToLower() ?? "";
            if (lengthString == "auto")
                throw new NotSupportedException("Auto length is not supported");

            // check unit type
            double value = 1;

            if (lengthString.EndsWith("*"))
            {
                // A failed parse leaves value at 0, not 1, because TryParse writes 0 on failure.
                // So "*" becomes a star of weight 0 and "abc" an absolute length of 0.
                double.TryParse(lengthString.Substring(0, lengthString.Length - 1), out value);
                return new GridLength(value, GridUnitType.Star);
            }

            // The number is parsed with the current culture, so the decimal separator depends on
            // the locale.
            double.TryParse(lengthString, out value);
            return new GridLength(value, GridUnitType.Absolute);
        }

        /// <summary>
        /// Computes sum of two grid lengths.
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <returns>Cummulative sum of the two grid lengths.</returns>
        public static GridLength operator +(GridLength l1, GridLength l2)
        {
            return GridLengthEx.Sum(l1, l2);
        }
    }



    /// <summary>
    /// Contains helper methods for <see cref="GridLength"/> type.
    /// </summary>
    /// <seealso cref="GridLength"/>
    internal static class GridLengthEx
    {
        /// <summary>
        /// Calculates sum of two <see cref="GridLength"/> values enhanced with Star value semantics.
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        public static GridLength Sum(this GridLength l1, GridLength l2)
        {
            // Any star operand makes the sum a star of weight 1, dropping both values. For
            // example, 2* + 3* gives 1*, and 10 + 20 gives 30.
            if (l1.IsStar  || l2.IsStar )
                return Star;
            return new GridLength(l1.Value + l2.Value);
        }

        /// <summary>
        /// Determines whether two values are equal or not.
        /// </summary>
        /// <param name="length1"></param>
        /// <param name="length2"></param>
        /// <returns>True, if sizes are equal, otherwise false.</returns>
        public static bool IsSame(this GridLength length1, GridLength length2)
        {
            return length1.GridUnitType == length2.GridUnitType && length1.Value == length2.Value;
        }

        /// <summary>
        /// Determines whether two GridLengths are equal or not when on or both of them can be null.
        /// </summary>
        /// <param name="length1"></param>
        /// <param name="length2"></param>
        /// <returns>True, if sizes are equal, otherwise false.</returns>
        public static bool IsSame(this GridLength? length1, GridLength? length2)
        {
            if (!length1.HasValue && !length2.HasValue)
                return true;
            if (!length1.HasValue || !length2.HasValue)
                return false;
            return length1.Value.IsSame(length2.Value);
        }

        /// <summary>
        /// Represents grid length that fills available space.
        /// </summary>
        public static GridLength Star
        {
            get
            {
                return GridLength.Star;
            }
        }

        /// <summary>
        /// Determines whether a length is default (not set).
        /// </summary>
        /// <param name="length"></param>
        /// <returns>True, if length is default, otherwise false.</returns>
        public static bool IsDefault(this GridLength length)
        {
            // Default here means unit type Auto with double.MaxValue as the value.
            return length.GridUnitType == GridUnitType.Auto && length.Value == double.MaxValue;
        }

        /// <summary>
        /// Gets a default grid length value.
        /// </summary>
        public static GridLength Default
        {
            get
            {
                return new GridLength(double.MaxValue, GridUnitType.Auto);
            }
        }

        /// <summary>
        /// Tries to use a source, if there is none, tries to use fallback, if none found, returns default.
        /// </summary>
        /// <param name="lenghts">Length sources to try.</param>
        internal static GridLength Cascade(params Func<GridLength>[] lenghts)
        {
            // The sources are evaluated lazily in order, and the first non-default one wins. Later
            // delegates never run once a match is found.
            foreach (var lenght in lenghts)
            {
                GridLength grdLen = lenght();
                if (!grdLen.IsDefault())
                    return grdLen;
            }
            return GridLengthEx.Default;
        }
    }
    
}
