using C1.Blazor.Core;
using C1.Blazor.DataFilter;
using C1.Blazor.Input;
using C1.Blazor.Menu;
using C1.DataCollection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a powerful flexible grid control. FlexGrid enables users to display tabular data
    /// and provides rich functionality including frozen columns or rows, column grouping and sorting, cells merging, etc.
    /// </summary>
    public partial class FlexGrid : C1GridControl
    {
        #region Styles

        /// <summary>
        /// Gets row header selected style.
        /// </summary>
        /// <returns><see cref="C1Style">Row header selected style</see>.</returns>
        protected virtual C1Style GetRowHeaderSelectedStyle()
        {
            C1Style style = new C1Style(typeof(GridCellView));
            style.Merge(this.RowHeaderSelectedStyle);

            if (RowHeaderSelectedBackground != null)
            {
                style.SetBackground(RowHeaderSelectedBackground);
            }

            if (RowHeaderSelectedForeground != null)
            {
                style.SetForeground(RowHeaderSelectedForeground);
            }

            return style;
        }

        /// <summary>
        /// Invalidates row style.
        /// </summary>
        protected void InvalidateRowStyle()
        {
            _actualRowStyle.Invalidate();
        }

        /// <summary>
        /// Invalidates alternating row style.
        /// </summary>
        protected void InvalidateAlternatingRowStyle()
        {
            _actualAlternatingRowStyle.Invalidate();
        }

        /// <summary>
        /// Invalidates new row style.
        /// </summary>
        protected void InvalidateNewRowStyle()
        {
            _actualNewRowStyle.Invalidate();
        }

        /// <summary>
        /// Invalidates group row style.
        /// </summary>
        protected void InvalidateGroupRowStyle()
        {
            _actualGroupRowStyle.Invalidate();
        }

        /// <summary>
        /// Invalidates column header style.
        /// </summary>
        protected void InvalidateColumnHeaderStyle()
        {
            _actualColumnHeaderStyle.Invalidate();
        }

        /// <summary>
        /// Invalidates row header style.
        /// </summary>
        protected void InvalidateRowHeaderStyle()
        {
            _actualRowHeaderStyle.Invalidate();
        }

        /// <summary>
        /// Invalidates top left header style.
        /// </summary>
        protected void InvalidateTopLeftHeaderStyle()
        {
            _actualTopLeftHeaderStyle.Invalidate();
        }

        /// <summary>
        /// Invalidates column header selected style.
        /// </summary>
        protected void InvalidateColumnHeaderSelectedStyle()
        {
            _actualColumnHeaderSelectedStyle.Invalidate();
        }

        /// <summary>
        /// Invalidates row header selected style.
        /// </summary>
        protected void InvalidateRowHeaderSelectedStyle()
        {
            _actualRowHeaderSelectedStyle.Invalidate();
        }
        #endregion

        #region GroupRows

        /// <summary>
        /// Collapses rows of a specified level of grouping (0 - first level, 1 - second level, ...).
        /// </summary>
        public void CollapseGroups(int level = 0)
        {
            using (Rows.DisableAnimations())
            {
                foreach (GridGroupRow groupRow in Rows.OfType<GridGroupRow>())
                {
                    groupRow.IsCollapsed = groupRow.Level == level;
                }
            }
        }

        internal IValueConverter ActualGroupHeaderConverter
        {
            get
            {
                return GroupHeaderConverter ?? DefaultGroupHeaderConverter;
            }
        }

        private IValueConverter DefaultGroupHeaderConverter { get; set; }
        #endregion

        #region Frozen cells

        internal int ActualFrozenColumns
        {
            get
            {
                return Math.Min(FrozenColumns, Columns.Count);
            }
        }

        internal int ActualFrozenRows
        {
            get
            {
                return Math.Min(FrozenRows, Rows.Count);
            }
        }
        #endregion

        #region Rows
        private void OnRowsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Editing

        /// <summary>
        /// Gets editor range.
        /// </summary>
        public GridCellRange EditorRange
        {
            get
            {
                return CellFactory.ConvertToPanelRange(base.EditorRange).Item2;
            }
        }

        /// <summary>
        /// Starts editing the specified grid range.
        /// </summary>
        /// <param name="range">Range to edit.</param>
        /// <param name="fullEdit"><c>True</c> to put the editor into Edit mode, <c>false</c> to put it into Select mode.</param>
        /// <param name="focus">Whether to focus the editor.</param>
        /// <returns>True if the cell editing is started successfully, false otherwise.</returns>
        public override bool StartEditing(GridControlRange range, bool fullEdit = true, bool focus = true)
        {
            GridCellRange cr = CellFactory.ConvertToPanelRange(range).Item2;
            var task = this.StartEditingAsync(cr.Row, cr.Column, fullEdit, focus);
            // The async path can await a data collection call or an event handler; if it has not
            // already completed synchronously, this returns false even though editing may still
            // start later.
            return task.Status == TaskStatus.RanToCompletion && task.Result == true;
        }

        /// <summary>
        /// Starts editing the <see cref="GridCell"/> specified by its row and column.
        /// </summary>
        /// <param name="row">Row of the <see cref="GridCell"/> to start editing</param>
        /// <param name="col">Column of the <see cref="GridCell"/> to start editing</param>
        /// <param name="fullEdit">
        /// Gets or sets whether to put editor into FullEdit or SelectAll mode
        /// </param>
        /// <param name="focus">
        /// Gets or sets whether new editor will receive focus or not
        /// </param>
        /// <returns><c>True</c> if the <see cref="GridCell"/> was put into edit mode, <c>false</c> otherwise</returns>
        public bool StartEditing(int row, int col, bool fullEdit = true, bool focus = true)
        {
            var task = StartEditingAsync(row, col, fullEdit, focus);
            return task.Status == TaskStatus.RanToCompletion && task.Result == true;
        }

        /// <summary>
        /// Asynchronously starts editing the <see cref="GridCell"/> specified by its row and column.
        /// </summary>
        /// <param name="row">Row of the <see cref="GridCell"/> to start editing</param>
        /// <param name="col">Column of the <see cref="GridCell"/> to start editing</param>
        /// <param name="fullEdit">
        /// Gets or sets whether to put editor into FullEdit or SelectAll mode
        /// </param>
        /// <param name="focus">
        /// Gets or sets whether new editor will receive focus or not
        /// </param>
        /// <returns><c>True</c> if the <see cref="GridCell"/> was put into edit mode, <c>false</c> otherwise</returns>
        public Task<bool> StartEditingAsync(int row, int col, bool fullEdit = true, bool focus = true)
        {
            // Row and column indexes are panel indexes, not global grid indexes; they are
            // converted after the row editing check.
            return StartEditingAsync(Rows[row], Columns[col], fullEdit, focus);
        }

        /// <summary>
        /// Asynchronously starts editing the <see cref="GridCell"/> specified by its row and column.
        /// </summary>
        /// <param name="row">Row of the <see cref="GridCell"/> to start editing</param>
        /// <param name="col">Column of the <see cref="GridCell"/> to start editing</param>
        /// <param name="fullEdit">
        /// Gets or sets whether to put editor into FullEdit or SelectAll mode
        /// </param>
        /// <param name="focus">
        /// Gets or sets whether new editor will receive focus or not
        /// </param>
        /// <returns><c>True</c> if the <see cref="GridCell"/> was put into edit mode, <c>false</c> otherwise</returns>
        public async Task<bool> StartEditingAsync(GridRow row, GridColumn col, bool fullEdit = true, bool focus = true)
        {
            // Remembered so that a failed cell editor start only rolls back row editing this call
            // began, never a row edit that was already open.
            bool wasRowEditing = _editingRow >= 0;

            var res = await StartRowEditing(row, col);
            if (!res.Item1)
            {
                // Editing was cancelled by event handler
                return false;
            }
            int colIndex = res.Item2;
            // StartRowEditing can succeed for a row whose index is negative, so the cell editor is
            // not started for it.
            if (row.Index < 0)
            {
                // Row from update callback might be not displayed in the grid yet.
                return false;
            }
            // The base control works in global coordinates that include header rows and columns,
            // so the panel row and column are converted first.
            bool isCellEditing = base.StartEditing(new GridControlRange(CellFactory.ConvertToGlobalRow(false, row.Index), CellFactory.ConvertToGlobalColumn(false, colIndex)), fullEdit, focus);
            // Passing false for cancellable means RowEditEnding handlers cannot veto this
            // rollback.
            if (!wasRowEditing && !isCellEditing)
            {
                // Finish row editing
                await FinishRowEditing(true, false);
            }
            return isCellEditing;
        }

        /// <summary>
        /// Invoked after cursor is changed.
        /// </summary>
        /// <param name="range">The new cursor position.</param>
        internal async Task AfterCursorChanged(GridCellRange range)
        {
            // Only a cursor move to a different row ends row editing; moving between cells of the
            // editing row keeps the row open.
            if (_editingRow >= 0)
            {
                // Moving the cursor out of a row finishes the editing for whole row.
                if (range != null && range.Row != _editingRow)
                {
                    await FinishRowEditing(false);
                }
            }
        }

        internal GridRowEditingState GetRowEditingState(int row)
        {
            // Rows being removed report the shared editing state, so their headers render with the
            // same state as the row being edited.
            if (row == _editingRow || _removingRows.Contains(row))
            {
                return _editingRowState;
            }
            return GridRowEditingState.Normal;
        }

        private bool IsBusy
        {
            get
            {
                // While a row is beginning, finishing or being removed, new row edits are refused
                // rather than queued.
                return _editingRowState == GridRowEditingState.Finishing
                    || _editingRowState == GridRowEditingState.Beginning
                    || _editingRowState == GridRowEditingState.Removing;
            }
        }

        internal Task<Tuple<bool, int>> StartRowEditing(int row, int col)
        {
            return StartRowEditing(Rows[row], Columns[col]);
        }

        /// <summary>
        /// Starts editing current row when IsCurrent is true.
        /// </summary>
        internal async Task<Tuple<bool, int>> StartRowEditing(GridRow row, GridColumn column)
        {
            int colIndex = column.Index;

            if (IsReadOnly || IsBusy)
            {
                return new Tuple<bool, int>(false, colIndex);
            }

            // Fast path without the semaphore: the row is already in edit, so only the column
            // index is returned.
            if (_editingRow == row.Index)
            {
                return new Tuple<bool, int>(true, colIndex);
            }

            // The previous row must be committed first; if a handler cancels that, or the commit
            // fails, the new row is not entered.
            if (!await FinishRowEditing(false) || row.Index < 0 /* might happen when row has been removed after opening context menu but before 

            clicking an item in that menu. */)
            {
                return new Tuple<bool, int>(false, colIndex);
            }

            try
            {
                await _editingRowSemaphore.WaitAsync();
                // Checked again under the semaphore because another awaiter may have started
                // editing this row while FinishRowEditing was awaited.
                if (_editingRow == row.Index)
                {
                    return new Tuple<bool, int>(true, colIndex);
                }
                if (row.IsReadOnly)
                {
                    return new Tuple<bool, int>(false, colIndex);
                }
                var boundRow = row as GridBoundRow;
                // A non-new row enters row edit only if its collection accepts a replace at its
                // data index and the cell allows editing; otherwise it falls through and reports
                // success without entering row edit.
                if (row == NewRow || (boundRow != null && boundRow.DataCollection.CanReplace(boundRow.DataIndex, boundRow.DataItem) && CellFactory.AllowEditing(new GridCellRange(row.Index, colIndex))))
                // If row is not new and not IBoundRow then grid might not support it for editing.
                {
                    // Column -1 marks a whole-row range in the event arguments.
                    var beginArgs = new GridCellEditEventArgs(true, GridCellType.Cell, new GridCellRange(row.Index, -1), null, false);
                    OnBeginningRowEdit(beginArgs);
                    if (!beginArgs.Cancel)
                    {
                        // The state is set to Beginning before BeginEdit so that IsBusy rejects
                        // reentrant edits and the row header can show the transition.
                        _editingRow = row.Index;
                        _editingRowState = GridRowEditingState.Beginning;

                        for (int i = 0; i < CellFactory.RowHeaderColumnsCount; ++i)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, i));
                        }

                        // Begin row edit.
                        try
                        {
                            if (row == NewRow)
                            {
                                // May move colIndex to the first editable column, which is why the
                                // index is passed by reference.
                                StartNewRow(ref colIndex);
                            }
                            else
                            {
                                var editable = boundRow.DataItem as IEditableObject;
                                if (editable != null)
                                {
                                    editable.BeginEdit();
                                }
                            }

                            _editingRowState = GridRowEditingState.Editing;
                        }
                        catch
                        {
                            // Any failure in BeginEdit or item creation leaves no row in edit, so
                            // the grid returns to Normal.
                            _editingRow = -1;
                            _editingRowState = GridRowEditingState.Normal;
                            return new Tuple<bool, int>(false, colIndex);
                        }

                        // Refreshed again so the header reflects the final Editing state.
                        for (int i = 0; i < CellFactory.RowHeaderColumnsCount; ++i)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, i));
                        }
                    }

                    return new Tuple<bool, int>(!beginArgs.Cancel, colIndex);
                }
                // Rows that are neither the new row nor replaceable bound rows are reported as
                // started without row editing, so the cell editor alone handles them.
                return new Tuple<bool, int>(true, colIndex);
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        /// <summary>
        /// Finishes editing the row asynchronously.
        /// </summary>
        /// <param name="cancelEdits">
        /// Gets whether to cancel edits.
        /// </param>
        /// <returns><c>True</c> if row editing was finished, <c>false</c> if editing was cancelled.</returns>
        public async Task<bool> FinishRowEditing(bool cancelEdits = false)
        {
            return await FinishRowEditing(cancelEdits, true);
        }

        async Task<bool> FinishRowEditing(bool cancelEdits, bool cancellable)
        {
            try
            {
                // The cell editor is finished before taking the semaphore; the row is committed
                // only after the current cell value has been written.
                base.FinishEditing(cancelEdits, cancellable);
                await _editingRowSemaphore.WaitAsync();
                // Returning true means there is nothing left to finish, which callers treat the
                // same as a successful commit.
                if (_editingRow < 0)
                {
                    // Some other thread may finish row editing in other awaiter.
                    return true;
                }

                var args = new GridCellEditEventArgs(cancellable, GridCellType.Cell, new GridCellRange(_editingRow, -1), null, cancelEdits);
                // Only a cancellable call lets handlers veto; the rollback after a failed cell
                // start passes false.
                OnRowEditEnding(args);
                if (args.Cancel)
                {
                    return false;
                }

                // The field is reset to -1 below, but the header refresh and the ended event still
                // need the original index.
                int editingRow = _editingRow; // cache value of _editingRow, because it will be changed soon.
                _editingRowState = GridRowEditingState.Finishing;

                for (int i = 0; i < CellFactory.RowHeaderColumnsCount; ++i)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, i));
                    }
                    
                try
                {
                    var row = Rows[editingRow];
                    var boundRow = row as GridBoundRow;

                    if (row == NewRow)
                    {
                        if (!cancelEdits)
                        {
                            // The new item goes to position 0 or to the end of the collection,
                            // matching where the new row is shown; cancelling simply drops the
                            // item.
                            await DataCollection.InsertAsync(NewRowPosition == GridNewRowPosition.Top ? 0 : this.DataCollection.Count, NewRow.DataItem);
                        }
                    }
                    else if (boundRow != null && !cancelEdits && boundRow.DataCollection.CanReplace(boundRow.DataIndex, boundRow.DataItem))
                    {
                        // Writes the edited item back through the collection so the source sees
                        // the change.
                        await boundRow.DataCollection.ReplaceAsync(boundRow.DataIndex, boundRow.DataItem);
                    }
                    var editable = row.DataItem as IEditableObject;
                    if (editable != null)
                    {
                        // EndEdit or CancelEdit runs after the insert or replace, pairing the
                        // BeginEdit called when the row edit started.
                        if (cancelEdits)
                            editable.CancelEdit();
                        else
                            editable.EndEdit();
                    }

                    if (row == NewRow)
                    {
                        // Clear DataItem from the NewRow.
                        NewRow.SetDataItem(null);
                    }

                    _editingRow = -1;
                    _editingRowState = GridRowEditingState.Normal;

                    // After an insert or a sort the row may no longer be displayed, so it is
                    // refreshed only if it still has an index.
                    if (row.Index >= 0)
                    {
                        var range = new GridCellRange(row.Index, 0, row.Index, Columns.Count - 1);
                        Refresh(null, range);
                        for (int i = 0; i < CellFactory.RowHeaderColumnsCount; ++i)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(row.Index, i));
                        }
                    }
                    if (row == NewRow && CursorRange != null && CursorRange.Row == row.Index)
                    {
                        // A committed new row that still holds the cursor is scrolled into view.
                        ScrollIntoView(row.Index, -1, 8);
                    }
                }
                catch
                {
                    // A failed insert or replace keeps the row in Editing so the user can correct
                    // it; the field still points at the row.
                    _editingRowState = GridRowEditingState.Editing;
                    for (int i = 0; i < CellFactory.RowHeaderColumnsCount; ++i)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, i));
                    }
                    return false;
                }

                var e = new GridCellEditEventArgs(false, GridCellType.Cell, new GridCellRange(editingRow, -1), null, cancelEdits);
                OnRowEditEnded(e);
                return true;
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        private GridNewRow NewRow
        {
            get
            {
                return _rows.NewRow;
            }
        }

        private void StartNewRow(ref int col)
        {
            for (int i = 0; i < Columns.Count; ++i)
            {
                // Scans at most Columns.Count columns, wrapping from the requested one; if none
                // allows editing, col ends where it started.
                if (Columns[col].AllowEditing(NewRow))
                {
                    // Found the first column that allows edit.
                    break;
                }
                col = (col + 1) % Columns.Count;
            }
            // The collection is null-checked, so the new row can end up with a null data item.
            var newItem = this.DataCollection?.CreateNewItem();
            NewRow.SetDataItem(newItem);
            var r = new GridCellRange(NewRow.Index, 0, NewRow.Index, Columns.Count - 1);
            Refresh(null, r);
        }
        #endregion

        #region Deleting
        /// <summary>
        /// Returns whether it is allowed to delete anything in the given range.
        /// </summary>
        /// <param name="range">Cell range.</param>
        /// <returns>true if it is allowed to delete at least one cell value in the given range.</returns>
        internal bool CanDeleteContent(GridCellRange range)
        {
            // True when at least one cell in the range is editable; read-only cells are skipped
            // rather than blocking the delete.
            return range != null && range.Cells.Any(r => CellFactory.AllowEditing(r));
        }

        internal void DeleteContent(GridCellRange range)
        {
            foreach (var r in range.Cells)
            {
                if (CellFactory.AllowEditing(r))
                {
                    SetCellValue(r, null);
                }
            }
        }

        internal bool CanDeleteRows(int row, int row2)
        {
            for (int r = row; r <= row2; ++r)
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
            // Only bound rows whose collection allows removal at their data index can be deleted;
            // group and new rows return false.
            return !IsReadOnly && (Rows[row] as GridBoundRow)?.DataCollection?.CanRemove((Rows[row] as GridBoundRow)!.DataIndex) == true;
        }

        internal Task DeleteRow(int row)
        {
            return DeleteRows(row, row);
        }

        internal bool CanDelete(GridCellRange range)
        {
            if (range != null)
            {
                // The selection mode decides whether Delete clears cell values or removes rows;
                // Row mode considers only the first row of the range.
                if (base.SelectionMode == GridSelectionMode.Cell || base.SelectionMode == GridSelectionMode.CellRange)
                {
                    return CanDeleteContent(range);
                }
                else if (base.SelectionMode == GridSelectionMode.Row)
                {
                    return CanDeleteRow(range.Row);
                }
                else  if (base.SelectionMode == GridSelectionMode.ListBox)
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
                if (base.SelectionMode == GridSelectionMode.Cell || base.SelectionMode == GridSelectionMode.CellRange)
                {
                    DeleteContent(range);
                }
                else if (base.SelectionMode == GridSelectionMode.Row)
                {
                    await DeleteRow(range.Row);
                }
                else if (base.SelectionMode == GridSelectionMode.ListBox)
                {
                    await DeleteRows(range.Row, range.Row2);
                }
            }
        }
        #endregion

        #region Cursor and Selection

        /// <summary>
        /// Gets cursor range.
        /// </summary>
        public GridCellRange CursorRange
        {
            get
            {
                return CellFactory.ConvertToPanelRange(base.CursorRange).Item2;
            }
        }

        /// <summary>
        /// Sets the cursor to the given cell. Cursor draws as a frame around the cell.
        /// </summary>
        /// <param name="row">Cell row index.</param>
        /// <param name="column">Cell column index.</param>
        public bool SetCursor(int row, int column)
        {
            return SetCursor(new GridCellRange(row, column), true);
        }

        internal bool SetCursor(GridCellRange range, bool cancellable)
        {
            return base.SetCursor(CellFactory.ConvertToGlobalRange(GridCellType.Cell, range), cancellable);
        }

        /// <summary>
        /// Invoked when cursor is changing.
        /// </summary>
        /// <param name="e"><see cref="GridControlRangeEventArgs"/></param>
        internal protected sealed override void OnCursorChanging(GridControlRangeEventArgs e)
        {
            var r = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellRangeEventArgs ee = new GridCellRangeEventArgs(e.Cancellable, r.Item1.GetValueOrDefault(), r.Item2);
            OnCursorChanging(ee);
        }

        /// <summary>
        /// Invoked when cursor is changed.
        /// </summary>
        /// <param name="e"><see cref="GridControlRangeEventArgs"/></param>
        internal protected sealed override void OnCursorChanged(GridControlRangeEventArgs e)
        {
            var r = CellFactory.ConvertToPanelRange(e.CellRange);
            GridCellRangeEventArgs ee = new GridCellRangeEventArgs(e.Cancellable, r.Item1.GetValueOrDefault(), r.Item2);
            OnCursorChanged(ee);
            // Not awaited: row editing ends in the background after the cursor has already moved.
            AfterCursorChanged(r.Item2);
        }

        /// <summary>
        /// Gets or sets currently selected cells range.
        /// </summary>
        public GridCellRange Selection
        {
            get
            {
                return CellFactory.ConvertToPanelRange(base.Selection).Item2;
            }
            set
            {
                base.Selection = CellFactory.ConvertToGlobalRange(GridCellType.Cell, value);
            }
        }

        /// <summary>
        /// Selects the specified cell range. This is equivalent to setting the Selection property.
        /// </summary>
        /// <param name="row">
        /// Row index of the first cell in the range.
        /// </param>
        /// <param name="column">
        /// Column index of the first cell in the range.
        /// </param>
        /// <param name="scrollIntoView">
        /// True to scroll selection into view, false otherwise.
        /// </param>
        /// <param name="hideSelectionAdorners">
        /// True to hide selection adorners, false otherwise.
        /// </param>
        public void Select(int row, int column, bool scrollIntoView = true, bool hideSelectionAdorners = false)
        {
            Select(new GridCellRange(row, column), scrollIntoView, hideSelectionAdorners);
        }

        /// <summary>
        /// Selects the specified cell range.
        /// </summary>
        /// <param name="range">
        /// <see cref="GridCellRange"/> to select.
        /// </param>
        /// <param name="scrollIntoView">
        /// True to scroll selection into view, false otherwise.
        /// </param>
        /// <param name="hideSelectionAdorners">
        /// True to hide selection adorners, false otherwise.
        /// </param>
        public void Select(GridCellRange range, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            base.Select(CellFactory.ConvertToGlobalRange(GridCellType.Cell, range), scrollIntoView, hideSelectionAdorners);
        }

        internal IEnumerable<GridRow> SelectedRows
        {
            get
            {
                GridCellRange sel = Selection;
                if (sel == null)
                    yield break;

                for (int i = sel.Row; i <= sel.Row2; i++)
                {
                    yield return Rows[i];
                }
            }
        }

        /// <summary>
        /// Gets selection state of the cell at specified row and column.
        /// </summary>
        /// <param name="row">
        /// Row number.
        /// </param>
        /// <param name="col">
        /// Column number.
        /// </param>
        /// <returns>
        /// <see cref="GridSelectedState"/> of the specified cell.
        /// </returns>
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
            return !e.Event.Handled &&
                   (e.Event.PointerDeviceType == C1PointerDeviceType.Mouse && e.Event.IsRightTapped ||
                    e.Event.PointerDeviceType == C1PointerDeviceType.Pen && e.Event.IsBarrelButtonDown ||
                    e.Event.PointerDeviceType == C1PointerDeviceType.Touch && this.CursorRange == prevCursor);
        }

        /// <summary>
        /// async void, because the menu is built with an awaited clipboard check; the result
        /// reaches the page only through Invalidate.
        /// </summary>
        internal async override void ShowGridSelectionMenu(bool visible)
        {
            if (ShowSelectionMenu)
            {
                if (visible)
                {
                    GridCellRange range = Selection ?? CursorRange;
                    if (range == null)
                        return;

                    GridSelectionMenu menu = await CreateSelectionMenu(range);
                    // An empty menu is never shown.
                    if (menu.Items.Count == 0)
                        return;

                    GridControlRange cursorRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, CursorRange);

                    _contextMenu = (RenderTreeBuilder b) =>
                    {
                        b.OpenComponent<C1.Blazor.Menu.C1ContextMenu>(20);
                        b.AddAttribute(21, "ItemsSource", menu.Items);
                        b.AddAttribute(22, "Closed", new EventHandler((object sender, System.EventArgs args) =>
                        {
                            _contextMenu = null;
                            base.Invalidate();
                        }));
                        b.AddAttribute(23, "Orientation", Orientation.Horizontal);
                        // Sequence number 23 is used twice in this fragment.
                        b.AddAttribute(23, "OpenOnClick", true);
                        // The menu is placed at the cursor cell through its global row and column
                        // attributes in the rendered markup.
                        b.AddAttribute(24, "PlacementTargetQuery", $"div[col-index=\"{cursorRange.Column}\"][row-index=\"{cursorRange.Row}\"]");
                        b.CloseComponent();
                    };
                    base.Invalidate();
                }
                else
                {
                    if (_contextMenu != null)
                    {
                        _contextMenu = null;
                        base.Invalidate();
                    }
                }
            }

        }

        /// <summary>
        /// Creates selection menu for the specified range.
        /// </summary>
        /// <param name="range">Selected range</param>
        /// <returns><see cref="GridSelectionMenu"/> for the specified range.</returns>
        protected internal virtual async Task<GridSelectionMenu> CreateSelectionMenu(GridCellRange range)
        {
            GridSelectionMenu menu = new GridSelectionMenu();
            if (ShouldShowSelectAllMenu())
            {
                menu.Items.Add(CreateSelectAllMenuItem());
            }
            // Cut shares the paste check, since cutting also changes the cells.
            if (this.CanPaste(range))
            {
                menu.Items.Add(CreateCutMenuItem());
            }
            menu.Items.Add(CreateCopyMenuItem());
            // The clipboard is read through JS interop, so Paste appears only when text is
            // available.
            if (this.CanPaste(range) && await ClipboardEx.HasText(base.Js))
            {
                menu.Items.Add(CreatePasteMenuItem());
            }
            if (CanDelete(range))
            {
                menu.Items.Add(CreateDeleteMenuItem(range));
            }
            if (_editingRow >= 0)
            {
                menu.Items.Add(CreateUndoMenuItem());
            }

            var arg = new GridSelectionMenuEventArgs(menu, GridCellType.Cell, range);
            // Handlers may add, remove or reorder the items before the menu is returned.
            OnCreatingSelectionMenu(arg);

            return menu;
        }

        internal bool ShouldShowSelectAllMenu()
        {
            return (base.SelectionMode == GridSelectionMode.CellRange
                || base.SelectionMode == GridSelectionMode.MultiRange
                || base.SelectionMode == GridSelectionMode.ListBox)
                && Selection != new GridCellRange(0, 0, CellFactory.CellsRowsCount - 1, CellFactory.CellsColumnsCount - 1);
        }

        internal C1MenuItem CreateMenuItem(string text, RenderFragment<C1Style> icon, string shortcut, Action action)
        {
            C1MenuItem menuItem = new C1MenuItem()
            {
                Header = text,
                HotKey = shortcut,
                IconTemplate = icon
            };
            menuItem.Click += (object s, MenuItemEventArgs e) => action.Invoke();
            return menuItem;
        }

        internal C1MenuItem CreateSelectAllMenuItem()
        {
            return CreateMenuItem(
                Resources.Resources.SelectAll,
                C1IconTemplate.SelectAll,
                Resources.Resources.SelectAllShortcut,
                () => base.SelectAll());
        }

        internal C1MenuItem CreateCutMenuItem()
        {
            return CreateMenuItem(
                Resources.Resources.Cut,
                C1IconTemplate.Cut,
                Resources.Resources.CutShortcut,
                () => Cut());
        }

        internal C1MenuItem CreateCopyMenuItem()
        {
            return CreateMenuItem(
                Resources.Resources.Copy,
                C1IconTemplate.Copy,
                Resources.Resources.CopyShortcut,
                () => Copy());
        }

        internal C1MenuItem CreatePasteMenuItem()
        {
            return CreateMenuItem(
                Resources.Resources.Paste,
                C1IconTemplate.Paste,
                Resources.Resources.PasteShortcut,
                () => Paste());
        }

        C1MenuItem CreateUndoMenuItem()
        {
            return CreateMenuItem(
                Resources.Resources.Undo,
                C1IconTemplate.Undo,
                Resources.Resources.UndoShortcut,
                () => FinishRowEditing(true));
        }

        C1MenuItem CreateDeleteMenuItem(GridCellRange range)
        {
            return CreateMenuItem(
                Resources.Resources.Delete,
                C1IconTemplate.Delete,
                Resources.Resources.DeleteShortcut,
                () => Delete(range));
        }
        #endregion

        #region Events

        /// <summary>
        /// Invoked when GridControl cell is tapped.
        /// </summary>
        /// <param name="e"><see cref="GridControlRangeEventArgs"/></param>
        internal protected sealed override async void OnCellTapped(GridControlTapEventArgs e)
        {
            var r = CellFactory.ConvertToPanelRange(e.CellRange);
            GridInputEventArgs ee = new GridInputEventArgs(true, r.Item1.Value, r.Item2, e.Event);
            OnCellTapped(ee);

            if (!ee.Cancel)
            {
                if (ee.CellType == GridCellType.TopLeft)
                {
                    // Row editing must commit before the selection covers the whole grid; a
                    // cancelled commit leaves the selection unchanged.
                    if (await FinishRowEditing())
                    {
                        base.SelectAll();
                        if (this.Selection != null)
                        {
                            SetCursor(this.Selection.Row, this.Selection.Column);
                        }
                    }
                }
                else if (ee.CellType == GridCellType.ColumnHeader)
                {
                    var col = Columns[ee.CellRange.Column2];
                    // A right tap that opens the column options menu does not sort.
                    if (!(e.Event.IsRightTapped && ColumnOptionsMenuVisibility != GridColumnOptionsMenuVisibility.Collapsed)
                        && col.ActualAllowSorting && await FinishRowEditing())
                    {
                        string sortPath = col.ActualSortMemberPath;
                        if (this.DataCollection.CanSort(sortPath))
                        {
                            var sortDescriptions = this.DataCollection.GetSortDescriptions().ToList();
                            var sortDescription = sortDescriptions.FirstOrDefault(sd => sd.SortPath == sortPath);
                            // Cycles Ascending, then Descending, then removed: an ascending column
                            // becomes descending, a descending one gets null and drops out.
                            SortDirection? curDirection = sortDescription != null ? sortDescription.Direction == SortDirection.Ascending ? SortDirection.Descending : null : SortDirection.Ascending;
                            // A plain mouse click replaces all sorts; Ctrl, Shift or non-mouse
                            // input adds to a multi-column sort and moves this column to the end.
                            if (ee.Event.PointerDeviceType == C1PointerDeviceType.Mouse && !ee.Event.IsCtrlPressed && !ee.Event.IsShiftPressed)
                            {
                                sortDescriptions.Clear();
                            }
                            else if (sortDescription != null)
                            {
                                sortDescriptions.Remove(sortDescription);
                            }
                            if (curDirection != null)
                            {
                                sortDescriptions.Add(new SortDescription(sortPath, curDirection.Value));
                            }
                            try
                            {
                                await DataCollection.SortAsync(sortDescriptions.ToArray());
                                ShowGridSelectionMenu(false);
                            }
                            catch
                            {
                                // A failed sort leaves the existing order and menu in place.
                                ; // Ignore
                            }
                        }
                    }
                }
                else if (ee.CellType == GridCellType.RowHeader)
                {
                    // With no cell columns the cursor cannot be placed, so the row header tap is
                    // ignored.
                    if (CellFactory.CellsColumnsCount > 0 && base.FinishEditing(false, true))
                    {
                        int column = CursorRange != null ? CursorRange.Column : 0;
                        if (SetCursor(ee.CellRange.Row, column)) // When there is no columns, we could allow to select cell from the row header. In this case some error happens: trying to expand cursor to merges.
                        {
                            // Additionally scroll to make the whole rows visible.
                            var range = new GridCellRange(CursorRange.Row, -1, CursorRange.Row2, -1);
                            ScrollIntoView(range, 8);

                            // Update selection
                            var sel = new GridCellRange(CursorRange.Row, 0, CursorRange.Row2, CellFactory.CellsColumnsCount - 1);
                            if (base.SelectionMode == GridSelectionMode.ListBox || base.SelectionMode == GridSelectionMode.MultiRange || base.SelectionMode == GridSelectionMode.CellRange)
                            {
                                // In range selection modes the row selection is widened to cover
                                // merged cells that cross it.
                                sel = ExpandToMergedRanges(GridCellType.Cell, sel).Item2;
                            }
                            Select(sel, false);
                            if (ee.Event.IsRightTapped)
                            {
                                ShowGridSelectionMenu(true);
                            }
                        }
                    }
                }
                else if (ee.CellType == GridCellType.Cell)
                {
                    GridCellRange prevCursor = CursorRange;
                    if (ee.Event.IsShiftPressed && prevCursor != null
                        && (base.SelectionMode == GridSelectionMode.ListBox || base.SelectionMode == GridSelectionMode.MultiRange || base.SelectionMode == GridSelectionMode.CellRange))
                    {
                        if (!base.FinishEditing(false, true))
                        {
                            return;
                        }
                        // Shift-extend spans the union of the previous cursor and the tapped cell
                        // without moving the cursor.
                        var newrange = new GridCellRange(Math.Min(prevCursor.Row, ee.CellRange.Row), Math.Min(prevCursor.Column, ee.CellRange.Column), Math.Max(prevCursor.Row2, ee.CellRange.Row2), Math.Max(prevCursor.Column2, ee.CellRange.Column2));
                        Select(newrange, false);
                        ScrollIntoView(ee.CellRange, 8);
                    }
                    else if (SetCursor(ee.CellRange.Row, ee.CellRange.Column))
                    {
                        if (CursorRange != null)
                        {
                            GridGroupRow gr = Rows[CursorRange.Row] as GridGroupRow;
                            if (gr != null && ee.Event.PointerDeviceType == C1PointerDeviceType.Touch)
                            {
                                // On touch a tap on a group row toggles it instead of selecting,
                                // and no menu opens.
                                gr.IsCollapsed = !gr.IsCollapsed;
                            }
                            else
                            {
                                // A right tap inside an existing multi-cell selection keeps that
                                // selection so the menu acts on all of it.
                                if (Selection == null || Selection.IsSingleCell || !Selection.Contains(CursorRange) || !ee.Event.IsRightTapped)
                                {
                                    Select(CursorRange, true);
                                }
                                // The menu opens on a mouse right tap, a pen barrel button, or a
                                // second touch on the same cell; any other tap closes it.
                                ShowGridSelectionMenu(IsTapToShowMenu(ee, prevCursor));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invoked when GridControl cell is double tapped;
        /// </summary>
        /// <param name="e"><see cref="GridControlRangeEventArgs"/></param>
        internal protected sealed override async void OnCellDoubleTapped(GridControlTapEventArgs e)
        {
            var r = CellFactory.ConvertToPanelRange(e.CellRange);
            GridInputEventArgs ee = new GridInputEventArgs(true, r.Item1.Value, r.Item2, e.Event);
            OnCellDoubleTapped(ee);

            if (!ee.Cancel)
            {
                if (ee.CellType == GridCellType.Cell)
                {
                    // The menu is closed only when editing actually started.
                    if (await StartEditingAsync(ee.CellRange.Row, ee.CellRange.Column))
                    {
                        ShowGridSelectionMenu(false);
                    }
                }
            }
        }
        #endregion
    }
}
