using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Collections.Generic;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Used by <see cref="C1FlexGrid.PrintGrid()"/> to paginate and render pages for printing.
    /// This class can be used to preview pages before they are printed.
    /// </summary>
    public class PrintDocumentGridRenderer
    {
        C1FlexGridBase _flex;
        /// <summary>
        /// A zoom of zero or less means Setup has not run. GetZoom always sets it to 1 or more.
        /// </summary>
        double _zoom = -1.0;
        /// <summary>
        /// Each entry is the last row or column of a section. Pages are row sections times column
        /// sections.
        /// </summary>
        List<int> _rowBreaks = new List<int>();
        List<int> _colBreaks = new List<int>();

        PrintGridFlags _options;
        int _currentPage;

        int _firstY;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintDocumentGridRenderer"/> class. 
        /// </summary>
        /// <param name="flex">The <see cref="C1FlexGridBase"/> that we are measuring.</param>
		public PrintDocumentGridRenderer(C1FlexGridBase flex)
        {
            _flex = flex;
        }

        /// <summary>
        /// Gets or sets a combination of <see cref="PrintGridFlags"/> that control how to print the grid.
        /// </summary>
        [DefaultValue(PrintGridFlags.ActualSize)]
        public PrintGridFlags Options
        {
            get { return _options; }
            set { _options = value; }
        }

        /// <summary>
        /// Gets the next page to be printed (zero-based).
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
        }

        /// <summary>
        /// Gets the total number of pages to be printed.
        /// </summary>
        public int PageCount
        {
            // Example: 3 row sections and 2 column sections give 6 pages. The count is never less
            // than 1.
            get { return Math.Max(1, _rowBreaks.Count * _colBreaks.Count); }
        }

        /// <summary>
        /// Gets or sets the order in which to print pages when the number of 
        /// columns or rows on the grid exceeds the number to print on each page.
        /// </summary>
        [DefaultValue(PageOrder.DownThenOver)]
        public PageOrder PageOrder { get; set; }

        /// <summary>
        /// Gets or sets the Y coordinate to start printing, on the first page, in hundredths of an inch. 
        /// For example, if you set this property to 60, the first page will start printing on a line 
        /// 60 hundredths of an inch (0.6 inches) below the top of the page. 
        /// </summary>
        /// <remarks>
        /// Use this property to leave enough room on the top of the first page to draw a header.
        /// </remarks>
        public int FirstPageY
        {
            get { return _firstY; }
            set { _firstY = value; }
        }

        /// <summary>
        /// Renders the next page.
        /// </summary>
        /// <param name="e">A <see cref="PrintPageEventArgs"/> that contains the event data.</param>
        public void PrintPage(PrintPageEventArgs e)
        {
            PrintPage(e, _currentPage);
        }

        /// <summary>
        /// Renders the specified page.
        /// </summary>
        /// <param name="e">A <see cref="PrintPageEventArgs"/> that contains the event data.</param>
        /// <param name="pageIndex">The zero-based index of the page to render.</param>
        public void PrintPage(PrintPageEventArgs e, int pageIndex)
        {
            // make sure we're zoomed
            if (_zoom <= 0.0)
            {
                // Paginates on first use if Setup was not called.
                Setup(e);
            }

            // get image for the new page
            _currentPage = pageIndex;
            using (var img = GetPageImage(e, pageIndex))
            {
                if (img != null)
                {
                    // print it
                    Rectangle rc = GetRenderRectangle(e, img);
                    e.Graphics.DrawImage(img, rc);
                }
            }

            // remember index for next time
            _currentPage = pageIndex + 1;
        }

        /// <summary>
        /// Computes the zoom factor and the page breaks used to print.
        /// </summary>
        /// <param name="e">A <see cref="PrintPageEventArgs"/> that contains the event data.</param>
        public void Setup(PrintPageEventArgs e)
        {
            Setup(e.MarginBounds);
        }

        /// <summary>
        /// Takes a bare rectangle so the page count can be computed before a print job exists.
        /// </summary>
        internal void Setup(Rectangle marginBounds)
        {
            // common code
            GetZoom(marginBounds);
            // Zoom must be set first because page breaks are measured against the page size
            // multiplied by it.
            GetPageBreaks(marginBounds);
        }

        void GetZoom(Rectangle rcMarginBounds)
        {
            // get available page rect (leave room for FirstPageY)
            Rectangle rc = rcMarginBounds;
            if (_firstY > 0)
            {
                // The usable height runs from FirstPageY to the bottom margin. Example: a bottom
                // margin at 1000 and FirstPageY 150 leave 850.
                rc.Height = rc.Bottom - _firstY;
            }

            // compute scale factor (zoom)
            _zoom = 1.0;
            int nCols = _flex.Cols.Count;
            int nRows = _flex.Rows.Count;
            if (nCols > 0 && nRows > 0)
            {
                if ((_options & PrintGridFlags.FitToPage) != 0)
                {
                    double botRight = _flex.Cols[nCols - 1].Right;
                    double botLeft = _flex.Rows[nRows - 1].Bottom;
                    // Takes the larger of the width and height ratios and applies it only above 1,
                    // so the grid is only ever shrunk. Example: a grid 1300 by 900 on a 650 by 900
                    // area gives 2.0, printing at half size.
                    double zoom = Math.Max(botRight / rc.Width, botLeft / rc.Height);
                    if (zoom > 1.0)
                    {
                        _zoom = zoom;
                    }
                }
                else if ((_options & PrintGridFlags.FitToPageWidth) != 0)
                {
                    double botRight = _flex.Cols[nCols - 1].Right;
                    if (botRight > rc.Width)
                    {
                        // Only the width is fitted, so rows are still split over pages.
                        _zoom = botRight / rc.Width;
                    }
                }
            }
        }

        void GetPageBreaks(Rectangle marginBounds)
        {
            // make sure we have at least one row and one col
            ColumnCollection cols = _flex.Cols;
            if (cols.Count == 0)
            {
                return;
            }
            RowCollection rows = _flex.Rows;
            if (rows.Count == 0)
            {
                return;
            }

            // base positions after fixed cols/rows
            int nColBase = cols.Fixed + cols.Frozen;
            int colBase = nColBase == 0 ? 0 : cols[nColBase - 1].Right;
            int nRowBase = rows.Fixed + rows.Frozen;
            int rowBase = nRowBase == 0 ? 0 : rows[nRowBase - 1].Bottom;

            // figure out if we need to worry about fitting
            bool fitRows = (_options & PrintGridFlags.FitToPage) == 0;
            bool fitCols = (_options & PrintGridFlags.FitToPage) == 0
                && (_options & PrintGridFlags.FitToPageWidth) == 0;

            // get zoomed page size
            Rectangle pageSize = GetZoomedPageSize(marginBounds);

            // calculate row breaks
            _rowBreaks.Clear();
            int accHgt = rowBase;
            int newStart = nRowBase;
            for (int row = nRowBase; fitRows && row < rows.Count; row++)
            {
                int heightAllowed = pageSize.Height;
                if (_rowBreaks.Count == 0 && _firstY > 0)
                {
                    // The first row section has less room when FirstPageY is set, scaled to grid
                    // units.
                    heightAllowed = pageSize.Bottom - (int)(_firstY * _zoom);
                }
                int rowHeight = rows[row].HeightDisplay;
                // Hidden rows never cause a break. Requiring row > newStart keeps at least one row
                // on each page, even one taller than the page.
                if (rowHeight > 0 && row > newStart && accHgt + rowHeight > heightAllowed)
                {
                    // start new page; back up while the page break is cancelled
                    for (int i = row; i > newStart + 1; i--)
                    {
                        var e = new RowColEventArgs(i, -1);
                        _flex.OnBeforePageBreak(e);
                        if (!e.Cancel)
                        {
                            row = i;
                            break;
                        }
                    }
                    // The break stores the last row of the finished section.
                    _rowBreaks.Add(row - 1);
                    newStart = row;
                    accHgt = rowBase;
                }
                accHgt += rowHeight;
            }
            // Closes the last row section, but only when earlier breaks exist and a visible row
            // follows the last break, so hidden trailing rows add no empty page. Setting lastRow
            // to Count - 2 makes the loop run again for the rows after an extra break.
            for (int lastRow = rows.Count - 1; lastRow < rows.Count; lastRow++)
            {
                bool visible = false;
                for (int lastVisibleRow = newStart; lastVisibleRow < rows.Count; lastVisibleRow++)
                {
                    if (rows[lastVisibleRow].HeightDisplay > 0)
                    {
                        visible = true;
                        break;
                    }
                }
                if (visible && _rowBreaks.Count > 0)
                {
                    for (int i = lastRow; i > newStart + 1; i--)
                    {
                        if (_rowBreaks.Count < PageCount)
                        {
                            var e = new RowColEventArgs(i, -1);
                            _flex.OnBeforePageBreak(e);
                            if (e.Cancel)
                            {
                                continue;
                            }
                        }
                        lastRow = i;
                        break;
                    }
                    if (lastRow < rows.Count - 1)
                    {
                        _rowBreaks.Add(lastRow - 1);
                        newStart = lastRow;
                        lastRow = rows.Count - 2;
                    }
                    else
                    {
                        _rowBreaks.Add(rows.Count - 1);
                    }
                }
            }
            // Without breaks, the whole grid forms one row section.
            if (_rowBreaks.Count == 0)
            {
                _rowBreaks.Add(rows.Count - 1);
            }

            // calculate column breaks
            _colBreaks.Clear();
            int accWid = colBase;
            newStart = nColBase;
            for (int col = nColBase; fitCols && col < cols.Count; col++)
            {
                // get column width
                int colWidth = cols[col].WidthDisplay;
                // Columns follow the same rule as rows, but without FirstPageY and without the
                // BeforePageBreak event.
                if (colWidth > 0 && col > newStart && accWid + colWidth > pageSize.Width)
                {
                    // start new page
                    _colBreaks.Add(col - 1);
                    newStart = col;
                    accWid = colBase;
                }
                accWid += colWidth;
            }
            // A final column section is added only if a visible column follows the last break.
            for (int lastCol = newStart; lastCol < cols.Count; lastCol++)
            {
                if (cols[lastCol].WidthDisplay > 0)
                {
                    _colBreaks.Add(cols.Count - 1);
                    break;
                }
            }
            if (_colBreaks.Count == 0)
            {
                _colBreaks.Add(cols.Count - 1);
            }
        }

        // ** private implementation

        Rectangle GetRenderRectangle(PrintPageEventArgs e, Image img)
        {
            Rectangle rc = e.MarginBounds;
            // Dividing the image size by zoom gives the printed size.
            rc.Width = (int)(img.Width / _zoom);
            rc.Height = (int)(img.Height / _zoom);

            // make sure we're not printing larger than our page
            float factor = C1.Util.Win.Win32.GetScreenScalingFactor(_flex);
            // The image is shrunk further only when, adjusted for screen scaling, it would exceed
            // the margin bounds. It is never enlarged.
            float scale = Math.Min(factor * e.MarginBounds.Width / rc.Width, factor * e.MarginBounds.Height / rc.Height);
            if (scale < 1)
            {
                rc.Width = (int)(rc.Width * scale);
                rc.Height = (int)(rc.Height * scale);
            }

            // must move down first page of each section
            bool firstRowSection = PageOrder == PageOrder.DownThenOver
                ? _currentPage % _rowBreaks.Count == 0
                : _currentPage < _colBreaks.Count;
            if (firstRowSection && _firstY > 0)
            {
                rc.Y = _firstY;
            }

            // done
            return rc;
        }

        Rectangle GetZoomedPageSize(Rectangle marginBounds)
        {
            Rectangle rc = marginBounds;
            // Zoom is at least 1 after setup, so this enlarges the page into grid units.
            rc.Width = (int)(rc.Width * _zoom);
            rc.Height = (int)(rc.Height * _zoom);
            return rc;
        }

        Image GetPageImage(PrintPageEventArgs e, int pageIndex)
        {
            int page = pageIndex;
            CellRange rg = _flex.GetCellRange(0, 0);
            // DownThenOver walks every row section of a column section before moving to the next
            // column section. Example: with 2 row and 2 column sections, page 1 is the second row
            // section of the first column section.
            if (PageOrder == PageOrder.DownThenOver)
            {
                // Starting c2 at the last fixed or frozen column makes the first section begin
                // right after them.
                rg.c2 = _flex.Cols.Fixed + _flex.Cols.Frozen - 1;
                for (int col = 0; col < _colBreaks.Count; col++)
                {
                    rg.c1 = rg.c2 + 1;
                    rg.c2 = _colBreaks[col];
                    rg.r2 = _flex.Rows.Fixed + _flex.Rows.Frozen - 1;
                    for (int row = 0; row < _rowBreaks.Count; row++)
                    {
                        rg.r1 = rg.r2 + 1;
                        rg.r2 = _rowBreaks[row];
                        if (page == 0)
                        {
                            return CreateImage(e.MarginBounds, rg);
                        }
                        page--;
                    }
                }
            }
            else
            {
                rg.r2 = _flex.Rows.Fixed + _flex.Rows.Frozen - 1;
                for (int row = 0; row < _rowBreaks.Count; row++)
                {
                    rg.r1 = rg.r2 + 1;
                    rg.r2 = _rowBreaks[row];
                    rg.c2 = _flex.Cols.Fixed + _flex.Cols.Frozen - 1;
                    for (int col = 0; col < _colBreaks.Count; col++)
                    {
                        rg.c1 = rg.c2 + 1;
                        rg.c2 = _colBreaks[col];
                        if (page == 0)
                        {
                            return CreateImage(e.MarginBounds, rg);
                        }
                        page--;
                    }
                }
            }
            // Returns null for an index past the last page, and PrintPage then draws nothing.
            return null;
        }

        Image CreateImage(Rectangle marginBounds, CellRange rg)
        {
            // Keeps the start inside the grid when a section begins after the last row or column.
            rg.r1 = Math.Min(rg.r1, _flex.Rows.Count - 1);
            rg.c1 = Math.Min(rg.c1, _flex.Cols.Count - 1);

            // extend the last column to fill the page
            if ((_options & PrintGridFlags.ExtendLastCol) != 0)
            {
                Rectangle pageSize = GetZoomedPageSize(marginBounds);
                int lastWidth = _flex.Cols[rg.c2].Width;
                int newWidth = pageSize.Width;
                // The last column gets the page width left after the earlier columns of this
                // section and the fixed columns. Example: a page 1300 wide, 700 of earlier columns
                // and fixed columns ending at 200 leave 400.
                newWidth -= _flex.Cols[rg.c2].Left - _flex.Cols[rg.c1].Left;
                if (_flex.Cols.Fixed > 0)
                {
                    newWidth -= _flex.Cols[_flex.Cols.Fixed - 1].Right;
                }
                Image img = null;
                // The width change is undone in finally even if image creation throws, and updates
                // stay suspended while it lasts.
                try
                {
                    _flex.BeginUpdate();
                    _flex.Cols[rg.c2].Width = newWidth;
                    img = CreateImage(rg);
                }
                finally
                {
                    _flex.Cols[rg.c2].Width = lastWidth;
                    _flex.EndUpdate();
                }
                return img;
            }

            // no extensions needed
            return CreateImage(rg);
        }

        Image CreateImage(CellRange rg)
        {
            var hl = _flex.HighLight;
            // Highlight is turned off for the image unless ShowHighlight is set, then restored.
            if ((_options & PrintGridFlags.ShowHighlight) == 0)
            {
                _flex.HighLight = HighLightEnum.Never;
            }
            // A metafile rather than a bitmap, so it is scaled when drawn at print size.
            var img = _flex.CreateImage(rg, EmfType.EmfPlusDual);
            _flex.HighLight = hl;
            return img;
        }
    }
}
