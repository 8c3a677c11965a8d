using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using C1.WinUI.Core;
using System.ComponentModel;
using System.Windows.Input;
using Windows.UI.Core;
using Windows.Foundation;
using Windows.UI.Popups;
using Windows.ApplicationModel.DataTransfer;
using Windows.System;
using Windows.Foundation.Metadata;
using Windows.ApplicationModel;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using C1.DataCollection;
using C1.WinUI.Grid.Automation;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a grid control that displays data in a tabular format.
    /// </summary>
    public partial class FlexGrid : C1GridControl, IComponent
    {
        #region editing

        /// <summary>
        /// Gets the anchor and extent for the current edit.
        /// </summary>
        /// <value>The current edit range.</value>
        /// <remarks>
        /// If the cell editor edits only part of a cell, <see cref="EditorRange"/> specifies the cell
        /// or range of cells being edited.
        /// </remarks>
        public GridCellRange EditorRange
        {
            get
            {
                return CellFactory.ConvertToPanelRange(base.EditorRange).range;
            }
        }

        /// <summary>
        /// Starts editing the given range.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> to start editing.</param>
        /// <param name="fullEdit">Whether the entire range of cells should be edited.</param>
        /// <param name="focus">Whether the target editor should be focused.</param>
		/// <returns>A <see cref="bool"/> value that indicates whether the edit has begun.</returns>
        public override bool StartEditing(GridControlRange range, bool fullEdit = true, bool focus = true)
        {
            var ra = CellFactory.ConvertToPanelRange(range).range;
            var task = StartEditingAsync(ra.Row, ra.Column, fullEdit, focus);
            // The task is not awaited here, so this overload reports true only when the edit
            // completes synchronously. If row editing has to wait on the semaphore or on an
            // awaited commit, the caller gets false even though editing may still start later.
            if (task.Status != TaskStatus.RanToCompletion)
            {
                return false;
            }

            return task.Result;
        }
        /// <summary>
        /// Starts editing the gride cell at the given position.
        /// </summary>
        /// <param name="row">Row index of the cell.</param>
        /// <param name="col">Column index of the cell.</param>
        /// <param name="fullEdit">Whether the complete content should be edited.</param>
        /// <param name="focus">Whether the grid cell should be focused.</param>
        /// <returns>True if editing has been started; otherwise, false.</returns>
        public bool StartEditing(int row, int col, bool fullEdit = true, bool focus = true)
        {
            var task = StartEditingAsync(row, col, fullEdit, focus);
            // A pending task is reported as false rather than blocked on, so this caller thread
            // never waits for the row editing to finish.
            if (task.Status != TaskStatus.RanToCompletion)
            {
                return false;
            }

            return task.Result;
        }

        /// <summary>
        /// Starts editing the grid cell at the given position.
        /// </summary>
        /// <param name="row">The index of the row for the cell.</param>
        /// <param name="col">The index of the column for the cell.</param>
        /// <param name="fullEdit">Whether the complete content should be edited.</param>
        /// <param name="focus">Whether the grid cell should be focused.</param>
        /// <returns>Returns boolean value that indicates editing has begun.</returns>
        public Task<bool> StartEditingAsync(int row, int col, bool fullEdit = true, bool focus = true)
        {
            return StartEditingAsync(this.Rows[row], this.Columns[col], fullEdit, focus);
        }
        /// <summary>
        /// Starts editing the grid cell at the given position.
        /// </summary>
        /// <param name="row">The target row for the cell.</param>
        /// <param name="col">The target column for the cell.</param>
        /// <param name="fullEdit">Whether the complete content should be edited.</param>
        /// <param name="focus">Whether the grid cell should be focused.</param>
        public async Task<bool> StartEditingAsync(GridRow row, GridColumn col, bool fullEdit = true, bool focus = true)
        {
            // This is captured before the row edit begins. It lets a row edit opened only for this
            // call be closed again if the cell editor refuses to start.
            var wasRowEditing = _editingRow >= 0;

            // Start row editing first if necessary
            var rowEditing = await StartRowEditing(row, col);
            if (!rowEditing.Item1)
            {
                return false;
            }

            // starting the row may move the editing column
            var colIndex = rowEditing.Item2;

            // StartRowEditing can finish a previous row edit, such as inserting the new row, which
            // may leave this row without a valid index.
            if (row.Index < 0)
            {
                return false;
            }

            // Panel-relative row and column are turned into global coordinates, because the base
            // class works in global ranges that include headers.
            var isCellEditing = base.StartEditing(new GridControlRange(this.CellFactory.ConvertToGlobalRow(false, row.Index), this.CellFactory.ConvertToGlobalColumn(false, colIndex)), fullEdit, focus);

            // A row that was already in edit before this call stays in edit. Only a row edit
            // opened by this call is cancelled, uncancellably, when no cell editor opens.
            if (!wasRowEditing && !isCellEditing)
            {
                // finish editing on this row if no cell editing could be started
                await this.FinishRowEditing(true, false);
            }

            return isCellEditing;
        }

        internal async Task AfterCursorChanged(GridCellRange range)
        {
            // Moving the cursor within the editing row keeps the row edit open. Moving to another
            // row commits it, cancellably, so a handler can keep the edit.
            if (_editingRow >= 0 && range != null && range.Row != _editingRow)
            {
                await FinishRowEditing(false);
            }
        }

        internal GridRowEditingState GetRowEditingState(int row)
        {
            // Rows being removed report the shared state (Removing) so their headers render as
            // such while the delete runs.
            if (row == _editingRow || _removingRows.Contains(row))
            {
                return _editingRowState;
            }
            else
            {
                return GridRowEditingState.Normal;
            }
        }

        private bool IsBusy
        {
            get
            {
                // These transitional states mean a begin, finish or remove is already running.
                // StartRowEditing refuses to start another one in the meantime.
                return _editingRowState == GridRowEditingState.Finishing ||
                    _editingRowState == GridRowEditingState.Beginning ||
                    _editingRowState == GridRowEditingState.Removing;
            }
        }

        internal Task<Tuple<bool, int>> StartRowEditing(int row, int col)
        {
            return StartRowEditing(this.Rows[row], this.Columns[col]);
        }
        /// <summary>
        /// This returns whether the row is ready for cell editing, together with the column to
        /// edit. For the new row, that column can move to the first editable column.
        /// </summary>
        internal async Task<Tuple<bool, int>> StartRowEditing(GridRow row, GridColumn column)
        {
            var colIndex = column.Index;
            if (IsReadOnly || IsBusy)
            {
                return Tuple.Create(false, colIndex);
            }
            if (_editingRow == row.Index)
            {
                return Tuple.Create(true, colIndex);
            }

            // The previous row is committed before the semaphore is taken, because
            // FinishRowEditing takes the same semaphore itself. If that commit is cancelled or
            // fails, the new row edit is not started.
            if (!await FinishRowEditing(false) || row.Index < 0)
            {
                return Tuple.Create(false, colIndex);
            }

            try
            {
                await _editingRowSemaphore.WaitAsync();

                // The state is checked again under the semaphore, since another await may have
                // started editing this row while this call waited.
                if (_editingRow == row.Index)
                {
                    return Tuple.Create(true, colIndex);
                }

                if (row.IsReadOnly)
                {
                    return Tuple.Create(false, colIndex);
                }

                // Rows that are neither the new row nor replaceable bound rows fall through and
                // return true without a row edit. Cell editing may still proceed on them.
                var boundRow = row as GridBoundRow;

                // start row editing for the new row or an editable bound row
                if (row == NewRow || (boundRow != null && boundRow.DataCollection.CanReplace(boundRow.DataIndex, boundRow.DataItem) && CellFactory.AllowEditing(new GridCellRange(row.Index, colIndex))))
                {
                    var ea = new GridCellEditEventArgs(true, GridCellType.Cell, new GridCellRange(row.Index, -1), null, false);
                    OnBeginningRowEdit(ea);
                    if (!ea.Cancel)
                    {
                        _editingRow = row.Index;
                        // Setting the Beginning state before refreshing lets the row headers show
                        // the transition. It also makes IsBusy reject re-entrant starts while
                        // BeginEdit runs.
                        _editingRowState = GridRowEditingState.Beginning;
                        for (int c = 0; c < CellFactory.RowHeaderColumnsCount; c++)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, c));
                        }
                        try
                        {
                            if (row == NewRow)
                            {
                                StartNewRow(ref colIndex);
                            }
                            else
                            {
                                var editableObject = boundRow.DataItem as IEditableObject;
                                if (editableObject != null)
                                {
                                    editableObject.BeginEdit();
                                }
                            }

                            _editingRowState = GridRowEditingState.Editing;
                        }
                        catch
                        {
                            // If BeginEdit or creating the new item throws, the row goes back to
                            // not editing and the failure is reported as false instead of being
                            // rethrown.
                            _editingRow = -1;
                            _editingRowState = GridRowEditingState.Normal;
                            return Tuple.Create(false, colIndex);
                        }

                        for (int c = 0; c < CellFactory.RowHeaderColumnsCount; c++)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, c));
                        }
                    }

                    return Tuple.Create(!ea.Cancel, colIndex);
                }

                // Rows that are neither new nor replaceable return true without entering row edit,
                // so cell editing can still be attempted.
                return Tuple.Create(true, colIndex);
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        /// <summary>
        /// Ends row editing.
        /// </summary>
        /// <param name="cancelEdits">Whether to cancel editing of a current row.</param>
        /// <returns>Returns a boolean value that indicates whether editing successfully finished.</returns>
        /// <remarks>
        /// Commit row data, switch EditingRow to RenderingRow (null), and update rendering.
        /// </remarks>
        public async Task<bool> FinishRowEditing(bool cancelEdits = false)
        {
            return await FinishRowEditing(cancelEdits, true);
        }
        private async Task<bool> FinishRowEditing(bool cancelEdits, bool cancellable)
        {
            try
            {
                // Any open cell editor is closed first, so its value is written to the item before
                // the row is committed or cancelled.
                base.FinishEditing(cancelEdits, cancellable);
                await _editingRowSemaphore.WaitAsync();

                // With no row in edit there is nothing to commit, which counts as success.
                if (_editingRow < 0)
                {
                    return true;
                }

                var ea = new GridCellEditEventArgs(cancellable, GridCellType.Cell, new GridCellRange(_editingRow, -1), null, cancelEdits);
                OnRowEditEnding(ea);
                // A handler can veto the finish only when cancellable is true. In that case the
                // row stays in edit and false is returned.
                if (ea.Cancel)
                {
                    return false;
                }

                // The index is kept locally because _editingRow is reset to -1 before the final
                // refresh and before the ended event.
                var editingRow = _editingRow;
                _editingRowState = GridRowEditingState.Finishing;

                for (int c = 0; c < CellFactory.RowHeaderColumnsCount; c++)
                {
                    Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, c));
                }

                try
                {
                    var row = Rows[editingRow];
                    var boundRow = row as GridBoundRow;
                    // Notify item being canceled or ended
                    if (row == NewRow)
                    {
                        if (!cancelEdits)
                        {
                            // The new row's item is inserted into the data collection only on
                            // commit. Its position is 0 for a top new row and Count for a bottom
                            // one.
                            await this.DataCollection.InsertAsync(NewRowPosition == GridNewRowPosition.Top ? 0 : this.DataCollection.Count, NewRow.DataItem);
                        }
                    }
                    else if (boundRow != null && !cancelEdits && boundRow.DataCollection.CanReplace(boundRow.DataIndex, boundRow.DataItem))
                    {
                        // A committed bound row is written back through ReplaceAsync, but only
                        // when the collection still allows replacement.
                        await boundRow.DataCollection.ReplaceAsync(boundRow.DataIndex, boundRow.DataItem);
                    }

                    // IEditableObject receives CancelEdit or EndEdit after the collection update,
                    // so a cancelled item restores its own values.
                    var post = row.DataItem as IEditableObject;
                    if (post != null)
                    {
                        if (cancelEdits)
                        {
                            post.CancelEdit();
                        }
                        else
                        {
                            post.EndEdit();
                        }
                    }

                    if (row == NewRow)
                    {
                        // The new row is detached from the item so the next StartNewRow creates a
                        // fresh one.
                        NewRow.SetDataItem(null);
                    }
                    _editingRow = -1;
                    _editingRowState = GridRowEditingState.Normal;

                    // After an insert or replace, the row may no longer be shown, leaving its
                    // index negative. Refresh is skipped in that case.
                    if (row.Index >= 0)
                    {
                        var range = new GridCellRange(row.Index, 0, row.Index, Columns.Count - 1);
                        Refresh(null, range);

                        for (int c = 0; c < CellFactory.RowHeaderColumnsCount; c++)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(row.Index, c));
                        }
                    }

                    if (row == NewRow && CursorRange != null && CursorRange.Row == row.Index)
                    {
                        // The wait matches the update animation, so the row is scrolled into view
                        // at its final position after the inserted item settles.
                        await Task.Delay(UpdateAnimation.Duration);
                        ScrollIntoView(row.Index, -1);
                    }

                }
                catch
                {
                    // On failure the row stays in Editing state, keeping its data in the editor so
                    // the user can retry or cancel. _editingRow was not reset.
                    _editingRowState = GridRowEditingState.Editing;

                    for (int c = 0; c < CellFactory.RowHeaderColumnsCount; c++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, c));
                    }
                    return false;
                }

                // The ended event cannot be cancelled and is raised only after a successful
                // finish, outside the try.
                var e2 = new GridCellEditEventArgs(false, GridCellType.Cell, new GridCellRange(editingRow, -1), null, cancelEdits);
                OnRowEditEnded(e2);

                return true;
            }
            finally
            {
                // The release runs even after the early returns, which keeps the semaphore count
                // balanced. Every path above acquires it once, except an exception thrown by
                // base.FinishEditing before the wait.
                _editingRowSemaphore.Release();
            }
        }

        GridNewRow NewRow { get { return _rows.NewRow; } }

        /// <summary>
        /// Starting at col, this tries each column once with wraparound to find one that allows
        /// editing the new row. If none allows it, col ends where it started. For example, with 4
        /// columns and col 2, the order tried is 2, 3, 0, 1.
        /// </summary>
        void StartNewRow(ref int col)
        {
            for (var i = 0; i < this.Columns.Count; i++)
            {
                if (Columns[col].AllowEditing(NewRow))
                {
                    break;
                }
                col = (col + 1) % this.Columns.Count;
            }

            // With no data collection, the new row gets a null item.
            var item = this.DataCollection?.CreateNewItem();
            NewRow.SetDataItem(item);

            var range = new GridCellRange(NewRow.Index, 0, NewRow.Index, this.Columns.Count - 1);
            Refresh(null, range);
        }

        #endregion editing

        #region deletion

        internal bool CanDeleteContent(GridCellRange range)
        {
            // A null range or a range with no editable cell cannot be deleted.
            return range != null && range.Cells.Any(r => CellFactory.AllowEditing(r));
        }

        internal void DeleteContent(GridCellRange range)
        {
            foreach (var r in range.Cells)
            {
                if (CellFactory.AllowEditing(r))
                {
                    // Only editable cells are cleared. Read-only cells in the same range keep
                    // their values.
                    SetCellValue(r, null);
                }
            }
        }

        internal bool CanDeleteRows(int row, int row2)
        {
            // This returns true as soon as any row in row..row2 can be removed.
            for (var r = row; r <= row2; r++)
            {
                if (CanDeleteRow(r))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool CanDeleteRow(int row)
        {
            var bRow = this.Rows[row] as GridBoundRow;
            // Only bound rows whose collection permits removal qualify. Unbound rows, the new row
            // and read-only grids never do.
            if (!IsReadOnly && bRow?.DataCollection?.CanRemove(bRow.DataIndex) == true)
            {
                return true;
            }

            return false;
        }

        internal Task DeleteRow(int row)
        {
            return DeleteRows(row, row);
        }

        internal async Task DeleteRows(int row, int row2)
        {
            var dataRows = new List<GridBoundRow>();
            for (var r = row; r <= row2; r++)
            {
                // Rows that cannot be removed or are already being removed are skipped, so a
                // repeated delete does not remove an item twice.
                if (CanDeleteRow(r) && !_removingRows.Contains(r))
                {
                    dataRows.Add(this.Rows[r] as GridBoundRow);
                }
            }

            if (dataRows.Count == 0)
            {
                return;
            }

            // The ending event is raised once for the whole batch, using the first removable row.
            // A cancel stops every deletion.
            var ea = new GridCellEditEventArgs(true, GridCellType.Cell, new GridCellRange(dataRows[0].Index, -1), null, false);
            this.OnRowEditEnding(ea);
            if (ea.Cancel)
            {
                return;
            }

            try
            {
                await _editingRowSemaphore.WaitAsync();

                // Marking the rows as removing makes GetRowEditingState report the shared state
                // for them while the removal awaits.
                _removingRows.AddRange(dataRows.Select(r => r.Index));

                // The other visible data rows are refreshed before removal. Rows inside row..row2
                // are skipped.
                for (var i = CellFactory.FrozenTrailingRows; i < CellFactory.FrozenRows + CellFactory.ScrollableRows && i < CellFactory.RowsCount; i++)
                {
                    if (!Rows[i].HasData)
                        continue;
                    if (Rows[i].Index >= row && Rows[i].Index <= row2)
                        continue;
                    Refresh(null, new GridCellRange(i, 0, i, Columns.Count - 1));
                }
                foreach (var bRow in dataRows)
                {
                    // Items are removed one at a time by their own data index, in ascending row
                    // order.
                    await bRow.DataCollection.RemoveAsync(bRow.DataIndex);
                }

            }
            finally
            {
                for (var r = row; r <= row2; r++)
                {
                    _editingRow = -1;
                }

                // The removing marks are always cleared and the semaphore released, even if a
                // RemoveAsync throws.
                _removingRows.Clear();
                _editingRowSemaphore.Release();
            }
        }

        internal bool CanDelete(GridCellRange range)
        {
            if (range != null)
            {
                // What Delete does depends on the selection mode. Cell and Range modes clear
                // contents, while Row and RowRange modes remove rows. Any other mode deletes
                // nothing.
                if (SelectionMode == GridSelectionMode.Cell || SelectionMode == GridSelectionMode.Range)
                {
                    return CanDeleteContent(range);
                }
                else if (SelectionMode == GridSelectionMode.Row)
                {
                    return CanDeleteRow(range.Row);
                }
                else if (SelectionMode == GridSelectionMode.RowRange)
                {
                    return CanDeleteRows(range.Row, range.Row2);
                }
            }

            return false;
        }

        internal async Task Delete(GridCellRange range)
        {
            if (range != null)
            {
                if (SelectionMode == GridSelectionMode.Cell || SelectionMode == GridSelectionMode.Range)
                {
                    DeleteContent(range);
                }
                else if (SelectionMode == GridSelectionMode.Row)
                {
                    await DeleteRow(range.Row);
                }
                else if (SelectionMode == GridSelectionMode.RowRange)
                {
                    await DeleteRows(range.Row, range.Row2);
                }
            }
        }

        #endregion deletion

        #region selection

        /// <summary>
        /// Gets the cursor range in the grid.
        /// </summary>
        public GridCellRange CursorRange { get { return CellFactory.ConvertToPanelRange(base.CursorRange).range; } }

        /// <summary>
        /// Sets the cursor position to the given cell.
        /// </summary>
        /// <param name="row">The index of the row to select.</param>
        /// <param name="column">The index of the column to select.</param>
        /// <returns>Returns a boolean value that indicates whether the operation succeeded.</returns>
        public bool SetCursor(int row, int column)
        {
            return SetCursor(new GridCellRange(row, column), true);
        }
        /// <summary>
        /// Sets the cursor position to the given cell.
        /// </summary>
        /// <param name="range">The row, column and page index of the cell as a <see cref="GridCellRange"/> object.</param>
        /// <param name="cancellable">Whether the user can cancel the event.</param>
        /// <returns>Returns a boolean value that indicates whether the operation succeeded.</returns>
        internal bool SetCursor(GridCellRange range, bool cancellable)
        {
            // The panel range is converted to a global range, because the base cursor is kept in
            // global coordinates.
            return
            base.SetCursor(this.CellFactory.ConvertToGlobalRange(GridCellType.Cell, range), cancellable);
        }

        protected internal sealed override void OnCursorChanging(GridControlRangeEventArgs e)
        {
            var tpl = CellFactory.ConvertToPanelRange(e.CellRange);
            // An unknown panel type falls back to the default GridCellType value.
            var ea = new GridCellRangeEventArgs(e.Cancellable, tpl.type.GetValueOrDefault(), tpl.range);

            OnCursorChanging(ea);
        }

        protected internal sealed override void OnCursorChanged(GridControlRangeEventArgs e)
        {
            var tpl = CellFactory.ConvertToPanelRange(e.CellRange);
            var ea = new GridCellRangeEventArgs(e.Cancellable, tpl.type.GetValueOrDefault(), tpl.range);

            OnCursorChanged(ea);
            // This is fire-and-forget. The cursor event returns at once while a commit of the
            // previous row may still be pending.
            _ = AfterCursorChanged(tpl.range);
            _peer?.RaiseFocusChanged();
        }

        /// <summary>
        /// Gets or sets the current selection range.
        /// </summary>
        public GridCellRange Selection
        {
            get { return CellFactory.ConvertToPanelRange(base.Selection).range; }
            set
            {
                base.Selection = CellFactory.ConvertToGlobalRange(GridCellType.Cell, value);
            }
        }

        /// <summary>
        /// Selects the cell at the given position.
        /// </summary>
        /// <param name="row">Row index of the cell.</param>
        /// <param name="column">Column index of the cell.</param>
        /// <param name="scrollIntoView"><c>true</c> to scroll to make the selection visible; otherwise, false.</param>
        /// <param name="hideSelectionAdorners">Indicates whether the selection adorners should be hidden after
        /// changing the selection range.</param>
        /// <remarks>
        /// The indexes are always zero-based, irrespective of whether or not the control displays
        /// row and column headers.
        /// </remarks>
        public void Select(int row, int column, bool scrollIntoView = true, bool hideSelectionAdorners = false)
        {
            Select(new GridCellRange(row, column), scrollIntoView, hideSelectionAdorners);
        }

        /// <summary>
        /// Selects the cell at the given position.
        /// </summary>
        /// <param name="range">The range to select.</param>
        /// <param name="scrollIntoView">True to scroll to make the selection visible; otherwise, false.</param>
        /// <param name="hideSelectionAdorners">Indicates whether the selection adorners should be hidden after
        /// changing the selection range.</param>
        public void Select(GridCellRange range, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            base.Select(CellFactory.ConvertToGlobalRange(GridCellType.Cell, range), scrollIntoView, hideSelectionAdorners);
        }

        /// <summary>
        /// Returns the current list of selected rows.
        /// </summary>
        internal IEnumerable<GridRow> SelectedRows
        {
            get
            {
                var sr = Selection;
                if (sr == null)
                {
                    yield break;
                }

                // Every row from Row through Row2 is yielded, whatever the selected columns are. A
                // null selection yields nothing.
                for (int i = sr.Row; i <= sr.Row2; i++)
                {
                    yield return Rows[i];
                }
            }
        }

        /// <summary>
        /// Gets the selected state of a cell in the grid.
        /// </summary>
        /// <param name="row">The index of the row for the cell to check</param>
        /// <param name="col">The index of the column for the cell to check</param>
        /// <returns>A <see cref="GridSelectedState"/> value indicating the selected state of the grid cell.</returns>
        public GridSelectedState GetSelectedState(int row, int col)
        {
            return GetSelectedState(new GridCellRange(row, col));
        }
        internal GridSelectedState GetSelectedState(GridCellRange range)
        {
            return base.GetSelectedState(CellFactory.ConvertToGlobalRange(GridCellType.Cell, range));
        }

        internal bool IsTapToShowMenu(GridInputEventArgs e, GridCellRange prevCursor)
        {
            if (e.Event.Handled)
                return false;

            // A touch tap opens the menu only when it lands on the cell that already held the
            // cursor. The first tap just moves the cursor.
            return (e.Event.PointerDeviceType == C1PointerDeviceType.Mouse && e.Event.IsRightTapped) ||
                (e.Event.PointerDeviceType == C1PointerDeviceType.Pen && e.Event.IsBarrelButtonDown) ||
                (e.Event.PointerDeviceType == C1PointerDeviceType.Touch && prevCursor == CursorRange);
        }

        internal override async void ShowGridSelectionMenu(bool visible)
        {
            if (ShowSelectionMenu)
            {
                if (visible)
                {
                    // The menu uses the selection, or the cursor when nothing is selected. With
                    // neither, no menu is shown.
                    var range = Selection ?? CursorRange;
                    if (range == null)
                    {
                        return;
                    }

                    var menu = await CreateSelectionMenu(range);

                    // An empty menu, for example after a handler removed every item, shows nothing
                    // rather than an empty flyout.
                    if (menu.Items.Count == 0)
                    {
                        return;
                    }

                    if (this.Flyout == null)
                    {
                        Flyout = new MenuFlyout();
                    }
                    else
                    {
                        // The flyout is reused, so earlier items are cleared to avoid duplicates.
                        Flyout.Items.Clear();
                    }

                    foreach (var item in menu.Items)
                    {
                        var flyoutItem = new MenuFlyoutItem
                        {
                            Text = item.Text
                        };
                        // Icons on menu items, the pass-through element and focus control are set
                        // only when the API contract that provides them is present.
                        if (item.Icon != null && ApiInformation.IsApiContractPresent("Windows.Foundation.UniversalApiContract", 4))
                        {
                            flyoutItem.Icon = item.Icon;
                        }
                        flyoutItem.Click += (sender, e) => item.Clicking();
                        Flyout.Items.Add(flyoutItem);
                    }
                    if (ApiInformation.IsApiContractPresent("Windows.Foundation.UniversalApiContract", 4))
                    {
                        // Input outside the flyout passes through to the scroll viewer, so the
                        // grid can still scroll while the menu is open.
                        Flyout.OverlayInputPassThroughElement = ScrollViewer;
                    }
                    if (ApiInformation.IsApiContractPresent("Windows.Foundation.UniversalApiContract", 3))
                    {
                        Flyout.AllowFocusOnInteraction = false;
                    }
                    // The flyout is anchored to the cursor cell. If that cell is not realized,
                    // nothing is shown.
                    var cell = base.GetCellView(this.CellFactory.ConvertToGlobalRange(GridCellType.Cell, CursorRange));
                    if (cell != null && Flyout != null)
                    {
                        Flyout.ShowAt(cell);
                    }
                }
                else
                {
                    Flyout?.Hide();
                }
            }
        }

        /// <summary>
        /// Creates selection menu items for the control.
        /// </summary>
        /// <param name="range">The range for the selection menu.</param>
        protected internal virtual async Task<GridSelectionMenu> CreateSelectionMenu(GridCellRange range)
        {
            var menu = new GridSelectionMenu();
            if (ShouldShowSelectAllMenu())
            {
                menu.Items.Add(CreateSelectAllMenuItem());
            }
            // Cut appears under the same condition as paste, because both change the cells.
            if (CanPaste(range))
            {
                menu.Items.Add(CreateCutMenuItem());
            }
            menu.Items.Add(CreateCopyMenuItem());
            if (CanPaste(range) && ClipboardEx.HasText())
            {
                menu.Items.Add(CreatePasteMenuItem());
            }
            if (CanDelete(range))
            {
                menu.Items.Add(CreateDeleteMenuItem(range));
            }

            // Undo appears only while a row is in edit. It cancels the whole row edit.
            if (_editingRow >= 0)
            {
                menu.Items.Add(CreateUndoMenuItem());
            }
            var e = new GridSelectionMenuEventArgs(menu, GridCellType.Cell, range);
            // Handlers may add, remove or change items before the menu is returned.
            OnCreatingSelectionMenu(e);

            return menu;
        }

        internal bool ShouldShowSelectAllMenu()
        {
            // Select All is hidden in modes that cannot select multiple cells, and also when the
            // selection already covers every cell.
            return (SelectionMode == GridSelectionMode.RowRange ||
                SelectionMode == GridSelectionMode.ListBox ||
                SelectionMode == GridSelectionMode.Range) &&
                Selection != new GridCellRange(0, 0, this.CellFactory.CellsRowsCount - 1, this.CellFactory.CellsColumnsCount - 1);
        }

        internal GridMenuItem CreateMenuItem(string text, DataTemplate icon, string shortcut, Action action)
        {
            // The icon and shortcut are not used. Callers set Icon themselves.
            return new GridMenuItem(text, action);
        }

        internal GridMenuItem CreateSelectAllMenuItem()
        {
            var item = CreateMenuItem(C1.WinUI.Grid.Resources.Resources.SelectAll, C1IconTemplate.SelectAll, C1.WinUI.Grid.Resources.Resources.SelectAllShortcut, () => SelectAll());
            item.Icon = new SymbolIcon(Symbol.SelectAll);
            return item;
        }

        internal GridMenuItem CreateCutMenuItem()
        {
            var item = CreateMenuItem(C1.WinUI.Grid.Resources.Resources.Cut, C1IconTemplate.Cut, C1.WinUI.Grid.Resources.Resources.CutShortcut, () => Cut());
            item.Icon = new SymbolIcon(Symbol.Cut);
            return item;
        }

        internal GridMenuItem CreateCopyMenuItem()
        {
            var item = CreateMenuItem(C1.WinUI.Grid.Resources.Resources.Copy, C1IconTemplate.Copy, C1.WinUI.Grid.Resources.Resources.CopyShortcut, () => Copy());
            item.Icon = new SymbolIcon(Symbol.Copy);
            return item;
        }
        internal GridMenuItem CreatePasteMenuItem()
        {
            var item = CreateMenuItem(C1.WinUI.Grid.Resources.Resources.Paste, C1IconTemplate.Paste, C1.WinUI.Grid.Resources.Resources.PasteShortcut, () => Paste());
            item.Icon = new SymbolIcon(Symbol.Paste);
            return item;
        }

        GridMenuItem CreateUndoMenuItem()
        {
            var item = CreateMenuItem(C1.WinUI.Grid.Resources.Resources.Undo, C1IconTemplate.Undo, C1.WinUI.Grid.Resources.Resources.UndoShortcut, () => FinishRowEditing(true));
            item.Icon = new SymbolIcon(Symbol.Undo);
            return item;
        }

        GridMenuItem CreateDeleteMenuItem(GridCellRange range)
        {
            var item = CreateMenuItem(C1.WinUI.Grid.Resources.Resources.Delete, C1IconTemplate.Delete, C1.WinUI.Grid.Resources.Resources.DeleteShortcut, () => Delete(range));
            item.Icon = new SymbolIcon(Symbol.Delete);
            return item;
        }

        #endregion

        #region hit testing

        /// <summary>
        /// Returns a <see cref="GridHitTestInfo"/> object over a specified coordinate.
        /// <param name="e">The <see cref="RoutedEventArgs"/> that contains the event data.</param>
        /// </summary>
        /// <returns>
        /// A <see cref="GridHitTestInfo"/> object that provides information about the location in the control.
        /// </returns>
        /// <remarks>
        /// This method may be used to show tooltips.
        /// </remarks>
        public GridHitTestInfo HitTest(RoutedEventArgs e)
        {
            return new GridHitTestInfo(this, new GaldaZoEventArgs(this, e));
        }

        /// <summary>
        /// Gets the type and range of the cell that is at the specified position.
        /// </summary>
        /// <param name="e">The <see cref="RoutedEventArgs"/> that contains the event data.</param>
        /// <returns>
        /// Returns a tuple that includes the cell type and range of the cell being tested.
        /// </returns>
        public (GridCellType type, GridCellRange range) GetCellAtPosition(RoutedEventArgs e)
        {
            var rg = base.GetRangeAtPosition(new GaldaZoEventArgs(this, e));

            var tpl = CellFactory.ConvertToPanelRange(rg);
            return (tpl.type.GetValueOrDefault(), tpl.range);
        }

        public (GridCellType type, GridCellRange range) GetCellAtPosition(Point pt)
        {
            var rg = base.GetRangeAtPosition(pt);

            var tpl = CellFactory.ConvertToPanelRange(rg);
            return (tpl.type.GetValueOrDefault(), tpl.range);
        }

        #endregion

        #region mouseover

        /// <summary>
        /// Determines whether the grid cell is in mouse hover mode given its range.
        /// </summary>
        /// <param name="range">The range of cells represented.</param>
        /// <returns>True if cell is in hover mode; otherwise, false.</returns>
        protected internal sealed override bool IsMouseOverRange(GridControlRange range)
        {
            // Hover is tested in global coordinates. The panel type decides whether a header cell
            // takes part in hover for the current mode.
            var type = CellFactory.ConvertToPanelRange(range).type;
            switch (ActualMouseOverMode)
            {
                case GridMouseOverMode.Cell:
                    return type == GridCellType.Cell && range.ContainsRow(HoveringRow) && range.ContainsColumn(HoveringColumn);
                case GridMouseOverMode.Row:
                    return (type == GridCellType.RowHeader || type == GridCellType.Cell) && range.ContainsRow(HoveringRow);
                case GridMouseOverMode.Column:
                    return (type == GridCellType.ColumnHeader || type == GridCellType.Cell) && range.ContainsColumn(HoveringColumn);
            }

            return false;
        }
        #endregion
    }
}
