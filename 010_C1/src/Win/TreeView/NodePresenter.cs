/*
 * Presents one tree node as a row whose children are cell presenters: Reset builds an
 * ExpandNodeCellPresenter for the first model column and a NodeCellPresenter for each later
 * column. Children are indexed by column position, so UpdateCellValue, UpdateCellStyle and
 * UpdateStyle use a child's index as its column index. UpdateStyle picks each cell row's colors
 * from the node's per-column styles by drag, disabled, selected, focus and hot state, and Render
 * adds dotted drop lines. Row visibility follows whether the node's ancestors are expanded; it is
 * set at construction and again in UpdateExpandElement.
 */
using System;
using C1.Framework;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.TreeView
{
    internal class NodePresenter:TreeRow
    {
        #region Fields
        C1TreeNode _node;

        ExpandNodeCellPresenter _expandContentNode;

        #endregion

        #region Constructor
        public NodePresenter(C1TreeNode node):base(node)
        {
            _node = node;
            HitTestable = true;
            Style = new Style();
            // A row under a collapsed ancestor starts hidden, and UpdateExpandElement refreshes
            // this.
            Visible = node.IsAncestorExpanded;
            AccessibleObject = new TreeNodeAccessibleObject(this);
        }
        #endregion

        #region Properties

        public C1TreeNode Node
        {
            get
            {
                return _node;
            }
        }

        /// <summary>
        /// Cached lazily from the first child; Reset clears the cache before rebuilding, so a
        /// rebuild does not leave it pointing at a removed cell.
        /// </summary>
        public ExpandNodeCellPresenter ExpandContentNode
        {
            get
            {
                if (_expandContentNode == null && Children.Count > 0)
                {
                    _expandContentNode = (ExpandNodeCellPresenter)Children[0];
                }
                return _expandContentNode;
            }
        }

        public TreePresenter TreePresenter
        {
            get
            {
                return (TreePresenter)GetParentOfType(typeof(TreePresenter));
            }
        }

        /// <summary>
        /// Read by Render to draw a drop line along the row's top edge; DrawAfterDragLine does the
        /// same for the bottom edge.
        /// </summary>
        public bool DrawBeforeDragLine
        {
            get;
            set;
        }

        public bool DrawAfterDragLine
        {
            get;
            set;
        }
        public bool IsExpanded
        {
            get
            {
                return Node.Expanded;
            }
        }

        public override int Level
        {
            get
            {
                return Node.Level;
            }
        }

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Each drop line is two dotted strokes one pixel apart in the model's DropLineColor, with
        /// the inner stroke inset one pixel at each end. For r.X = 0 and r.Right = 100, the before
        /// line runs from 1 to 100 at r.Y and from 1 to 99 at r.Y + 1.
        /// </summary>
        public override void Render(System.Drawing.Graphics g, Rectangle r)
        {
            base.Render(g, r);
            if (DrawBeforeDragLine || DrawAfterDragLine)
            {
                using (Pen dashPen = new Pen(Node.TreeModel.Styles.DropLineColor, 1))
                {
                    dashPen.DashStyle = DashStyle.Dot;
                    
                    if (DrawBeforeDragLine)
                    {
                        g.DrawLine(dashPen, new Point(r.X + 1, r.Y), new Point(r.Right, r.Y));
                        g.DrawLine(dashPen, new Point(r.X + 1, r.Y + 1), new Point(r.Right - 1, r.Y + 1));
                    }

                    if (DrawAfterDragLine)
                    {
                        g.DrawLine(dashPen, new Point(r.X, r.Bottom - 2), new Point(r.Right, r.Bottom - 2));
                        g.DrawLine(dashPen, new Point(r.X + 1, r.Bottom - 1), new Point(r.Right - 1, r.Bottom - 1));
                    }
                }
            }
        }

        /// <summary>
        /// Styles only cell rows, which are GridRow targets whose parent is the NodeCellPresenter;
        /// any other target leaves ds unchanged, and the method returns true in every case. During
        /// an item drag, a hot enabled node shows HotSelected.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            bool isItemDraging = ((TreePresenter)targetElement.GetParentOfType(typeof(TreePresenter))).IsItemDraging;
            if (targetElement is GridRow && isItemDraging && IsHot && Node.Enabled)
            {
                NodeCellPresenter cell = (NodeCellPresenter)targetElement.Parent;
                // The child index doubles as the column index for the per-column styles.
                int index = Children.IndexOf(cell);
                TreeNodeCellStyles styles = Node.GetNodeCellStyles(index);
                if (cell.HasCustomContentPrestner)
                {
                    cell.ContentPresenter.SetStyle(styles);
                }
                ds.BackBrushProvider = styles.HotSelected.BBProvider;
                ds.ForeColor = styles.HotSelected.ForeColor;
                return true;
            }
            if (targetElement is GridRow)
            {
                NodeCellPresenter cell = (NodeCellPresenter)targetElement.Parent;
                int index = Children.IndexOf(cell);
                TreeNodeCellStyles styles = Node.GetNodeCellStyles(index);
                // A custom presenter gets the full styles object and ds is left unchanged.
                // Otherwise the branches are tried in order: disabled when the host is disabled,
                // or when the node is disabled unless design mode shows it selected; then hot,
                // selected and focused; selected while focused or editing; selected while
                // unfocused; hot; and default.
                if (cell.HasCustomContentPrestner)
                {
                    cell.ContentPresenter.SetStyle(styles);
                }
                else if (!HostControl.Enabled || (!Node.TreeModel.IsDesignMode || !Node.Selected) && !Node.Enabled)
                {
                    ds.BackBrushProvider = styles.Disabled.BBProvider;
                    ds.ForeColor = styles.Disabled.ForeColor;
                }
                else if (IsHot && Node.Selected && HostControl.Focused)
                {
                    this.SetHotStyle(ds, styles.Selected, styles.HotSelected);
                }
                else if (Node.Selected && (HostControl.Focused || this.TreePresenter.IsEditing))
                {
                    ds.BackBrushProvider = styles.Selected.BBProvider;
                    ds.ForeColor = styles.Selected.ForeColor;
                }
                else if (Node.Selected && !HostControl.Focused && !this.TreePresenter.IsEditing)
                {
                    this.SetHotStyle(ds, styles.Selected, styles.UnfocusedSelected);
                }
                else if (IsHot)
                {
                    this.SetHotStyle(ds, styles.Default, styles.Hot);
                }
                else
                {
                    ds.BackBrushProvider = styles.Default.BBProvider;
                    ds.ForeColor = styles.Default.ForeColor;
                }
            }
            return true;
        }

      

        #endregion

        /// <summary>
        /// Public entry to UpdateStyle; its return value is dropped.
        /// </summary>
        public void GetCurrentStyle(DynamicStyle ds, Element element)
        {
            this.UpdateStyle(ds, element);
        }
        public void SetFocusedCell(int index)
        {
            NodeCellPresenter cell = (NodeCellPresenter)Children[index];
            cell.SetFocus();
        }
        /// <summary>
        /// Nulls the node, so members that read Node cannot be used afterwards, and detaches the
        /// expand cell's events; reading ExpandContentNode here may first fill the cache from the
        /// first child.
        /// </summary>
        public void UnbindNode()
        {
            _node = null;
            if (ExpandContentNode != null)
            {
                _expandContentNode.UnbindEvents();
            }
        }

        public void SetSelected(bool selected)
        {
            Node.Selected = selected;
        }

        public void InvertSelected()
        {
            SetSelected(!Node.Selected);
        }

        /// <summary>
        /// The expand button is checked when the node is expanded and shown only when it has
        /// children, and the check state and check-box visibility come from the node and the model.
        /// Every cell is marked dirty so it repaints with the new state. Visible is refreshed even
        /// when there is no expand cell.
        /// </summary>
        public void UpdateExpandElement()
        {
            if (ExpandContentNode != null)
            {
                ExpandButton.Checked = Node.Expanded;
                ExpandButton.Visible = Node.HasChildren;
                _expandContentNode.SetCheckState(Node.CheckState);
                _expandContentNode.SetCheckBoxVisible(Node.TreeModel.CheckBoxes);

                // include updating check boxes
                for (int index = 0; index < Node.TreeModel.Columns.Count; index++)
                {
                    NodeCellPresenter cell = Children[index] as NodeCellPresenter;
                    if (cell != null)
                    {
                        cell.SetDirty(true);
                    }
                }
            }
            Visible = Node.IsAncestorExpanded;
        }

        /// <summary>
        /// Only the first visible column shows images: gridPanelIndex locks onto the first visible
        /// index, and only that cell receives visible = true. With column 0 hidden and column 1
        /// visible, cell 1 shows the images and cells 0 and 2 hide their image columns. The loop
        /// stops early when there are fewer children than columns.
        /// </summary>
        public void UpdateImages()
        {
            int gridPanelIndex = -1;
            C1TreeColumnCollection columns = Node.TreeModel.Columns;
            for (int i = 0; i < columns.Count; i++)
            {
                if (Children.Count <= i)
                {
                    break;
                }
                if (columns[i].Visible && gridPanelIndex == -1)
                {
                    gridPanelIndex = i;
                }
                NodeCellPresenter nodeTextCellPresenter = Children[i] as NodeCellPresenter;
                if (nodeTextCellPresenter != null)
                {
                    nodeTextCellPresenter.UpdateImages(Node.Images, Node.TreeModel.ImageList, gridPanelIndex == i);
                }
            }
        }

        public void UpdateCellStyle(int columnIndex)
        {
            TreeNodeCellStyles styles = Node.GetNodeCellStyles(columnIndex);
            NodeCellPresenter cell = (NodeCellPresenter)Children[columnIndex];
            cell.SetStyles(styles);
        }
        public void UpdateCheckBox()
        {
            if (_expandContentNode != null)
            {
                _expandContentNode.UpdateCheckBox();
            }
        }

        public void UpdateCellValue(int columnIndex)
        {
            NodeCellPresenter cell = (NodeCellPresenter)Children[columnIndex];
            cell.SetValue(_node.GetValue(columnIndex));
        }

        /// <summary>
        /// Applies the style and then the value for every model column, so there must be one child
        /// per column.
        /// </summary>
        public void UpdateCells()
        {
            for (int i = 0; i < Node.TreeModel.Columns.Count; i++)
            {                
                UpdateCellStyle(i);
                UpdateCellValue(i);
            }
        }
        /// <summary>
        /// With no columns the row ends up with no children. Otherwise column 0 gets the expand
        /// cell, whose check-box width is updated after its value is set, and each later column
        /// gets a plain cell. UpdateCells then reapplies the values along with the styles, and
        /// UpdateImages places the images.
        /// </summary>
        public void Reset()
        {            
            _expandContentNode = null;
            Children.Clear();
            if (Node.TreeModel.Columns.Count > 0)
            {
                ExpandNodeCellPresenter expandCell = new ExpandNodeCellPresenter(Node, Node.TreeModel.Columns[0]);
                Children.Add(expandCell);
                expandCell.SetValue(Node.GetValue(0));
                expandCell.UpdateCheckBoxWidth();
                for (int i = 1; i < Node.TreeModel.Columns.Count; i++)
                {
                    NodeCellPresenter cell = new NodeCellPresenter(Node, Node.TreeModel.Columns[i]);
                    Children.Add(cell);
                    cell.SetValue(_node.GetValue(i));
                }
            }
            UpdateCells();
            UpdateImages();
        }

        /// <summary>
        /// Maps any element inside a cell to that cell's child position, which is its column index.
        /// </summary>
        public int GetColumnIndexByContent(Element content)
        {
            return Children.IndexOf(content.GetParentOfType(typeof(NodeCellPresenter)));
        }

        #region Private Methods

        /// <summary>
        /// Back brush and fore color are chosen separately. The hot value wins when its default
        /// differs from the base style's default or when ShouldSerialize reports it was set
        /// explicitly; otherwise the base value is used, so an unset hot color falls back to the
        /// base.
        /// </summary>
        private void SetHotStyle(DynamicStyle ds, NodeCellStyle def, NodeCellStyle hot)
        {
            if ((hot.DefaultBackColor != def.DefaultBackColor) || hot.ShouldSerializeBackColor())
            {
                ds.BackBrushProvider = hot.BBProvider;
            }
            else
            {
                ds.BackBrushProvider = def.BBProvider;
            }
            if ((hot.DefaultForeColor != def.DefaultForeColor) || hot.ShouldSerializeForeColor())
            {
                ds.ForeColor = hot.ForeColor;
            }
            else
            {
                ds.ForeColor = def.ForeColor;
            }
        }
        #endregion

        /// <summary>
        /// Created in the constructor as a TreeNodeAccessibleObject for this row.
        /// </summary>
        internal AccessibleObject AccessibleObject { get; private set; }
        #endregion
    }
}
