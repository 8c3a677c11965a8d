using System;
using System.Drawing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents an accessble object for a <see cref="C1.Win.FlexGrid.C1FlexGridBase"/> Row.
    /// </summary>
    /// <seealso cref="C1.Win.FlexGrid.RowAccessibleObject"/>
    internal class RowUiaElement : IRawElementProviderFragmentRoot
    {
        private GridUiaElement _parent;
        private int _rowIndex;

        /// <summary>
        /// Instanize a new instance of this class with the given parameters.
        /// </summary>
        /// <param name="parent">The owner of this new instance.</param>
        /// <param name="rowIndex">The row index of this instance.</param>
        internal RowUiaElement(GridUiaElement parent, int rowIndex)
        {
            _parent = parent;
            _rowIndex = rowIndex;
        }

        #region IRawElementProviderSimple
        /// <summary>
        /// This method supports the UI Automation infrastructure and is not intended to be used or called directly from your code. This member is called by Microsoft UI Automation to return an object that implements the appropriate control pattern interface for the requested PatternInterface.
        /// </summary>
        /// <param name="patternId">The requested pattern interface.</param>
        /// <returns>A pointer to the object that implements the specified control pattern interface, or null, if this <see cref="IRawElementProviderSimple"/> does not support the requested interface.</returns>
        object IRawElementProviderSimple.GetPatternProvider(int patternId)
        {
            // Rows expose no control patterns. Grid and Table are served by the grid element, and
            // cells are reached as children.
            return null;
        }

        /// <summary>
        ///  This method supports the UI Automation infrastructure and is not intended to be used or called directly from your code. This member is called by Microsoft UI Automation to return property values from the UI Automation element tree.
        /// </summary>
        /// <param name="propertyId">UI Automation Identifier of the property for which to retrieve the value.</param>
        /// <returns>A ColumnHeaders object for UI Automation identifiers that indicate pattern availability (PatternIdentifiers.IsPatternNameAvailableProperty). Otherwise, returns null.</returns>
        object IRawElementProviderSimple.GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
            {
                RowCollection rows = Grid != null ? Grid.Rows : null;
                if (rows == null)
                    return string.Empty;
                // Reports the runtime type of the row object at this index.
                return rows[_rowIndex].GetType().ToString();
            }
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return Name;
            }
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                // A row is reported with the Custom control type.
                return ControlType.Custom.Id;
            }

            {
                if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
                {
                    C1FlexGridBase flex = Grid;
                    if (flex == null)
                        return false;
                    return flex.Enabled;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a value that specifies the provider.
        /// </summary>
        ProviderOptions IRawElementProviderSimple.ProviderOptions
        {
            get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
        }

        /// <summary>
        /// Supports the UI Automation infrastructure and is not intended to be used or called directly from your code.
        /// </summary>
        IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
        {
            // Only the grid root is hosted in a window, so rows return null here.
            get { return null; }
        }

        IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                    // Parent leads back to the grid root. Siblings and children are built fresh
                    // through the parent, and are null past either end.
                    return _parent;
                case NavigateDirection.PreviousSibling:
                    return GetPreviousRow();
                case NavigateDirection.NextSibling:
                    return GetNextRow();
                case NavigateDirection.FirstChild:
                    return GetFirstCell();
                case NavigateDirection.LastChild:
                    return GetLastCell();
            }
            return null;
        }

        /// <summary>
        /// Gets an array of integers that represents the identifier of the element. 
        /// The identifier must be unique at least for the parent UI Automation provider.
        /// </summary>
        int[] IRawElementProviderFragment.GetRuntimeId()
        {
            // The runtime id is a constant first part followed by the row index; for example, row
            // 4 gives {3, 4}. Because a new element is created on every lookup, this id is what
            // lets UI Automation recognise the same row. It must stay unique among the grid's
            // children.
            return new int[] { 3, _rowIndex };
        }

        IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
        {
            ColumnCollection cols = Grid != null ? Grid.Cols : null;
            if (cols == null)
                return null;
            // One entry per column, fixed columns included.
            IRawElementProviderSimple[] items = new IRawElementProviderSimple[cols.Count];
            for (int i = 0; i < cols.Count; i++)
                items[i] = GetCell(i);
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
            // Focus goes to the grid first, and only then does the current row move. The column is
            // left as it is, and the row is reassigned only when it actually changes.
            grid.Focus();
            if (grid.Row != _rowIndex)
                grid.Row = _rowIndex;
        }

        /// <summary>
        /// Gets the bounding rectangle of the element. 
        /// </summary>
        /// <returns>
        /// The bounding rectangle of the element, in screen coordinates.
        /// If the element is not a top-level or fragment-root element, 
        /// the owning Microsoft UI Automation provider should return the rectangle 
        /// of the rectangle element in screen coordinates but should not clip this 
        /// to its non-client area or to the host window.
        /// If the element is a top-level element or fragment root element, 
        /// the owning provider should return the rectangle in screen coordinates
        /// clipped to its non-client area but should not clip within the host window.
        /// </returns>
        Rect IRawElementProviderFragment.BoundingRectangle
        {
            get
            {
                C1FlexGridBase flex = Grid;
                if (flex == null)
                    return System.Windows.Rect.Empty;
                ColumnCollection cols = flex.Cols;
                if (cols == null)
                    return System.Windows.Rect.Empty;
                // Same span as RowAccessibleObject.Bounds: X=0 with Width equal to the last
                // column's Right. Width is set before X for the same reason.
                Rectangle rect = flex.GetCellRectDisplay(_rowIndex, cols.Count - 1);
                rect.Width = rect.Right;
                rect.X = 0;
                Rectangle rectScreen = flex.RectangleToScreen(rect);
                return new Rect(rectScreen.X, rectScreen.Y, rectScreen.Width, rectScreen.Height);
            }
        }

        IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot
        {
            // The fragment root is the grid, even though the row answers ElementProviderFromPoint
            // for its own cells.
            get { return _parent; }
        }

        IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
        {
            ColumnCollection cols = Grid != null ? Grid.Cols : null;
            if (cols == null)
                return null;
            // Cells are scanned left to right, and the first cell containing the point wins.
            for (int i = 0; i < cols.Count; i++)
            {
                IRawElementProviderFragmentRoot child = GetCell(i);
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

        IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus()
        {
            // Non-null only while the grid is focused and this row is the current row.
            return GetFocusedCell();
        }
        #endregion IRawElementProviderSimple

        #region Private Implementation
        internal C1FlexGridBase Grid
        {
            get 
            {
                if (_parent != null)
                    return _parent.Grid;
                return null;
            }
        }
        internal GridUiaElement Parent
        {
            get { return _parent; }
        }
        private string Name
        {
            // Zero-based, matching the runtime id, so the first row is "Row 0".
            get { return "Row " + _rowIndex.ToString(); }
        }
        private RowUiaElement GetPreviousRow()
        {
            // Null at the first and last rows because of GetRow's range check.
            return _parent != null ? _parent.GetRow(_rowIndex - 1) : null;
        }

        private RowUiaElement GetNextRow()
        {
            return _parent != null ? _parent.GetRow(_rowIndex + 1) : null;
        }

        private int GetCellCount()
        {
            ColumnCollection columns = (Grid != null) ? Grid.Cols : null;
            if (columns == null)
                return 0;
            return columns.Count;
        }

        internal CellUiaElement GetCell(int columnIndex)
        {
            ColumnCollection columns = (Grid != null) ? Grid.Cols : null;
            if (columns == null)
                return null;

            if (columnIndex < 0 || columns.Count <= columnIndex)
                return null;

            return new CellUiaElement(this, _rowIndex, columnIndex);
        }

        private CellUiaElement GetFirstCell()
        {
            return GetCell(0);
        }

        private CellUiaElement GetLastCell()
        {
            return GetCell(GetCellCount() - 1);
        }

        private CellUiaElement GetSelectedCell()
        {
            C1FlexGridBase grid = Grid;
            if (grid == null)
                return null;

            if (grid.Row != _rowIndex)
                return null;
            // A negative current column means no cell is selected, so this returns null.
            if (grid.Col < 0)
                return null;

            return GetCell(grid.Col);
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
