// Split: the grid's standard (normal) view and the base of every other view; no part of the tree holds it.
// Its members are the ones the views, the grid, the filter editor and the design server call: the public
// split settings over View's fields, the filter bar (layout, drawing, hit test, condition) and cell merging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TrueDBGrid.BaseGrid;
using C1.Win.TrueDBGrid.Styles;

namespace C1.Win.TrueDBGrid
{
	/// <summary>A split of the grid: a view of the grid's rows and a horizontal range of its columns.</summary>
	public partial class Split : BaseGrid.View
	{
		/// <summary>Whether the split shows a filter bar under the column headers.</summary>
		internal bool m_filterBar;
		/// <summary>Whether the filter bar has the focus (the current cell is a filter cell).</summary>
		internal bool m_filterActive;
		/// <summary>Whether the filter bar had the focus before the last cell change.</summary>
		internal bool m_wasFilterActive;
		/// <summary>Set when a cell change must leave the filter cell's editor.</summary>
		internal bool m_shouldExit;
		/// <summary>The filter bar's area (empty without a filter bar).</summary>
		internal Rectangle m_filterRect = Rectangle.Empty;
		/// <summary>The filter bar's area over the frozen columns.</summary>
		internal Rectangle _frozenFilterRect = Rectangle.Empty;
		/// <summary>The area an open child grid covers (empty when none is open).</summary>
		internal Rectangle m_childOccupied = Rectangle.Empty;
		private MarqueeEnum m_filterBarMarquee = MarqueeEnum.SolidCellBorder;

		internal Split() : base() { }
		internal Split(Frame f) : base(f) { }
		internal Split(BaseGrid.View other) : base(other)
		{
			Split s = other as Split;
			if (s != null)
			{
				m_filterBar = s.m_filterBar;
				m_filterBarMarquee = s.m_filterBarMarquee;
			}
		}

		#region public settings
		/// <summary>The split's columns, in display order.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1DisplayColumnCollection DisplayColumns { get { return m_columns; } }

		/// <summary>The split's rows.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ViewRowList Rows { get { return m_rows; } }

		/// <summary>The split's horizontal scroll bar.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1.Win.TrueDBGrid.Util.HBar HScrollBar { get { return m_horzSB; } }

		/// <summary>The split's vertical scroll bar.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1.Win.TrueDBGrid.Util.VBar VScrollBar { get { return m_vertSB; } }

		[DefaultValue(true)]
		public bool AllowColMove { get { return m_allowColMove; } set { m_allowColMove = value; } }

		[DefaultValue(true)]
		public bool AllowColSelect { get { return m_allowColSelect; } set { m_allowColSelect = value; } }

		[DefaultValue(true)]
		public bool AllowRowSelect { get { return m_allowRowSelect; } set { m_allowRowSelect = value; } }

		[DefaultValue(RowSizingEnum.AllRows)]
		public RowSizingEnum AllowRowSizing { get { return m_allowRowSizing; } set { m_allowRowSizing = value; } }

		/// <summary>Whether column headers are shown.</summary>
		[DefaultValue(true)]
		public bool ColumnHeaders
		{
			get { return m_colHeaders; }
			set
			{
				if (m_colHeaders == value)
					return;
				m_colHeaders = value;
				Relayout();
			}
		}

		/// <summary>Whether the record selectors (the row headers) are shown.</summary>
		[DefaultValue(true)]
		public bool RecordSelectors
		{
			get { return m_recordSelectorVisible; }
			set
			{
				if (m_recordSelectorVisible == value)
					return;
				m_recordSelectorVisible = value;
				Relayout();
			}
		}

		/// <summary>Width of the record selectors.</summary>
		public int RecordSelectorWidth
		{
			get { return m_recordSelectorWidth; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				if (m_recordSelectorWidth == value)
					return;
				m_recordSelectorWidth = value;
				Relayout();
			}
		}

		/// <summary>How the current cell is marked.</summary>
		[DefaultValue(MarqueeEnum.DottedCellBorder)]
		public MarqueeEnum MarqueeStyle
		{
			get { return m_marquee; }
			set
			{
				m_marquee = value;
				Invalidate();
			}
		}

		/// <summary>How the current filter cell is marked.</summary>
		[DefaultValue(MarqueeEnum.SolidCellBorder)]
		public MarqueeEnum FilterBarMarqueeStyle
		{
			get { return m_filterBarMarquee; }
			set
			{
				m_filterBarMarquee = value;
				if (m_filterActive)
					InvalidateFilter(m_currentColumn);
			}
		}

		/// <summary>The first row shown in the split.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FirstRow
		{
			get { return GetTopRow(); }
			set
			{
				if (value < 0 || value >= Math.Max(1, MaxRows))
					throw new ArgumentOutOfRangeException("value");
				SetTopRow(value);
				Invalidate();
			}
		}

