/*
 * Splits a C1FlexGrid into printed pages and draws one page for each PrintPage call. The first
 * call works out a zoom factor from the fit flags and the margin bounds. It then divides the
 * scrollable rows and columns into lists of row breaks and column breaks. Each page is a metafile
 * image of one cell range, scaled back by the zoom to fit the margins. Break lists and the page
 * counter carry over between runs, so Reset is needed before printing again.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using C1.Win.FlexGrid;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexPivot
{
  internal class PrintDocumentGridRenderer {
    private C1FlexGrid _flex;
    private PrintGridFlags _options;
    private int _currentPage;
    private List<int> _rowBreaks = new List<int>();
    private List<int> _colBreaks = new List<int>();
    private int _firstY;
    /// <summary>
    /// Ratio of grid size to printable size: 1 leaves the grid at full size, and larger values
    /// shrink it.
    /// </summary>
    private double _zoom;

    public PrintDocumentGridRenderer(C1FlexGrid flex)
    {
      _flex = flex;
    }

    public PrintGridFlags Options { get => _options; set => _options = value; }
    public int CurrentPage { get => _currentPage; }

    /// <summary>
    /// Row bands times column bands, and at least 1 before the breaks exist.
    /// </summary>
    public int PageCount {
      get
      {
        return Math.Max(1, _rowBreaks.Count * _colBreaks.Count);
      }
    }

    /// <summary>
    /// Where the first row band starts on the page; a value above zero shortens that band and moves
    /// its image down.
    /// </summary>
    public int FirstPageY { get => _firstY; set => _firstY = value; }

    public void Reset()
    {
      _currentPage = _firstY = 0;
      _rowBreaks.Clear();
      _colBreaks.Clear();
    }

    public void PrintPage(PrintPageEventArgs e)
    {
      // Breaks are computed once, on the first page, and then stay fixed for the rest of the run.
      if (_currentPage == 0)
        Setup(e);
      var img = GetCurrentPageImage(e);
      if (img != null) {
        var rg = GetRenderRectangle(e, img);
        e.Graphics.DrawImage(img, rg);
      }
      _currentPage++;
    }

    private void Setup(PrintPageEventArgs e)
    {
      GetZoom(e);
      GetPageBreaks(e);
    }

    private void GetZoom(PrintPageEventArgs e)
    {
      var rg = e.MarginBounds;
      // With margins 100..1000 and FirstPageY 400, the usable height becomes 600.
      if (_firstY > 0)
        rg.Height = rg.Bottom - _firstY;
      _zoom = 1;
      int cols = _flex.Cols.Count, rows = _flex.Rows.Count;
      if (cols == 0 || rows == 0)
        return;
      if ((_options & PrintGridFlags.FitToPageHeight) != 0) {
        double x = _flex.Cols[cols - 1].Right;
        double y = _flex.Rows[rows - 1].Bottom;
        // For a grid 1600 wide and 900 tall on an 800x1000 area, z = max(2, 0.9) = 2, so the whole
        // grid prints at half size; z never drops below 1, so the grid is never enlarged.
        var z = Math.Max(x / rg.Width, y / rg.Height);
        if (z > 1) {
          _zoom = z;
        }
      }
      else if ((_options & PrintGridFlags.FitToPageWidth) != 0) {
        double x = _flex.Cols[cols - 1].Right;
        if (x > rg.Width)
          _zoom = x / rg.Width;
      }
    }

    private void GetPageBreaks(PrintPageEventArgs e)
    {
      var cols = _flex.Cols;
      if (cols.Count == 0)
        return;
      var startCol = cols.Fixed + cols.Frozen;
      var minLeft = startCol == 0 ? 0 : cols[startCol - 1].Right;

      var rows = _flex.Rows;
      if (rows.Count == 0)
        return;
      var startRow = rows.Fixed + rows.Frozen;
      var minTop = startRow == 0 ? 0 : rows[startRow - 1].Bottom;

      // FitToPageHeight turns off row paging; either fit flag turns off column paging, leaving one
      // column band.
      bool horz = (_options & PrintGridFlags.FitToPageHeight) == 0;
      bool vert = (_options & PrintGridFlags.FitToPageHeight) == 0 && (_options & PrintGridFlags.FitToPageWidth) == 0;

      var rg = GetZoomedPageSize(e);
      _rowBreaks.Clear();
      int y = minTop;
      int p = startRow;
      for (int r = startRow; horz && r < rows.Count; r++) {
        int bottom = rg.Height;
        // Only the first row band loses the FirstPageY space, scaled into grid units.
        if (_rowBreaks.Count == 0 && _firstY > 0)
          bottom = rg.Bottom - (int)(_firstY * _zoom);
        // The r > p test keeps at least one row per band, so a row taller than the page still gets
        // its own page.
        if (r > p && y + rows[r].HeightDisplay > bottom) {
          _rowBreaks.Add(r - 1);
          p = r;
          y = minTop;
        }
        y += rows[r].HeightDisplay;
      }
      // The last partial band is added only if it has a visible row; trailing zero-height rows do
      // not create an empty page.
      for (int r = p; r < rows.Count; r++) {
        if (rows[r].HeightDisplay > 0) {
          _rowBreaks.Add(rows.Count - 1);
          break;
        }
      }
      // There is always at least one break, which PageCount and the modulo in GetRenderRectangle
      // rely on.
      if (_rowBreaks.Count == 0)
        _rowBreaks.Add(rows.Count - 1);

      _colBreaks.Clear();
      int x = minLeft;
      p = startCol;
      for (int c = startCol; vert && c < cols.Count; c++) {
        if (c > p && x + cols[c].WidthDisplay > rg.Width) {
          _colBreaks.Add(c - 1);
          p = c;
          x = minLeft;
        }
        x += cols[c].WidthDisplay;
      }
      for (int c = p; c < cols.Count; c++) {
        if (cols[c].WidthDisplay > 0) {
          _colBreaks.Add(cols.Count - 1);
          break;
        }
      }
      if (_colBreaks.Count == 0)
        _colBreaks.Add(cols.Count - 1);
    }

    private Rectangle GetRenderRectangle(PrintPageEventArgs e, Image img)
    {
      var rg = e.MarginBounds;
      // Turns grid pixels back into page units; if the result is still too big, it shrinks again
      // with the aspect ratio kept.
      rg.Width = (int)(img.Width / _zoom);
      rg.Height = (int)(img.Height / _zoom);
      var ratio = Math.Min((float)e.MarginBounds.Width / rg.Width,
        (float)e.MarginBounds.Height / rg.Height);
      if (ratio < 1) {
        rg.Width = (int)(rg.Width * ratio);
        rg.Height = (int)(rg.Height * ratio);
      }
      // Each multiple of the row-band count starts a column band, so every top row band is offset
      // by FirstPageY.
      if (_currentPage % _rowBreaks.Count == 0 && _firstY > 0)
        rg.Y = _firstY;
      return rg;
    }

    private Rectangle GetZoomedPageSize(PrintPageEventArgs e)
    {
      var rg = e.MarginBounds;
      rg.Width = (int)(rg.Width * _zoom); 
      rg.Height = (int)(rg.Height * _zoom);
      return rg;
    }

    private Image GetCurrentPageImage(PrintPageEventArgs e)
    {
      // n counts down row bands inside column bands; with 2 row bands, page 3 is column band 1,
      // row band 1.
      int n = _currentPage;
      var rg = _flex.GetCellRange(0, 0);
      rg.c2 = _flex.Cols.Fixed + _flex.Cols.Frozen - 1;
      for (int c = 0; c < _colBreaks.Count; c++) {
        rg.c1 = rg.c2 + 1;
        rg.c2 = _colBreaks[c];
        rg.r2 = _flex.Rows.Fixed + _flex.Rows.Frozen - 1;
        for (int r = 0; r < _rowBreaks.Count; r++) {
          rg.r1 = rg.r2 + 1;
          rg.r2 = _rowBreaks[r];
          if (n == 0) {
            rg.r1 = Math.Min(rg.r1, _flex.Rows.Count - 1);
            rg.c1 = Math.Min(rg.c1, _flex.Cols.Count - 1);
            // Widens the band's last column to fill the zoomed width after the other columns and
            // fixed columns; the finally block restores the width.
            if ((_options & PrintGridFlags.StretchToFit) != 0) {
              var sz = GetZoomedPageSize(e);
              int width = _flex.Cols[rg.c2].Width,
                newWidth = sz.Width;
              newWidth -= _flex.Cols[rg.c2].Left - _flex.Cols[rg.c1].Left;
              if (_flex.Cols.Fixed > 0)
                newWidth -= _flex.Cols[_flex.Cols.Fixed - 1].Right;
              Image img = null;
              try {
                _flex.BeginUpdate();
                _flex.Cols[rg.c2].Width = newWidth;
                img = CreateImage(rg);
              }
              finally {
                _flex.Cols[rg.c2].Width = width;
                _flex.EndUpdate();
              }
              return img;
            }
            return CreateImage(rg);
          }
          n--;
        }
      }
      return null;
    }

    private Image CreateImage(CellRange rg)
    {
      // The caller's highlight setting is restored after the image is captured.
      var highLight = _flex.HighLight;
      if ((_options & PrintGridFlags.UseCurrentHighlight) == 0)
        _flex.HighLight = HighLightEnum.Never;
      var img = _flex.CreateImage(rg, EmfType.EmfPlusDual);
      _flex.HighLight = highLight;
      return img;
    }
  }
}
