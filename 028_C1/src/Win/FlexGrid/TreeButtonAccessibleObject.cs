/*
 * Exposes the expand/collapse button of a grid tree cell to accessibility clients. It keeps only
 * its parent cell object and the row and column indexes, and looks up the grid, the row and its
 * Node again on each query. State, value and default action all derive from Node.Expanded, and
 * DoDefaultAction toggles that flag.
 */
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FlexGrid
{
    internal class TreeButtonAccessibleObject : AccessibleObject
    {
        private CellAccessibleObject _parent;
        private int _rowIndex;
        private int _columnIndex;

        internal TreeButtonAccessibleObject(CellAccessibleObject parent, int rowIndex, int columnIndex)
        {
            _parent = parent;
            _rowIndex = rowIndex;
            _columnIndex = columnIndex;
        }

        public override AccessibleObject Parent => _parent;

        /// <summary>
        /// Uses the row index as given, not renumbered.
        /// </summary>
        public override string Name => $"Row {_rowIndex} outline button";

        public override AccessibleRole Role => AccessibleRole.OutlineButton;

        public override AccessibleStates State
        {
            get {
                // A row without a node reports Collapsed, since IsExpanded is then false.
                AccessibleStates states = AccessibleStates.Default;

                if (IsExpanded)
                {
                    states |= AccessibleStates.Expanded;
                }
                else
                {
                    states |= AccessibleStates.Collapsed;
                }

                return states;
            }
        }


        public override Rectangle Bounds
        {
            get {
                var grid = Grid;
                // An empty rectangle is returned when no grid or tree can be reached.
                if (grid == null)
                {
                    return Rectangle.Empty;
                }

                var tree = grid.Tree;
                if (tree == null)
                {
                    return Rectangle.Empty;
                }

                var rect = tree.GetButtonRect(_rowIndex, _columnIndex);
                // Accessibility clients read bounds in screen coordinates.
                return grid.RectangleToScreen(rect);
            }
        }

        public override string Value
        {
            get {
                return IsExpanded ? "-" : "+";
            }
        }

        public override string DefaultAction
        {
            get {
                return IsExpanded ? "Collapse" : "Expand";
            }
        }


        public override void DoDefaultAction()
        {
            var node = Node;
            if (node == null)
            {
                return;
            }

            // Flips the node's state; nothing happens when the grid, row or node is missing.
            node.Expanded = !node.Expanded;
        }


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

        private bool IsExpanded
        {
            get {
                var node = Node;
                return (node != null) && node.Expanded;
            }
        }

        internal C1FlexGridBase Grid => _parent?.Grid;
    }
}
