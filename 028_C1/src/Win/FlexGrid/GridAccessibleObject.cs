using System;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents an accessible object for <see cref="C1.Win.FlexGrid.C1FlexGridBase"/>.
    /// </summary>
    internal class GridAccessibleObject : Control.ControlAccessibleObject
    {
        /// <summary>
        /// Creates a new object that defines the grid accessible object for the grid.
        /// </summary>
        public GridAccessibleObject(C1FlexGridBase flex) : base(flex)
        {
        }

        /// <summary>
        /// Gets the name of the <see cref="C1.Win.FlexGrid.C1FlexGridBase"/>.
        /// </summary>
        public override string Name
        {
            // Never returns an empty name: an owner with no AccessibleName, or no owner at all,
            // both report "FlexGrid".
            get
            {
                Control owner = Owner;
                if (owner != null)
                {
                    string name = owner.AccessibleName;
                    if (string.IsNullOrEmpty(name))
                        return "FlexGrid";
                    return name;
                }
                return "FlexGrid";
            }
        }
        /// <summary>
        /// Gets the role of this accessible object.
        /// </summary>
        public override AccessibleRole Role
        {
            get
            {
                if (Owner == null)
                {
                    return AccessibleRole.Table;
                }
                else
                {
                    // Default means the owner set no role of its own, so the grid reports itself
                    // as a table.
                    AccessibleRole role = Owner.AccessibleRole;
                    if (role == AccessibleRole.Default)
                        return AccessibleRole.Table;
                    return role;
                }
            }
        }
        /// <summary>
        /// Gets the children count.
        /// </summary>
        /// <remarks>
        /// According to MSDN, the standard implementation of a parent object 
        /// must contain two default child objects (scroll bars and the client window). 
        /// However, the default behavior is modified so that the <see cref="GetChildCount"/> and <see cref="GetChild"/> functionalities are available.
        /// </remarks>
        public override int GetChildCount()
        {
            // The children are the grid rows, fixed header rows included, instead of the standard
            // scroll bar and client window children.
            return GetRowCount();
        }

        /// <summary>
        /// Gets the child accessible object with the specified index.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            return GetRow(index);
        }
        /// <summary>
        /// Returns the currently selected child.
        /// </summary>
        public override AccessibleObject GetSelected()
        {
            return GetSelectedCell();
        }
        /// <summary>
        /// Indicates which child currently has keyboard focus.
        /// </summary>
        public override AccessibleObject GetFocused()
        {
            return GetFocusedCell();
        }
        /// <summary>
        /// Navigates to another accessible object.
        /// </summary>
        /// <remarks>
        /// According to MSDN, the standard implementation of a parent object 
        /// must support four navigation directions (up, down, next, and previous). 
        /// However, the default behavior is modified so that now the FirstChild and LastChild are supported.
        /// </remarks>
        /// <param name="navDir">One of the <see cref="System.Windows.Forms.AccessibleNavigation"/> values.</param>
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            switch (navDir)
            {
                case AccessibleNavigation.FirstChild:
                    // Only FirstChild and LastChild are handled. Every other direction returns
                    // null, so the grid object never moves to a sibling.
                    return GetFirstRow();
                case AccessibleNavigation.LastChild:
                    return GetLastRow();
            }
            return null;
        }
        #region internal implementation

        /// <summary>
        /// Null when the owner is not a C1FlexGridBase. Every helper below checks for that and
        /// returns 0 or null.
        /// </summary>
        internal C1FlexGridBase Grid
        {
            get { return Owner as C1FlexGridBase; }
        }

        private int GetRowCount()
        {
            RowCollection rows = (Grid != null) ? Grid.Rows : null;
            if (rows == null)
                return 0;
            return rows.Count;
        }

        internal RowAccessibleObject GetRow(int rowIndex)
        {
            RowCollection rows = (Grid != null) ? Grid.Rows : null;
            if (rows == null)
                return null;

            // An index outside 0..Count-1 gives null rather than an exception, so navigating past
            // either end stops quietly.
            if (rowIndex < 0 || rows.Count <= rowIndex)
                return null;

            // A new wrapper is built on every call, so two lookups of the same row return
            // different objects.
            return new RowAccessibleObject(this, rowIndex);
        }

        private RowAccessibleObject GetFirstRow()
        {
            return GetRow(0);
        }

        private RowAccessibleObject GetLastRow()
        {
            // With no rows this asks for index -1, which the range check turns into null.
            return GetRow(GetRowCount() - 1);
        }

        internal CellAccessibleObject GetCell(int rowIndex, int columnIndex)
        {
            RowAccessibleObject row = GetRow(rowIndex);
            if (row == null)
                return null;
            return row.GetCell(columnIndex);
        }

        private CellAccessibleObject GetSelectedCell()
        {
            // The selected child is the grid's current cell. A negative Row or Col fails the range
            // checks and yields null.
            if (Grid != null)
                return GetCell(Grid.Row, Grid.Col);
            return null;
        }
        private CellAccessibleObject GetFocusedCell()
        {
            C1FlexGridBase grid = Grid;
            if (grid != null)
            {
                // A cell is reported as focused only while the grid control itself has keyboard
                // focus.
                if (grid.Focused)
                    return GetSelectedCell();
            }
            return null;
        }
        #endregion internal implementation
    }

}
