/*
 * Exposes one grid row to accessibility clients and creates its cell objects on demand. Each
 * instance holds its parent view-level object and a row index. Grid and view come through that
 * parent, so state, bounds and hit tests read the live view each time. Child index 0 is the record
 * selector when it is visible, and the remaining indices map to columns. Navigate moves between
 * rows through the parent's GetRow, rotating directions for form and inverted layouts, and Select
 * changes row selection through the view's row selection handler.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.TrueDBGrid.BaseGrid;

namespace C1.Win.TrueDBGrid
{
    internal class RowAccessibleObject : AccessibleObject
    {
        /// <summary>
        /// View-level parent, which supplies the grid, the view and GetRow for navigation.
        /// </summary>
        internal ViewAccessibleObject _parent;
        /// <summary>
        /// Negative values (-1, -2, -3) take part in navigation below; State, Bounds and HitTest
        /// look up View.m_rows only for non-negative indices.
        /// </summary>
        internal int _row;


        internal RowAccessibleObject(ViewAccessibleObject parent, int row)
        {
            _parent = parent;
            _row = row;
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
                return _parent._view;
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
                // Get the role for the row
                return AccessibleRole.Row;
            }
        }

        //
        // Determines the state of this object.
        //
        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = AccessibleStates.Default;
                state |= AccessibleStates.Focusable | AccessibleStates.Selectable;
                // Negative rows have no ViewRow looked up, so they report only Focusable and
                // Selectable.
                if (_row >= 0)
                {
                    ViewRow prow = View.m_rows[_row];
                    if (prow.Selected)
                    {
                        state |= AccessibleStates.Selected;
                    }
                    if (!prow.Visible)
                    {
                        state |= AccessibleStates.Invisible;
                    }
                }
                return state;
            }
        }

        /// <summary>
        /// Takes a column index, unlike GetChild's child index. Any negative column gives the
        /// record-selector cell, but only while the selector is visible; a negative column with a
        /// hidden selector, or a column past the end, gives null.
        /// </summary>
        internal CellAccessibleObject GetCell(int col)
        {
            if (col < 0 && View.m_recordSelectorVisible)
            {
                return new CellAccessibleObject(this, _row, -1);
            }
            else
            {
                if (col >= 0 && col < View.m_columns.Count)
                {
                    return new CellAccessibleObject(this, _row, col);
                }
            }
            return null;
        }


        //
        // Determines the number of child objects.
        //
        public override int GetChildCount()
        {
            // Return the number of children
            // that were created
            return (View.m_recordSelectorVisible ? 1 : 0) + View.m_columns.Count;
        }

        //
        // Returns the accessible child corresponding to the specified index.
        //
        public override AccessibleObject GetChild(int index)
        {
            // The child index includes the selector slot. With the selector visible and five
            // columns, index 0 is the selector and index 3 is column 2; index 6 becomes 5, which
            // is out of range, so it returns null.
            if (index == 0 && View.m_recordSelectorVisible)
            {
                return new CellAccessibleObject(this, _row, -1);
            }
            else
            {
                if (View.m_recordSelectorVisible)
                    index--;
                if (index >= 0 && index < View.m_columns.Count)
                {
                    return new CellAccessibleObject(this, _row, index);
                }
            }
            return null;
        }


        //
        // Determines the bounding rectangle of the accessible object in screen coordinates.
        //
        public override Rectangle Bounds
        {
            get
            {
                Rectangle rc = Rectangle.Empty;

                // always check which view this row belongs to
                if (Grid.DataView == DataViewEnum.Inverted || Grid.DataView == DataViewEnum.Form)
                {
                    // In inverted and form views, the left edge and width come from the row
                    // itself, and the rectangle runs from the client top down to the bottom of the
                    // data area.
                    if (_row >= 0 && _row < View.m_rows.Count)
                    {
                        InvertedView view = View as InvertedView;
                        FormView fview = View as FormView;
                        if (view == null && fview == null)
                        {
                            // A view of any other type returns Rectangle.Empty without screen
                            // conversion.
                            return rc;
                        }

                        if (View.m_rows[_row].Visible)
                        {
                            rc = View.m_dataRect;
                            rc.X = View.GetRowLeft(_row);
                            rc.Width = (view != null ? view.getRowWidth(_row) : fview.getRowWidth(_row));
                            rc.Y = View.m_clientRect.Top;
                            rc.Height = View.m_dataRect.Bottom - rc.Y;
                        }
                    }

                    return Grid.RectangleToScreen(rc);
                }
                else if (_row >= 0 && _row < View.m_rows.Count && View.m_rows[_row].Visible)
                {
                    // In the horizontal layout, the row's top and height come from the view, and
                    // the width runs from the client's left edge to the right edge of the data
                    // area.
                    rc = View.m_dataRect;
                    rc.Y = View.GetRowTop(_row);
                    rc.Height = View.GetRowHeight(_row);
                    rc.X = View.m_clientRect.Left;
                    rc.Width = View.m_dataRect.Right - rc.X;
                }
                // Hidden or out-of-range rows give Rectangle.Empty, which the conversion turns
                // into a zero-size rectangle at the grid's client origin on screen.
                return Grid.RectangleToScreen(rc);
            }
        }

        public override String Name
        {
            get
            {
                return String.Format("Row{0}", _row);
            }
        }

        public override string Value
        {
            get
            {
                return Name;
            }
        }

        //
        // Returns the accessible object at the specified screen coordinates.
        //
        public override AccessibleObject HitTest(int x, int y)
        {
            // Check that point is in client area coordinates:
            Point pt = new Point(x, y);
            pt = Grid.PointToClient(pt);

            if (_row >= 0 && _row < View.m_rows.Count)
            {
                // Check whether a cell was clicked
                int row, col;
                // A hit cell's column becomes a child index by adding one when the selector
                // occupies child 0. If no cell is hit, this row's selector rectangle is tested
                // next.
                if (View.ClickedCell(pt, out row, out col))
                {
                    return GetChild(col + (View.m_recordSelectorVisible ? 1 : 0));
                }

                // Check if the record selector was clicked
                if (View.GetRecordSelectorRect(_row).Contains(pt))
                {
                    return GetChild(0);
                }
            }
            return null;
        }


        //
        // Navigates to another accessible object.
        //
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            // Holds this row's child (cell) count; it guards against an empty row and picks the
            // last child.
            int rowCount = GetChildCount();
            if (rowCount <= 0)
            {
                return null;
            }

            // This remap differs from the cell version: Down becomes Right, Up becomes Left, Left
            // and Previous become Up, and Next and Right become Down.
            switch (Grid.DataView)
            {
                case DataViewEnum.Form:
                case DataViewEnum.Inverted:
                    switch (navDir)
                    {
                        case AccessibleNavigation.Down:
                            navDir = AccessibleNavigation.Right;
                            break;
                        case AccessibleNavigation.Up:
                            navDir = AccessibleNavigation.Left;
                            break;
                        case AccessibleNavigation.Left:
                        case AccessibleNavigation.Previous:
                            navDir = AccessibleNavigation.Up;
                            break;
                        case AccessibleNavigation.Next:
                        case AccessibleNavigation.Right:
                            navDir = AccessibleNavigation.Down;
                            break;
                    }
                    break;
            }

            // Default to default values:
            // (start at top and return nothing when going further)
            int row = _row;

            switch (navDir)
            {
                case AccessibleNavigation.FirstChild:
                    return GetChild(0);
                case AccessibleNavigation.LastChild:
                    return GetChild(rowCount - 1);
                case AccessibleNavigation.Down:
                case AccessibleNavigation.Next:
                    // Row -3 is the end when moving down or next.
                    if (row == -3)
                        return null;

                    row++;

                    row = View.NextVisibleRow(row);
                    // When NextVisibleRow yields -1, the parent is asked for row -2 instead.
                    if (row == -1)
                        return _parent.GetRow(-2);
                    return _parent.GetRow(row);
                case AccessibleNavigation.Up:
                case AccessibleNavigation.Previous:
                    if (row == -1)
                        return null;

                    // Row -1 is the end when moving up. From -3, moving up lands on the last
                    // visible row, found by searching back from MaxRows - 1.
                    if (row == -3)
                        row = View.PrevVisibleRow(View.MaxRows - 1);
                    else
                        row--;

                    return _parent.GetRow(row);
                default:
                    // Unhandled directions return this row itself, not null.
                    return this;
            }
        }

        //
        // Modifies the selection or moves the keyboard focus of the accessible object.
        //
        public override void Select(AccessibleSelection flags)
        {
            // Let eventual selecting first so that the rowsel object can do its
            // work and focus follows selection!

            if ((flags & AccessibleSelection.RemoveSelection) != 0)
            {
                // Removal is applied before any adding, so RemoveSelection | AddSelection leaves
                // the row selected.
                View.m_rowSelectionHandler.deSelectRow(_row);
            }

            if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0)
            {
                View.m_rowSelectionHandler.selectRow(_row);
            }

            if ((flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
            {
                // TakeSelection or TakeFocus clears all selection and then selects only this row.
                View.DeselectAll();
                View.m_rowSelectionHandler.selectRow(_row);
            }

            if ((flags & AccessibleSelection.TakeFocus) != 0)
            {
                // If the view cannot be made current, the current row stays as it was; otherwise
                // this row becomes current and the current column is kept.
                if (!Grid.m_views.SetCurrentView(View))
                {
                    return;
                }
                View.SetCurrentRowAndCol(_row, View.m_currentColumn);
            }
        }
    };
}
