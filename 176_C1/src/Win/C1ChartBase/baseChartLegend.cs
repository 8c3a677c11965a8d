/*
 * Measures and draws a chart legend as a grid of entries, each an image slot followed by its
 * label. The legend stacks entries in columns when vertical and packs them into rows when
 * horizontal. The sizing methods store the layout they work out (counts, entries per column or
 * row, row height, column width, image width, insets) in shared fields. DrawVert and DrawHor then
 * read those fields to place each entry and record its rectangle back into the series info.
 * baseChartMargin keeps four side margins, where -1 means unset, and passes each change on to its
 * owning rectangle.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1ChartBase;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Xml;
using C2 = C1.Win.C1Chart;
namespace C1.Win.C1ChartBase {
  #region baseChartLegend
  [TypeConverter(typeof(c1ChartTypeConverter))]
  public class baseChartLegend : baseChartRect
  {
    #region Fields (with properties)
    /// <summary>
    /// Cleared at the start of every measure and draw pass, and set again at the end of a draw so
    /// that GetSeriesInfo can return it until the next clear.
    /// </summary>
    protected internal IChartSeriesInfo m_seriesInfo;

    /// <summary>
    /// Width of the image slot in front of each label. It is refreshed as a side effect of
    /// GetColumnWidth and of the variable-width row packing.
    /// </summary>
    protected internal int m_imageWidth;
    /// <summary>
    /// Stored orientation, which may be Auto or a variable-size variant; getOrientation reduces it
    /// to plain Horizontal or Vertical.
    /// </summary>
    internal LegendOrientationEnum m_orientation;

    // columns settings
    internal C1.Util.Styles.AlignVertEnum m_alignvert = C1.Util.Styles.AlignVertEnum.Center;
    /// <summary>
    /// Vertical layout: the number of entry columns.
    /// </summary>
    protected internal int m_col = 1;
    /// <summary>
    /// Width of one entry column, label plus image slot. In the horizontal variable-width mode it
    /// instead holds the widest packed row.
    /// </summary>
    protected internal int m_colw;
    /// <summary>
    /// Vertical layout: the number of entries per column. m_hh, declared below, is the header
    /// height (base content plus one title line), set by GetContentHeightVert and read by
    /// GetContentWidthVert.
    /// </summary>
    protected internal int m_colser;

    // rows settings
    protected internal int m_hh;
    /// <summary>
    /// Horizontal layout: the number of entry rows.
    /// </summary>
    protected internal int m_row = 1;
    /// <summary>
    /// Height of one entry row. In the vertical variable-height mode it holds the tallest packed
    /// column instead.
    /// </summary>
    protected internal int m_rowh;
    /// <summary>
    /// Horizontal layout: the number of entries per row.
    /// </summary>
    protected internal int m_rowser;
    /// <summary>
    /// Horizontal inset, the outer width minus the style's innermost width. GetContentWidthHor sets
    /// it and GetContentHeightHor subtracts it from the width that entries may use.
    /// </summary>
    protected internal int m_dx;
    #endregion

    #region Factory
    /// <summary>
    /// Turns text wrapping off in the style so that each label measures as one line, and docks the
    /// legend to the East by default.
    /// </summary>
    public baseChartLegend(baseChartStyle c1Style, iChartRect ctrl) : base(c1Style, ctrl)
    {
      // init style
      if (c1Style != null)
      {
        m_ChartStyle.utilStyle().SetAttribute(C1.Util.Styles.StyleAttributesEnum.Wrap, false);
      }
      m_compass = CompassEnum.East;
      m_regionCode = 4;

      // legend rect setup
      if (m_ChartStyle != null)
      { m_ChartStyle.setAsDefaultStyle(true); }
    }
    #endregion

    #region clear series info
    internal void clearSeriesInfo()
    {
      // Internal entry point to the overridable ClearSeriesInfo.
      ClearSeriesInfo();
    }
    protected virtual void ClearSeriesInfo()
    {
      m_seriesInfo = null;
    }
    #endregion

    #region GetSeriesInfo
    /// <summary>
    /// Derived classes can override this to supply the entries. The base returns whatever a
    /// previous draw stored, which the sizing and drawing methods clear beforehand.
    /// </summary>
    protected virtual IChartSeriesInfo GetSeriesInfo()
    {
      return m_seriesInfo;
    }
    #endregion

    #region GetContentSize
    /// <summary>
    /// The order of the two calls matters because each pass leaves layout fields for the other.
    /// Horizontal measures height first, so that m_row and m_rowser exist when the width is worked
    /// out. Vertical measures width first, so that m_col and m_colser exist when the height is
    /// worked out.
    /// </summary>
    protected override Size GetContentSize(Graphics g, Size sz)
    {
      Size szRes = new Size(-1, -1);
      if (getOrientation() == LegendOrientationEnum.Horizontal)
      {
        szRes.Height = GetContentHeight(g, sz.Width);
        szRes.Width = GetContentWidth(g, sz.Height);
      }
      else
      {
        szRes.Width = GetContentWidth(g, sz.Height);
        szRes.Height = GetContentHeight(g, sz.Width);
      }
      return szRes;
    }
    #endregion

    #region GetContentWidth

    #region ***manipulate with paints

    #region GetContentWidth
    protected override int GetContentWidth(Graphics g, int height)
    {
      if (getOrientation() == LegendOrientationEnum.Horizontal)
      {
        return GetContentWidthHor(g, height);
      }
      else
      {
        return GetContentWidthVert(g, height);
      }
    }
    #endregion

    #region GetContentWidthVert
    /// <summary>
    /// Works out how many columns the entries need to fit the given height, then returns that many
    /// column widths plus the style's border and padding, or the base width if that is larger.
    /// </summary>
    protected int GetContentWidthVert(Graphics g, int height)
    {
      ClearSeriesInfo();
      int nWidth = base.GetContentWidth(g, height);
      IChartSeriesInfo si = GetSeriesInfo();
      if (si != null && si.Count > 0)
      {
        int colCalc = 0;
        m_col = 1;
        // With m_col reset to 1, this gives the height of a single column holding every entry. As
        // a side effect it also sets m_hh and m_rowh.
        int hNeeded = GetContentHeightVert(g, 100000);
        // A legend docked North or South may use only half of the offered height.
        if (m_compass == CompassEnum.North || m_compass == CompassEnum.South) height = baseChartUtils.Half(height);
        string[] slabels = si.GetLabels();
        // Variable-height mode packs labels into columns greedily. A new column starts when the
        // running height would pass the available height, and m_rowh keeps the tallest column.
        // Example: height 100 and labels 40, 40, 40 give a running total of 40, 80, then 120; the
        // third label moves to column 2, so m_col is 2 and m_rowh is 80.
        if (m_orientation == LegendOrientationEnum.VerticalVariableItemHeight)
        {
          m_col = 1;
          m_rowh = 0;
          hNeeded = 0;
          for (int i = 0; i < slabels.Length; i++)
          {
            int ih = m_ChartStyle.GetContentHeight(g, 10000, slabels[i], null);
            hNeeded += ih;
            if (hNeeded > height)
            {
              m_col++;
              hNeeded = ih;
            }
            if (hNeeded > m_rowh)
            {
              m_rowh = hNeeded;
            }
          }
        }
        else
        {
          if (hNeeded > height)
          {
            // This estimates the columns from the entry area, the height without the m_hh header.
            // If the header alone fills the height, the code falls back to one column per entry.
            if (height > m_hh) m_col = baseChartUtils.IntDiv(hNeeded - m_hh, height - m_hh) + 1;
            else m_col = si.Count;
            if (m_rowh != 0)
            {
              // colCalc is how many rows fit in one column, with a minimum of 1.
              colCalc = baseChartUtils.IntDiv(height - m_hh, m_rowh);
              if (colCalc < 1) colCalc = 1;
            }
          }
          m_colser = baseChartUtils.IntDiv(si.Count, m_col);
          if (colCalc == 0) colCalc = si.Count;
          // Grows the entries per column up to colCalc, and adds a column once that cap is
          // reached, until columns times entries covers every entry. Example: 6 entries, m_col 2,
          // colCalc 2. m_colser starts at 3 and is capped to 2, which covers only 4 entries, so
          // m_col becomes 3 and m_colser becomes 2, which covers all 6.
          while (true)
          {
            if (m_colser > colCalc) m_colser = colCalc;
            if (m_colser < 1) m_colser = 1;
            if (m_colser * m_col >= si.Count) break;
            if (m_colser < colCalc) m_colser++;
            else
            {
              m_col++; m_colser = baseChartUtils.IntDiv(si.Count, m_col);
            }
          }
          // Drops the last column if the columns before it already hold every entry.
          if (m_colser * (m_col - 1) >= si.Count) m_col--;
        }
        if (m_col > si.Count) m_col = si.Count;
        int sw = GetColumnWidth(g, height, slabels);
        m_colw = sw;
        if (m_col > 1) sw *= m_col;

        Rectangle rr = new Rectangle(0, 0, sw, height);
        rr = m_ChartStyle.GetInnermostRect(rr);
        // Adds the difference between the outer and innermost rectangle widths, so that the
        // style's border and padding sit outside the columns.
        sw += sw - rr.Width;

        if (sw > nWidth)
          nWidth = sw;
      }
      return nWidth;
    }
    #endregion

    #region GetContentWidthHor
    /// <summary>
    /// Returns the total row width, padded by the style's horizontal inset, and records that inset
    /// in m_dx.
    /// </summary>
    protected virtual int GetContentWidthHor(Graphics g, int height)
    {
      ClearSeriesInfo();
      int nWidth = base.GetContentWidth(g, height);
      IChartSeriesInfo si = GetSeriesInfo();
      if (si != null && si.Count > 0)
      {
        int sw;
        if (m_orientation == LegendOrientationEnum.HorizontalVariableItemWidth)
        {
          // Variable-width mode reuses the widest row found by GetContentHeightHor's packing.
          sw = m_colw;
        }
        else
        {
          string[] slabels = si.GetLabels();
          sw = GetColumnWidth(g, height, slabels);
          m_colw = sw;
          // With several rows only m_rowser entries share a row; with one row every label is on
          // it.
          if (m_row > 1) sw *= m_rowser;
          else sw *= slabels.Length;
        }
        Rectangle rr = new Rectangle(0, 0, sw, height);
        rr = m_ChartStyle.GetInnermostRect(rr);
        m_dx = sw - rr.Width;
        sw += sw - rr.Width;
        if (sw > nWidth)
          nWidth = sw;
      }
      return nWidth;
    }
    #endregion

    #endregion

    #endregion

    #region GetContentHeight

    #region ***manipulate with paints
    #region GetContentHeight
    protected override int GetContentHeight(Graphics g, int width)
    {
      if (getOrientation() == LegendOrientationEnum.Horizontal)
      {
        return GetContentHeightHor(g, width);
      }
      else
      {
        return GetContentHeightVert(g, width);
      }
    }
    #endregion

    #region GetContentHeightVert
    /// <summary>
    /// Returns the base height plus a title line plus the entry area. It also sets m_hh and, in
    /// fixed mode, m_rowh.
    /// </summary>
    protected virtual int GetContentHeightVert(Graphics g, int width)
    {
      ClearSeriesInfo();
      int nHeight = base.GetContentHeight(g, width);
      IChartSeriesInfo si = GetSeriesInfo();
      m_hh = nHeight;
      if (si != null && si.Count > 0)
      {
        // When the legend has a title text, one line of text is reserved, measured with a sample
        // string.
        if (Text != null && Text.Length > 0)
          nHeight += m_ChartStyle.GetContentHeight(g, width, "Ag", null);
        m_hh = nHeight;
        if (m_orientation == LegendOrientationEnum.VerticalVariableItemHeight)
        {
          // In variable-height mode, m_rowh already holds the tallest packed column from the width
          // pass.
          nHeight += m_rowh;
        }
        else
        {
          string[] slabels = si.GetLabels();
          m_rowh = GetRowHeight(g, width, slabels);
          // With several columns only m_colser rows are stacked; otherwise every label has its own
          // row.
          if (m_col > 1) nHeight += m_rowh * m_colser; else nHeight += m_rowh * slabels.Length;
        }
      }
      return nHeight;
    }
    #endregion

    #region GetContentHeightHor
    /// <summary>
    /// Works out the rows needed to fit the given width and returns the base height plus a title
    /// line plus the rows times the adjusted row height.
    /// </summary>
    protected int GetContentHeightHor(Graphics g, int width)
    {
      ClearSeriesInfo();
      int colCalc = 0;
      m_row = 1;
      m_rowser = 0;
      // With m_row at 1 and m_rowser at 0, this measures every entry in one row. It also refreshes
      // m_colw and m_dx for the steps below.
      int sw = GetContentWidthHor(g, 100000);
      // A legend docked East or West may use only half of the offered width.
      if (m_compass == CompassEnum.East || m_compass == CompassEnum.West) width = baseChartUtils.Half(width);
      int nHeight = base.GetContentHeight(g, width);
      IChartSeriesInfo si = GetSeriesInfo();
      if (si != null && si.Count > 0)
      {
        string[] slabels = si.GetLabels();
        // Variable-width mode packs labels, each with its image slot, into rows. A new row starts
        // when the running width would pass the available width, and m_colw keeps the widest row.
        if (m_orientation == LegendOrientationEnum.HorizontalVariableItemWidth)
        {
          m_row = 1;
          m_colw = 0;
          sw = 0;
          m_imageWidth = GetImageWidth(g, 10000);
          for (int i = 0; i < slabels.Length; i++)
          {
            int iw = m_ChartStyle.GetContentWidth(g, 10000, slabels[i], null) + m_imageWidth;
            sw += iw;
            if (sw > width)
            {
              m_row++;
              sw = iw;
            }
            if (sw > m_colw)
            {
              m_colw = sw;
            }
          }
        }
        else
        {
          // The width > 0 test keeps the divisions below from running on a zero or negative width.
          if (sw > width && width > 0)
          {
            m_row = baseChartUtils.IntDiv(sw, width) + 1;
            if (m_colw != 0)
            {
              // colCalc is how many entries fit in one row after the m_dx inset, with a minimum of
              // 1.
              colCalc = baseChartUtils.IntDiv(width - m_dx, m_colw);
              if (colCalc < 1) colCalc = 1;
            }
          }
          m_rowser = baseChartUtils.IntDiv(si.Count, m_row);
          if (colCalc == 0) colCalc = si.Count;
          // Same covering loop as the vertical case, with rows in place of columns and m_rowser as
          // the entries per row.
          while (true)
          {
            if (m_rowser > colCalc) m_rowser = colCalc;
            if (m_rowser < 1) m_rowser = 1;
            if (m_rowser * m_row >= si.Count) break;
            if (m_rowser < colCalc) m_rowser++;
            else
            {
              m_row++; m_rowser = baseChartUtils.IntDiv(si.Count, m_row);
            }
          }
        }
        if (m_row > si.Count) m_row = si.Count;
        int iFontHeight = m_ChartStyle.GetContentHeight(g, width, "Ag", null);
        if (Text != null && Text.Length > 0) nHeight += iFontHeight;
        m_rowh = GetRowHeight(g, width, slabels);
        m_rowh = AdjustRowHeight(m_rowh);        
        nHeight += m_row * m_rowh;
      }
      return nHeight;
    }
        #endregion

    #region AdjustRowHeight
    /// <summary>
    /// Hook for derived classes to change the measured row height before it is used. The base
    /// returns it unchanged.
    /// </summary>
    protected virtual int AdjustRowHeight(int rh)
    {
      return rh;
    }
    #endregion

    /// <summary>
    /// The image slot is as wide as the style renders a five-character sample text at the given
    /// height.
    /// </summary>
    protected virtual int GetImageWidth(Graphics g, int height)
    {
      return m_ChartStyle.GetContentWidth(g, height, "00000", null);
    }
    #endregion

    #endregion

    #region Draw
    #region DrawLegendImage
    /// <include file='DesignDoc.xml' path='CtrlLib/DrawLegendImage/*'/>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void DrawLegendImage(Graphics g, Rectangle r, string s, int si)
    {
      // The base legend draws no image; derived classes override this to paint the symbol for
      // entry si into r.
      ;
    }
    #endregion

    #region Draw
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public override void Draw(
       System.Drawing.Graphics g, System.Drawing.Rectangle r)
    {
      // Variable-width and variable-height modes are reduced to their base orientation here, so
      // each one is drawn by its matching routine.
      if (getOrientation() == LegendOrientationEnum.Horizontal)
      {
        DrawHor(g, r);
      }
      else
      {
        DrawVert(g, r);
      }
    }
    #endregion

    #region DrawVert
    /// <summary>
    /// Draws the legend frame and title, then places the entries top to bottom in columns. Each
    /// entry's rectangle is stored through SetSeriesRect, in the order of the unique labels.
    /// </summary>
    protected void DrawVert(
      System.Drawing.Graphics g,
      System.Drawing.Rectangle r)
    {
      ClearSeriesInfo();
      if (m_visible)
      {
        // bounds
        System.Drawing.Rectangle rc = new Rectangle(m_location, m_size);
        if (rc.IntersectsWith(r))
        {
          m_ChartStyle.Draw(g, rc, m_text, m_ChartStyle.Image);
          // display labels
          IChartSeriesInfo si = GetSeriesInfo();
          if (si != null && si.Count > 0)
          {
            // Fills in the row height and column width if the legend is drawn before being
            // measured.
            if (m_rowh == 0 || m_colw == 0)
            {
              string[] slabels = si.GetLabels();
              if (m_rowh == 0)
              {
                m_rowh = GetRowHeight(g, rc.Width, slabels);
                m_rowh = AdjustRowHeight(m_rowh);
              }
              if (m_colw == 0)
              {
                m_colw = GetColumnWidth(g, rc.Height, slabels);
              }
            }
            rc = m_ChartStyle.GetInnermostRect(rc);
            Rectangle hrc = rc;
            int textHeight = m_ChartStyle.GetContentHeight(g, rc.Width, m_text, null);
            if (Text != null && Text.Length > 0) textHeight += m_ChartStyle.GetContentHeight(g, rc.Width, "Ag", null);
            rc.Y += textHeight; 
            // When both parts of SizeDefault are positive, the entries per column are worked out
            // again from the height left below the title. One is subtracted when IsContinious is
            // true, and the result is at least 1.
            if (SizeDefault.Width > 0)
            {
              if (SizeDefault.Height > 0)
              {
                int freeHeight = rc.Height - textHeight;
                string[] slabels = si.GetLabels();
                m_rowh = GetRowHeight(g, rc.Width, slabels);
                m_rowh = AdjustRowHeight(m_rowh);
                m_colser = baseChartUtils.IntDiv(freeHeight, m_rowh);
                if (IsContinious) m_colser -= 1;
                if (m_colser < 1) m_colser = 1;
                m_colw = GetColumnWidth(g, rc.Height, slabels);
              }
            }
            // Splits one row into an image slot on the left and the label area to its right.
            rc.Height = m_rowh;
            Rectangle ri = rc;
            ri.Width = m_imageWidth;
            rc.X += m_imageWidth;
            rc.Width -= m_imageWidth;
            // The style's alignments and m_ignoreChanges are saved here and restored after the
            // loop. Near/Center alignment applies only while the labels are drawn.
            bool inch_save = m_ignoreChanges;
            m_ignoreChanges = true;
            C1.Util.Styles.AlignHorzEnum halign = m_ChartStyle.HorizontalAlignment;
            m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
            C1.Util.Styles.AlignVertEnum valign = m_ChartStyle.VerticalAlignment;
            m_ChartStyle.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Center;
            int i = 0;
            string[] slabelsU = si.GetLabelsUnique();
            Rectangle entryRect = rc;
            int j = 0;
            foreach (string lbl in slabelsU)
            {
              // Only the text before a '\0' character is shown. The full label is still passed to
              // DrawEntryLabel and DrawLegendImage.
              string sclear = lbl;
              int clearInd = lbl.IndexOf('\0');
              if (clearInd >= 0) sclear = lbl.Substring(0, clearInd);
              if (m_orientation == LegendOrientationEnum.VerticalVariableItemHeight)
              {
                // Variable-height entries move to the next column once their own height would pass
                // the bottom of the inner rectangle.
                m_rowh = m_ChartStyle.GetContentHeight(g, m_size.Width, sclear, null);
                if (rc.Top + m_rowh > hrc.Bottom)
                {
                  entryRect.X += m_colw;
                  rc = entryRect;
                  ri.X += m_colw;
                  j = 0;
                }
                rc.Height = m_rowh;
              }
              else
              {
                // Fixed mode starts a new column after m_colser entries. The m_colser != 0 test
                // stops a zero value from forcing a new column for every entry.
                if (j >= m_colser && m_colser != 0)
                {
                  entryRect.X += m_colw;
                  rc = entryRect;
                  ri.X += m_colw;
                  j = 0;
                }
              }
              DrawEntryLabel(g, rc, sclear, lbl);
              textHeight = m_ChartStyle.GetContentHeight(g, rc.Width, sclear, null);
              ri.Y = rc.Y;
              ri.Height = m_rowh;
              DrawLegendImage(g, ri, lbl, i);
              rc.Y += m_rowh;
              Rectangle lrect = new Rectangle(ri.X, ri.Y, m_colw, m_rowh);
              // Clips the stored entry rectangle at _right.
              if (lrect.Right > _right)
                lrect.Width -= (lrect.Right - _right);
              si.SetSeriesRect(i, lrect);
              i++;
              j++;
            }            
            m_ChartStyle.HorizontalAlignment = halign;
            m_ChartStyle.VerticalAlignment = valign;
            m_ignoreChanges = inch_save;
            m_seriesInfo = si;
          }
        }
      }
    }
    #endregion

    #region DrawHor
    /// <summary>
    /// Draws the legend frame and title, then places the entries left to right in rows. Each
    /// entry's rectangle is stored through SetSeriesRect.
    /// </summary>
    protected void DrawHor(
      System.Drawing.Graphics g,
      System.Drawing.Rectangle r)
    {
      ClearSeriesInfo();
      if (m_visible)
      {
        Rectangle rc = new Rectangle(m_location, m_size);
        if (rc.IntersectsWith(r))
        {
          m_ChartStyle.Draw(g, rc, m_text, m_ChartStyle.Image);
          IChartSeriesInfo si = GetSeriesInfo();
          if (si != null && si.Count > 0)
          {
            if (m_rowh == 0 || m_colw == 0)
            {
              string[] slabels = si.GetLabels();
              if (m_rowh == 0)
              {
                m_rowh = GetRowHeight(g, rc.Width, slabels);
                m_rowh = AdjustRowHeight(m_rowh);
              }
              if (m_colw == 0)
              {
                m_colw = GetColumnWidth(g, rc.Height, slabels);
              }
            }
            rc = m_ChartStyle.GetInnermostRect(rc);
            Rectangle hrc = rc;
            int textHeight = m_ChartStyle.GetContentHeight(g, rc.Width, m_text, null);
            if (Text != null && Text.Length > 0) textHeight += m_ChartStyle.GetContentHeight(g, rc.Width, "Ag", null);
            rc.Y += textHeight;
            // When both parts of SizeDefault are positive, the entries per row are worked out
            // again from the inner width. One is subtracted when IsContinious is true, and the
            // result is at least 1.
            if (SizeDefault.Width > 0)
            {
              if (SizeDefault.Height > 0)
              {
                string[] slabels = si.GetLabels();
                int freeWidth = rc.Width;
                m_colw = GetColumnWidth(g, rc.Height, slabels);
                m_rowser = baseChartUtils.IntDiv(freeWidth, m_colw);
                if (IsContinious) m_rowser -= 1;
                if (m_rowser < 1) m_rowser = 1;
                m_rowh = GetRowHeight(g, rc.Width, slabels);
                m_rowh = AdjustRowHeight(m_rowh);
              }
            }
            rc.Height = m_rowh;
            Rectangle ri = rc;
            ri.Width = m_imageWidth;
            rc.X += m_imageWidth;
            rc.Width -= m_imageWidth;
            bool inch_save = m_ignoreChanges;
            m_ignoreChanges = true;
            C1.Util.Styles.AlignHorzEnum halign = m_ChartStyle.HorizontalAlignment;
            m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
            C1.Util.Styles.AlignVertEnum valign = m_ChartStyle.VerticalAlignment;
            // Horizontal rows take their vertical alignment from m_alignvert instead of always
            // centering.
            m_ChartStyle.VerticalAlignment = m_alignvert;
            int i = 0;
            string[] slabelsU = si.GetLabelsUnique();
            int j = 0;
            Rectangle entryRect = rc;
            foreach (string lbl in slabelsU)
            {
              string sclear = lbl;
              int clearInd = lbl.IndexOf('\0');
              if (clearInd >= 0) sclear = lbl.Substring(0, clearInd);
              if (m_orientation == LegendOrientationEnum.HorizontalVariableItemWidth)
              {
                // Each variable-width entry is its image slot plus its own label width. It wraps
                // to a new row when the label's right edge would pass the inner rectangle.
                m_colw = m_imageWidth + m_ChartStyle.GetContentWidth(g, m_size.Height, sclear, null);
                if (rc.Left + m_colw - m_imageWidth > hrc.Right)
                {
                  entryRect.Y += m_rowh;
                  rc = entryRect;
                  ri.Y += m_rowh;
                  j = 0;
                }
              }
              else
              {
                // Fixed mode starts a new row after m_rowser entries.
                if (j >= m_rowser && m_rowser != 0)
                {
                  entryRect.Y += m_rowh;
                  rc = entryRect;
                  ri.Y += m_rowh;
                  j = 0;
                }
              }
              DrawEntryLabel(g, rc, sclear, lbl);
              textHeight = m_ChartStyle.GetContentHeight(g, rc.Width, sclear, null);
              ri.Y = rc.Y;
              // Puts the image slot right before the label, then moves on by one column width.
              ri.X = rc.X - ri.Width;
              ri.Height = m_rowh;
              DrawLegendImage(g, ri, lbl, i);
              rc.X += m_colw;
              rc.Width -= m_colw;
              // Unlike the vertical layout, the stored rectangle takes its height from the label's
              // text and not from the row.
              si.SetSeriesRect(i, new Rectangle(ri.X, ri.Y, m_colw, textHeight));
              i++;
              j++;
            }            
            m_ChartStyle.HorizontalAlignment = halign;
            m_ChartStyle.VerticalAlignment = valign;
            m_ignoreChanges = inch_save;
            m_seriesInfo = si;
          }
        }
      }
    }
    #endregion
    #endregion

    #region Orientation
    [XmlAttribute, DefaultValue(LegendOrientationEnum.Auto)]
    internal LegendOrientationEnum Orientation
    {
      get
      {
        return m_orientation;
      }
      set
      {
        m_orientation = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Auto becomes Vertical when the legend is docked East or West and Horizontal otherwise. The
    /// variable-size variants become their base orientation.
    /// </summary>
    internal LegendOrientationEnum getOrientation()
    {
      if (m_orientation == LegendOrientationEnum.Auto)
      {
        if (Compass == CompassEnum.East || Compass == CompassEnum.West)
          return LegendOrientationEnum.Vertical; else return LegendOrientationEnum.Horizontal;
      }
      else if (m_orientation == LegendOrientationEnum.HorizontalVariableItemWidth)
      {
        return LegendOrientationEnum.Horizontal;
      }
      else if (m_orientation == LegendOrientationEnum.VerticalVariableItemHeight)
      {
        return LegendOrientationEnum.Vertical;
      }
      return m_orientation;
    }
    #endregion

    #region helpers
    #region fromOther
    /// <summary>
    /// Copies the base settings plus the stored orientation, Auto and variable modes included.
    /// </summary>
    internal void fromOther(baseChartLegend other)
    {
      base.fromOther(other);
      m_orientation = other.m_orientation;
    }
    #endregion

    #region GetRowHeight
    /// <summary>
    /// Returns the tallest label at the given width, or 0 when there are no labels.
    /// </summary>
    internal int GetRowHeight(Graphics g, int width, string[] labels)
    {
      int iMaxH = 0;
      foreach (string s in labels)
      {
        int sh = m_ChartStyle.GetContentHeight(g, width, s, null);
        if (sh > iMaxH) iMaxH = sh;
      }
      return iMaxH;
    }
    #endregion

    #region GetColumnWidth
    /// <summary>
    /// Returns the widest label plus the image slot width. As a side effect it also updates
    /// m_imageWidth.
    /// </summary>
    internal int GetColumnWidth(Graphics g, int height, string[] labels)
    {
      int iMaxW = 0;
      foreach (string s in labels)
      {
        int sh = m_ChartStyle.GetContentWidth(g, height, s, null);
        if (sh > iMaxW) iMaxW = sh;
      }
      m_imageWidth = GetImageWidth(g, height);
      return iMaxW + m_imageWidth;
    }
    #endregion

    #region IsFreePosition
    internal bool IsFreePosition()
    {
      // True only when both coordinates of LocationDefault are zero or greater.
      return LocationDefault.X >= 0 && LocationDefault.Y >= 0;
    }
    #endregion
    #endregion

    #region IsContinious
    /// <summary>
    /// Derived classes return true to reserve one fewer entry per column or row when the legend has
    /// an explicit size.
    /// </summary>
    protected virtual bool IsContinious
    {
      get
      {
        return false;
      }
    }
    #endregion

    /// <summary>
    /// Draws the visible text s. Overrides also receive su, the full label.
    /// </summary>
    protected virtual void DrawEntryLabel(Graphics g, Rectangle r, string s, string su)
    {
      m_ChartStyle.DrawContent(g, r, s, null);
    }
  }
  #endregion

  #region baseChartRectEventArgs
  /// <include file='BaseDocs.xml' path='CtrlLib/CharacterEventArgs/*'/>
  public class baseChartRectEventArgs : System.EventArgs
  {
    /// <include file='BaseDocs.xml' path='CtrlLib/E_Diff/ChENO_K/*'/>
    public readonly baseChartRect rect;

    /// <include file='BaseDocs.xml' path='CtrlLib/CharacterEventArgs/Factory/*'/>
    public baseChartRectEventArgs(baseChartRect l)
    {
      rect = l;
    }
  }
  #endregion

  #region baseChartMargin
  [TypeConverter(typeof(c1ChartTypeConverter))]
  internal class baseChartMargin
  {
    /// <summary>
    /// Receives change notifications. It stays null for the public constructors until setOwner is
    /// called.
    /// </summary>
    private baseChartRect m_owner;
    /// <summary>
    /// A negative side means unset; every side starts as -1.
    /// </summary>
    private int m_top = -1;
    private int m_left = -1;
    private int m_bottom = -1;
    private int m_right = -1;

    public baseChartMargin() { }
    internal baseChartMargin(baseChartRect owner) { m_owner = owner; }
    public baseChartMargin(int all)
    {
      m_top = all;
      m_left = all;
      m_bottom = all;
      m_right = all;
    }
    public baseChartMargin(int top, int left, int bottom, int right)
    {
      m_top = top;
      m_left = left;
      m_bottom = bottom;
      m_right = right;
    }

    internal void setOwner(baseChartRect owner)
    {
      m_owner = owner;
    }

    [XmlAttribute, DefaultValue(-1)]
    public int Top
    {
      get { return m_top; }
      set { m_top = value; NotifyChanges(); }
    }
    [XmlAttribute, DefaultValue(-1)]
    public int Left
    {
      get { return m_left; }
      set { m_left = value; NotifyChanges(); }
    }
    [XmlAttribute, DefaultValue(-1)]
    public int Bottom
    {
      get { return m_bottom; }
      set { m_bottom = value; NotifyChanges(); }
    }
    [XmlAttribute, DefaultValue(-1)]
    public int Right
    {
      get { return m_right; }
      set { m_right = value; NotifyChanges(); }
    }

    /// <summary>
    /// True when no side has been set.
    /// </summary>
    public bool isDefault
    {
      get
      {
        return m_top < 0 && m_bottom < 0 && m_left < 0 && m_right < 0;
      }
    }

    /// <summary>
    /// Overlays only the sides that are set in other. Example: Top 5 with other Left 3 (other Top
    /// unset) gives Top 5 and Left 3.
    /// </summary>
    public void Merge(baseChartMargin other)
    {
      if (other.m_top >= 0)
        m_top = other.m_top;
      if (other.m_bottom >= 0)
        m_bottom = other.m_bottom;
      if (other.m_left >= 0)
        m_left = other.m_left;
      if (other.m_right >= 0)
        m_right = other.m_right;
    }

    /// <summary>
    /// Copies all four sides, unset ones included, and sends no change notification.
    /// </summary>
    public void fromOther(baseChartMargin other)
    {
      m_top = other.m_top;
      m_left = other.m_left;
      m_bottom = other.m_bottom;
      m_right = other.m_right;
    }

    public void NotifyChanges()
    {
      // Does nothing when no owner has been attached.
      if (m_owner != null) m_owner.NotifyChanges();
    }
  }
  #endregion
}
