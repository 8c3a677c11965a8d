/*
 * Runs the life of a single cell editor for C1GridControl. StartEditing first closes any open
 * editor and expands the target cell to its merged range. It then asks the adapter for permission,
 * moves the cursor and raises a cancellable begin event before scrolling and having the adapter
 * create the editor. OnCellEditorCreated installs the editor, refreshes its cells, optionally
 * focuses it and hooks its KeyDown so that navigation keys reach the grid. FinishEditing raises
 * the ending and ended events, unhooks the editor and clears EditorRange, which other code tests
 * to know whether an edit is open.
 */
using System.Linq;
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.System;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Manages grid cell editing.
    /// </summary>
    internal class GridControlEditHandler
    {
        private C1GridControl Grid { get; set; }

        public GridControlEditHandler(C1GridControl grid)
        {
            Grid = grid;
        }

        /// <summary>
        /// Non-null only from OnCellEditorCreated until a successful FinishEditing.
        /// </summary>
        public FrameworkElement? ActiveEditor { get; private set; }

        /// <summary>
        /// Null means no edit is open. It is set before the editor exists, so it stays non-null
        /// with a null ActiveEditor when the adapter returns no editor.
        /// </summary>
        public GridControlRange? EditorRange { get; private set; }

        /// <summary>
        /// Kept from the last StartEditing call; FinishEditing does not reset it.
        /// </summary>
        public bool FullEdit { get; private set; } = true;

        /// <summary>
        /// Read by OnCellEditorCreated to decide whether the new editor gets keyboard focus.
        /// </summary>
        public bool Focus { get; private set; } = true;

        /// <summary>
        /// Creates and opens an editor for an item and column.
        /// </summary>
        /// <param name="row"> Row the edit operation occurs with</param>
        /// <param name="col">Column the edit operation occurs with </param>
        /// <param name="fullEdit">Full Edit</param>
        /// <param name="focus">Focus</param>
        public bool StartEditing(int row, int col, bool fullEdit, bool focus)
        {
            // With cancellable false, FinishEditing returns true in every case, so this branch is
            // always entered after any previous edit has been closed.
            if (FinishEditing(false, false))
            {
                var range = new GridControlRange(row, col);
                // Widens the cell to its merged block so that the edit covers the whole merged
                // area, e.g. cell (3,2) inside a merge of rows 3-4 becomes that two-row range.
                range = Grid.Adapter.GetMergedRange(range);
                if (Grid.Adapter.AllowEditing(range))
                {
                    // If the grid refuses to move the cursor, no edit event is raised and the
                    // method returns false.
                    if (Grid.SetCursor(range.Row, range.Column))
                    {
                        var editEventArgs = new GridControlEditEventArgs(true, range, null, false);
                        Grid.Adapter.OnBeginningEdit(editEventArgs);
                        // A handler can set Cancel in OnBeginningEdit to stop the edit before any
                        // handler state is changed.
                        if (!editEventArgs.Cancel)
                        {
                            Grid.ScrollIntoView(range, 8, false);

                            FullEdit = fullEdit;
                            Focus = focus;
                            EditorRange = range;
                            CreateCellEditor();
                            // False when the adapter produced no editor; EditorRange then stays
                            // set even though nothing is shown.
                            return ActiveEditor != null;
                        }
                    }
                }
            }
            return false;
        }

        private void CreateCellEditor()
        {
            // The adapter may return null, and then no editor is installed. OnCellEditorCreated is
            // internal, so it can also be reached directly with an editor.
            var editor = Grid.Adapter.CreateCellEditor(EditorRange!);
            if (editor != null)
            {
                OnCellEditorCreated(editor);
            }
        }

        internal void OnCellEditorCreated(FrameworkElement editor)
        {
            var range = EditorRange!;

            var editEventArgs = new GridControlEditEventArgs(false, range, editor, false);
            // The adapter sees the editor before it becomes ActiveEditor and before the range is
            // refreshed.
            Grid.Adapter.OnPrepareCellForEdit(editEventArgs);

            ActiveEditor = editor;

            // Redraws the edited range with the editor in place. UpdateLayout then runs a
            // synchronous layout pass before focus is set.
            RebindRange(range);

            Grid.UpdateLayout();

            if (Focus)
            {
                FocusEditor();
            }

            // Subscribed last and removed in FinishEditing, so keys are forwarded to the grid only
            // while this editor is active.
            ActiveEditor.KeyDown += OnEntryKeyDown;
        }

        /// <summary>
        /// Prefers the first TextBox returned by GetChildren(true) and selects all of its text;
        /// otherwise it focuses the first Control found. If neither exists, nothing happens.
        /// </summary>
        private async void FocusEditor()
        {
            var textbox = ActiveEditor!.GetChildren(true).OfType<TextBox>().FirstOrDefault();
            if (textbox != null)
            {
                textbox.Focus();
                textbox.SelectAll();
            }
            else
            {
                var element = ActiveEditor!.GetChildren(true).OfType<Control>().FirstOrDefault();
                if (element != null)
                {
                    element.Focus();
                }
            }
        }

        /// <summary>
        /// Ends item editing.
        /// </summary>
        /// <param name="cancelEdits">If true, changes in the editor are canceled according to grid specific behavior. If false, changes are</param>
        /// <param name="cancellable">True if the event source can be canceled; otherwise false.</param>
        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            // With no open edit there is nothing to end, so the call succeeds.
            if (EditorRange == null)
            {
                return true;
            }

            GridControlRange? currentEditorRange = EditorRange;
            GridControlEditEventArgs? editEvent = new GridControlEditEventArgs(cancellable, currentEditorRange, null, cancelEdits);
            Grid.Adapter.OnCellEditEnding(editEvent);
            // A handler's Cancel blocks the close only when the caller passed cancellable true;
            // otherwise the edit ends regardless.
            var success = !cancellable || !editEvent.Cancel;
            if (success)
            {
                if (ActiveEditor != null)
                {
                    var textbox = ActiveEditor.GetChildren(true).OfType<TextBox>().FirstOrDefault();
                    ActiveEditor.KeyDown -= OnEntryKeyDown;
                    // Reached only when an editor exists; an EditorRange without an editor skips
                    // unhooking and OnEditEnded.
                    Grid.Adapter.OnEditEnded(currentEditorRange!, ActiveEditor, cancelEdits);
                }
                // State is cleared before the notifications below, so their handlers already see
                // no edit in progress.
                ActiveEditor = null;
                EditorRange = null;

                // Reports a one-item dimension change for the edited row, e.g. row 7 gives
                // NewStartingIndex 7 and NewItemsCount 1.
                Grid.Adapter.OnRowsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(currentEditorRange!.Row));

                // Refresh editor range.
                Grid.Refresh(Grid.ExpandToMergedRanges(currentEditorRange!));

                Grid.Adapter.OnCellEditEnded(new GridControlEditEventArgs(false, currentEditorRange!, null, cancelEdits));

                // Focus returns to the grid after every successful finish, including cancelled
                // edits.
                Grid.Focus();
            }
            return success;
        }

        /// <summary>
        /// Re-anchors an open edit to a new range expanded to its merged cells. A null range clears
        /// EditorRange without touching ActiveEditor. Does nothing when no edit is open.
        /// </summary>
        internal void MoveRange(GridControlRange? range)
        {
            if (EditorRange != null)
            {
                EditorRange = range != null ? Grid.Adapter.GetMergedRange(range) : null;
            }
        }

        private void RebindRange(GridControlRange range)
        {
            Grid.Refresh(range);
        }

        internal bool GetEditingState(GridControlRange range)
        {
            if (EditorRange == null)
            {
                return false;
            }
            // A negative row matches on column alone and a negative column matches on row alone,
            // e.g. (-1, 4) is true whenever the edit spans column 4.
            if (range.Row < 0 && EditorRange.ContainsColumn(range.Column) ||
                range.Column < 0 && EditorRange.ContainsRow(range.Row))
            {
                return true;
            }

            return range != null && EditorRange.Intersects(range);
        }

        /// <summary>
        /// Only arrow, Home, End, page, Enter and Tab keys are passed to the grid. The event is
        /// marked handled only when the grid reports that it handled the key, so every other key
        /// stays with the editor.
        /// </summary>
        private void OnEntryKeyDown(object sender, KeyRoutedEventArgs e)
        {
            VirtualKey key = e.GetKey();
            if (key
                is VirtualKey.Up or VirtualKey.Down
                or VirtualKey.Left or VirtualKey.Right
                or VirtualKey.Home or VirtualKey.End or VirtualKey.PageUp or VirtualKey.PageDown or VirtualKey.Enter or VirtualKey.Tab)
            {
                e.Handled = Grid.HandleKeyDown(e);
            }
        }
    }
}
