/*
 * Turns key presses the base grid-control handler leaves unhandled into FlexGrid actions:
 * committing or cancelling row edits, clearing or deleting content, refreshing the data
 * collection, clipboard commands and the selection menu. Each key is tried only after the base
 * handler declines it. Delete runs as an unawaited async task. After it finishes, it restores the
 * cursor and selection, clamped to the grid's remaining size.
 */
using C1.DataCollection;
using C1.WinUI.Core;
using C1.WinUI.Input;
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.System;

namespace C1.WinUI.Grid
{
    internal class GridKeyboardHandler : GridControlKeyboardHandler
    {
        public FlexGrid Grid
        {
            get
            {
                return base.Grid as FlexGrid;
            }
        }

        protected internal override bool HandleKeyDown(Microsoft.UI.Xaml.Input.KeyRoutedEventArgs e)
        {
            // Base handling comes first; only keys it reports as unhandled reach the grid-specific
            // cases below.
            var isHandled = base.HandleKeyDown(e);
            if (!isHandled)
            {
                var isShiftPressed = KeyboardEx.IsCommandPressed(e);
                var isCtrlPressed = KeyboardEx.IsCtrlPressed(e);
                var key = KeyboardEx.GetKey(e);
                if (key  == VirtualKey.Enter)
                {                    
                    // The finishing task is not awaited, so Enter is reported handled at once.
                    // Enter passes false where Escape passes true.
                    Grid.FinishRowEditing(false).ContinueWith(t => { });
                    return true;
                }
                else if (key == VirtualKey.Escape)
                {                    
                    _ = Grid.FinishRowEditing(true).ContinueWith(t => { });
                    // Escape also ends any drag in progress, in addition to closing the row edit.
                    Grid.CancelDrag();
                    return true;
                }

                // Backspace clears content only when no editor is open; with an editor open the
                // key is left to the editor.
                if (key == VirtualKey.Back && Grid.EditorRange == null)
                {
                    if (!(Grid.CanDeleteContent(Grid.CursorRange)))
                        return false;

                    var task = Grid.StartRowEditing(Grid.CursorRange.Row, Grid.CursorRange.Column);
                    // The cell is cleared only if StartRowEditing has already completed
                    // synchronously with a true first result. A task still pending, faulted or
                    // cancelled leaves the key unhandled and the content untouched.
                    if (task.Status != System.Threading.Tasks.TaskStatus.RanToCompletion || !task.Result.Item1)
                        return false;
                    Grid.DeleteContent(Grid.CursorRange);

                    return true;
                }

                if (key == VirtualKey.Delete)
                {
                    _ = Delete();

                    return true;
                }

                if (key == VirtualKey.F5)
                {
                    if (Grid.DataCollection.CanRefresh())
                    {
                        // The view is scrolled back to the top-left before the refresh starts; the
                        // refresh task itself is not awaited.
                        Grid.ChangeView(0, 0);
                        Grid.DataCollection.RefreshAsync();
                        return true;
                    }
                }

                if (key == VirtualKey.C)
                {
                    // These shortcuts accept either Ctrl or the key state read by
                    // IsCommandPressed.
                    if (isCtrlPressed || isShiftPressed)
                    {
                        Grid.Copy();
                        return true;
                    }
                }

                if (key == VirtualKey.X)
                {
                    if (isCtrlPressed || isShiftPressed)
                    {
                        Grid.Cut();
                        return true;
                    }
                }

                if (key == VirtualKey.V)
                {
                    if (isCtrlPressed || isShiftPressed)
                    {
                        Grid.Paste();
                        return true;
                    }
                }

                if (key == VirtualKey.Application)
                {
                    Grid.ShowGridSelectionMenu(true);
                    return true;
                }
            }

            // Reached with false when no case matched, so the key bubbles on.
            return isHandled;
        }

        /// <summary>
        /// Fire-and-forget from HandleKeyDown, so exceptions from Grid.Delete are not observed by
        /// the caller.
        /// </summary>
        private async Task Delete()
        {
            if (!Grid.CanDelete(Grid.Selection))
                return;
            GridCellRange previousCursor = null;
            GridCellRange previousSelection = null;

            try
            {
                 previousSelection = Grid.Selection;
                 previousCursor = Grid.CursorRange;
                
                await Grid.Delete(previousSelection);
            }
            finally
            {
                // Runs even if deletion throws. The cursor is re-set only if the grid cleared it
                // and cells remain. Each edge is clamped to the last row or column. Example: with
                // the old cursor at row 9, col 2 and 5×4 cells left, the new cursor is (min(9,4),
                // min(2,3)) = (4,2).
                if (Grid.CursorRange == null && previousCursor != null
                && Grid.CellFactory.CellsRowsCount > 0 && Grid.CellFactory.CellsColumnsCount > 0)
                    Grid.SetCursor(new GridCellRange(Math.Min(previousCursor.Row, Grid.CellFactory.CellsRowsCount - 1), Math.Min(previousCursor.Column, Grid.CellFactory.CellsColumnsCount - 1),
                                                     Math.Min(previousCursor.Row2, Grid.CellFactory.CellsRowsCount - 1), Math.Min(previousCursor.Column2, Grid.CellFactory.CellsColumnsCount - 1)), false);

                // The same clamping restores the selection when deletion nulled it, so the user
                // keeps a nearby selection.
                if (Grid.Selection == null && previousSelection != null
                    && Grid.CellFactory.CellsRowsCount > 0 && Grid.CellFactory.CellsColumnsCount > 0)
                    Grid.Selection = new GridCellRange(Math.Min(previousSelection.Row, Grid.CellFactory.CellsRowsCount - 1), Math.Min(previousSelection.Column, Grid.CellFactory.CellsColumnsCount - 1),
                                                       Math.Min(previousSelection.Row2, Grid.CellFactory.CellsRowsCount - 1), Math.Min(previousSelection.Column2, Grid.CellFactory.CellsColumnsCount - 1));

            }
   
        }
    }
}
