/*
 * Shows a hierarchy of CubeField objects as an owner-drawn tree in which only leaf nodes get a
 * drawn check box. Assigning DataSource rebuilds all nodes recursively from each field's SubFields
 * and stores the field in the node's Tag. Check states live in a dictionary keyed by the Tag
 * object rather than in the nodes, and a missing key reads as Unchecked. A left click on the glyph
 * or the space key on a selected leaf flips the state, then invalidates only the check box area so
 * OnDrawNode repaints it. Folder icons swap between closed and open when nodes expand and
 * collapse.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.PivotEngine.Internal;
using System.Collections;
using C1.PivotEngine;


namespace C1.Win.FlexPivot
{
    internal class C1TreeView : System.Windows.Forms.TreeView
    {
        /// <summary>
        /// Text layout flags passed to TextRenderer in OnDrawNode: vertically centred, single line,
        /// with the default left alignment.
        /// </summary>
        private TextFormatFlags _fmt;
        /// <summary>
        /// Glyph size shared by every instance, Empty until GetCheckSize first measures it and
        /// fixed after that.
        /// </summary>
        static private Size _chkSize = Size.Empty;
        private IList _dataSource;
        /// <summary>
        /// Padding added on each side of the glyph; selection hit tests and invalidation use the
        /// padded box, while click toggling uses the bare glyph.
        /// </summary>
        private const int CHECKBOX_MARGIN = 3;
        private const int NOIMAGE = 99;
        /// <summary>
        /// One image list shared by all instances; its order sets the indices used by CreateNodes,
        /// the expand/collapse handlers and the filter marker.
        /// </summary>
        static private readonly ImageList _imageList = InitImageList();
        /// <summary>
        /// Created lazily on first get or set; because keys are Tag objects, nodes tagged with the
        /// same field share one state.
        /// </summary>
        private Dictionary<object, CheckState> _checkStates;

        public C1TreeView()
        {
            // show text left
            _fmt = 0;
            _fmt |= TextFormatFlags.VerticalCenter;
            _fmt |= TextFormatFlags.SingleLine;

            ImageList = _imageList;

            // Only the text part is delegated to OnDrawNode; the control still draws lines,
            // expanders and images.
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            AfterExpand += new TreeViewEventHandler(TreeViewAfterExpand);
            AfterCollapse += new TreeViewEventHandler(TreeViewAfterCollapse);
        }

        public IList DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                if (_dataSource == null)
                {
                    Nodes.Clear();

                    return;
                }

                // Existing nodes are cleared first, so assigning a second non-null list
                // replaces them.
                Nodes.Clear();
                CreateNodes(Nodes, _dataSource);
            }
        }

        /// <summary>
        /// The add order fixes the indices: 0 cube dimension, 1 values, 2 KPI, 3 closed folder, 4
        /// open folder, 5 filter.
        /// </summary>
        internal static ImageList InitImageList()
        {
            ImageList list = new ImageList();

            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(C1FlexPivotPanel));
            list.Images.Add(((global::System.Drawing.Image)(resources.GetObject("_schCubedim.Image"))));
            list.Images.Add(((global::System.Drawing.Image)(resources.GetObject("_values.Image"))));
            list.Images.Add(((global::System.Drawing.Image)(resources.GetObject("_schKpi.Image"))));
            list.Images.Add(((global::System.Drawing.Image)(resources.GetObject("_schFolderClosed.Image"))));
            list.Images.Add(((global::System.Drawing.Image)(resources.GetObject("_schFolderOpen.Image"))));
            list.Images.Add(((global::System.Drawing.Image)(resources.GetObject("_filter.Image"))));

            return list;
        }

        /// <summary>
        /// Adds a node for every item before checking its type, so nodes[i] stays aligned with
        /// dataSource[i] even for non-CubeField items, which stay blank; this indexing requires the
        /// collection to start empty. Children are built depth-first before the parent's Tag and
        /// Text are set.
        /// </summary>
        private void CreateNodes(TreeNodeCollection nodes, System.Collections.IList dataSource)
        {
            for (int i = 0; i < dataSource.Count; i++)
            {
                nodes.Add(new TreeNode());
                if (dataSource[i] is CubeField)
                {
                    if ((dataSource[i] as CubeField).SubFields.Count > 0)
                    {
                        this.CreateNodes(nodes[i].Nodes, (dataSource[i] as CubeField).SubFields);//recursion until the end
                    }
                    nodes[i].Tag = dataSource[i];
                    nodes[i].Text = (dataSource[i] as CubeField).Caption;

                    // Only nodes that received children get an icon by dimension type; leaves get
                    // the same index as unknown dimension types.
                    if (nodes[i].Nodes.Count > 0)//fill in the Cube field list
                    {
                        switch ((dataSource[i] as CubeField).DimensionType)
                        {
                            case DimensionType.Table:
                                nodes[i].ImageIndex = nodes[i].SelectedImageIndex = 0;
                                break;
                            case DimensionType.Value:
                                nodes[i].ImageIndex = nodes[i].SelectedImageIndex = 1;
                                break;
                            case DimensionType.Kpi:
                                nodes[i].ImageIndex = nodes[i].SelectedImageIndex = 2;
                                break;
                            case DimensionType.Folder:
                                nodes[i].ImageIndex = nodes[i].SelectedImageIndex = 3;
                                break;
                            default:
                                nodes[i].ImageIndex = nodes[i].SelectedImageIndex = 99;
                                break;
                        }
                    }
                    else
                        nodes[i].ImageIndex = nodes[i].SelectedImageIndex = 99;
                }
            }
        }

        public void SetItemChecked(TreeNode node, bool check)
        {
            SetItemCheckState(node, check ? CheckState.Checked : CheckState.Unchecked);
        }

        /// <summary>
        /// Stores the state under node.Tag and repaints only the padded check box area, not the
        /// whole node.
        /// </summary>
        public void SetItemCheckState(TreeNode node, CheckState state)
        {
            SetObjectCheckState(node.Tag, state);
            Rectangle rc = GetCheckBoxRectangle(node.Bounds, true);
            Invalidate(rc);
        }

        /// <summary>
        /// Reads a state without storing one; any key not in the dictionary yields Unchecked.
        /// </summary>
        protected virtual CheckState GetObjectCheckState(object item)
        {
            if (_checkStates == null)
                _checkStates = new Dictionary<object, CheckState>();

            CheckState cs = CheckState.Unchecked;
            _checkStates.TryGetValue(item, out cs);
            return cs;
        }

        protected virtual void SetObjectCheckState(object item, CheckState state)
        {
            if (_checkStates == null)
                _checkStates = new Dictionary<object, CheckState>();

            // Unchecked is represented by absence, so the dictionary holds only Checked and
            // Indeterminate entries.
            if (state == CheckState.Unchecked)
            {
                if (_checkStates.ContainsKey(item))
                    _checkStates.Remove(item);
            }
            else
                _checkStates[item] = state;
        }

        /// <summary>
        /// Widens the hit area leftward by the padded box width so a press on the check box also
        /// selects the node; with a 13-pixel glyph the box is 19 wide, so bounds starting at X=40
        /// are tested from X=21.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            TreeNode hit = GetNodeAt(e.X, e.Y);
            if (hit == null)
            {
                base.OnMouseDown(e);
                return;
            }

            // expand the bounds of the node to include the checkbox and its margins
            Rectangle nodeBounds = hit.Bounds;
            Rectangle cbr = GetCheckBoxRectangle(hit.Bounds, true);
            nodeBounds.X -= cbr.Width;
            nodeBounds.Width += cbr.Width;

            if (nodeBounds.Contains(e.X, e.Y))
                SelectedNode = hit;

            base.OnMouseDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            // Toggling is limited to leaves: Checked becomes Unchecked, while Unchecked or
            // Indeterminate becomes Checked.
            if (e.KeyChar == ' ' && SelectedNode != null && SelectedNode.Nodes.Count == 0) //Can only check leaf nodes
            {
                // allow the space key to set checked state
                bool check = GetObjectCheckState(SelectedNode.Tag) == CheckState.Checked;
                SetItemChecked(SelectedNode, !check);
            }
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // Parent nodes are drawn entirely by the control.
            if (e.Node.Nodes.Count > 0) //No checkboxes for parent nodes
            {
                e.DrawDefault = true;
                return;
            }

            string txt = e.Node.Text;
            CubeField field = e.Node.Tag as CubeField;
            CheckState cs = GetObjectCheckState(field);

            // draw the check box
            Rectangle rcCheck = GetCheckBoxRectangle(e.Node.Bounds, true);
            DrawCheckBox(e.Graphics, rcCheck, cs);

            // draw the text
            Rectangle rcText = e.Node.Bounds;
            // With a 19-pixel padded box the text starts 1 pixel right of the node bounds; width
            // is widened to the control's width so long captions are not cut at the node bounds.
            rcText.X = rcText.X + rcCheck.Width - 18;
            rcText.Width = Width;

            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                Rectangle rcFill = e.Bounds;
                rcFill.Width += 2;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, rcFill);
                ControlPaint.DrawFocusRectangle(e.Graphics, rcFill);
                TextRenderer.DrawText(e.Graphics, txt, this.Font, rcText, SystemColors.HighlightText, _fmt);
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, txt, this.Font, rcText, this.ForeColor, _fmt);
            }

            // The filter image is drawn 20 pixels in from the control's right edge, at the top of
            // the node's row.
            if (field != null && field.Filter.IsActive)
            {
                Point p; p = new Point();
                p.X = this.Width - _imageList.Images[5].Width - 20;
                p.Y = e.Node.Bounds.Y;
                e.Graphics.DrawImage(_imageList.Images[5], p);
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // Rows must fit the glyph plus both margins; for a 15-pixel font and a 13-pixel glyph
            // the height is max(15, 19) = 19.
            ItemHeight = Math.Max(this.Font.Height, GetCheckSize().Height + 6);
            base.OnFontChanged(e);
        }

        /// <summary>
        /// Only a left click on a leaf that lands inside the bare glyph, without margins, flips the
        /// state; clicks elsewhere on the node do nothing here.
        /// </summary>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            // handle checkbox click
            if (e.Button != MouseButtons.Left || e.Node.Nodes.Count > 0)
                return;

            var p = new Point(e.X, e.Y);
            if (GetCheckBoxRectangle(e.Node.Bounds, false).Contains(p))
                SetItemChecked(e.Node, !(GetObjectCheckState(e.Node.Tag) == CheckState.Checked));
        }

        /// <summary>
        /// Swaps the closed folder image for the open one; the whole control is invalidated so the
        /// owner-drawn leaves repaint.
        /// </summary>
        public void TreeViewAfterExpand(object? sender, TreeViewEventArgs e)
        {
            if (e.Node.ImageIndex == 3) //Closed Folder
            {
                e.Node.ImageIndex = 4;  //Opened Folder
                e.Node.SelectedImageIndex = 4;
            }
            Invalidate();
        }

        public void TreeViewAfterCollapse(object? sender, TreeViewEventArgs e)
        {
            if (e.Node.ImageIndex == 4) //Opened Folder
            {
                e.Node.ImageIndex = 3;//Closed Folder
                e.Node.SelectedImageIndex = 3;
            }
        }

        /// <summary>
        /// Measures the themed glyph once through a throwaway 1x1 bitmap and caches it for the
        /// process; without visual styles it uses 13x13.
        /// </summary>
        private static Size GetCheckSize()
        {
            if (_chkSize.IsEmpty)
            {
                if (Application.RenderWithVisualStyles)
                {
                    using (Bitmap bmp = new Bitmap(1, 1))
                    using (Graphics g = Graphics.FromImage(bmp))
                        _chkSize = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
                }
                else
                {
                    _chkSize = new Size(13, 13);
                }
            }
            return _chkSize;
        }

        /// <summary>
        /// Maps Indeterminate to the mixed glyph with visual styles and to an inactive button
        /// without them. The themed branch centres with _chkSize, which GetCheckBoxRectangle has
        /// already filled before OnDrawNode gets here.
        /// </summary>
        private static void DrawCheckBox(Graphics g, Rectangle rc, CheckState cs)
        {
            if (Application.RenderWithVisualStyles)
            {
                var pts = cs == CheckState.Checked
                    ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal
                    : cs == CheckState.Unchecked
                        ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal
                        : System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal;
                // A 19-pixel box around a 13-pixel glyph offsets by (19 - 13) / 2 = 3 on each
                // axis.
                rc.Offset((rc.Width - _chkSize.Width) / 2, (rc.Height - _chkSize.Height) / 2);
                CheckBoxRenderer.DrawCheckBox(g, rc.Location, pts);
            }
            else
            {
                var state = ButtonState.Normal;
                if (cs == CheckState.Checked)
                    state = ButtonState.Checked;
                if (cs == CheckState.Indeterminate)
                    state = ButtonState.Inactive;
                ControlPaint.DrawCheckBox(g, rc, state);
            }
        }

        /// <summary>
        /// Places the box 20 pixels left of the node bounds and centres it vertically; for bounds
        /// Y=100, height 20 and a 19-pixel box, Y = 100 + (20 - 19) / 2 = 100. Without margins it
        /// shrinks back to the glyph at X+3, Y+3.
        /// </summary>
        private Rectangle GetCheckBoxRectangle(Rectangle bounds, bool includeMargins)
        {
            Rectangle rc = new Rectangle(Point.Empty, GetCheckSize());
            rc.Inflate(CHECKBOX_MARGIN, CHECKBOX_MARGIN);
            rc.X = bounds.X - 20;
            rc.Y = bounds.Y + (bounds.Height - rc.Height) / 2;
            if (!includeMargins)
                rc.Inflate(-CHECKBOX_MARGIN, -CHECKBOX_MARGIN);
            return rc;
        }
    }
}
