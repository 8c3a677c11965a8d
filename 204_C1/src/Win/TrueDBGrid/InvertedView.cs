/*
 * Lays out and runs a grid split turned on its side: each record is a vertical strip placed left
 * to right, and each display column is a horizontal band stacked top to bottom. Column headings
 * sit in a strip on the left and record selectors in a strip along the top. Layout runs in steps:
 * ComputeFixedArea sums the frozen band heights, ComputeRectAreas splits the client area into
 * caption, selector strip, frozen area and data area, ComputeColHeaderArea moves the data area
 * right of the headings, and AdjustForScrollBars shrinks it. The position passes store each band's
 * Top and each record's Left, which hit testing, cell rectangles, cursors, resizing and painting
 * all read. Scrolling and arrow keys are passed to the base methods of the other axis, so the
 * vertical scrollbar moves across bands and the horizontal one across records.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace C1.Win.TrueDBGrid
{
  using BaseGrid;

	/// <summary>
	/// Base members named for rows and columns keep their data meaning, but the geometry is
	/// swapped: a column's Top and Height give its vertical position and thickness, and a row's
	/// Left and Width give its horizontal position and size.
	/// </summary>
	internal class InvertedView : C1.Win.TrueDBGrid.Split
	{
    /// <summary>
    /// Width of the heading strip on the left. _computeRowWidth sets it from ViewCaptionWidth or
    /// from the widest visible column, and sets it to zero when ColumnHeaders is off.
    /// </summary>
    protected internal int m_colHeaderWidth;
    /// <summary>
    /// Default width of a record strip, without the row divider. getRowWidth adds the divider and
    /// uses this value unless a row has its own width.
    /// </summary>
    protected int m_rowWidth;
    /// <summary>
    /// Sum of Height plus divider width over the visible frozen columns. ComputeFixedArea writes it
    /// and ComputeRectAreas reads it to size _frozenRect and push the data area down.
    /// </summary>
    protected int _frozenTotalHeight;
    /// <summary>
    /// While false, ComboPassThru returns false at once. keyLeft and keyRight clear it for the
    /// length of their base call.
    /// </summary>
    protected bool m_forwardComboKeys = true;

    internal InvertedView()
      : base()
    { }

    internal InvertedView(Frame f)
      : base(f)
    { }

    internal InvertedView(View other)
      : base(other)
    {
      // Every column heading gets near alignment when a view is built from another view.
      _adjustColInfo();

      m_styleRecordSelector.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center;

      // -1 marks the cached indices as unknown, so GetBottomRow and GetRightCol rebuild them on
      // first use.
      m_topRow = m_bottomRow = m_rightColumn = -1;
    }

    internal override Style GetColumnHeaderStyle(C1DisplayColumn dc)
    {
      return dc.HeadingStyle.Clone();
    }

    private void _adjustColInfo()
    {
      for (int i = 0; i < MaxCols; i++)
      {
        m_columns[i].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Near;
      }
    }

		/// <summary>
		/// A band counts as partial when its cell in the current row reaches above or below the
		/// area it belongs to. Frozen bands are tested against _frozenRect and scrolling bands
		/// against m_dataRect. Only the vertical edges matter here.
		/// </summary>
		internal override bool PartialColumn(int col)
		{
			Rectangle cellRect = GetCellRect(m_currentRow, col);
			if (col > -1 && col <= FrozenIndex)
			{
				if (cellRect.Bottom > _frozenRect.Bottom ||
					cellRect.Top < _frozenRect.Top)
					return true;

				return false; 
			}

			if (cellRect.Bottom > m_dataRect.Bottom ||
				cellRect.Top < m_dataRect.Top)
				return true;

			return false; 
		}

    /// <summary>
    /// The top record uses the same horizontal test as any other record.
    /// </summary>
    internal override bool PartialTopRow(int row)
    {
      return PartialRow(row); 
    }
  
    /// <summary>
    /// A record strip is partial when its cell in the current column crosses the left or right edge
    /// of the data area. With the data area from 100 to 400, a strip at 350 that is 80 wide ends at
    /// 430, so the result is true.
    /// </summary>
    internal override bool PartialRow(int row)
    {
			Rectangle cellRect = GetCellRect(row, m_currentColumn);
			if (cellRect.Right > m_dataRect.Right ||
				cellRect.Left < m_dataRect.Left)
				return true;
			
			return false; 
    }

    /// <summary>
    /// Finds the band whose vertical span holds p.Y: frozen bands first, then the visible scrolling
    /// bands. p.X is never checked. Edges are inclusive, so a point on a shared boundary goes to
    /// the band tested first.
    /// </summary>
    internal override bool ColumnAt(Point p, out int col)
    {  
      col = -1;

      // If there are frozen columns, see if we clicked on them 
      if (FrozenIndex > -1)
      {
        for (int i = 0; i <= FrozenIndex; i++)
        {
          C1DisplayColumn dc = (C1DisplayColumn)m_columns[i];
          if (dc == null ||
            !dc.Visible)
            continue;

          // Every cell in a band has the same vertical extent, so row 0 is used only to get the
          // band's top and bottom.
          Rectangle r = GetCellRect(0, (int)i);
          if (p.Y >= r.Top && p.Y <= r.Bottom)
          {
            col = (int)i;
            return true;
          }
        }
      }

      // The scrolling range runs from the band at the top of the data area to the band straddling
      // its bottom.
      for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
      {
        C1DisplayColumn dc = (C1DisplayColumn)m_columns[i];
        if (dc == null ||
          !dc.Visible)
          continue;

        Rectangle r = GetCellRect(0, (int)i);
        if (p.Y >= r.Top && p.Y <= r.Bottom)
        {
          col = (int)i;
          return true;
        }
			}
			return false;
		}

    /// <summary>
    /// Finds the visible record strip whose horizontal span holds p.X. Each strip's vertical extent
    /// is replaced by the combined frozen and data area before testing.
    /// </summary>
    internal override bool RowAt(Point p, out int row)
    {
      row = -1;

      // Combine the non-scrolling and scrolling column rectangles
      Rectangle colRect = m_dataRect;
      if (FrozenIndex > -1)
        colRect = Rectangle.Union(_frozenRect, m_dataRect);

      // The i >= 0 test ends the loop at once when GetTopRow returns -1.
      for (int i = GetTopRow(); i >= 0 && i <= GetBottomRow(); i++)
      {
        Rectangle r = GetInvertedCellRect(i, GetLeftCol(false));
        // We need to just use the boundaries vertically, horizontally we theoretically
        // go to infinity.
        r.Y = colRect.Y;
        r.Height = colRect.Height;

        // Intersect the two, this will yield the same horizontal as the original rect, but
        // the vertical will be the intersection of the two.
        r.Intersect(colRect);
        // Only the X coordinate decides the match, because the strip was given the full data
        // height above.
        if (p.X >= r.Left && p.X <= r.Right)
        {
          row = i;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Autoscroll is needed whenever the point lies above or below the client area. Its X position
    /// does not matter.
    /// </summary>
    internal override bool needsAutoScroll(Point p)
    {
      if (p.Y >= ClientRect.Top)
        return p.Y > ClientRect.Bottom;
      return true;
    }

    /// <summary>
    /// Works like ColumnAt but skips no hidden columns and returns the index itself, or -1 when no
    /// band's vertical span holds p.Y.
    /// </summary>
    internal override int PointInColWidth(Point p)
    {
      // First check the frozen columns
      if (FrozenIndex > -1)
      {
        for (int i = 0; i <= FrozenIndex; i++)
        {
          Rectangle r = GetCellRect(0, i);
          if (p.Y >= r.Top && p.Y <= r.Bottom)
          {
            return i;
          }
        }
      }

      for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
      {
        Rectangle r = GetCellRect(0, i);
        if (p.Y >= r.Top && p.Y <= r.Bottom)
        {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Returns the strip width including the divider, or 0 for -1 or an index past MaxRows. With
    /// m_rowWidth 100 and a divider of 1 it returns 101. With IndividualRows, a visible row with
    /// its own width of 150 gets 151 instead.
    /// </summary>
    protected internal virtual int getRowWidth(int row)
    {
      if (row > MaxRows - 1 || row == -1)
        return 0;

      int w = (int)m_rowWidth + RowDivider.Width;

      if (m_allowRowSizing == RowSizingEnum.IndividualRows && m_rows[row].Width > 0 && m_rows[row].internalVisible)
        w = (int)m_rows[row].Width + RowDivider.Width;
      return w;
    }

    /// <summary>
    /// Every record strip starts at the top of the data area, whatever the row.
    /// </summary>
    internal override int GetRowTop(int row)
    {
      return (int)m_dataRect.Top;
    }

    /// <summary>
    /// The screen X of a strip is the data-area left, plus the Left that ComputeRowPositions
    /// stored, minus the scroll offset. For example 120 + 300 - 250 = 170. Returns 0 when there are
    /// no rows.
    /// </summary>
    internal override int GetRowLeft(int row, int offset)
    {
      if (m_rows.Count == 0)
        return 0;

      return (int)(m_dataRect.Left + m_rows[row].Left - offset);
    }

    /// <summary>
    /// Trims a rectangle horizontally to the data area. With the data area from 100 to 400, a
    /// rectangle at x 80 that is 50 wide becomes x 100, width 30. Its vertical extent is left as it
    /// is.
    /// </summary>
    private Rectangle _clipRowRect(Rectangle r)
    {
      if (r.Left < m_dataRect.Left)
      {
        int offset = (int)(m_dataRect.Left - r.Left);
        r.X = m_dataRect.Left;
        r.Width -= offset;
      }
      if (r.Right > m_dataRect.Right)
        r.Width = (int)m_dataRect.Right - r.Left;
      return r;
    }

    protected internal override Rectangle ClipRowRect(Rectangle r)
    {
      return _clipRowRect(r);
    }

    /// <summary>
    /// Bands are separated by horizontal divider lines and strips by vertical ones, so the column
    /// divider comes off the height and the row divider off the width.
    /// </summary>
    internal override Rectangle GetCellTextRect(int row, int col)
    {
      Rectangle r = GetCellRect(row, col);
      C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];
      r.Height -= (int)dc.ColumnDivider.Width;
      r.Width -= (int)RowDivider.Width;
      return r;
    }

    /// <summary>
    /// A strip needs painting when its horizontal span touches the clip rectangle. Only the left
    /// and right edges are compared.
    /// </summary>
    internal override bool NeedsPainted(int row, Rectangle cliprect)
    {
      int left = GetRowLeft(row);
      int rwidth = getRowWidth(row);
      int top = GetRowTop(row);
      int height = GetRowHeight(row);
      if (left > cliprect.Right || left + rwidth < cliprect.Left)
        return false;
      return true;
    }

    /// <summary>
    /// Builds one cell without merging. The vertical extent comes from the band and the horizontal
    /// extent from the record strip. An out-of-range column gives an empty rectangle. With data top
    /// 40, m_colOffset 30, Top 100, Height 20 and divider 1, the cell starts at Y 110 and is 21
    /// high.
    /// </summary>
    private Rectangle GetInvertedCellRect(int row, int col)
    {
      if (col < 0 || m_columns.Count <= col)
        return Rectangle.Empty;

      Rectangle r = Rectangle.Empty;
      if (col <= FrozenIndex)
      {
        r = _frozenRect;
      }
      else
      {
        r = m_dataRect;
        // Only scrolling bands move with the vertical offset. Frozen bands stay in place inside
        // _frozenRect.
        r.Y -= (int)m_colOffset;
      }

      C1DisplayColumn dc = m_columns[col];
      r.Y += dc.Top;
      r.Height = dc.Height + (int)dc.ColumnDivider.Width;
      r.X = GetRowLeft(row);
      r.Width = (int)getRowWidth(row);
      return r;
    }

    /// <summary>
    /// A merged cell is the union of the cells at two opposite corners of its range, trimmed at the
    /// top and bottom edges of the data area. Cells that are not merged skip the trimming.
    /// </summary>
    internal override Rectangle GetCellRect(int row, int col)
    {
      if (!isColMerge(row, col))
        return GetInvertedCellRect(row, col);

      CellRange range = GetCellRange(row, col);
      Rectangle top = GetInvertedCellRect(range.r1, range.c1);
      Rectangle btm = GetInvertedCellRect(range.r2, range.c2);
      
      Rectangle r = Rectangle.Union(top, btm);

      // Should really have a top intersect, but these have already been placed in
      // the columns fixed rectangle, might as well end up doing another union on them
      // Lop off the top of the rect 
      if (r.Top < m_dataRect.Top)
      {
        int diff = m_dataRect.Top - r.Top;
        r.Y = m_dataRect.Y;
        r.Height -= diff;
      }

      // Lop off the bottom of the rect
      if (r.Bottom > m_dataRect.Bottom)
        r.Height = m_dataRect.Bottom - r.Top;
      return r;
    }

    /// <summary>
    /// The row argument is ignored. Resizing code passes m_rowSize here, and this virtual member
    /// lets a derived view use it.
    /// </summary>
    protected virtual Rectangle getColumnHeadingRect(int row, int col)
    {
      return GetColumnHeadingRect(col);
    }

    /// <summary>
    /// Gives a heading the same vertical span as its band's cells and the full heading-strip width.
    /// Scrolling headings move by m_colOffset; frozen ones sit in _frozenHeaderRect.
    /// </summary>
    internal override Rectangle GetColumnHeadingRect(int col)
    {
      Rectangle r = Rectangle.Empty;
      if (col <= FrozenIndex)
      {
        r = _frozenHeaderRect;
      }
      else
      {
        r = m_headerRect;
        r.Y -= (int)m_colOffset;
      }

      C1DisplayColumn dc = m_columns[col];
      r.Height = (int)dc.Height + (int)dc.ColumnDivider.Width;
      r.Width = (int)m_colHeaderWidth;
      r.Y += (int)dc.Top;
      return r;
    }

    /// <summary>
    /// The selector strip runs along the top, below any split caption, and is StatusHeight high. A
    /// row of 0 or more gets its strip's horizontal span. -1 gets the corner above the headings,
    /// which keeps ClientRect's left edge and takes the heading width. Any other negative value
    /// gives an empty rectangle.
    /// </summary>
    internal override Rectangle GetRecordSelectorRect(int row)
    {
      Rectangle r = (Rectangle)ClientRect;
      if (m_caption.Length != 0)
        r.Y += m_captionHeight;

      if (row >= 0)
      {
        r.X = GetRowLeft(row);
        r.Width = getRowWidth(row);
      }
      else if (row == -1)
      {
        r.Width = m_colHeaderWidth;
      }
      else
      {
        return Rectangle.Empty;
      }

      r.Height = (int)StatusHeight;
      return r;
    }

    /// <summary>
    /// Shrinking by one pixel keeps both lines inside the cell. The row divider is drawn as a
    /// vertical line and the column divider as a horizontal line.
    /// </summary>
    internal override void DrawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c)
    {
      r.Height -= (int)1;
      r.Width -= (int)1;
      RowDivider.DrawVerticalLine(e.Graphics, r, IsRTL);
      c.ColumnDivider.DrawHorizontalLine(e.Graphics, r);
    }

    /// <summary>
    /// m_colTotalWidth holds the summed height of the scrolling bands, so a total of 500 against a
    /// 400-pixel data area turns the vertical bar on.
    /// </summary>
    internal override bool needsVertSB()
    {
      return m_colTotalWidth > m_dataRect.Height;
    }

    /// <summary>
    /// m_rowTotalHeight holds the summed width of all strips, measured against the data area width.
    /// </summary>
    internal override bool needsHorzSB()
    {
      return m_rowTotalHeight > m_dataRect.Width;
    }

    /// <summary>
    /// When vertical splitting is allowed, the bar starts below the splitter box and is shortened
    /// by the box height.
    /// </summary>
    internal override void PositionVertSB()
    {
      int offset = (int)RectVertSplitSizer.Height;
      if (!AllowVerticalSplit)
        offset = 0;
      m_vertSB.Location = new Point(ClientRect.Right - VScrollBar.Width, ClientRect.Top + offset);
      m_vertSB.Height = (int)ClientRect.Height - offset;
    }
  
    /// <summary>
    /// The strip width comes from ViewColumnWidth. The heading width comes from ViewCaptionWidth or
    /// else the widest visible column plus its divider. With both settings 0 and visible widths 80
    /// and 120 with divider 1, the heading width becomes 81 and then 121, and the strip width
    /// copies 121.
    /// </summary>
    private void _computeRowWidth()
    {
      m_rowWidth = ViewColumnWidth;
      m_colHeaderWidth = ViewCaptionWidth;
      if (m_colHeaderWidth == 0)
      {
        for (int i = 0; i < MaxCols; i++)
        {
          C1DisplayColumn c = m_columns[i];
          if (c.Visible && c.Width > m_colHeaderWidth)
            m_colHeaderWidth = c.Width + c.ColumnDivider.Width;
        }
      }

      if (m_rowWidth == 0)
        m_rowWidth = m_colHeaderWidth;
      
      // This runs after the fallback, so strips keep a heading-based width even when headings are
      // hidden.
      if (!ColumnHeaders)
        m_colHeaderWidth = 0;
    }

    /// <summary>
    /// Rebuilds m_dataRect from ClientRect on each call. It then takes the caption, the selector
    /// strip and the frozen bands off the top, in that order. With client top 0, caption 20,
    /// StatusHeight 18 and _frozenTotalHeight 40, the frozen area starts at 38 and the data area at
    /// 78. _frozenTotalHeight must already be current from ComputeFixedArea.
    /// </summary>
    internal override void ComputeRectAreas()
    {
      // ClientRect returns the available area within the grid.
      m_dataRect = (Rectangle)ClientRect;
      
      // Each one of these numbers would be adjusted for the total
      // height of the caption, records selectors, and headers if
      // any of them where present and being drawn.
      if (m_caption.Length != 0)
      {
        m_dataRect.Y += (int)m_captionHeight;
        m_dataRect.Height -= (int)m_captionHeight;
      }

      // Frozen rows
      if (FrozenIndex > -1)
      {
        // The frozen area starts at full width. ComputeColHeaderArea and AdjustForScrollBars
        // narrow it later.
        _frozenRect = m_dataRect;
        _frozenRect.Y += (int)StatusHeight;
        _frozenRect.Height = _frozenTotalHeight;
        _frozenHeaderRect = _frozenRect;  // these can/will be altered later
      }

      m_dataRect.Y += (int)StatusHeight + _frozenTotalHeight;
      m_dataRect.Height -= (int)StatusHeight + _frozenTotalHeight;

      // prior to the adjustsments for the scrollbars the header
      // data is equivalent, afterwards it is not.
      m_headerRect = m_dataRect;

      // Compute the base row width.
      _computeRowWidth();
    }

    /// <summary>
    /// Uses the m_colHeaderWidth set at the end of ComputeRectAreas, so it must run after that
    /// method. It moves the data and frozen areas right by that width and gives the header
    /// rectangles exactly that width.
    /// </summary>
    internal override void ComputeColHeaderArea()
    {
      if (ColumnHeaders)
      {
        if (FrozenIndex > -1)
        {
          _frozenRect.X += (int)m_colHeaderWidth;
          _frozenRect.Width -= (int)m_colHeaderWidth;
          _frozenHeaderRect.Width = (int)m_colHeaderWidth;
        }
        m_dataRect.X += (int)m_colHeaderWidth;
        m_dataRect.Width -= (int)m_colHeaderWidth;
        m_headerRect.Width = (int)m_colHeaderWidth;
      }
    }

    /// <summary>
    /// The sideways layout has no footer area.
    /// </summary>
    internal override void ComputeColFooterArea()
    {
      m_footerRect = Rectangle.Empty;
    }
  
    /// <summary>
    /// A vertical bar takes width from both the data and frozen areas, while a horizontal bar takes
    /// height from the data area only. The header rectangles are not changed.
    /// </summary>
    internal override void AdjustForScrollBars()
    {
      if (m_vertSB.Visibility)
      {
        m_dataRect.Width -= m_vertSB.Width;
        _frozenRect.Width -= m_vertSB.Width;
      }

      if (m_horzSB.Visibility)
      {
        m_dataRect.Height -= m_horzSB.Height;
      }
    }

    internal override void DrawColumnFooters(PaintEventArgs e)
    {
      return;
    }

    /// <summary>
    /// Gives how far a band's bottom edge, after scrolling, lies below the data area bottom. A
    /// positive value means the band is cut off. With data top 40, bottom 400, Top 380, Height 30,
    /// divider 1 and offset 0, the result is 51. A negative index or a null column gives 0.
    /// </summary>
    internal override int GetRightColOffset(int col)
    {
      if (col < 0)
        return 0;

      C1DisplayColumn dc = m_columns[col];
      if (dc == null)
        return 0;

      return (int)(m_dataRect.Top + dc.Top + (int)dc.Height + (int)dc.ColumnDivider.Width - m_colOffset - m_dataRect.Bottom);
    }

    /// <summary>
    /// Counts only visible, non-null frozen columns. The result feeds the frozen area height in
    /// ComputeRectAreas.
    /// </summary>
    protected internal override void ComputeFixedArea()
    {
      // Sets/resets the height of the frozen rectangle
      int maxcols = MaxCols;
      _frozenTotalHeight = 0;

      for (int i = 0; i <= FrozenIndex; i++)
      {
        C1DisplayColumn dc = m_columns[i];
        if (dc == null ||
          !dc.Visible)
          continue;
        _frozenTotalHeight += (int)dc.Height + (int)dc.ColumnDivider.Width;
      }
    }  

    /// <summary>
    /// Frozen and scrolling bands are each counted from 0, because frozen Tops are measured from
    /// _frozenRect and scrolling Tops from m_dataRect. Scrolling heights of 20 and 30 with divider
    /// 1 give Tops 0 and 21 and a total of 52.
    /// </summary>
    internal override void ComputeColumnPositions()
    {
      int vpos = 0;
      m_colTotalWidth = 0;

      int mc = MaxCols;
      // FROZEN
      for (int i = 0; i <= FrozenIndex; i++)
      {
        C1DisplayColumn c = m_columns[i];
        if (c == null)
          continue;
        // Hidden frozen columns still get a Top but add no height.
        c.Top = vpos;
        if (c.Visible)
          vpos += (int)c.Height + (int)c.ColumnDivider.Width;
      }

      // NOT FROZEN
      vpos = 0;
      for (int i = FrozenIndex + 1; i < mc; i++)
      {
        C1DisplayColumn c = m_columns[i];
        // Hidden, null or Frozen-flagged columns after FrozenIndex keep their old Top and add
        // nothing to the total.
        if (c != null && c.Visible && !c.Frozen)
        {
          c.Top = vpos;
          vpos += (int)c.Height + (int)c.ColumnDivider.Width;
          m_colTotalWidth += (int)c.Height + (int)c.ColumnDivider.Width;
        }
      }
    }

    /// <summary>
    /// Extra space added after each strip. It is zero here and is also taken off the horizontal
    /// scrollbar maximum.
    /// </summary>
    internal virtual int padding()
    {
      return 0;
    }

    /// <summary>
    /// Lays out strips left to right by index. Strip widths of 101, 101 and 151 give Lefts of 0,
    /// 101 and 202 and a total of 353. Hidden or null rows keep their old Left and add nothing.
    /// Only the first min(MaxRows, Count) rows are laid out.
    /// </summary>
    internal override void ComputeRowPositions()
    {
      int hpos = 0;
      m_rowTotalHeight = 0;

      if (m_rows.Count == 0)
        return;

      int m = Math.Min(MaxRows, m_rows.Count);
      for (int i = 0; i < m; i++)
      {
        ViewRow r = m_rows[i];
        if (r == null || !r.internalVisible)
          continue;

        r.Left = hpos;
        hpos += (int)getRowWidth(i) + (int)padding();
        m_rowTotalHeight += (int)getRowWidth(i) + (int)padding();
      }
    }
    
    /// <summary>
    /// The indicator goes 7 pixels right of the heading, 5 pixels above either its top or its
    /// bottom, depending on the side InsertionPos picks for the point.
    /// </summary>
    internal override void DrawColMoveIndicator(int col, Point p)
    {
      bool isleft = InsertionPos(col, p);

      Rectangle r = GetColumnHeadingRect(col);
      Point insertPos;
      if (isleft)
        insertPos = new Point((int)(r.Right + 7), (int)r.Top - 5);
      else
        insertPos = new Point((int)(r.Right + 7), (int)r.Bottom - 5);
      ColMoveIndicator.Drag(insertPos);
    }

    /// <summary>
    /// Adds band heights from col onward. col counts even when hidden; later columns count only
    /// when visible. The method returns false as soon as the sum reaches the data height, so bands
    /// 80, 70, 60 against 200 stop at 210. If the sum never gets there, the result is true unless
    /// col is the first visible column.
    /// </summary>
    internal override bool CheckLeft(int col)
    {
      // Now count the width from the current column to the last column
      C1DisplayColumn dc = m_columns[col];
      int width = (int)(dc.Height + (int)dc.ColumnDivider.Width);

      int maxcols = MaxCols;
      for (int i = (int)col + 1; i < maxcols; i++)
      {
        dc = m_columns[i];
        if (dc.Visible)
          width += (int)dc.Height + (int)dc.ColumnDivider.Width;

        if (width >= m_dataRect.Height)
          return false;
      }

      // make sure the next column we are dragging over is not our column
      if (col != nextColumn(0))
        return true;

      return false;
    }

    /// <summary>
    /// The cursors are swapped, because headings here lie across the screen the way record
    /// selectors do in an upright grid.
    /// </summary>
    internal override Cursor ColSelectCursor()
    {
      return (Cursor)Frame._cursors[CursorType.RowSelectCursor];
    }

    internal override Cursor RowSelectCursor()
    {
      return (Cursor)Frame._cursors[CursorType.ColSelectCursor];
    }

    /// <summary>
    /// A point within 3 pixels of the corner's right edge, and inside its vertical span, starts
    /// resizing the heading strip. An m_rowSize of -1 tells endHorizontalResizing that the caption
    /// width changes.
    /// </summary>
    internal virtual bool sizeColCaption(Point p)
    {
      Rectangle r = GetRecordSelectorRect(-1); // caption

      if ((p.Y >= r.Top && p.Y <= r.Bottom) &&
        Math.Abs(p.X - (int)r.Right) < 3) // split width
      {
        PushCursor(Cursors.SizeWE);
        m_rowSize = -1;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Tests one heading in this order: a hidden neighbour that can be sized, the heading's own
    /// bottom edge, then the heading body for selection. It returns true as soon as a test pushes a
    /// cursor.
    /// </summary>
    private bool choosen(int col, Point p)
    {
      Rectangle r;
      C1DisplayColumn dc = m_columns[col];
      if (dc == null || !dc.Visible)
        return false;

      r = GetColumnHeadingRect(col);

      // doesn't matter if we can size this column or not
      // what matters is if the next column can be sized and is zero

      // Target a hidden column that we could possibly resize
      int sizecol = col;
      // For the first visible column, when it is not column 0, the neighbour is the column before
      // it. The height becomes 1, so every later edge test here uses a line one pixel below the
      // heading's top. Otherwise the neighbour is the next column, unless col is the last one.
      if (col == nextColumn(0) && col != 0)
      {
        sizecol = col - 1;
        r.Height = 1;
      }
      else if (sizecol != MaxCols - 1)
        sizecol = col + 1;

      // Target it
      C1DisplayColumn c = m_columns[sizecol];

      // If the target is not the original, and it is hidden
      if (sizecol != col &&
        !c.Visible &&
        c.AllowSizing)
      {
        // A pointer 3 to 6 pixels below the edge grabs the hidden neighbour, so a zero-height band
        // can be pulled back open.
        if (p.X >= r.Left && p.X <= r.Right &&
          (p.Y - r.Bottom >= 3 &&
          p.Y - r.Bottom <= 6))
        {
          PushCursor((Cursor)Frame._cursors[CursorType.ColSizeDownCursor]);
          m_colSize = sizecol;
          return true;
        }
      }
  
      // Within 3 pixels of the bottom edge, the heading's own band height is resized.
      if (	dc.AllowSizing &&
        p.X >= r.Left && p.X <= r.Right &&
        Math.Abs(p.Y - r.Bottom) < 3)
      {
        PushCursor(Cursors.SizeNS);
        m_colSize = col;
        return true;
      }

      // Button headers never show the selection cursor.
      if (!dc.ButtonHeader && m_allowColSelect &&
        r.Contains(p.X, p.Y))
      {
        PushCursor((Cursor)Frame._cursors[CursorType.RowSelectCursor]);
        return true;
      }
      return false;
    }
    
    /// <summary>
    /// Headings are tested first, frozen then visible scrolling. Next come the corner sizing zone
    /// and the record selector strips. The first match returns. If nothing matches, both sizing
    /// indices are reset and the cursor is popped.
    /// </summary>
    internal override void ChooseCursor(Point p)
    {
      // Show the cursor if we are hanging over the column headings
      //	from here we can track for record selector resizing and
      //  column header resizing

      if (ColumnHeaders)
      {
        // First check the frozen columns
        if (FrozenIndex > -1)
        {
          for (int i = 0; i <= FrozenIndex; i++)
          {
            if (choosen(i, p))
              return;
          }
        }

        // Go through the columns we can see
        for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
        {
          if (choosen(i, p))
            return;
        }
      }

      // Get the cursor over the record selectors, now this
      // looks a little easier because the captions 
      // are the selectors. It's sideways to boot!
      if (m_recordSelectorVisible)
      {
        if (ColumnHeaders && sizeColCaption(p))
          return;

        // now for the records
        for (int i = GetTopRow(); i >= 0 && i <= GetBottomRow(); i++)
        {
          // The selector rectangle is clipped to the data area before its edges are tested.
          Rectangle r = GetRecordSelectorRect(i);

          // clip the left part of the rectangle to visible area
          r = _clipRowRect(r);

          // Strips are in left-to-right order, so once one starts past the data area no later one
          // can be under the pointer.
          if (r.Left > m_dataRect.Right)  // we have gone beyond the visible vertical area
            break;

          // Within 3 pixels of a strip's right edge, that record's width is resized.
          if ((p.Y >= r.Top && p.Y <= r.Bottom) &&
            Math.Abs(p.X - (int)r.Right) < 3)
          {
            PushCursor(Cursors.SizeWE);
            m_rowSize = (int)i;
            return;
          }
          else if (m_allowRowSelect &&
            r.Contains(p.X, p.Y))
          {
            PushCursor((Cursor)Frame._cursors[CursorType.ColSelectCursor]);
            return;
          }
        }
      }

      m_colSize = -1;
      m_rowSize = -1;
      PopCursor();
    }

    /// <summary>
    /// Keeps the mouse between the heading's top and two pixels below the data bottom, across the
    /// heading width. The rectangle is turned into screen coordinates before it is applied.
    /// </summary>
    internal override void ClipVertResize()
    {
      Rectangle r = getColumnHeadingRect(m_rowSize, m_colSize);

      // Can only go as high as this field goes, or as low as the grid will let us
      r.Height = m_dataRect.Bottom - r.Top + 2; // adjust for header width  

      // Clip the cursor to this area
      r = RectangleToScreen(r);
      System.Windows.Forms.Cursor.Clip = r;

    }

    /// <summary>
    /// Nothing starts if the edit cannot be ended or the grid does not hold focus. Otherwise the
    /// start point is stored, the cursor is clipped and the sizer line is drawn.
    /// </summary>
    protected override void BeginVerticalResizing(Point p)
    {
      if (!ExitEdit())
        return;

      if (!m_owner.ContainsFocus)
        return;

      m_pointSizing = p;
      m_resizeType = ResizeType.Vertical;
      ClipVertResize();
      DrawVerticalSizer(m_pointSizing);
    }

    /// <summary>
    /// The new band height is the pointer Y minus the heading top. A heading at 100 with the
    /// pointer at 135 gives 35. A pointer at or above the top hides the column and sets its height
    /// to 0.
    /// </summary>
    internal override void EndVerticalResizing()
    {
      DrawVerticalSizer(m_pointSizing);
      ResetClip();
      PopCursor();
      m_resizeType = ResizeType.None;

      // get the column heading, because that is the column we are interested in
      Rectangle newr = getColumnHeadingRect(m_rowSize, m_colSize);

      int height = m_pointSizing.Y - newr.Top;
      C1DisplayColumn c = (C1DisplayColumn)m_columns[m_colSize];
      bool wasVisible = c.Visible;
      int oldheight = (int)c.Height;

      if (height <= 0)
      {
        height = 0;
        c.Visible = false;
      }
      else
      {
        c.Visible = true;
        c.Height = height;
      }

      // Alert the user that something is happening
      ColResizeEventArgs e = new ColResizeEventArgs(m_colSize, c);
      m_owner.NotifyColResize(e);
      // When the handler cancels or the column does not allow sizing, the old height and
      // visibility come back. Otherwise the layout is rebuilt.
      if (e.Cancel || !c.AllowSizing)
      {
        c.Height = oldheight;
        c.Visible = wasVisible;
      }
      else
      {
        OnSize(false);
        Invalidate();
        // Clears the cached band indices so GetRightCol and the left-column lookup search again.
        m_leftColumn = m_rightColumn = -1;
      }
      InvalidateColumn(0);
    }

    /// <summary>
    /// Paints are limited to the selector strip: the data area's horizontal span, from below any
    /// caption, StatusHeight high.
    /// </summary>
    internal override void ClipRecordSelectors(PaintEventArgs e)
    {
      Rectangle r = (Rectangle)m_dataRect;
      r.Y = ClientRect.Y;
      if (m_caption.Length != 0)
        r.Y += m_captionHeight;
      r.Height = StatusHeight;

      e.Graphics.SetClip(r);
    }

    /// <summary>
    /// Keeps the mouse from the strip's left edge to the right edge of the data area, within the
    /// selector strip's height.
    /// </summary>
    internal override void clipHorzResize()
    {
      Rectangle r = GetRecordSelectorRect(m_rowSize);
      r.Width = m_dataRect.Right - r.Left;
      r = RectangleToScreen(r);
      System.Windows.Forms.Cursor.Clip = r;
    }

    /// <summary>
    /// A child grid is held to the space between m_childOccupied.Top and the bottom of the current
    /// row's cell in the last visible band.
    /// </summary>
    internal override int childHeight(C1TrueDBGrid child)
    {
      int cheight = child.Bounds.Height;
      Rectangle r = GetCellRect(m_currentRow, GetRightCol(false));
      return Math.Min(cheight, r.Bottom - m_childOccupied.Top);
    }
        
    /// <summary>
    /// Nothing is drawn.
    /// </summary>
    internal override void DrawEmptyRecSelectors(PaintEventArgs e)
    {
      // Empty column headers do get drawn! (check the size of the empty grid)
      // Since the rows are vertical they won't be drawn for empty grids.
    }

    /// <summary>
    /// Nothing is drawn.
    /// </summary>
    internal override void DrawEmptyCells(PaintEventArgs e)
    {
      // No rows == No empty cells
    }

    /// <summary>
    /// The width passed in includes the divider. With AllRows it becomes the shared default on the
    /// owner and in m_rowWidth, and the row's own width goes back to -1. With IndividualRows the
    /// row stores the width minus the divider, which getRowWidth adds back. Other sizing modes
    /// change nothing.
    /// </summary>
    internal void _setAutoSizeRowWidth(int row, int width)
    {
      switch (AllowRowSizing)
      {
        // Entire Rows 
        case RowSizingEnum.AllRows:
          ViewColumnWidth = width;
          m_rowWidth = width;
          m_rows[row].m_size.Width = -1;
          break;

        // Individual Rows
        case RowSizingEnum.IndividualRows:
          m_rows[row].m_size.Width = (int)width - RowDivider.Width;
          break;
      }
    }

    /// <summary>
    /// The new width is the pointer X minus the strip's left edge, or the corner's left edge when
    /// m_rowSize is -1. A strip at 200 with the pointer at 290 gives 90. The old value is kept so a
    /// cancelling handler can put it back.
    /// </summary>
    internal override void endHorizontalResizing()
    {  
      // Release Mouse Capture
      ReleaseCapture();

      DrawHorizontalSizer(m_pointSizing);

      Rectangle r = GetRecordSelectorRect(m_rowSize);
      ResetClip();
      PopCursor();
      m_resizeType = ResizeType.None;
      int width = m_pointSizing.X - r.Left;
      // By default the old value is the shared strip width, which AllRows restores.
      int oldWidth = m_rowWidth;
      if (m_rowSize == -1) // resizing the caption area
          oldWidth = ViewCaptionWidth;
      else
      {
        if (getRowSizing() == RowSizingEnum.IndividualRows)
          oldWidth = m_rows[m_rowSize].Width;
      }

      if (m_rowSize == -1) // caption rectangle
      {
        ViewCaptionWidth = width;
      }
      else
      {
        _setAutoSizeRowWidth(m_rowSize, width);
      }

      CancelEventArgs e = new CancelEventArgs();
      m_owner.NotifyRowResize(e);
      if (e.Cancel)
      {
        // The caption width and the shared AllRows width are restored through the owner's views,
        // while a single row's width only needs this split resized.
        if (m_rowSize == -1) // resizing the caption area
        {
          ViewCaptionWidth = oldWidth;
          m_owner.m_views.OnSizeChanged();
        }
        else
        {
          switch (getRowSizing())
          {
            // Entire Rows 
            case RowSizingEnum.AllRows:
              ViewColumnWidth = oldWidth;
              m_rowWidth = oldWidth;
              m_rows[m_rowSize].m_size.Width = -1;
              m_owner.m_views.OnSizeChanged();
              break;

            // Individual Rows
            case RowSizingEnum.IndividualRows:
              m_rows[m_rowSize].m_size.Width = oldWidth;
              OnSize(false);
              break;
          }
        }
        Invalidate();
      }
      else
      {
        if (getRowSizing() == RowSizingEnum.AllRows)
          m_owner.m_views.OnSizeChanged();
        else
          OnSize(false);

        Invalidate();
      }
      // Runs whether or not the resize was cancelled, so the first and last visible records are
      // worked out again.
      ResetTopBottomRow();
    }

    /// <summary>
    /// Measures each visible column's text for the record with that cell's style. A translated
    /// display string replaces the raw value when ValueItems translation is on and gives one. The
    /// widest result plus the divider becomes the strip width.
    /// </summary>
    protected internal override void AutoSizeRow(int row)
    {
      Graphics g = m_owner.CreateGraphics();
      int numCols = m_columns.Count;
      int width = 0;
      for (int i = 0; i < numCols; i++)
      {
        C1DisplayColumn col = m_columns[i];
        if (!col.Visible)
          continue;

        Style cs = GetCellStyle(row, col, false, false);

        // Get the unformatted data
        C1DataColumn dataCol = col.m_dataCol;
        string txt = GetData(row, col, -1).ToString();

        // Check for translation
        ValueItems vi = dataCol.ValueItems;
        if (vi != null && vi.Translate && vi.Values.Count > 0)
        {
          ValueItem item = vi.TranslateValue(txt);
          if (item != null && item.DisplayValue is string)
            txt = (string)item.DisplayValue;
        }

        Rectangle r = CellTextRect(row, i);

        // Compute a fitting width 
        int w = cs.computeWidth(g, txt);
        if (w > width)
          width = w;
      }
      // The graphics object is released before the layout is rebuilt.
      g.Dispose();

      _setAutoSizeRowWidth(row, width + RowDivider.Width);
      OnSize(false);
      Invalidate();
      ResetTopBottomRow();
    }

    /// <summary>
    /// Vertical scrolling moves across bands, so the column offset takes the horizontal offset, or
    /// 0 when no vertical bar is needed.
    /// </summary>
    internal override void AdjustVerticalOffset()
    {
     
      int offset = 0;
      if (needsVertSB())
        offset = GetHorizontalOffset();

      // Set the column offset, for the grid
      SetColumnOffset(offset);
    }

    /// <summary>
    /// Horizontal scrolling moves across records, so the row offset takes the vertical offset.
    /// setVBarValue here drives the horizontal bar.
    /// </summary>
    internal override void AdjustHorizontalOffset()
    {
      int offset = 0;
      if (needsHorzSB())
        offset = GetVerticalOffset();
      
      // Set the row offset
      SetRowOffset(offset);

      // Set the H/V Scrollbars
      setVBarValue(offset);
    }

    /// <summary>
    /// Clamps to the horizontal bar's range. A value of 620 against a range of 0 to 500 becomes
    /// 500.
    /// </summary>
    internal override int validVBarValue(int newval)
    {
      if (newval < m_horzSB.Minimum)
        newval = (int)m_horzSB.Minimum;
      else if (newval > m_horzSB.Maximum)
        newval = (int)m_horzSB.Maximum;
      return newval;
    }

    internal override void setVBarValue(int newval)
    {
      if (m_horzSB.Visible)
        m_horzSB.Value = validVBarValue(newval);
    }

    /// <summary>
    /// With 520 pixels of bands and a 400-pixel data area, the bar runs 0 to 519 and pages by 400.
    /// </summary>
    internal override void SetVBarPages()
    {
      // Scrollbar Values
      m_vertSB.Minimum = 0;
      m_vertSB.Maximum = Math.Max(0, m_colTotalWidth - 1);
      m_vertSB.LargeChange = Math.Max(0, m_dataRect.Height);
      m_vertSB.SmallChange = 1;
    }

    /// <summary>
    /// Only the upper bound of the vertical bar is enforced.
    /// </summary>
    internal override int validHBarValue(int newval)
    {
      if (newval > m_vertSB.Maximum)
        newval = (int)m_vertSB.Maximum;
      return newval;
    }

    /// <summary>
    /// The value is applied as given, without clamping.
    /// </summary>
    internal override void setHBarValue(int val)
    {
      if (m_vertSB.Visible)
        m_vertSB.Value = val;
    }

    /// <summary>
    /// The range covers the total strip width less the trailing padding. The page size is at least
    /// 1.
    /// </summary>
    internal override void SetHBarPages()
    {
      // Scrollbar Values
      m_horzSB.Minimum = 0;
      m_horzSB.Maximum = m_rowTotalHeight - padding() - 1;
      m_horzSB.LargeChange = Math.Max(1, m_dataRect.Width);
      m_horzSB.SmallChange = 1;
    }

    /// <summary>
    /// Each scroll axis is handed to the base handler of the other axis.
    /// </summary>
    internal override void ScrollVertical(ScrollEventArgs e) 
    {
      // rotate it 90 degrees
      base.ScrollHorizontal(e);
    }

    /// <summary>
    /// Each scroll axis is handed to the base handler of the other axis.
    /// </summary>
    internal override void ScrollHorizontal(ScrollEventArgs e) 
    {
      // make sure the scrolling is normal.
      base.ScrollVertical(e);
    }

    /// <summary>
    /// Down moves to the next band, which is the base grid's next column.
    /// </summary>
    internal override void KeyDown()
    {
      if (ComboPassThru(Keys.Down))
        return;
      base.keyRight();
    }

    /// <summary>
    /// Up moves to the previous band, which is the base grid's previous column.
    /// </summary>
    internal override void keyUp()
    {
      if (ComboPassThru(Keys.Up))
        return;
      base.keyLeft();
    }

    /// <summary>
    /// If the base step consults ComboPassThru, the virtual call lands here while forwarding is off
    /// and returns false, so left and right arrows are not passed to a dropdown.
    /// </summary>
    internal override void keyLeft()
    {
      m_forwardComboKeys = false;
      base.keyUp();
      m_forwardComboKeys = true;
    }

    internal override void keyRight()
    {
      m_forwardComboKeys = false;
      base.KeyDown() ;
      m_forwardComboKeys = true;
    }

    /// <summary>
    /// Page Down jumps to the last band and Page Up to the first, through the base End and Home
    /// handlers.
    /// </summary>
    internal override void keyPgDown()
    {
      if (ComboPassThru(Keys.PageDown))
        return;
      base.keyEnd();
    }

    internal override void keyPgUp()
    {
      if (ComboPassThru(Keys.PageUp))
        return;
      base.keyHome();
    }

    /// <summary>
    /// Home does nothing in this view.
    /// </summary>
    internal override void keyHome()
    {
    }

    /// <summary>
    /// End does nothing in this view.
    /// </summary>
    internal override void keyEnd()
    {
    }

    internal override bool ComboPassThru(Keys key)
    {
      // No reason to forward the key events.
      if (!m_forwardComboKeys)
        return false;

      return base.ComboPassThru(key);
    }

    /// <summary>
    /// The area moved by horizontal scrolling takes in the frozen bands and, when selectors are
    /// shown, the selector strip above them.
    /// </summary>
    internal override Rectangle getHScrollRect()
    {
      Rectangle r = m_dataRect;
      if (FrozenIndex > -1)
        r = Rectangle.Union(m_dataRect, _frozenRect);

      if (RecordSelectors)
      {
        r.Y -= (int)StatusHeight;
        r.Height += (int)StatusHeight;
      }
      return r;
    }

    /// <summary>
    /// Headings move with the bands, so the vertically scrolled area reaches left over the heading
    /// strip.
    /// </summary>
    internal override Rectangle getVScrollRect()
    {
      Rectangle r = m_dataRect;
      if (ColumnHeaders)
      {
        r.X -= (int)m_colHeaderWidth;
        r.Width += (int)m_colHeaderWidth;
      }
      return r;
    }

    internal override void scrollWindowH(int current, int newpos) 
    {
      base.scrollWindowV(current, newpos);
      // The headings are repainted separately after the window scroll.
      InvalidateColumnHeaders();
    }

    internal override void scrollWindowV(int current, int newpos) 
    {
      base.scrollWindowH(current, newpos);
    }

    /// <summary>
    /// This view never displays a new-row entry.
    /// </summary>
    internal override void ShowNewRow()
    {
      return;
    }

    /// <summary>
    /// Returns true when the strips from row to the last one fit in the data width. Widths of 101,
    /// 101 and 101 against 300 add up to 303, so the result is false. Every index up to MaxRows is
    /// summed.
    /// </summary>
    internal override bool CheckTop(int row/*col*/)
    {
      int w = getRowWidth(row);

      row++;
      int maxrows = MaxRows;
      for (int i = row; i < maxrows; i++)
      {
        w += getRowWidth(i);
        if (w > m_dataRect.Width)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Scrolls so the strip's right edge lines up with the data area's right edge. With data from
    /// 100 to 400, Left 500, width 101 and offset 0, newoffset is 301. If the result would go below
    /// zero, the next row is tried.
    /// </summary>
    internal override void AdjustBottomRow(int row/*col*/)
    {
      if (row < 0 || row > m_rows.Count - 1)
        return;

      ViewRow r = m_rows[row];
      int newoffset = (int)(m_dataRect.Left + r.Left + getRowWidth(row) - m_rowOffset - m_dataRect.Right);
      if (m_rowOffset + newoffset < 0)
      {
        AdjustBottomRow(row + 1);
        return;
      }

      SetRowOffset((int)(m_rowOffset + newoffset));
      setVBarValue((int)m_rowOffset);
    }

    internal override int getRowOffset(int row /*col*/)
    {
      return m_rows[row].Left;
    }

    internal override int GetColOffset(int col/*row*/)
    {
      return m_columns[col].Top;
    }

    /// <summary>
    /// Returns the first visible band whose span, shifted by offset, holds the data area's top.
    /// With data top 50, offset 30, Top 20 and height 20, the band covers 40 to 61 and matches. If
    /// none matches, the first visible candidate is returned.
    /// </summary>
    internal override int GetLeftCol(int offset, bool ignoreFrozen = false)    // (pixel)offset is usually m_rowOffset
    {
      int maxcols = MaxCols;

      //nextColumn is used to ignore invisible columns when finding leftColumn
      int firstCol = 0;
      if (ignoreFrozen)
        firstCol = (int)nextColumn(0);
      else
        firstCol = (int)nextColumn(FrozenIndex + 1);

      int leftcol = firstCol;
      for (int i = firstCol; i < maxcols; i++)
      {
        C1DisplayColumn dc = m_columns[i];
        if (dc == null || !dc.Visible)
          continue;

        int colwidth = (int)dc.Height + (int)dc.ColumnDivider.Width;
        int left = (int)(dc.Top + m_dataRect.Top - offset);        // left edge of cell
        int right = (int)(left + colwidth);                        // right edge of cell
        if (m_dataRect.Top >= left && m_dataRect.Top < right)
        {
          leftcol = i;
          break;
        }
      }

      return leftcol;
    }

    /// <summary>
    /// The result is cached in m_rightColumn until it is reset to -1. The default is the last
    /// visible column. Here right holds a band's top edge and left its bottom edge, and the match
    /// is the band that straddles the data area's bottom.
    /// </summary>
    internal override int GetRightCol(bool ignoreFrozen = false)
    {
      if (m_rightColumn >= 0)
        return m_rightColumn;
      
      m_rightColumn = (int)PrevColumn(MaxCols - 1);
      int maxcols = MaxCols;
      for (int i = GetLeftCol(0, ignoreFrozen); i < maxcols; i++)
      {
        C1DisplayColumn dc = m_columns[i];
        if (dc == null || !dc.Visible)
          continue;

        // right
        int column = (int)(m_dataRect.Top + dc.Top - m_colOffset);
        int colwidth = (int)dc.Height + (int)dc.ColumnDivider.Width;
        int right = (int)(column);
        int left = (int)(right + colwidth);
        if (right <= m_dataRect.Bottom && left >= m_dataRect.Bottom)
        {
          m_rightColumn = (int)i;
          break;
        }
      }
      return m_rightColumn;
    }

    /// <summary>
    /// Binary search over row indices, relying on strips being in left-to-right order. For low 0
    /// and high 9 it tests row 4 and keeps the half toward the data area's left edge. No match
    /// gives the first visible row.
    /// </summary>
    internal override int FindTopRow(int low, int high, int offset)    // offset is the horizontal offset
    {
      if (low > high)
        return NextVisibleRow(0);

      int middle = (high + low) / 2;
      int left = GetRowLeft(middle, offset);
      if (m_dataRect.Left >= left && m_dataRect.Left < left + getRowWidth(middle))
        return NextVisibleRow(middle);

      if (left > m_dataRect.Left)
        return FindTopRow(low, middle - 1, offset);
      return FindTopRow(middle + 1, high, offset);
    }

    /// <summary>
    /// Cached until m_bottomRow is reset to -1. The default is the last row. Otherwise it is the
    /// first visible strip, from the top row on, that straddles the data area's right edge.
    /// </summary>
    internal override int GetBottomRow()
    {
      int maxrows = MaxRows;
      if (m_bottomRow != -1)
        return m_bottomRow;

      m_bottomRow = (int)(maxrows - 1);
      if (m_bottomRow >= 0)
      {
        for (int i = GetTopRow(); i >= 0 && i < maxrows; i++)
        {
          int rowleft = GetRowLeft(i);
          if (rowleft <= m_dataRect.Right &&
            (rowleft + getRowWidth(i) >= m_dataRect.Right) && Rows[i].internalVisible)
          {
            m_bottomRow = i;
            break;
          }
        }
      }
      return m_bottomRow;
    }

    /// <summary>
    /// Height of the selector strip: one row height when record selectors are shown, otherwise 0.
    /// </summary>
    protected int StatusHeight
    {
      get
      {
        if (!RecordSelectors)
          return 0;

        return (int)RowHeight;
      }
    }

    /// <summary>
    /// The splitter box sits at the top of the scrollbar column and is twice the border width plus
    /// 2 high.
    /// </summary>
    internal override Rectangle RectVertSplitSizer
    {
      get
      {
        Rectangle r = ClientRect;
        r.Location = new Point(ClientRect.Right - VScrollBar.Width, ClientRect.Top);
        r.Height = (int)(BorderWidth * 2) + 2;
        r.Width = VScrollBar.Width;
        return r;
      }
    }

    internal override int RowWidth
    {
      get
      {
        // Includes the divider, like getRowWidth.
        return (int)(m_rowWidth + RowDivider.Width);
      }
    }

    /// <summary>
    /// Stored on the owning grid, not on this view.
    /// </summary>
    internal int ViewColumnWidth
    {
      get
      {
        return ((C1TrueDBGrid)m_owner).ViewColumnWidth;
      }
      set
      {
        ((C1TrueDBGrid)m_owner).ViewColumnWidth = value;
      }
    }
    /// <summary>
    /// Stored on the owning grid, not on this view.
    /// </summary>
    internal int ViewCaptionWidth
    {
      get
      {
        return ((C1TrueDBGrid)m_owner).ViewCaptionWidth;
      }
      set
      {
        ((C1TrueDBGrid)m_owner).ViewCaptionWidth = value;
      }
    }
    /// <summary>
    /// Always reads false in this view, though a value that is set is still stored.
    /// </summary>
    public override bool FilterBar
    {
      get { return false; }
      set { m_filterBar = value; }
    }

    #region "Split/Scroll Locks"
    /// <summary>
    /// Every other split in the same vertical scroll group takes this view's horizontal offset as
    /// its column offset.
    /// </summary>
    internal override void SyncHorzScrollGroup()
    {
      int horzOffset = GetHorizontalOffset();
      foreach (View v in m_owner.m_splits)
      {
        if ((!object.ReferenceEquals(v, this)) && (m_vertScrollGroup == v.m_vertScrollGroup))
        {
          v.SetColumnOffset(horzOffset);
        }
      }
    }

    /// <summary>
    /// Every other split in the same horizontal scroll group takes this view's vertical offset as
    /// its row offset and moves its bar to match.
    /// </summary>
    internal override void SyncVertScrollGroup()
    {
      int vertOffset = GetVerticalOffset();
      foreach (View v in m_owner.m_splits)
      {
        if ((!object.ReferenceEquals(v, this)) && (m_horzScrollGroup == v.m_horzScrollGroup))
        {
          //Make sure the row for any data row view is set properly
          v.SetRowOffset(vertOffset);
          v.setVBarValue((int)v.m_rowOffset);
        }
      }
    }
    #endregion
    #region Marquee

    /// <summary>
    /// Draws only when a marquee is wanted, this view has focus and is current, and there are
    /// columns. The cell text area is trimmed to the frozen or data area of its band.
    /// </summary>
    internal override void DrawMarquee(PaintEventArgs e)
    {
      if (m_shouldDrawMarquee && HasFocus && m_owner.m_views.CurrentView == this && MaxCols > 0)
      {
        Rectangle r = CellTextRect(m_currentRow, m_currentColumn);
        C1DisplayColumn dc = m_columns[m_currentColumn];
        if (!dc.Visible)
          return;
        // Button cells shrink by one pixel on each side.
        if (dc.ButtonText)
          r.Inflate(-1, -1);

        if (m_currentColumn <= FrozenIndex)
          r.Intersect(_frozenRect);
        else
          r.Intersect(m_dataRect);

        // The dotted border covers the whole current strip from top to bottom. It starts below
        // both captions and the selector strip, and its height is every visible band height plus
        // one.
        if (m_marquee == MarqueeEnum.DottedRowBorder)
        {
          int captionHeight = (m_owner.Caption != "")? m_owner.CaptionHeight : 0;
          int captionHeight2 = (m_caption != "") ? m_captionHeight : 0;
          r.Y = 0;
          if (RecordSelectors)
            r.Y = (int)RowHeight;
          r.Y += captionHeight + captionHeight2;

          int w = 0;
          for (int i = 0; i < DisplayColumns.Count; i++)
          {
            if (DisplayColumns[i].Visible)
              w += DisplayColumns[i].Height + 1;
          }

          r.Height = w;
          using (Style s = GetCellStyle(m_currentRow, dc, false, false))
          using (Pen borderPen = new Pen(s.MarqueeBorderColor, 1), foreGroundPen = new Pen(s.ForeColor, 1))
          {
            // The rectangle is drawn once on a fresh graphics object for the owner and once on the
            // paint graphics.
            using (Graphics g = m_owner.CreateGraphics())
            {
              DrawMarqueeRect(m_marquee, borderPen, foreGroundPen, g, r);
            }
            DrawMarqueeRect(m_marquee, borderPen, foreGroundPen, e.Graphics, r);
          }
        }
        else
        {
          base.DrawMarquee(e);
        }
      }
    }

    #endregion Marquee

  }  // InvertedView
}  // C1.Win.TrueDBGrid
