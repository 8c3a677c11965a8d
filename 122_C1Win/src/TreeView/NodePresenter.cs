/*
 * Represents one tree node as a row of cell presenters, one for each model column; the first is an
 * ExpandNodeCellPresenter. Reset rebuilds these children from the model's columns and then applies
 * styles, values and images. The Update methods refresh parts of the row when the node changes.
 * The row is visible only when the node's IsAncestorExpanded is true. UpdateStyle picks each
 * cell's back brush and fore color from drag, enabled, selection, focus, editing and hot state.
 * Render draws dotted drop lines over the row during drag.
 */
using C1.Win.Localization;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Summary description for Node.
    /// </summary>
    internal class NodePresenter : TreeRow
    {
        private C1TreeNode _node;
        private ExpandNodeCellPresenter _expandContentNode;

        public NodePresenter(C1TreeNode node)
            : base(node)
        {
            _node = node;
            HitTestable = true;
            Style = new Style();
            // A row under a collapsed ancestor starts hidden; UpdateExpandElement refreshes this.
            this.Visible = node.IsAncestorExpanded;

            this.AccessibleObject = new TreeNodeAccessibleObject(this);
        }

        public C1TreeNode Node
        {
            get { return _node; }
        }

        public ExpandNodeCellPresenter ExpandContentNode
        {
            get 
            {
                // Cached from the first child when first needed and null while the row has no
                // children. Reset clears the cache because it replaces all children.
                if (_expandContentNode == null && this.Children.Count > 0)
                    _expandContentNode = (ExpandNodeCellPresenter)this.Children[0];

                return _expandContentNode; 
            }
        }

        public TreePresenter TreePresenter
        {
            get { return (TreePresenter)GetParentOfType(typeof(TreePresenter)); }
        }

        public bool DrawBeforeDragLine { get; set; }

        public bool DrawAfterDragLine { get; set; }

        public bool IsExpanded
        {
            get { return Node.Expanded; }
        }

        public override int Level
        {
            get { return Node.Level; }
        }

        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);

            // The before line covers the top two pixel rows and the after line the bottom two; the
            // second stroke of each pair is one pixel shorter at the right end. Both lines can be
            // drawn at once.
            if (DrawBeforeDragLine || DrawAfterDragLine)
            {
                using (Pen pen = new Pen(Node.TreeModel.Styles.DropLineColor, 1))
                {
                    pen.DashStyle = DashStyle.Dot;
                    if (DrawBeforeDragLine)
                    {
                        g.DrawLine(pen, new Point(r.X + 1, r.Y), new Point(r.Right, r.Y));
                        g.DrawLine(pen, new Point(r.X + 1, r.Y + 1), new Point(r.Right - 1, r.Y + 1));
                    }
                    if (DrawAfterDragLine)
                    {
                        g.DrawLine(pen, new Point(r.X, r.Bottom - 2), new Point(r.Right, r.Bottom - 2));
                        g.DrawLine(pen, new Point(r.X + 1, r.Bottom - 1), new Point(r.Right - 1, r.Bottom - 1));
                    }
                }
            }
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            bool isDraging = ((TreePresenter)targetElement.GetParentOfType(typeof(TreePresenter))).IsItemDraging;

            // If item can be highlighted then set hiighlight style
            if (targetElement is GridRow &&
                isDraging &&
                this.IsHot &&
                this.Node.Enabled)
            {
                // The target is a cell's content row, so its parent is the cell, and the cell's
                // position among this row's children is the column index used for styles. During
                // drag, a hot and enabled row gets HotSelected colors whether or not it is
                // selected.
                NodeCellPresenter cell = ((NodeCellPresenter)targetElement.Parent);
                int index = this.Children.IndexOf(cell);
                TreeNodeCellStyles nodeStyle = this.Node.GetNodeCellStyles(index);

                if (cell.HasCustomContentPrestner)
                    cell.ContentPresenter.SetStyle(nodeStyle);

                ds.BackBrushProvider = nodeStyle.HotSelected.BBProvider;
                ds.ForeColor = nodeStyle.HotSelected.ForeColor;
                return true;
            }

            if (targetElement is GridRow)
            {
                NodeCellPresenter cell = (NodeCellPresenter)targetElement.Parent;
                int index = this.Children.IndexOf(cell);
                TreeNodeCellStyles nodeStyle = this.Node.GetNodeCellStyles(index);

                // Custom presenters style themselves and ds is left unchanged. Otherwise the
                // branch order sets priority: disabled, then hot-selected-focused, selected with
                // focus or editing, selected unfocused, hot, default. A disabled node that is
                // selected in design mode does not take disabled colors.
                if (cell.HasCustomContentPrestner)
                    cell.ContentPresenter.SetStyle(nodeStyle);
                else if (!HostControl.Enabled || (!(Node.TreeModel.IsDesignMode && Node.Selected) && !Node.Enabled))
                {
                    ds.BackBrushProvider = nodeStyle.Disabled.BBProvider;
                    ds.ForeColor = nodeStyle.Disabled.ForeColor;
                }
                // Hot elements in a list have higher priority then elements in the backgroud.
                else if (IsHot && Node.Selected && HostControl.Focused)
                    SetHotStyle(ds, nodeStyle.Selected, nodeStyle.HotSelected);

                else if (Node.Selected && (HostControl.Focused || TreePresenter.IsEditing))
                {
                    ds.BackBrushProvider = nodeStyle.Selected.BBProvider;
                    ds.ForeColor = nodeStyle.Selected.ForeColor;
                }
                else if (Node.Selected && !HostControl.Focused && !TreePresenter.IsEditing)
                    SetHotStyle(ds, nodeStyle.Selected, nodeStyle.UnfocusedSelected);
                else if (IsHot)
                    SetHotStyle(ds, nodeStyle.Default, nodeStyle.Hot);
                else
                {
                    ds.BackBrushProvider = nodeStyle.Default.BBProvider;
                    ds.ForeColor = nodeStyle.Default.ForeColor;
                }
            }
            // Returns true in every case, whatever branch ran.
            return true;
        }

        public void GetCurrentStyle(DynamicStyle ds, Element element)
        {
            UpdateStyle(ds, element);
        }

        /// <summary>
        /// Set focused state on the element which cell is focused.
        /// </summary>
        public void SetFocusedCell(int index)
        {
            ((NodeCellPresenter)Children[index]).SetFocus();
        }

        internal AccessibleObject AccessibleObject
        {
            get;
            private set;
        }

        public void UnbindNode()
        {
            _node = null;
            // ExpandContentNode reads only the children, so it still works after _node is cleared.
            if (ExpandContentNode != null)
                this._expandContentNode.UnbindEvents();
        }

        public void SetSelected(bool selected)
        {
            Node.Selected = selected;
        }

        public void InvertSelected()
        {
            this.SetSelected(!Node.Selected);
        }

        public void UpdateExpandElement()
        {
            if (this.ExpandContentNode != null)
            {
                // The expand button shows only when the node has children, and its checked state
                // mirrors the node's expansion.
                this.ExpandButton.Checked = Node.Expanded;
                this.ExpandButton.Visible = Node.HasChildren;
                this._expandContentNode.SetCheckState(Node.CheckState);
                this._expandContentNode.SetCheckBoxVisible(Node.TreeModel.CheckBoxes);

                // force layout update, maybe expand button visible state has been changed.
                for (int i = 0; i < this.Node.TreeModel.Columns.Count; i++)
                {
                    NodeCellPresenter cell = this.Children[i] as NodeCellPresenter;
                    if (cell != null)
                        cell.SetDirty(true);
                }
            }

            // Visibility is refreshed even when the row has no expand cell.
            this.Visible = Node.IsAncestorExpanded;
        }

        public void UpdateImages()
        {
            // Images go only to the first visible column; every other cell gets visible=false and
            // collapses its strip. If column 0 is hidden and column 1 visible, firstvisibleIndex
            // is 1 and only cell 1 shows images. The loop stops early when the row has fewer
            // children than columns.
            int firstvisibleIndex = -1;
            C1TreeColumnCollection cols = Node.TreeModel.Columns;
            for (int i = 0; i < cols.Count; i++)
            {
                if (this.Children.Count <= i) 
                    break;

                if (cols[i].Visible && firstvisibleIndex == -1)
                    firstvisibleIndex = i;

                NodeCellPresenter cell = this.Children[i] as NodeCellPresenter;
                if (cell != null)
                    // Due to Node cells can have different Images we need to pass them.
                    cell.UpdateImages(this.Node.Images, Node.TreeModel.ImageList, 
                        firstvisibleIndex == i);
            }
        }

        public void UpdateCellStyle(int columnIndex)
        {
            TreeNodeCellStyles cellStyles = Node.GetNodeCellStyles(columnIndex);
            ((NodeCellPresenter)Children[columnIndex]).SetStyles(cellStyles);
        }

        public void UpdateCheckBox()
        {
            this._expandContentNode?.UpdateCheckBox();
        }

        public void UpdateCellValue(int columnIndex)
        {
            ((NodeCellPresenter)Children[columnIndex]).SetValue(this._node.GetValue(columnIndex));
        }

        public void UpdateCells()
        {
            // The style is applied before the value for each column. The casts in UpdateCellStyle
            // and UpdateCellValue treat every child, including the expand cell at index 0, as a
            // NodeCellPresenter.
            for (int i = 0; i < Node.TreeModel.Columns.Count; i++)
            {
                UpdateCellStyle(i);
                UpdateCellValue(i);
            }
        }

        public void Reset()
        {
            // The cache is cleared along with the children so the getter picks up the new first
            // cell.
            _expandContentNode = null;
            Children.Clear();

            // With no columns the row stays empty; UpdateCells then does nothing and UpdateImages
            // stops at once.
            if (Node.TreeModel.Columns.Count > 0)
            {
                // Column 0 always gets the expand cell and later columns get plain cells. Values
                // set here are applied again by UpdateCells, together with styles.
                ExpandNodeCellPresenter cell0 = new ExpandNodeCellPresenter(Node, this.Node.TreeModel.Columns[0]);
                Children.Add(cell0);
                cell0.SetValue(Node.GetValue(0));
                cell0.UpdateCheckBoxWidth();

                for (int i = 1; i < Node.TreeModel.Columns.Count; i++)
                {
                    var cell = new NodeCellPresenter(Node, Node.TreeModel.Columns[i]);
                    Children.Add(cell);
                    cell.SetValue(this._node.GetValue(i));
                }
            }

            UpdateCells();
            UpdateImages();
        }

        public int GetColumnIndexByContent(Element content)
        {
            // Walks up from the content element to its enclosing cell and returns that cell's
            // position in this row.
            return this.Children.IndexOf(content.GetParentOfType(typeof(NodeCellPresenter)));
        }

        private void SetHotStyle(DynamicStyle ds, NodeCellStyle def, NodeCellStyle hot)
        {
            // Back and fore colors are chosen separately. The hot value is used when its default
            // differs from the base style's default or when it was set explicitly; otherwise the
            // base value is kept. So an unset hot back color keeps the base brush while a set hot
            // fore color still applies.
            if (hot.DefaultBackColor != def.DefaultBackColor ||
                hot.ShouldSerializeBackColor())
                ds.BackBrushProvider = hot.BBProvider;
            else
                ds.BackBrushProvider = def.BBProvider;

            if (hot.DefaultForeColor != def.DefaultForeColor ||
                hot.ShouldSerializeForeColor())
                ds.ForeColor = hot.ForeColor;
            else
                ds.ForeColor = def.ForeColor;
        }
    }
}
