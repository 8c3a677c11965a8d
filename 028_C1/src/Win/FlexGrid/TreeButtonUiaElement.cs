/*
 * Acts as the UI Automation counterpart of the tree-button accessible object. It is a leaf
 * fragment under a CellUiaElement that reports a name, a custom control type and the grid's
 * enabled state. It keeps only its parent and the row and column indexes, and finds the grid, row
 * and Node anew each time. Invoke toggles the node's Expanded flag, and SetFocus focuses the grid
 * and moves its current cell to this button's cell.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace C1.Win.FlexGrid
{
    internal class TreeButtonUiaElement : IRawElementProviderFragment, IRawElementProviderSimple, IInvokeProvider
    {
        private CellUiaElement _parent;
        private int _rowIndex;
        private int _columnIndex;

        internal TreeButtonUiaElement(CellUiaElement parent, int rowIndex, int columnIndex)
        {
            _parent = parent;
            _rowIndex = rowIndex;
            _columnIndex = columnIndex;
        }

        #region IRawElementProviderSimple

        object IRawElementProviderSimple.GetPatternProvider(int patternId)
        {
            return null;
        }

        object IRawElementProviderSimple.GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return Name;
            }
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                // No standard control type is reported; the button appears as Custom.
                return ControlType.Custom.Id;
            }
            if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                var grid = Grid;
                // Reports disabled when the parent has no grid.
                return grid != null ? grid.Enabled : (object)false;
            }
            return null;
        }

        ProviderOptions IRawElementProviderSimple.ProviderOptions
        {
            // Served from the grid's own process, with calls following COM threading rules.
            get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
        }

        IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
        {
            // A null host is what UI Automation expects for a fragment that is not the root of its
            // own window.
            get { return null; }
        }

        #endregion

        #region IRawElementProviderFragment

        IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
        {
            // Parent is the only direction answered, so the button has no siblings or children in
            // the automation tree.
            if (direction == NavigateDirection.Parent)
            {
                return _parent;
            }
            return null;
        }

        int[] IRawElementProviderFragment.GetRuntimeId()
        {
            // Built from a fixed 3 and the row index; the column index is not part of the id.
            return new int[] { 3, _rowIndex };
        }

        IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
        {
            return null;
        }

        void IRawElementProviderFragment.SetFocus()
        {
            var grid = Grid;
            if (grid == null)
            {
                return;
            }

            grid.Focus();
            // Row and Col are assigned only when they differ, so an already current cell is not
            // reassigned.
            if (grid.Row != _rowIndex)
            {
                grid.Row = _rowIndex;
            }
            if (grid.Col != _columnIndex)
            {
                grid.Col = _columnIndex;
            }
        }

        System.Windows.Rect IRawElementProviderFragment.BoundingRectangle
        {
            get {
                var grid = Grid;
                if (grid == null)
                {
                    return System.Windows.Rect.Empty;
                }

                var tree = grid.Tree;
                if (tree == null)
                {
                    return System.Windows.Rect.Empty;
                }

                var r = tree.GetButtonRect(_rowIndex, _columnIndex);
                var rect = grid.RectangleToScreen(r);

                // Converts the screen rectangle to the System.Windows.Rect type that the UI
                // Automation interface returns.
                return new System.Windows.Rect(rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        public IRawElementProviderFragmentRoot FragmentRoot
        {
            // The parent cell element serves as the fragment root.
            get { return _parent; }
        }

        #endregion

        #region IInvokeProvider

        void IInvokeProvider.Invoke()
        {
            var node = Node;
            if (node == null)
            {
                return;
            }

            // Same toggle as the accessible object; nothing happens when the node cannot be found.
            node.Expanded = !node.Expanded;
        }

        #endregion

        private C1FlexGridBase Grid => _parent?.Grid;

        /// <summary>
        /// Same name format as the accessible object, using the row index as given.
        /// </summary>
        private string Name => $"Row {_rowIndex} outline button";

        private Node Node
        {
            get {
                var rows = Grid?.Rows;
                if (rows == null)
                {
                    return null;
                }
                Row row = rows[_rowIndex];
                if (row == null)
                {
                    return null;
                }
                return row.Node;
            }
        }
    }
}