		/// <summary>The first (leftmost non-frozen) column shown in the split.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LeftCol
		{
			get { return GetLeftCol(false); }
			set
			{
				if (value < 0 || value >= m_columns.Count)
					throw new ArgumentOutOfRangeException("value");
				SetLeftColumn(value);
			}
		}

		/// <summary>Whether the current cell is fully in view; setting true scrolls it into view.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CurrentCellVisible
		{
			get
			{
				if (m_rows.Count == 0 || m_currentColumn < 0)
					return false;
				return m_currentRow >= GetTopRow() && m_currentRow <= GetBottomRow()
					&& m_currentColumn >= GetLeftCol(false) && m_currentColumn <= GetRightCol(false);
			}
			set
			{
				if (!value || m_rows.Count == 0)
					return;
				MakeRowVisible(m_currentRow);
				if (m_currentColumn >= 0 && m_currentColumn < m_columns.Count)
					MakeColumnVisible(m_currentColumn);
				Invalidate();
			}
		}

		/// <summary>Smallest width the split keeps when the user drags a split divider.</summary>
		[DefaultValue(0)]
		public int MinWidth { get { return _minHSize; } set { _minHSize = Math.Max(0, value); } }

		/// <summary>Smallest height the split keeps when the user drags a split divider.</summary>
		[DefaultValue(0)]
		public int MinHeight { get { return _minVSize; } set { _minVSize = Math.Max(0, value); } }

		/// <summary>Number of lines a record takes (multiple-lines views).</summary>
		internal int SubRows { get { return m_subrows; } set { m_subrows = value; } }

		private void Relayout()
		{
			if (m_owner == null)
				return;
			OnSize();
			Invalidate();
		}
		#endregion

		#region filter bar
		/// <summary>Whether the split shows a filter bar.</summary>
		[DefaultValue(false)]
		public virtual bool FilterBar
		{
			get { return m_filterBar; }
			set
			{
				if (m_filterBar == value)
					return;
				if (!value)
					FilterActive = false;
				m_filterBar = value;
				Relayout();
			}
		}

		internal override bool FilterBarVisible { get { return FilterBar; } }

		/// <summary>Whether the filter bar has the focus.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool FilterActive
		{
			get { return m_filterActive; }
			set
			{
				if (value && !m_filterBar)
					return;
				if (m_filterActive == value)
					return;
				m_wasFilterActive = m_filterActive;
				m_filterActive = value;
				InvalidateFilter(m_currentColumn);
				if (m_rows.Count > 0)
					RefreshRow(m_currentRow);
			}
		}

		internal override void ComputeColHeaderArea()
		{
			base.ComputeColHeaderArea();
			if (m_filterBar)
			{
				m_filterRect = m_dataRect;
				m_filterRect.Height = DefaultRowHeight + RowDivider.Width + 4;
				m_dataRect.Y += m_filterRect.Height;
				m_dataRect.Height -= m_filterRect.Height;
				SetFrozenFilterRect(m_filterRect);
			}
			else
				m_filterRect = Rectangle.Empty;
		}

		/// <summary>Takes the filter bar's height off the frozen columns' data area (as the header does).</summary>
		internal void SetFrozenFilterRect(Rectangle filterRect)
		{
			if (FrozenIndex > -1)
			{
				_frozenFilterRect = _frozenRect;
				_frozenFilterRect.Y = filterRect.Y;
				_frozenFilterRect.Height = filterRect.Height;
				_frozenRect.Y += filterRect.Height;
				_frozenRect.Height -= filterRect.Height;
			}
			else
				_frozenFilterRect = Rectangle.Empty;
		}

		/// <summary>The filter cell of column <paramref name="col"/>: the column's header span in the filter bar.</summary>
		protected internal virtual Rectangle getFilterRect(int col)
		{
			if (!m_filterBar || col < 0 || col >= m_columns.Count)
				return Rectangle.Empty;
			Rectangle h = GetColumnHeadingRect(col);
			return new Rectangle(h.X, m_filterRect.Y, h.Width, m_filterRect.Height);
		}

		/// <summary>The visible column whose filter cell holds <paramref name="p"/>.</summary>
		protected virtual bool filterColumnAt(Point p, out int col)
		{
			col = -1;
			if (!m_filterBar || !m_filterRect.Contains(p) && !_frozenFilterRect.Contains(p))
				return false;
			for (int i = 0; i < m_columns.Count; i++)
			{
				if (m_columns[i].Visible && getFilterRect(i).Contains(p))
				{
					col = i;
					return true;
				}
			}
			return false;
		}

