/*
 * Adds grid-specific keys on top of the shared keyboard handling: the base handler gets the first
 * chance, and only keys it leaves unhandled reach the checks here. Enter and Escape finish row
 * editing, Backspace clears the cursor cell after opening an edit, Delete removes the selection,
 * F5 refreshes the data collection, and Ctrl or Command with C, X or V copies, cuts or pastes.
 * Asynchronous grid calls are started without being awaited, so the method reports whether the key
 * was consumed before they finish.
 */
#pragma warning disable 1591
using System;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.DataCollection;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Grid
{
    internal class GridKeyboardHandler : GridControlKeyboardHandler
    {
        public new FlexGrid Grid => base.Grid as FlexGrid;

        protected internal override bool HandleKeyDown(KeyboardEventArgs e)
        {
            bool handled = base.HandleKeyDown(e);

            if (handled) return handled;

            bool cmdDown = KeyboardEx.IsCommandPressed(e);
            bool ctrlDown = KeyboardEx.IsCtrlPressed(e);
            string key = KeyboardEx.GetKey(e);

            if (key == "Enter")
            {
                // Enter passes false and Escape passes true; both report the key handled at once,
                // without waiting for the task.
                Grid.FinishRowEditing(false).ContinueWith(t => { });
                return true;
            }
            if (key == "Escape")
            {
                Grid.FinishRowEditing(true).ContinueWith(t => { });
                return true;
            }
            // Taken only when no editor is open and the cursor cell's content may be deleted.
            if ((key == "Backspace") && Grid.EditorRange == null && Grid.CanDeleteContent(Grid.CursorRange))
            {
                var result = Grid.StartRowEditing(Grid.CursorRange.Row, Grid.CursorRange.Column);
                // Content is cleared only if the row edit started synchronously, its task already
                // complete, and the result's first item is true; a pending or refused start leaves
                // the key unhandled.
                if (result.Status == TaskStatus.RanToCompletion && result.Result.Item1)
                {
                    Grid.DeleteContent(Grid.CursorRange);
                    return true;
                }
                return false;
            }
            if (key == "Delete")
            {
                // The deletion runs asynchronously, and the key counts as handled even when the
                // selection turns out not to be deletable.
                Delete();
                return true;
            }
            if (key == "F5")
            {
                // When the collection cannot refresh, F5 falls through and stays unhandled.
                if (Grid.DataCollection.CanRefresh())
                {
                    Grid.ChangeView(0, 0);
                    Grid.DataCollection.RefreshAsync();
                    return true;
                }
            }
            else if (key == "KeyC")
            {
                // Command is accepted alongside Ctrl, so each clipboard shortcut works with either
                // modifier.
                if (ctrlDown || cmdDown)
                {
                    Grid.Copy();
                    return true;
                }
            }
            else if (key == "KeyX")
            {
                if (ctrlDown || cmdDown)
                {
                    Grid.Cut();
                    return true;
                }
            }
            else if (key == "KeyV")
            {
                if (ctrlDown || cmdDown)
                {
                    Grid.Paste();
                    return true;
                }
            }
            return handled;
        }

        private async Task Delete()
        {
            if (!Grid.CanDelete(Grid.Selection))
            {
                return;
            }
            // The selection and cursor are captured before deleting so they can be rebuilt if the
            // deletion clears them.
            GridCellRange currentCursor = null;
            GridCellRange currentSelection = null;
            try
            {
                currentSelection = Grid.Selection;
                currentCursor = Grid.CursorRange;
                await Grid.Delete(currentSelection);
            }
            finally
            {
                // Runs even if the deletion throws. If the cursor was cleared and cells remain, it
                // goes back to its old coordinates clamped to the last row and column: a cursor on
                // row 9 with 5 rows left lands on row 4.
                if (Grid.CursorRange == null && currentCursor != null && 
                    Grid.CellFactory.CellsRowsCount > 0 && Grid.CellFactory.CellsColumnsCount > 0)
                {
                    Grid.SetCursor(new GridCellRange(
                        Math.Min(currentCursor.Row, Grid.CellFactory.CellsRowsCount - 1),
                        Math.Min(currentCursor.Column, Grid.CellFactory.CellsColumnsCount - 1),
                        Math.Min(currentCursor.Row2, Grid.CellFactory.CellsRowsCount - 1),
                        Math.Min(currentCursor.Column2, Grid.CellFactory.CellsColumnsCount - 1)), false);
                }
                // Likewise for the selection: when cleared, it is rebuilt from the saved one's
                // coordinates, clamped to the remaining row and column counts.
                if (Grid.Selection == null && currentSelection != null &&
                    Grid.CellFactory.CellsRowsCount > 0 && Grid.CellFactory.CellsColumnsCount > 0)
                {
                    Grid.Selection = new GridCellRange(
                        Math.Min(currentSelection.Row, Grid.CellFactory.CellsRowsCount - 1),
                        Math.Min(currentSelection.Column, Grid.CellFactory.CellsColumnsCount - 1),
                        Math.Min(currentSelection.Row, Grid.CellFactory.CellsRowsCount - 1),
                        Math.Min(currentSelection.Column2, Grid.CellFactory.CellsColumnsCount - 1));
                }
            }
        }
    }
}
