/*
 * TreeView set up to act as a flat list: no lines, full-row selection, and SelectedIndex and Count
 * based on the top-level nodes. Mouse movement recolors each top-level node. The selected node
 * gets SelectedBackColor, the node under the pointer gets HoverBackColor, and the rest get the
 * control's BackColor. Leaving the control clears the hover.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class ListTreeViewControl : TreeView
    {

        public ListTreeViewControl()
        {
            Init();
        }

        #region public properties

        public Color SelectedBackColor
        {
            get
            {
                return _selectedBackColor;
            }
            set
            {
                _selectedBackColor = value;
            }
        }

        public Color HoverBackColor
        {
            get
            {
                return _hoverBackColor;
            }
            set
            {
                _hoverBackColor = value;
            }
        }

        /// <summary>
        /// The index is the selected node's position in its parent's collection, or -1 when nothing
        /// is selected.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (this.SelectedNode == null) return -1;
                return this.SelectedNode.Index;
            }

            set
            {
                // Clearing first means an out-of-range value, such as -1 or Count, leaves no node
                // selected.
                this.SelectedNode = null;
                if (value >= 0 && value < this.Nodes.Count)
                {
                    this.SelectedNode = Nodes[value];
                }
            }
        }

        /// <summary>
        /// Counts only the top-level nodes.
        /// </summary>
        public new int Count
        {
            get
            {
                return Nodes.Count;
            }
        }
        #endregion

        #region private methods

        private void Init()
        {
            _selectedBackColor = SystemColors.Highlight;
            // By default the hover color is a lighter shade of the highlight color.
            _hoverBackColor = ControlPaint.Light(_selectedBackColor);
            FullRowSelect = true;
            // Keeps the selection visible when focus leaves the control.
            HideSelection = false;
            ShowLines = false;
            ShowRootLines = false;
            this.MouseMove += new MouseEventHandler(ListTreeView_MouseMove);
            this.MouseLeave += new System.EventHandler(ListTreeView_MouseLeave);
        }

        private void ListTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            TreeNode node = this.GetNodeAt(e.Location);
            UpdateNodeStyle(node);
        }

        private void ListTreeView_MouseLeave(object sender, System.EventArgs e)
        {
            UpdateNodeStyle(null);
        }

        private void UpdateNodeStyle(TreeNode hoverNode)
        {
            // Only top-level nodes are restyled; child nodes keep their colors.
            foreach (TreeNode node in this.Nodes)
            {
                // Selection takes priority over hover, so the selected node keeps its color under
                // the pointer.
                if (node.IsSelected)
                {
                    node.BackColor = this.SelectedBackColor;
                }
                else if (node == hoverNode)
                {
                    node.BackColor = this.HoverBackColor;
                }
                else
                {
                    node.BackColor = this.BackColor;
                }
            }
        }

        #endregion

        #region private fields
        private Color _hoverBackColor;
        private Color _selectedBackColor;
        #endregion
    }
}