		internal bool _clickedFilterCell(Point p, out int col)
		{
			return filterColumnAt(p, out col);
		}

		internal override int PointInFilterBar(Point p)
		{
			int col;
			return filterColumnAt(p, out col) ? col : -1;
		}

		/// <summary>A click in a filter cell edits that column's filter (as the filter cell's default action does);
		/// a click in a row's cell leaves the filter bar.</summary>
		internal override void OnClick(Point p)
		{
			int col, row;
			if (m_allowFocus && filterColumnAt(p, out col))
			{
				if (!m_owner.m_views.SetCurrentView(this) || !ExitEdit())
					return;
				DeselectAll();
				SetCurrentColumn(col, true);
				FilterActive = true;
				BeginEdit('\0', true, true);
				return;
			}
			if (m_filterActive && ClickedCell(p, out row, out col))
			{
				if (!ExitEdit())
					return;
				FilterActive = false;
			}
			base.OnClick(p);
		}

		// While the filter bar has the focus, the editor edits the current column's filter text, not the current row.
		internal override bool CanEdit()
		{
			return m_filterActive || base.CanEdit();
		}

		internal override Rectangle GetEditRect(Style style)
		{
			return m_filterActive ? style.innerRect(getFilterRect(m_currentColumn)) : base.GetEditRect(style);
		}

		internal override object GetEditData(int row, C1DisplayColumn dc)
		{
			return m_filterActive ? dc.DataColumn.FilterText : base.GetEditData(row, dc);
		}

		internal override bool SetData(int row, C1DisplayColumn dc, object val)
		{
			if (!m_filterActive)
				return base.SetData(row, dc, val);
			dc.DataColumn.FilterText = Convert.ToString(val);
			return true;
		}

		internal override void OnEditChanged(bool setDirty = true)
		{
			base.OnEditChanged(setDirty && !m_filterActive);
		}

		internal void InvalidateFilter(int col)
		{
			Rectangle r = getFilterRect(col);
			if (!r.IsEmpty)
				Invalidate(r);
		}

		internal override void DrawColumnHeaders(PaintEventArgs e)
		{
			base.DrawColumnHeaders(e);
			if (m_filterBar)
				DrawFilterBar(e);
		}

		/// <summary>Draws the filter cells (each column's filter text, or its watermark when empty).</summary>
		internal virtual void DrawFilterBar(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Region clip = g.Clip;
			if (m_recordSelectorVisible)
			{
				Rectangle rs = GetRecordSelectorRect(m_currentRow);
				rs.Y = m_filterRect.Y;
				rs.Height = m_filterRect.Height;
				g.SetClip(rs);
				DrawFilterBarRecordSelector(g, rs);
			}
			Rectangle area = Rectangle.Union(m_filterRect, _frozenFilterRect.IsEmpty ? m_filterRect : _frozenFilterRect);
			g.SetClip(area);
			for (int i = 0; i < m_columns.Count; i++)
			{
				C1DisplayColumn c = m_columns[i];
				if (!c.Visible)
					continue;
				Rectangle r = getFilterRect(i);
				if (r.Width <= 0 || !r.IntersectsWith(e.ClipRectangle))
					continue;
				string text = c.m_dataCol.FilterText;
				Style s = m_styleFilterBar;
				if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(c.m_dataCol.FilterWatermark) && m_owner.m_styleFilterWatermark != null)
				{
					s = m_owner.m_styleFilterWatermark;
					text = c.m_dataCol.FilterWatermark;
				}
				s.Draw(g, r, text ?? string.Empty, false, false);
				if (m_filterActive && i == m_currentColumn)
				{
					Rectangle m = r;
					m.Width -= 1;
					m.Height -= 1;
					using (Pen pen = new Pen(SystemColors.WindowText))
					{
						if (m_filterBarMarquee == MarqueeEnum.DottedCellBorder)
							pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
						g.DrawRectangle(pen, m);
					}
				}
			}
			g.Clip = clip;
		}

		/// <summary>The filter expression (DataView RowFilter syntax) of the split's filter cells.</summary>
		internal string buildFilterCondition()
		{
			return buildFilterCondition(0);
		}

		/// <summary>The filter expression of the filter cells of the columns at hierarchy level <paramref name="level"/>.</summary>
		internal string buildFilterCondition(int level)
		{
			C1TrueDBGrid grid = m_owner as C1TrueDBGrid;
			if (grid == null)
				return string.Empty;
			ConditionBuilder builder = new ConditionBuilder(grid);
			foreach (C1DisplayColumn c in m_columns)
				if (c.m_dataCol.Level == level && c.ColumnFiltersData())
					builder.AddColumn(c);
			return builder.ToString();
		}

