using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using C1.Util.Win;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Provides access to a printer.
    /// </summary>
    public class GridPrinter : IDisposable
    {
        // disposed flag
        bool _disposed;

        // printing stuff
        C1FlexGridBase _view;
        PrintDocument _printDoc;
        PrintPreviewDialog _ppvDialog;
        int _currentPage;
        int _lastPage;
        PrintGridFlags _flags;
        string _hdr;
        string _ftr;
        Font _fontHdr;
        Font _fontFtr;

        // rendering
        PrintDocumentGridRenderer _renderer;

        // defaults
        const string _defHdr = "";
        /// <summary>
        /// The tabs split the text into left, center and right parts, so the default puts "Page n
        /// of m" at the right. {0} becomes the page number and {1} the page count.
        /// </summary>
        const string _defFtr = "\t\tPage {0} of {1}";

        // ** constructor & destructor
        internal GridPrinter(C1FlexGridBase view)
        {
            _view = view;
            _printDoc = new PrintDocument();
            _printDoc.BeginPrint += new PrintEventHandler(PrintDoc_BeginPrint);
            _printDoc.EndPrint += new PrintEventHandler(PrintDoc_EndPrint);
            _printDoc.PrintPage += new PrintPageEventHandler(PrintDoc_PrintPage);

            // disable print dialog (WinC1 build #2544)
            if (Environment.OSVersion.Platform < PlatformID.Win32NT)
                _printDoc.PrintController = new StandardPrintController();

            // assign a document name to make identification easier in the print spooler
            _printDoc.DocumentName = _view.Name;

            // initialize header/footer properties (C1TFG-93)
            _fontHdr = _fontFtr = null;
            _hdr = _defHdr;
            _ftr = _defFtr;
        }
        
        /// <summary> 
        /// The destructor.
        /// </summary>
        ~GridPrinter()
        {
            // Called with false, so only the disposed flag is set and the owned print objects are
            // left alone.
            Dispose(false);
        }

        #region IDisposable implementation
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary> 
        /// Dispose(bool disposing) executes in two distinct scenarios.
        ///  If disposing equals true, the method has been called directly
        ///  or indirectly by a user's code. Managed and unmanaged resources
        ///  can be disposed.
        ///  If disposing equals false, the method has been called by the
        ///  runtime from inside the finalizer and you should not reference
        ///  other objects. Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing">false if called by the destructor, true if by Dispose.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (_disposed) { return; }

            // If disposing equals true, dispose all managed 
            // and unmanaged resources.
            if (disposing)
            {
                // Dispose managed resources.
                if (_printDoc != null) _printDoc.Dispose();
                // The preview dialog exists only if PrintPreviewDialog was read at least once.
                if (_ppvDialog != null) _ppvDialog.Dispose();
            }

            // Note that this is not thread safe.
            // Another thread could start disposing the object
            // after the managed resources are disposed,
            // but before the disposed flag is set to true.
            // If thread safety is necessary, it must be
            // implemented by the client.

            // Indicate that the instance has been disposed.
            _disposed = true;
        }
        #endregion

        /// <summary>
        /// Gets the <see cref="PrintDocument"/> object representing the document being printed.
        /// </summary>
        public PrintDocument PrintDocument
        {
            get { return _printDoc; }
        }

        /// <summary>
        /// Gets or sets the font used to draw headers on every page.
        /// </summary>
        [DefaultValue(null)]
        public Font HeaderFont 
        { 
            get { return _fontHdr; }
            set { _fontHdr = value; }
        }

        /// <summary>
        /// Gets or sets the font used to draw footers on every page.
        /// </summary>
        [DefaultValue(null)]
        public Font FooterFont
        {
            get { return _fontFtr; }
            set { _fontFtr = value; }
        }

        Font GetHeaderFont()
        {
            // A null font falls back to the grid's font at draw time, so later font changes on the
            // grid still apply.
            return _fontHdr != null
                ? _fontHdr
                : _view.Font;
        }

        Font GetFooterFont()
        {
            return _fontFtr != null
                ? _fontFtr
                : _view.Font;
        }

        /// <summary>
        /// Gets the current page number while printing.
        /// </summary>
        public int PageNumber
        {
            // _currentPage is zero-based, and this returns it one-based for headers and footers.
            get { return _currentPage + 1; }
        }
        /// <summary>
        /// Gets the total page count while printing.
        /// </summary>
        public int PageCount
        {
            get 
            {
                // The renderer exists only between the first PrintPage and EndPrint, so this is 0
                // outside a print job.
                return _renderer != null
                    ? _renderer.PageCount
                    : 0;
            }
        }

        /// <summary>
        /// Gets or sets the order in which to print pages when the number of 
        /// columns or rows on the grid exceeds the number to print on each page.
        /// </summary>
        [DefaultValue(PageOrder.DownThenOver)]
        public PageOrder PageOrder { get; set; }

        /// <summary>
        /// Gets the <see cref="System.Windows.Forms.PrintPreviewDialog"/> used by this object.
        /// </summary>
        public PrintPreviewDialog PrintPreviewDialog
        {
            get 
            {
                if (_ppvDialog == null)
                {
                    _ppvDialog = new PrintPreviewDialog();
                    _ppvDialog.StartPosition = FormStartPosition.CenterParent;
                    _ppvDialog.Width = (int)(_ppvDialog.Width * 1.5);
                }
                return _ppvDialog; 
            }
        }

        /// <summary>
        /// Gets or sets a combination of flags controlling the printing behavior.
        /// </summary>
        [DefaultValue(PrintGridFlags.ActualSize)]
        public PrintGridFlags PrintGridFlags
        {
            get { return _flags; }
            set { _flags = value; }
        }
        /// <summary>
        /// Gets or sets a string to print at the top of every page.
        /// </summary>
        [DefaultValue("")]
        public string Header 
        { 
            get { return _hdr; }
            // Null is stored as an empty string, so the getter never returns null, and an empty
            // header draws nothing.
            set { _hdr = value != null ? value : string.Empty; }
        }

        /// <summary>
        /// Gets or sets a string to print at the bottom of every page.
        /// </summary>
        [DefaultValue("\t\tPage {0} of {1}")]
        public string Footer
        {
            get { return _ftr; }
            set { _ftr = value != null ? value : string.Empty; }
        }

        // ** implementation
        internal bool Print(string docName, PrintGridFlags flags)
        {
            _printDoc.DocumentName = docName;
            // Stored so the renderer created in PrintDoc_PrintPage uses the same flags.
            _flags = flags;

            // show print dialog
            if ((_flags & PrintGridFlags.ShowPrintDialog) != 0)
            {
                // With no printers installed, this throws before any dialog is shown.
                if (PrinterSettings.InstalledPrinters.Count == 0)
                {
                    throw new InvalidPrinterException(_printDoc.PrinterSettings);
                }
                using (var dlgPrint = new PrintDialog())
                {
                    // create grid renderer to figure out the number of pages
                    var pgs = _printDoc.DefaultPageSettings;
                    var margins = pgs.Margins;
                    var rc = pgs.PrintableArea;
                    // In landscape, width and height are swapped so the area matches the rotated
                    // page.
                    if (pgs.Landscape)
                    {
                        var cx = rc.Width;
                        rc.Width = rc.Height;
                        rc.Height = cx;
                    }
                    // Margins are taken off each side. Example: an area of 0,0,850,1100 with
                    // margins of 100 gives 100,100,650,900.
                    rc = new RectangleF(rc.X + margins.Left, rc.Y + margins.Top,
                        rc.Width - (margins.Left + margins.Right), rc.Height - (margins.Top + margins.Bottom));
                    // This renderer only counts pages for the dialog's page range. Printing builds
                    // its own in PrintDoc_PrintPage.
                    var gr = new PrintDocumentGridRenderer(_view);
                    gr.Options = _flags;
                    gr.PageOrder = PageOrder;
                    gr.Setup(Rectangle.Truncate(rc));

                    // initialize dialog
                    dlgPrint.AllowSomePages = true;

                    // show page range
                    var pgts = _printDoc.PrinterSettings;
                    // The allowed range is 1 to 9999, while the proposed range runs from 1 to the
                    // counted pages.
                    pgts.MinimumPage = pgts.FromPage = 1;
                    pgts.MaximumPage = pgts.ToPage = 9999;
                    pgts.PrintRange = PrintRange.AllPages;
                    pgts.ToPage = gr.PageCount;

                    // show extended print dialog
                    dlgPrint.UseEXDialog = true;

                    // show dialog
                    dlgPrint.Document = _printDoc;
                    if (dlgPrint.ShowDialog() != DialogResult.OK)
                        return false;
                }
            }

            // show page setup dialog
            if ((_flags & PrintGridFlags.ShowPageSetupDialog) != 0)
            {
                using (var dlgPageSetup = new PageSetupDialog())
                {
                    dlgPageSetup.Document = _printDoc;
                    dlgPageSetup.EnableMetric = true;
                    if (dlgPageSetup.ShowDialog() != DialogResult.OK)
                        return false;
                }
            }

            // show preview dialog or print
            if ((_flags & PrintGridFlags.ShowPreviewDialog) != 0)
            {
                var ppv = this.PrintPreviewDialog;
                ppv.Document = _printDoc;
                // Printing happens from inside the preview, and only a Cancel result counts as
                // failure.
                return ppv.ShowDialog() != DialogResult.Cancel;
            }
            else
            {
                // Raises BeginPrint, one PrintPage per page, then EndPrint.
                _printDoc.Print();
            }

            // done
            return true;
        }
        void PrintDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            _view.OnBeginPrint(e);

            _currentPage = 0;
            // Int32.MaxValue means no limit, so printing stops when the renderer runs out of
            // pages.
            _lastPage = Int32.MaxValue;
            var pgts = _printDoc.PrinterSettings;
            if (pgts.PrintRange == PrintRange.SomePages)
            {
                // The dialog's one-based From/To become zero-based page indices. Example: pages 2
                // to 4 give indices 1 to 3.
                _currentPage = pgts.FromPage - 1;
                _lastPage = pgts.ToPage - 1;
            }
        }
        void PrintDoc_EndPrint(object sender, PrintEventArgs e)
        {
            _view.OnEndPrint(e);

            _currentPage = 0;
            // Cleared so the next job paginates again with its own page size and flags.
            _renderer = null;
        }
        void PrintDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // create renderer 
            if (_renderer == null)
            {
                // Built on the first page so breaks use the margins of the actual job, after any
                // page setup changes.
                _renderer = new PrintDocumentGridRenderer(_view);
                _renderer.Options = _flags;
                _renderer.PageOrder = PageOrder;
                _renderer.Setup(e);
            }

            // check range
            if (_renderer.CurrentPage >= _renderer.PageCount)
            {
                e.HasMorePages = false;
                e.Cancel = true;
                return;
            }

            // draw header/footer
            var g = e.Graphics;
            var fnt = GetHeaderFont();
            var rc = e.MarginBounds;
            // The header band runs from one font height below the page top down to the top margin,
            // and text is centered vertically in it.
            rc.Y = fnt.Height;
            rc.Height = e.MarginBounds.Y - rc.Y;
            DrawHeaderFooter(g, _hdr, fnt, rc);

            fnt = GetFooterFont();
            // The footer band runs from the bottom margin to the bottom of the page.
            rc.Y = e.MarginBounds.Bottom;
            rc.Height = e.PageBounds.Bottom - rc.Y;
            DrawHeaderFooter(g, _ftr, fnt, rc);

            // draw page
            _renderer.PrintPage(e, _currentPage);
            // This is set before OnPrintPage, so a handler of that event sees it and can change
            // it.
            e.HasMorePages = _renderer.CurrentPage < _renderer.PageCount
                && _currentPage < _lastPage 
                && !e.Cancel;

            // raise overridable
            _view.OnPrintPage(e);

            // advance to next page
            _currentPage++;
        }
        void DrawHeaderFooter(Graphics g, string str, Font fnt, Rectangle rc)
        {
            // nothing to draw?
            if (str == null || str.Length == 0)
                return;

            // use custom tokens (C1TFG-100)
            var fmt = new StringFormat();
            fmt.LineAlignment = StringAlignment.Center;
            // Tokens are replaced as plain text rather than with string.Format, so other braces in
            // the text print as they are.
            if (str.IndexOf("{0}") > -1)
                str = str.Replace("{0}", PageNumber.ToString());
            if (str.IndexOf("{1}") > -1)
                str = str.Replace("{1}", PageCount.ToString());
            // The parts are left, center and right, all drawn in the same band. Empty parts are
            // skipped and parts after the third are ignored. Example: "\t\tPage 2 of 5" gives "",
            // "" and "Page 2 of 5", drawn at the right.
            var hf = str.Split('\t');
            if (hf != null && hf.Length > 0 && hf[0].Length > 0)
            {
                fmt.Alignment = StringAlignment.Near;
                g.DrawString(hf[0], fnt, Brushes.Black, rc, fmt);
            }
            if (hf != null && hf.Length > 1 && hf[1].Length > 0)
            {
                fmt.Alignment = StringAlignment.Center;
                g.DrawString(hf[1], fnt, Brushes.Black, rc, fmt);
            }
            if (hf != null && hf.Length > 2 && hf[2].Length > 0)
            {
                fmt.Alignment = StringAlignment.Far;
                g.DrawString(hf[2], fnt, Brushes.Black, rc, fmt);
            }
        }
    }
}
