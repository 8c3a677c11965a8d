using System;
using System.Drawing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a non-WPF element that supports UI Automation client applications, such as those designed using Microsoft UI Automations .NET client library. 
    /// This interface must be implemented by classes that communicate with clients on behalf of child fragments that do not have their own providers.
    /// </summary>
    internal class GridUiaElement : IRawElementProviderFragmentRoot, IGridProvider, ITableProvider
    {
        /// <summary>
        /// May be null. Every member checks Grid or _parent before using it.
        /// </summary>
        private C1FlexGridBase _parent;

        /// <summary>
        /// Instanize a new instance of this class with the given <see cref="C1FlexGridBase"/> object.
        /// </summary>
        /// <param name="flex">The owner of this new instance.</param>
        public GridUiaElement(C1FlexGridBase flex)
        {
            _parent = flex;
        }
        #region IRawElementProviderSimple
        /// <summary>
        /// This method supports the UI Automation infrastructure and is not intended to be used or called directly from your code. This member is called by Microsoft UI Automation to return an object that implements the appropriate control pattern interface for the requested PatternInterface.
        /// </summary>
        /// <param name="patternId">The requested pattern interface.</param>
        /// <returns>A pointer to the object that implements the specified control pattern interface, or null, if this <see cref="IRawElementProviderSimple"/> does not support the requested interface.</returns>
        object IRawElementProviderSimple.GetPatternProvider(int patternId)
        {
            // This one object serves both the Grid and the Table patterns. Any other pattern
            // request gets null.
            int id = GridPatternIdentifiers.Pattern.Id;
            if (patternId == id || patternId == TablePatternIdentifiers.Pattern.Id)
                return this;
            return null;
        }
        /// <summary>
        /// This method supports the UI Automation infrastructure and is not intended to be used or called directly from your code. This member is called by Microsoft UI Automation to return property values from the UI Automation element tree.
        /// </summary>
        /// <param name="propertyId">UI Automation Identifier of the property for which to retrieve the value.</param>
        /// <returns>A ColumnHeaders object for UI Automation identifiers that indicate pattern availability (PatternIdentifiers.IsPatternNameAvailableProperty). Otherwise, returns null.</returns>
        object IRawElementProviderSimple.GetPropertyValue(int propertyId)
        {
            // Pattern availability is answered true without looking at the grid, so it stays true
            // even when no grid is attached.
            if (propertyId == AutomationElementIdentifiers.IsGridPatternAvailableProperty.Id || propertyId == AutomationElementIdentifiers.IsTablePatternAvailableProperty.Id)
                return true;


            if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
            {
                C1FlexGridBase flex = Grid;
                if (flex == null)
                    return string.Empty;
                // Reports the runtime type of the grid, so a derived grid class shows its own full
                // type name.
                return flex.GetType().ToString();
            }
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return Name;
            }
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Table.Id;
            }

            // Specifies that the accessible component that provides a Microsoft UI Automation element tree node. 
            // In this node represents an actual control or other component that can or should be exposed to accessibility client applications. 
            // Set the value of this property to false for elements that are invisible, disabled, offscreen, or include or repeat content that is also exposed by the Microsoft UI Automation element tree.
            if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
            {
                // The grid is always exposed as a control element.
                return true;
            }

            {
                if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
                {
                    C1FlexGridBase flex = Grid;
                    if (flex == null)
                        return false;
                    return flex.Enabled;
                }
                if (propertyId == AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)
                {
                    // Always false, even while the grid is focused. The focused cell is reported
                    // through GetFocus instead.
                    return false;
                }
                if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
                {
                    C1FlexGridBase flex = Grid;
                    if (flex == null)
                        return false;
                    return flex.CanFocus;
                }
            }
            // Null tells UI Automation that this provider does not supply the property, so the
            // value comes from the host provider or a default.
            return null;
        }

        /// <summary>
        /// Gets a value that specifies the provider.
        /// </summary>
        ProviderOptions IRawElementProviderSimple.ProviderOptions
        {
            // UseComThreading makes UI Automation call this provider under COM threading rules
            // rather than from arbitrary threads.
            get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
        }

        /// <summary>
        /// This method is not intended to be used or called directly from your code.
        /// </summary>
        IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
        {
            get 
            {
                Control hostControl = Grid;
                if (hostControl == null)
                    return null;

                // The host provider for the grid window supplies the window-level properties.
                // Reading Handle creates the window handle if it does not exist yet.
                return AutomationInteropProvider.HostProviderFromHandle(hostControl.Handle);
            }
        }

        IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.FirstChild:
                    // As the root, the grid answers only FirstChild and LastChild. Parent and
                    // siblings come from the host window provider.
                    return GetFirstRow();
                case NavigateDirection.LastChild:
                    return GetLastRow();
            }
            return null;
        }

        int[] IRawElementProviderFragment.GetRuntimeId()
        {
            // The root has no runtime id of its own here; it is identified through its host window
            // provider.
            return null;
        }

        IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
        {
            RowCollection rows = (Grid != null) ? Grid.Rows : null;
            if (rows == null)
                return null;

            // One entry per row, fixed rows included. A grid with no rows gives an empty array; no
            // grid at all gives null.
            IRawElementProviderSimple[] items = new IRawElementProviderSimple[rows.Count];
            for (int i = 0; i < rows.Count; i++)
                items[i] = GetRow(i);
            return items;
        }

        /// <summary>
        /// Sets keyboard focus to the UI Automation provider element.
        /// </summary>
        void IRawElementProviderFragment.SetFocus()
        {
            C1FlexGridBase grid = Grid;
            if (grid == null)
                return;
            // Moves keyboard focus to the control only. The current cell stays where it is.
            grid.Focus();
        }

        Rect IRawElementProviderFragment.BoundingRectangle
        {
            get
            {
                C1FlexGridBase grid = _parent;
                if (grid == null)
                    return System.Windows.Rect.Empty;
                Control parent = grid.Parent;
                // Bounds are in the parent's client coordinates, so a grid with no parent reports
                // an empty rectangle.
                if (parent == null)
                    return System.Windows.Rect.Empty;
                Rectangle rect = parent.RectangleToScreen(grid.Bounds);
                return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot
        {
            get { return this; }
        }

        /// <summary>
        /// Once we have the frcElement of Grid, we call DrillIntoFrcElement(frcElem) of UiaIS, 
        /// which iterates child grid's controlcollection asking each control about its bounding rectangle. 
        /// When that rectangle includes the point being asked about, then that child control gets returned. 
        /// </summary>
        IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
        {
            RowCollection rows = (Grid != null) ? Grid.Rows : null;
            if (rows == null)
                return null;
            // Rows are scanned from the top, and the first row containing the point wins. The scan
            // then drills into that row's cells, and the row itself is returned when no cell
            // matches.
            for (int i = 0; i < rows.Count; i++)
            {
                IRawElementProviderFragmentRoot child = GetRow(i);
                if (child != null)
                {
                    if (child.BoundingRectangle.Contains(x, y))
                    {
                        IRawElementProviderFragment provider = child.ElementProviderFromPoint(x, y);
                        if (provider != null)
                            return provider;
                        return child;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// frcElementGrid.GetFocus() : returns Cell frcElement (because cell is focused child of grid)
        /// </summary>
        IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus()
        {
            // Null when the grid is not focused, because the focused element is always a cell.
            return GetFocusedCell();
        }
        #endregion IRawElementProviderSimple

        #region IGridProvider
        /// <summary>
        /// Gets the number of rows in a table.
        /// </summary>
        int IGridProvider.RowCount
        {
            get { return GetRowCount(); }
        }

        /// <summary>
        /// Gets the number of columns in a table.
        /// </summary>
        int IGridProvider.ColumnCount
        {
            get { return GetColumnCount(); }
        }

        /// <summary>
        ///  Returns an element containing the specified cell coordinates.
        /// </summary>
        /// <param name="row">The zero-based index of the cell row.</param>
        /// <param name="column">The zero-based index of the cell column.</param>
        IRawElementProviderSimple IGridProvider.GetItem(int row, int column)
        {
            // Out-of-range coordinates return null rather than throwing.
            return GetCell(row, column);
        }
        #endregion IGridProvider

        #region ITableProvider
        /// <summary>
        /// Retrieves a collection of UI Automation providers representing all the row headers associated with a table.
        /// </summary>
        IRawElementProviderSimple[] ITableProvider.GetRowHeaders()
        {
            int rowCount = GetRowCount();
            if (rowCount == 0)
                return null;

            ColumnCollection columns = (Grid != null) ? Grid.Cols : null;
            if (columns == null)
                return null;

            // Fixed columns act as row headers. For example, 3 rows and 2 fixed columns give 6
            // entries, where cell (i, j) is stored at i*2+j. Fixed rows are included too.
            int fixedCount = columns.Fixed;
            if (fixedCount == 0)
                return null;

            IRawElementProviderSimple[] items = new IRawElementProviderSimple[rowCount * fixedCount];
            for (int i = 0; i < rowCount; i++)
                for (int j = 0; j < fixedCount; j++)
                    items[i * fixedCount + j] = GetCell(i, j);
            return items;
        }

        /// <summary>
        /// Retrieves a collection of UI Automation providers representing all the column headers associated with a table.
        /// </summary>
        IRawElementProviderSimple[] ITableProvider.GetColumnHeaders()
        {
            int columnCount = GetColumnCount();
            if (columnCount == 0)
                return null;

            RowCollection rows = (Grid != null) ? Grid.Rows : null;
            if (rows == null)
                return null;

            // Fixed rows act as column headers, grouped per column. For example, 2 columns and 2
            // fixed rows give cells (0,0), (1,0), (0,1), (1,1) in that order.
            int fixedCount = rows.Fixed;
            if (fixedCount == 0)
                return null;

            IRawElementProviderSimple[] items = new IRawElementProviderSimple[columnCount * fixedCount];
            for (int i = 0; i < columnCount; i++)
                for (int j = 0; j < fixedCount; j++)
                    items[i * fixedCount + j] = GetCell(j, i);
            return items;
        }

        /// <summary>
        /// Gets a value indicating the primary direction of traversal for considerations of table item navigation order.
        /// </summary>
        RowOrColumnMajor ITableProvider.RowOrColumnMajor
        {
            // Row major order matches the tree, where rows are children of the grid and cells are
            // children of rows.
            get { return RowOrColumnMajor.RowMajor; }
        }
        #endregion ITableProvider

        #region Private Implementation
        /// <summary>
        /// Gets the <see cref="C1FlexGridBase"/> that owns this accessible object.
        /// </summary>
        internal C1FlexGridBase Grid
        {
            get { return _parent; }
        }
        private string Name
        {
            get 
            {
                // Same fallback as the WinForms accessible object: "FlexGrid" when there is no
                // grid or no AccessibleName.
                C1FlexGridBase flex = _parent;
                if (flex == null)
                    return "FlexGrid";
                string name = flex.AccessibleName;
                if (string.IsNullOrEmpty(name))
                    return "FlexGrid";
                return name;
            }
        }
        private int GetColumnCount()
        {
            ColumnCollection columns = (Grid != null) ? Grid.Cols : null;
            if (columns == null)
                return 0;
            return columns.Count;
        }
        private int GetRowCount()
        {
            RowCollection rows = (Grid != null) ? Grid.Rows : null;
            if (rows == null)
                return 0;
            return rows.Count;
        }

        internal RowUiaElement GetRow(int rowIndex)
        {
            RowCollection rows = (Grid != null) ? Grid.Rows : null;
            if (rows == null)
                return null;

            if (rowIndex < 0 || rows.Count <= rowIndex)
                return null;

            // A new element is built on every call. Only the row's runtime id ties repeated
            // lookups of the same row together.
            return new RowUiaElement(this, rowIndex);
        }

        private RowUiaElement GetFirstRow()
        {
            return GetRow(0);
        }

        private RowUiaElement GetLastRow()
        {
            // With no rows this asks for index -1, which GetRow turns into null.
            return GetRow(GetRowCount() - 1);
        }

        internal CellUiaElement GetCell(int rowIndex, int columnIndex)
        {
            RowUiaElement row = GetRow(rowIndex);
            if (row == null)
                return null;
            return row.GetCell(columnIndex);
        }

        private CellUiaElement GetSelectedCell()
        {
            // The grid's current cell. A negative Row or Col comes back as null from the range
            // checks.
            if (Grid != null)
                return GetCell(Grid.Row, Grid.Col);
            return null;
        }
        private CellUiaElement GetFocusedCell()
        {
            C1FlexGridBase grid = Grid;
            if (grid == null)
                return null;
            if (grid.Focused)
                return GetSelectedCell();
            return null;
        }
        #endregion Private Implementation
    }

}