		internal override void OnFilterChanged(bool clearFilter = false, bool filterTextChanged = false)
		{
			ApplyFilterCondition();
			base.OnFilterChanged(clearFilter, filterTextChanged);
		}

		internal override void OnFilterChanged(C1DataColumn dc, bool filterTextChanged = false)
		{
			InvalidateFilter(m_columns.IndexOf(dc));
			ApplyFilterCondition();
			ResetTopBottomRow();
			Invalidate();
		}

		/// <summary>Filters the grid's rows by the filter cells' condition.</summary>
		private void ApplyFilterCondition()
		{
			if (m_owner == null || m_owner.DataSource == null)
				return;
			m_owner.FilterData(m_owner.FilterCondition);
			m_owner.NotifyFilterChange(EventArgs.Empty);
		}
		#endregion

		#region merging, child grids
		/// <summary>Whether cells of column <paramref name="col"/> merge with equal neighbours.</summary>
		internal virtual bool isColMerge(int row, int col)
		{
			return col >= 0 && col < m_columns.Count && m_columns[col].Merge != ColumnMergeEnum.None;
		}

		/// <summary>Whether the cell <paramref name="delta"/> rows from <paramref name="row"/> shows the same text
		/// <paramref name="str"/> (and so merges with it).</summary>
		protected internal virtual bool shouldMerge(string str, int row, int col, int delta)
		{
			int other = row + delta;
			if (other < 0 || other >= m_rows.Count)
				return false;
			if (m_columns[col].Merge == ColumnMergeEnum.Restricted)
			{
				// A restricted column merges only where the column before it merges too.
				int prev = col - 1;
				while (prev >= 0 && !m_columns[prev].Visible)
					prev--;
				if (prev >= 0 && !(isColMerge(row, prev) && CellText(row, prev) == CellText(other, prev)))
					return false;
			}
			return CellText(other, col) == str;
		}

		private string CellText(int row, int col)
		{
			object o = GetData(row, m_columns[col], -1);
			return o == null ? string.Empty : o.ToString();
		}

		/// <summary>The range of rows the merged cell at (<paramref name="row"/>, <paramref name="col"/>) spans.</summary>
		internal CellRange GetCellRange(int row, int col)
		{
			int r1 = row, r2 = row;
			if (isColMerge(row, col))
			{
				string s = CellText(row, col);
				while (shouldMerge(s, r1, col, -1))
					r1--;
				while (shouldMerge(s, r2, col, 1))
					r2++;
			}
			return new CellRange(r1, col, r2, col);
		}

		/// <summary>The cell's bounds in the split's client coordinates.</summary>
		public virtual Rectangle GetCellBounds(int row, int col)
		{
			return CellRect(row, col);
		}

		/// <summary>Number of rows the split's list shows.</summary>
		internal virtual int GetRowsForList()
		{
			return m_owner.getMaxRows();
		}

		/// <summary>Whether rows of this split open child grids.</summary>
		internal virtual bool hasChildGrid()
		{
			C1TrueDBGrid grid = m_owner as C1TrueDBGrid;
			return grid != null && grid.ChildGrid != null;
		}

		/// <summary>Height the open child grid takes under the current row.</summary>
		internal virtual int childHeight(C1TrueDBGrid child)
		{
			return Math.Min(child.Bounds.Height, m_dataRect.Bottom - m_childOccupied.Top);
		}

		/// <summary>Draws the expand (+) or collapse (-) box of a group or parent row in <paramref name="r"/>.</summary>
		internal void renderOpenClose(Graphics g, Style s, Rectangle r, bool opened)
		{
			int size = Math.Min(9, Math.Min(r.Width, r.Height));
			if (size < 5)
				return;
			Rectangle box = new Rectangle(r.X + (r.Width - size) / 2, r.Y + (r.Height - size) / 2, size - 1, size - 1);
			Color fore = s != null ? s.ForeColor : SystemColors.WindowText;
			using (Pen pen = new Pen(fore))
			{
				g.DrawRectangle(pen, box);
				int mid = box.Y + box.Height / 2;
				g.DrawLine(pen, box.X + 2, mid, box.Right - 2, mid);
				if (!opened)
				{
					int cx = box.X + box.Width / 2;
					g.DrawLine(pen, cx, box.Y + 2, cx, box.Bottom - 2);
				}
			}
		}
		#endregion
	}

	/// <summary>A block of cells: rows r1..r2, columns c1..c2.</summary>
	internal struct CellRange
	{
		internal int r1, c1, r2, c2;

		internal CellRange(int r1, int c1, int r2, int c2)
		{
			this.r1 = r1;
			this.c1 = c1;
			this.r2 = r2;
			this.c2 = c2;
		}
	}
}
