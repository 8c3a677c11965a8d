/*
 * Exposes one grid cell, or the record selector at the start of a row when the column is negative,
 * to Windows accessibility clients. Each instance stores only its parent row object and a row and
 * column index. Grid and view are reached through that parent, so every property reads live view
 * state at call time. Navigate remaps directions for form and inverted layouts through
 * GetNavigation, then asks the view-level accessible object, two parents up, for the neighbouring
 * cell. Select and DoDefaultAction change the view's selection and current cell, and
 * record-selector requests are handed to the parent row.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.TrueDBGrid.BaseGrid;

namespace C1.Win.TrueDBGrid
{
    internal class CellAccessibleObject : AccessibleObject
    {
        /// <summary>
        /// Parent row object; the grid, the view and the view-level object used for navigation are
        /// all reached through it.
        /// </summary>
        internal RowAccessibleObject _parent;
        internal int _row;
        /// <summary>
        /// A negative value marks the record selector rather than a data column, and most members
        /// below branch on _col &lt; 0 first.
        /// </summary>
        internal int _col;


        internal CellAccessibleObject(RowAccessibleObject parent, int row, int col)
        {
            _parent = parent;
            _row = row;
            _col = col;
        }

        internal C1TrueDBGrid Grid
        {
            get
            {
                return _parent.Grid;
            }
        }

        internal C1.Win.TrueDBGrid.BaseGrid.View View
        {
            get
            {
                return _parent.View;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                return _parent;
            }
        }

        //
        // Determines the role of this object.
        //
        public override AccessibleRole Role
        {
            get
            {
                // Get the role for the cell
                if (_col < 0)
                {
                    return AccessibleRole.RowHeader;
                }
                else
                {
                    return AccessibleRole.Cell;
                }
            }
        }

        //
        // Determines the state of this object.
        //
        public override AccessibleStates State
        {
            get
            {
                // Get the state for the record selector
                if (_col < 0)
                {
                    return AccessibleStates.Selectable;
                }
                else
                {
                    AccessibleStates state = AccessibleStates.Default;
                    // Hidden columns return early, so they are never reported as focusable,
                    // selectable or focused.
                    if (!View.m_columns[_col].Visible)
                    {
                        state |= AccessibleStates.Invisible;
                        return state;
                    }

                    state |= AccessibleStates.Focusable | AccessibleStates.Selectable;

                    // check focus stuff, too
                    if (View.HasFocus
                        && Grid.m_views.CurrentView == View
                        && _row == View.m_currentRow
                        && _col == View.m_currentColumn)
                    {
                        // Focused is added only when four things hold: the view has focus, it is
                        // the grid's current view, and this cell is both its current row and its
                        // current column.
                        state |= AccessibleStates.Focused;
                    }
                    return state;
                }
            }
        }

        //
        // Determines the bounding rectangle of the accessible object in screen coordinates.
        //
        public override Rectangle Bounds
        {
            get
            {
                Rectangle rc = Rectangle.Empty;

                if (_col < 0)
                {
                    // The record selector has its own rectangle per row; either rectangle is in
                    // grid client coordinates and is converted to screen coordinates below.
                    rc = View.GetRecordSelectorRect(_row);
                }
                else
                {
                    rc = View.CellRect(_row, _col);
                }

                return Grid.RectangleToScreen(rc);
            }
        }

        public override String Name
        {
            get
            {
                if (_col < 0)
                {
                    return String.Format("Row{0}", _row);
                }
                else
                {
                    // For example, a column named Price at row 3 gives "Price Row3".
                    return View.m_columns[_col].Name + string.Format(" Row{0}", _row);
                }
            }
        }

        public override string Value
        {
            get
            {
                if (_col < 0)
                {
                    return String.Format("Row{0}", _row);
                }
                else
                {
                    C1DisplayColumn dc = View.m_columns[_col];
                    // The value is the cell's data from GetData, turned into text.
                    return View.GetData(_row, dc, -1).ToString();
                }
            }
        }

        public override string DefaultAction
        {
            get
            {
                if (_col < 0)
                {
                    // Handle row select:
                    if (_row == -1)
                    {
                        // A record selector at row -1 offers no action, and neither does any
                        // record selector in a view that disallows row selection.
                        return null;
                    }
                    else
                    {
                        if (!View.m_allowRowSelect)
                        {
                            return null;
                        }
                        return "Press to select row";
                    }
                }
                else
                {
                    return "Edit";
                }
            }
        }

        public override void DoDefaultAction()
        {
            if (_col < 0)
            {
                // Handle row select:
                if (!View.m_allowRowSelect)
                {
                    return;
                }
                // Activating the record selector selects the whole row through the parent row
                // object, replacing the current selection.
                _parent.Select(AccessibleSelection.TakeSelection);
                return;
            }

            // Clears the selection and moves the current cell here before BeginEdit, which
            // receives no row or column of its own.
            View.DeselectAll();
            View.SetCurrentRowAndCol(_row, _col);
            View.BeginEdit('\0', false, true);
        }


        /// <summary>
        /// Maps a requested direction onto form and inverted layouts: Down and Next become Right,
        /// Up and Previous become Left, Left becomes Up and Right becomes Down. Other layouts and
        /// other directions pass through unchanged.
        /// </summary>
        protected AccessibleNavigation GetNavigation(AccessibleNavigation navDir)
        {
            switch (Grid.DataView)
            {
                case DataViewEnum.Form:
                case DataViewEnum.Inverted:
                    switch (navDir)
                    {
                        case System.Windows.Forms.AccessibleNavigation.Down:
                        case System.Windows.Forms.AccessibleNavigation.Next:
                            navDir = System.Windows.Forms.AccessibleNavigation.Right;
                            break;
                        case System.Windows.Forms.AccessibleNavigation.Up:
                        case System.Windows.Forms.AccessibleNavigation.Previous:
                            navDir = System.Windows.Forms.AccessibleNavigation.Left;
                            break;
                        case System.Windows.Forms.AccessibleNavigation.Left:
                            navDir = System.Windows.Forms.AccessibleNavigation.Up;
                            break;
                        case System.Windows.Forms.AccessibleNavigation.Right:
                            navDir = System.Windows.Forms.AccessibleNavigation.Down;
                            break;
                    }
                    break;
            }
            return navDir;
        }

        //
        // Navigates to another accessible object.
        //
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            // Disabling the cell navigation in form view because of the possible design:
            // form view view shows either one or as much records as there are filled
            // in the particular form. Therefore having the record selectors out of the
            // view it does not make sense to select them by keyboard -> because you couldn't
            // move off -> row select instead.
            if (Grid.DataView == DataViewEnum.Form && (navDir == System.Windows.Forms.AccessibleNavigation.Left
                || navDir == System.Windows.Forms.AccessibleNavigation.Right)) return null;

            // The form-view check above tests the requested direction before this remap. So in
            // form view, raw Left and Right give null, while raw Up and Down still move, as Left
            // and Right after remapping.
            navDir = GetNavigation(navDir);

            // Default to default
            int row = _row;
            int col = _col;

            switch (navDir)
            {
                case AccessibleNavigation.Down: // Get first cell in the row below
                    row++;
                    // Down starts from the next index and lets NextVisibleRow step past hidden
                    // rows, keeping the same column.
                    row = View.NextVisibleRow(row);
                    return _parent._parent.GetCell(row, col);
                case AccessibleNavigation.Up:
                    row--;
                    // Up asks for the cell at the previous row index in the same column.
                    return _parent._parent.GetCell(row, col);
                case AccessibleNavigation.Previous:
                case AccessibleNavigation.Left: // Jumping to prior cell in row if exists

                    // The record selector is the leftmost position, so Left or Previous from it
                    // yields nothing.
                    if (col == -1)
                        return null;

                    col--;
                    // PrevColumn searches back from the column before this one; for example, from
                    // column 3 it starts at 2.
                    col = View.PrevColumn(col);

                    return _parent._parent.GetCell(row, col);

                case AccessibleNavigation.Next:
                case AccessibleNavigation.Right: // Jumping to next cell in row if exists

                    col++;
                    col = View.nextColumn(col);
                    // When nextColumn yields -1 there is no later column, so the request goes to
                    // column -1, the record-selector position of the same row.
                    if (col == -1)
                        return _parent._parent.GetCell(row, -1);
                    return _parent._parent.GetCell(row, col);
                default:
                    return null;
            }
        }

        //
        // Modifies the selection or moves the keyboard focus of the accessible object.
        //
        public override void Select(AccessibleSelection flags)
        {
            // Selecting a record selector is treated as selecting the row, through the parent row
            // object.
            if (_col < 0)
            {
                // record selector -> row
                _parent.Select(flags);
                return;
            }

            // Each flag is tested on its own in this order, so a combined value such as
            // TakeSelection | TakeFocus runs several of these blocks.
            if ((flags & AccessibleSelection.RemoveSelection) != 0)
            {
                View.DeselectAll();
            }

            if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0)
            {
                // Saves the selection state, extends the range selection to this cell, then passes
                // extendSelection's result to MaybeRestoreSelectionState.
                View.SaveSelectionState(false);
                bool dataSelected = Grid.m_rangeSelectionHandler.extendSelection(View, _row, _col);
                View.MaybeRestoreSelectionState(dataSelected, false, true);
            }

            if ((flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
            {
                // Taking selection or focus clears everything and makes this cell current;
                // TakeFocus then also makes this view the grid's current view.
                View.DeselectAll();
                View.SetCurrentRowAndCol(_row, _col);
            }

            if ((flags & AccessibleSelection.TakeFocus) != 0)
            {
                Grid.m_views.SetCurrentView(View);
            }
        }
    };
}
