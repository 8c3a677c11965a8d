using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Represents the outline tree displayed in the grid.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridTree : IDisposable
	{
		#region ** fields

		bool _disposed;
		internal GridModel _grid;
		internal bool _cancel;
		private int _indent;
		internal int _column;
		internal Size _imgSize;
		internal Brush _brush;
		internal DashStyle _lineStyle;
		internal Color _lineColor;
        private TreeStyleFlags _style;

        #endregion

        #region ** ctor

        internal GridTree(GridModel grid)
		{
			_grid = grid;
			_indent = 13;
			_column = -1;
			_lineStyle = DashStyle.Dot;
			_lineColor = Color.DarkGray;
			_imgSize = new Size(0, 0);
			_style = TreeStyleFlags.Simple;
			// Computes glyph size, indent and brush without notifying views, since the grid is
			// still being set up.
			Update(false);
		}

		~GridTree()
		{
            Dispose(false);
		}

        #endregion

        #region ** IDisposable

        /// <summary>
        /// Releases all the resources used by the <see cref="GridTree"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources allocated by the <see cref="GridTree"/>
        /// and optionally disposes of the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <b>true</b> to release both managed and unmanaged resources;
        /// <b>false</b> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // The brush is released only on explicit disposal, never from the finalizer.
            if (disposing && _brush != null)
            {
                _brush.Dispose();                
            }

            _disposed = true;
        }

        #endregion

        #region ** object ovverides

        /// <summary>
		/// Removes all outline tree nodes, and invalidates the grid to force a repaint.
		/// </summary>
		public void Clear()
		{
			// Installs a fresh tree, so every setting (Column, Indent, colours, style) returns to
			// its default.
			_grid.Tree = new GridTree(_grid);
			_grid.NotifyViews(GridChangedTypeEnum.GridChanged);
		}
        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets the color of the lines in the outline tree.
        /// </summary>
        [
        C1Description("T.LineColor", "Gets or sets the color of the lines in the outline tree."),
        DefaultValue(typeof(Color), "DarkGray")
        ]
        public Color LineColor
		{
			get {	return _lineColor; }
			set
			{
				if (_lineColor == value)
					return;
				_lineColor = value;
				Update(true);
			}
		}
		/// <summary>
		/// Gets or sets the line style used to draw the outline tree.
		/// </summary>
		[
		C1Description("T.LineStyle", "Gets or sets the line style used to draw the outline tree."),
		DefaultValue(DashStyle.Dot)
		]
		public DashStyle LineStyle
		{
			get { return _lineStyle;	}
			set
			{
				if (_lineStyle == value)
					return;
				_lineStyle = value;
				Update(true);
			}
		}
		/// <summary>
		/// Gets or sets the style of the outline tree.
		/// </summary>
		[
		C1Description("T.Style", "Gets or sets the style of the outline tree."),
		DefaultValue(TreeStyleFlags.Simple)
		]
		public TreeStyleFlags Style
		{
			get { return _style; }
			set
			{
				if (_style == value)
					return ;
				_style = value;
				Update(true);
			}
		}
        /// <summary>
        /// Gets or sets the image displayed next to collapsed nodes.
        /// </summary>
        [C1Description("T.NodeImageCollapsed", "Gets or sets the image displayed next to collapsed nodes."),
        DefaultValue(null)]
        public C1.Framework.C1Icon NodeImageCollapsed
		{
			get { return _grid._glyphs.GetCustomGlyph(GlyphEnum.Collapsed); }
			set
			{
				_grid._glyphs.SetGlyph(GlyphEnum.Collapsed, value);
				Update(true);
			}
		}

        /// <summary>
        /// Gets or sets the image displayed next to expanded nodes.
        /// </summary>
        [C1Description("T.NodeImageExpanded", "Gets or sets the image displayed next to expanded nodes."),
        DefaultValue(null)]
        public C1.Framework.C1Icon NodeImageExpanded
		{
			get { return _grid._glyphs.GetCustomGlyph(GlyphEnum.Expanded); }
			set
			{
				_grid._glyphs.SetGlyph(GlyphEnum.Expanded, value);
				Update(true);
			}
		}

        private bool _handleInvisibleChildren;
        /// <summary>
        /// If True then the collapse/expand button will not be displayed if all children of node are invisible.
        /// </summary>
        [C1Description("T.HandleInvisibleChildren", "If True then the collapse/expand button will not be displayed if all children of node are invisible."), 
        DefaultValue(false)]
        public bool HandleInvisibleChildren
        { 
            get 
            {
                return _handleInvisibleChildren;
            }
            set
            {
                if (_handleInvisibleChildren != value)
                {
                    _handleInvisibleChildren = value;
                    // Changes only the drawing decision, so a repaint is enough and the brush and
                    // sizes are left alone.
                    _grid.View.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the index of the column where the outline tree is displayed.
        /// </summary>
        [
        C1Description("T.Column", "Gets or sets the index of the column where the outline tree is displayed."),
		DefaultValue(-1)
		]
		public int Column
		{
			get
            {
                return _column;
            }
			set
			{
				if (_column == value)
					return;
				_column = value;
				Update(true);
			}
		}
        /// <summary>
        /// Gets or sets the indentation, in pixels, of each tree level.
        /// </summary>
        [
        C1Description("T.Indent", "Gets or sets the indentation, in pixels, of each tree level."),
		DefaultValue(13)
		]
		public int Indent
		{
			get { return _indent; }
			set
			{
				// No equality check, so setting the same value still recomputes and repaints. The
				// value may be raised to the glyph width.
				_indent = value;
				Update(true);
			}
		}

        /// <summary>
        /// Gets the maximum outline tree level.
        /// </summary>
        [Browsable(false)]
        public int MaximumLevel
        {
            get
            {
                return _grid._rows.MaxNodeLevel;
            }
        }
        #endregion

        #region ** SPECIFIC FUNCTIONS

		/// <summary>
		/// Shows the sub total level specified by level.
		/// Level 0 corresponds to grand totals.
		/// Negative level value will show all the levels.
		/// </summary>
		/// <param name="level">Level to show or negative value for all levels.</param>
		public void Show(int level)
		{
			if (level < 0)
				level = int.MaxValue;

			// A BeforeCollapse handler can abort the whole operation by setting _cancel on the
			// grid's tree.
			_grid.NotifyViews(GridChangedTypeEnum.BeforeCollapse, -1, -1);
			if (_grid.Tree._cancel)
				return;

			try
			{
				// Batches the row changes. The finally block restores the count even if a collapse
				// throws, and in that case AfterCollapse is not sent.
				_grid.UpdateCount++;
				RowCollection rows = _grid._rows;
				rows.Update();
				for (int r = rows.Fixed; r < rows.Count; r++)
				{
					if (rows[r].IsNode)
					{
						int lvl = rows[r]._nodeLevel;
						if (lvl >= 0 && lvl <= level)
						{
							// _dirty is cleared for the assignment and left true afterward, so the
							// collection ends the loop marked dirty.
							rows._dirty = false;
							// Nodes exactly at the level are collapsed and shallower ones
							// expanded. Deeper nodes keep their state.
							rows[r].Node.Collapsed = (lvl == level);
							rows._dirty = true;
						}
					}
				}
			}
			finally
			{
				_grid.UpdateCount--;
			}
			_grid.NotifyViews(GridChangedTypeEnum.AfterCollapse, -1, -1);
		}
        /// <summary>
        /// Sorts all rows on the outline level specified, according to the given column and order
        /// or comparer.
        /// </summary>
        /// <param name="level">Outline level to sort.</param>
        /// <param name="order">Order to sorted in, ascending or descending.</param>
        /// <param name="col1">First column to sort by.</param>
        /// <param name="col2">Second column to sort by.</param>
        public void Sort(int level, SortFlags order, int col1, int col2)
		{
			Sort(level, null, order, col1, col2);
		}
        /// <summary>
        /// Sorts all rows on the outline level specified using the specified comparer 
        /// to compare elements. If comparer is null then nothing is sorted.
        /// </summary>
        public void Sort(int level, IComparer comparer)
        {
            // A null comparer sorts nothing, rather than falling back to column order.
            if (comparer != null)
            {
                Sort(level, comparer, SortFlags.None, -1, -1);
            }
        }

        private void Sort(int level, IComparer comparer, SortFlags order, int col1, int col2)
		{
			try
			{
				_grid.UpdateCount++;
				RowCollection rows = _grid._rows;
				for (int r = rows.Fixed; r < rows.Count; r++)
				{
					if (rows[r].IsNode && rows[r]._nodeLevel == level)
					{
						Node nd = rows[r].Node;
                        if (comparer != null)
                        {
                            Node.SortSiblings(nd, comparer);
                        }
                        else
                        {
                            Node.SortSiblings(nd, order, col1, col2);
                        }

                        // Jumps past the last sibling's range so each sibling group is sorted
                        // once. The loop's r++ then resumes after it. Math.Max allows for r1 and
                        // r2 in either order.
                        nd = nd.GetNode(NodeTypeEnum.LastSibling);
						CellRange br = nd.GetCellRange();
						r = Math.Max(br.r1, br.r2);
					}
				}
			}
			finally
			{
				_grid.UpdateCount--;
			}
		}

		#endregion

		//---------------------------------------------------------------------
		#region ** internal *** ajust*** add*** remove
		
		internal bool IsFlagSet(TreeStyleFlags f)
		{
			return ((_style & f) != 0);
		}

        internal void Update(bool notify)
        {
            var normal = _grid?._styles?.Normal;
            var imgCollapsed = _grid._glyphs.GetIconImage(GlyphEnum.Collapsed, normal);
            var imgExpanded = _grid._glyphs.GetIconImage(GlyphEnum.Expanded, normal);

            // If either glyph is missing, the previous size is kept. It starts at 0 x 0.
            if (imgCollapsed != null && imgExpanded != null)
            {
                _imgSize.Width = Math.Max(imgCollapsed.Width, imgExpanded.Width);
                _imgSize.Height = Math.Max(imgCollapsed.Height, imgExpanded.Height);
            }
            // Indent is never smaller than the widest glyph, so a smaller value set through Indent
            // is raised here. For example, 5 becomes 9 with 9-pixel glyphs.
            if (_indent < _imgSize.Width)
                _indent = _imgSize.Width;
            // Update runs on every appearance change, so the old brush is released before it is
            // replaced.
            if (_brush != null)
                _brush.Dispose();
            // create brush with a given line color and style
            switch (_lineStyle)
            {
                case System.Drawing.Drawing2D.DashStyle.Dash:
                    _brush = new HatchBrush(HatchStyle.DarkUpwardDiagonal, _lineColor, Color.Transparent);
                    break;
                case System.Drawing.Drawing2D.DashStyle.DashDot:
                    _brush = new HatchBrush(HatchStyle.DiagonalCross, _lineColor, Color.Transparent);
                    break;
                case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    _brush = new HatchBrush(HatchStyle.DashedUpwardDiagonal, _lineColor, Color.Transparent);
                    break;
                case DashStyle.Dot:
                    _brush = new HatchBrush(HatchStyle.Percent50, _lineColor, Color.Transparent);
                    break;
                default:
                    _brush = new SolidBrush(_lineColor); // solid line
                    break;
            }

            if (notify)
                _grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);
        }
		#endregion

		//---------------------------------------------------------------------
		#region ** internal * set

		internal void SetIsNode(Row row, bool newVal)
		{
			if (row.IsNode == newVal)
				return;

			if (newVal)
			{
				row.SetFlags(RowColFlags.Node, true);
				// Rows that follow the new node are moved under it. This is skipped when the row
				// is last, since it has no followers.
				if (_grid._rows.Count > 1)
				{
					if (row.Index < _grid._rows.Count - 1)
					{
						foreach (Node child in row.Node.Nodes)
						{
							child.Row.MoveNodeToParent(row);
						}
					}
				}
				// make the row visible if its parent is expanded
				if (!row.Visible)
				{
					Node parent = row.Node.Parent;
					// A new node becomes visible if it is top-level or its parent is expanded.
					if (parent == null || parent.Expanded)
						row.Visible = true;
				}
			}
			else
			{
				// Children are detached before the row leaves its parent, then the node flag is
				// cleared.
				row.DisconnectChildNodes();
				row.RemoveFromParentNode();
                row.SetFlags(RowColFlags.Node, false);
			}

			// Inside a batch (UpdateCount > 0), dirty marking and repaint are left to the caller.
			if (_grid.UpdateCount <= 0)
			{
				row._coll.SetDirty();
				_grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);
			}
		}

		#endregion

		//---------------------------------------------------------------------
		#region ** internal * get

		internal Node GetNode(Row row)
		{
			// Returns a new Node wrapper on each call. A data row belongs to the nearest node
			// above it (subtotals above) or below it. Returns null if there is none.
			if (row.IsNode)
				return new Node(row);
            RowCollection rows = _grid._rows;
            if (_grid.SubtotalPosition == SubtotalPositionEnum.AboveData)
            {
                for (int r = row.Index; r >= 0; r--)
                {
                    if (rows[r].IsNode)
                        return new Node(rows[r]);
                }
            }
            else
            {
                for (int r = row.Index; r < rows.Count; r++)
                {
                    if (rows[r].IsNode)
                        return new Node(rows[r]);
                }
            }
			return null;
		}

        internal Image GetButtonImage(int row)
		{
            // is this row a node?
			Row r = _grid._rows[row];
			if (!r.IsNode)
				return null;

            // is this node expandable? (the next row(s) must have a higher level)
            Row next = null;
            // The first child row sits just below the node when subtotals are above data,
            // otherwise just above. With no such row there is no button.
            bool above = _grid._subtotPos == SubtotalPositionEnum.AboveData;
            if (above && row < _grid._rows.Count - 1) next = _grid._rows[row + 1];
            if (!above && row > _grid._rows.Fixed) next = _grid._rows[row - 1];
            if (next == null) return null;
            
            // An adjacent node at the same or a shallower level means this node has no children.
            if (next.IsNode && next._nodeLevel <= r._nodeLevel)
				return null;
            if (next.IsFooter)
                return null;

            // The glyph follows the Collapsed flag, using the cell's display style.
            GlyphEnum ge = (_grid._rows[row]._flags & RowColFlags.Collapsed) != 0 ? GlyphEnum.Collapsed : GlyphEnum.Expanded;
            CellStyle cs = _grid.View.GetCellStyleDisplay(row, _column);

            return _grid._glyphs.GetIconImage(ge, cs);
        }

        internal bool HasCellTreeButton(int row, int col)
        {
            return !this.GetButtonRect(row, col).IsEmpty;
        }

        internal Rectangle GetButtonRect(int rowIndex, int columnIndex)
        {
			C1FlexGridBase cellRect = _grid.View;
            // Zero width means this is not the tree column, no style is set, or there are no
            // nodes.
            if (this.TreeWidth(columnIndex) == 0) return Rectangle.Empty;

            RowCollection rows = cellRect.Rows;
            if (rows == null)
            {
                return Rectangle.Empty;
            }

            if (rowIndex < 0 || rows.Count <= rowIndex)
            {
                return Rectangle.Empty;
            }

            var row = rows[rowIndex];
            if (row == null || row.IsFooter)
            {
                return Rectangle.Empty;
            }

            if (!this.IsFlagSet(TreeStyleFlags.Symbols))
            {
                return Rectangle.Empty;
            }

            if (rowIndex < 0)
            {
                return Rectangle.Empty;
            }

            Row r = cellRect.Rows[rowIndex];
            if (!r.IsNode)
            {
                return Rectangle.Empty;
            }

            Node nd = r.Node;
            Rectangle rc = cellRect.GetCellRectDisplay(rowIndex, columnIndex);
            rc = GetSymbolRect(rc, nd.Level, cellRect.Rtl);
            return rc;
        }

        internal Rectangle GetButtonRect(Rectangle rc, int level, bool rtl)
        {
            if (level < 0)
                return Rectangle.Empty;

            // left: from right sizebar to symbol left boundary
            // middle: size of symbol
            // right: all other area. 
            if (rtl)
                rc.X = rc.Right - _indent * (level + 1);
            else
                rc.X += level * _indent;
            rc.Width = _indent;
            return rc;
        }

        /// <summary>
        /// Gets the rectangle occupied by the symbol of
        /// the outline tree's node in the cell with which
        /// this object is associated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Rectangle GetSymbolRect(Rectangle rc, int level, bool rtl)
        {
            if (level < 0)
                return Rectangle.Empty;

            // Centre of the symbol column for this level. With Indent 13, level 2 and rc.X 100,
            // mid = 100 + 26 + 6 = 132, and a 9-pixel image starts at X 128. In RTL with rc.Right
            // 200, mid = 200 - 26 - 6 = 168.
            int mid = rtl ? rc.Right - (level * _indent) - _indent / 2 : rc.X + (level * _indent) + _indent / 2;
            Rectangle rcResult = new Rectangle(mid - _imgSize.Width / 2, rc.Y + (rc.Height - _imgSize.Height) / 2, _imgSize.Width, _imgSize.Height);
            // Clips the symbol to the cell, so a narrow or short cell gets a smaller or empty
            // rectangle.
            rcResult.Intersect(rc);
            return rcResult;
        }
        #endregion

        //---------------------------------------------------------------------
        #region ** internal

        internal int TreeWidth(int col)
        {
            if (this.Column != col)
                return 0;

            if (Style == TreeStyleFlags.None)
                return 0;

            int lvl = MaximumLevel;
            if (lvl < 0)
                return 0;

            // For example, MaxNodeLevel 2 with Indent 13 reserves 39 pixels.
            return Indent * (lvl + 1);
        }

        internal int GetCellIndent(int rowIndex, int colIndex)
        {
            int treeColumnIndex = this.Column;
            if (treeColumnIndex != colIndex)
                return 0;

            if (_grid == null)
                return 0;
            RowCollection rows = _grid._rows;
            if (rows == null)
                return 0;

            if (rowIndex < rows.Fixed || rowIndex >= rows.Count)
                return 0;

            if (Style == TreeStyleFlags.None)
                return 0;

            Row row = rows[rowIndex];
            Node nd = row?.Node;
            if (nd == null || nd.Level < 0)
                return 0;
            if (row.IsFooter)
                return 0;
            // Level 0 indents by one Indent (13), leaving room for its symbol.
            return (nd.Level + 1) * Indent;
        }

        internal void DrawNode(C1FlexGridBase view, Graphics g, Rectangle rc, Node nd, int row)
        {
            if (rc.Height == 0 || rc.Width == 0)
                return;

            int lvl = (nd != null) ? nd.Level : -1;
            Rectangle rcSym = GetSymbolRect(rc, lvl, view.Rtl);
            // HasVisibleChildren is only evaluated when HandleInvisibleChildren is on. Otherwise
            // children are always treated as visible.
            bool hasVisiblechildren = !_handleInvisibleChildren || nd.HasVisibleChildren;

            if (IsFlagSet(TreeStyleFlags.Lines))
            {
                // draw lines
                RowCollection rows = _grid._rows;
                bool hasChild = rows[row].IsNode;
                bool collapsed = hasChild && rows[row].Node.Collapsed;
                bool topLevel = lvl <= 0;
                bool hasLeaf = IsFlagSet(TreeStyleFlags.Leaf);
                bool pos = _grid.SubtotalPosition == SubtotalPositionEnum.AboveData;
                // Fixed and footer rows never get leaf stubs.
                if (row < view.Rows.Fixed || rows[row].IsFooter)
                    hasLeaf = false;

                int childrenState = view.CheckNodeChildren(row, this.Column, lvl);
                // hasChildren is true if CheckNodeChildren sets bit 0x02, or if it sets bit 1 and
                // leaf lines are enabled.
                bool hasChildren = (childrenState & 0x02)  != 0 || (hasLeaf && (childrenState & 1) != 0);
                // to cell middle point
                Point mid = new Point(rcSym.X + rcSym.Width / 2, rcSym.Y + rcSym.Height / 2);
                // horizontal offset
                int sgn = view.Rtl ? -_indent : _indent;
                // leaf left point
                Point pt, pt2;
                // draw line to the node
                if (hasChild && !topLevel)
                {
                    // horizontal line to child node
                    pt = pt2 = mid;
                    // Moves one indent toward the parent, so the horizontal line runs from the
                    // parent's column to this symbol's centre.
                    pt.X -= sgn;
                    Connect(g, rc, pt.X, pt.Y, mid.X - pt.X, 1);

                    // vertical line to prev or next sibling
                    // subtotal above data or subtotal below data
                    if (pos)
                        Connect(g, rc, pt.X, rc.Y, 1, pt.Y - rc.Y);
                    else
                        Connect(g, rc, pt.X, pt.Y, 1, rc.Bottom - pt.Y);
                }
                else if (!hasChild && hasLeaf)
                {
                    // horizontal line to leaf node
                    pt = new Point(mid.X, mid.Y);
                    // A leaf stub extends half an indent toward the text.
                    pt2 = new Point(mid.X + sgn / 2, mid.Y);
                    Connect(g, rc, pt.X, pt.Y, pt2.X - pt.X, 1);
                }

                // draw spanning lines
                if (hasVisiblechildren && (hasChild || hasLeaf))
                {
                    pt = pt2 = mid;

                    // A non-node row continues the line on the parent side. An expanded node with
                    // children extends it toward them.
                    if (pos)
                    {
                        if (!hasChild)
                            pt.Y = rc.Y;
                        if (!collapsed && hasChildren)
                            pt2.Y = rc.Bottom;
                    }
                    else
                    {
                        if (!hasChild)
                            pt2.Y = rc.Bottom;
                        if (!collapsed && hasChildren)
                            pt.Y = rc.Y;
                    }

                    // draw vertical line
                    Connect(g, rc, pt.X, pt.Y, 1, pt2.Y - pt.Y);
                }

                // spanning lines for parent nodes
                int maxLvl = 10000;  // to avoid drawing double lines   
                if (pos)
                {
                    // With subtotals above data, ancestors that continue are found in the rows
                    // below. The scan stops at the first top-level node.
                    for (int r = row + 1; r < rows.Count; r++)
                    {
                        if (rows[r].IsNode)
                        {
                            int lv = rows[r]._nodeLevel;

                            // do not draw line next to top row
                            if (lv <= 0)
                                break;

                            // Once a level has had its line drawn, only shallower levels can draw
                            // again, so each ancestor column is drawn once per cell.
                            if (lv < maxLvl)
                            {
                                if (lv <= lvl + 1)
                                {
                                    if (!hasChild || lv <= lvl)
                                    {
                                        int offset = _indent % 2 == 0 ? 0 : 1;
                                        // X of the vertical line for ancestor level lv. Odd
                                        // indents shift it by one pixel to line up with the symbol
                                        // centre. With Indent 13, rc.X 100 and lv 2: 100 - 1 + 26
                                        // - 6 = 119.
                                        int nx = (view.Rtl ? rc.Right + offset : rc.X - offset) + lv * sgn - sgn / 2;

                                        // stop if x is already outside
                                        if (nx < rc.X || nx > rc.Right) break;

                                        // draw vertical line
                                        Connect(g, rc, nx, rc.Y, 1, rc.Height);

                                        // remember smallest level used
                                        maxLvl = lv;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With subtotals below data, the scan runs upward instead, down to the first
                    // non-fixed row.
                    for (int r = row - 1; r >= rows.Fixed; r--)
                    {
                        if (rows[r].IsNode)
                        {
                            int lv = rows[r]._nodeLevel;

                            // do not draw line next to top row
                            if (lv <= 0)
                                break;

                            if (lv < maxLvl)
                            {
                                if (lv <= lvl + 1)
                                {
                                    if (!hasChild || lv <= lvl)
                                    {
                                        int offset = _indent % 2 == 0 ? 0 : 1;
                                        int nx = (view.Rtl ? rc.Right + offset : rc.X - offset) + lv * sgn - sgn / 2;

                                        // stop if x is already outside
                                        if (nx < rc.X || nx > rc.Right) break;

                                        // draw vertical line
                                        Connect(g, rc, nx, rc.Y, 1, rc.Height);

                                        // remember smallest level used
                                        maxLvl = lv;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // draw the expand/collapse symbol
            if (hasVisiblechildren && IsFlagSet(TreeStyleFlags.Symbols))
            {
                // draw symbol
                Image img = GetButtonImage(row);
                if (img != null)
                    GridModel._glyphStyle.Render(g, rcSym, img);
            }
        }
        private void Connect(Graphics g, Rectangle rc, int x, int y, int w, int h)
        {
            // RTL passes negative widths. These are flipped so the rectangle is valid before
            // clipping to the cell.
            if (w < 0)
            {
                w = -w;
                x -= w;
            }
            Rectangle rcLine = new Rectangle(x, y, w, h);
            rcLine.Intersect(rc);
            g.FillRectangle(_brush, rcLine);
        }

		internal int HandleKey(int row, MoveCursorEnum key)
		{
			// check column and style
            if (_grid.IsBadCol(this.Column) || !IsFlagSet(TreeStyleFlags.Symbols))
				return row;

			// check node
			if (!_grid._rows[row].IsNode)
				return row;
			Node nd = _grid._rows[row].Node;
			if (nd.Level < 0)
				return row;

			// collapse nodes
			if (key == MoveCursorEnum.CellLeft)
			{
				// level up
				if (!nd.Collapsed)
				{
					// Collapsed is read back after the assignment. If the change did not take
					// effect, the cursor moves to the parent instead.
					nd.Collapsed = true;
					if (nd.Collapsed)
                        return row;
				}

				// go to parent node
				nd = nd.GetNode(NodeTypeEnum.Parent);
				// The cursor moves only to a visible parent. Otherwise it stays on the row.
				if (nd != null && nd.Row.IsVisible)
					row = nd.Row.Index;
				return row;
			}

			// expand nodes
			if (key == MoveCursorEnum.CellRight)
			{
				// level down
				if (nd.Collapsed)
				{
					// As with collapsing, the cursor moves to a child only if the node is already
					// expanded or could not be expanded.
					nd.Collapsed = false;
					if (!nd.Collapsed)
						return row;
				}

				// go to first visible child node if it isn't in collapsed group
				nd = nd.GetNode(NodeTypeEnum.FirstVisibleChild);
				if (nd != null && nd.Row.IsVisible)
					row = nd.Row.Index;
				return row;
			}

			// no action in other cases
			return row;
		}

		#endregion

      
	}
}
