/*
 * Prints a supported document through an internal PrintDocument that uses a
 * StandardPrintController. Print subscribes four PrintDocument handlers for the length of one call
 * and removes them in its finally block. BeginPrint loads the page list and moves to the first
 * page in Range. Before each page, QueryPageSettings renders that page's metafile and works out
 * where it sits on the paper (_currPageRect). PrintPage then draws it, either as a vector metafile
 * or as a clipped bitmap, and moves on to the next page. The handlers share the current page
 * number, metafile, page rectangle and printable area through fields, so they depend on the
 * PrintDocument event order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace C1.FenleVel
{
    public class C1PrintManager
    {
        /// <summary>
        /// Filled by ExportUtil.GetPages in BeginPrint and cleared in EndPrint; while it is null,
        /// _pageExists checks the document's own PageCount instead.
        /// </summary>
        private System.Collections.IList _pages;

        private object _document;
        private C1PrintOptions _printOptions;
        private PrintDocument _printDocument;

        /// <summary>
        /// One-based page number from Range; _pageExists treats 1 as the first entry of the page
        /// list.
        /// </summary>
        private int _currPageNo;
        private int _maxPageNumber;
        /// <summary>
        /// Zero-based count of pages already printed, used only to work out progress.
        /// </summary>
        private int _currPageIdx;
        private Metafile _currPageMetafile;

        private C1.Win.LongOperationEventHandler _longOperation;
        private System.IO.ErrorEventHandler _error;
        private AdjustPrintPageEventHandler _adjustPrintPage;
        private PrintQueryPageSettingsEventHandler _queryPageSettings;

        private OutputRange _range = OutputRange.All;
        /// <summary>
        /// Replaced in BeginPrint by the smaller of Range.PageCount and _maxPageNumber, and used as
        /// the divisor for the progress value.
        /// </summary>
        private int _totalPageCount = Int32.MaxValue;
        /// <summary>
        /// Rectangle for the scaled source page, in hundredths of an inch like PaperSize and
        /// PrintableArea. QueryPageSettings rebuilds it for each page, and PrintPage may shift it
        /// in place.
        /// </summary>
        private RectangleF _currPageRect = RectangleF.Empty;
        private RectangleF _currPrintableArea = RectangleF.Empty;

        public C1PrintManager()
        {
            _document = null;
            _printOptions = new C1PrintOptions();
            _printDocument = new PrintDocument();
        }

        /// <summary>
        /// Any IEnumerable is accepted. A null value fails every `is` test and returns false.
        /// </summary>
        public static bool IsSupportedDocument(object document)
        {
            return (document is C1PrintDocument) || (document is C1MultiDocument) || 
                (document is PrintDocument) || (document is System.Collections.IEnumerable);
        }

        public object Document
        {
            get
            {
                return _document;
            }
            // Because of that, the setter rejects null and unsupported types with separate
            // messages.
            set
            {
                if (IsSupportedDocument(value))
                {
                    _document = value;
                }
                else
                {
                    if (value == null)
                    {
                        throw new ArgumentException(C1.FenleVel.Localization.Strings.PrintErrorNullDocument);
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(C1.FenleVel.Localization.Strings.PrintErrorUnsupportedDocumentTypeFmt, value.GetType()));
                    }
                }
            }
        }
        public C1PrintOptions PrintOptions
        {
            get
            {
                return _printOptions;
            }
            set
            {
                _printOptions = value;
            }
        }
        public OutputRange Range
        {
            get
            {
                return _range;
            }
            set
            {
                _range = value;
            }
        }
        /// <summary>
        /// Reads from the internal PrintDocument, so it shows the printer from the last Print call
        /// that passed settings, or the default printer.
        /// </summary>
        public string PrinterName
        {
            get
            {
                return _printDocument.PrinterSettings.PrinterName;
            }
        }

        public void Print(PrinterSettings printerSettings)
        {
            Print(printerSettings, null);
        }

        /// <summary>
        /// When printerSettings is null, the PrintDocument keeps its current settings and
        /// defaultPageSettings is ignored. Otherwise the page settings are pointed at the chosen
        /// printer whenever they name a different one, so paper sizes and printable area come from
        /// the same printer.
        /// </summary>
        public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings)
        {
            if (printerSettings != null)
            {
                if (defaultPageSettings != null)
                {
                    if (defaultPageSettings.PrinterSettings.PrinterName != printerSettings.PrinterName)
                    {
                        defaultPageSettings.PrinterSettings = printerSettings;
                    }
                }
                else
                {
                    if (printerSettings.DefaultPageSettings.PrinterSettings.PrinterName != printerSettings.PrinterName)
                    {
                        printerSettings.DefaultPageSettings.PrinterSettings = printerSettings;
                    }
                }
                _printDocument.PrinterSettings = printerSettings;

                if (defaultPageSettings != null)
                {
                    _printDocument.DefaultPageSettings = defaultPageSettings;
                }
            }

            // StandardPrintController sends output to the printer without a status dialog.
            _printDocument.PrintController = new StandardPrintController();
            if (_document is C1PrintDocument)
            {
                _printDocument.DocumentName = ((C1PrintDocument)_document).DocumentInfo.Title;
            }
            else if (_document is C1MultiDocument)
            {
                _printDocument.DocumentName = ((C1MultiDocument)_document).DocumentName;
            }
            if (string.IsNullOrEmpty(_printDocument.DocumentName))
            {
                _printDocument.DocumentName = C1.FenleVel.Localization.Strings.DefaultPrintJobName;
            }

            // The handlers are added for each call and removed in finally, so repeated Print calls
            // do not stack duplicate handlers. Removal works because delegates to the same
            // instance method compare equal.
            _printDocument.BeginPrint += new PrintEventHandler(_printDocument_BeginPrint);
            _printDocument.EndPrint += new PrintEventHandler(_printDocument_EndPrint);
            _printDocument.QueryPageSettings += new QueryPageSettingsEventHandler(_printDocument_QueryPageSettings);
            _printDocument.PrintPage += new PrintPageEventHandler(_printDocument_PrintPage);

            try
            {
                // Usage information is stamped before printing starts, so it is recorded even if
                // the print then fails or is cancelled.
                UsageInfo usageInfo = null;
                if (_document is C1PrintDocument)
                {
                    usageInfo = ((C1PrintDocument)_document).UsageInfo;
                }
                if (usageInfo != null)
                {
                    usageInfo.PrintedDateTime = DateTime.Now;
                    usageInfo.LastPrinterName = _printDocument.PrinterSettings.PrinterName;
                }
                _printDocument.Print();
            }
            catch (Exception ex)
            {
                // If Error has subscribers, the exception goes to them and is swallowed. With no
                // subscribers it is rethrown with its original stack.
                if (_error != null)
                {
                    _error(this, new System.IO.ErrorEventArgs(ex));
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                _printDocument.BeginPrint -= new PrintEventHandler(_printDocument_BeginPrint);
                _printDocument.EndPrint -= new PrintEventHandler(_printDocument_EndPrint);
                _printDocument.QueryPageSettings -= new QueryPageSettingsEventHandler(_printDocument_QueryPageSettings);
                _printDocument.PrintPage -= new PrintPageEventHandler(_printDocument_PrintPage);
            }
        }

        public event C1.Win.LongOperationEventHandler LongOperation
        {
            add
            {
                _longOperation += value;
            }
            remove
            {
                _longOperation -= value;
            }
        }

        public event System.IO.ErrorEventHandler Error
        {
            add
            {
                _error += value;
            }
            remove
            {
                _error -= value;
            }
        }

        public event PrintQueryPageSettingsEventHandler QueryPageSettings
        {
            add
            {
                _queryPageSettings += value;
            }
            remove
            {
                _queryPageSettings -= value;
            }
        }

        public event AdjustPrintPageEventHandler AdjustPrintPage
        {
            add
            {
                _adjustPrintPage += value;
            }
            remove
            {
                _adjustPrintPage -= value;
            }
        }

        /// <summary>
        /// Steps forward through Range while the current number has no page. It stops at the first
        /// existing page, once the number reaches _maxPageNumber, or at 0. Example: with 5 pages
        /// and a first page of 7, the loop never runs because 7 &lt; 5 is false, so false is
        /// returned.
        /// </summary>
        private bool _validatePage()
        {
            while (!_pageExists(_currPageNo) && _currPageNo < _maxPageNumber && _currPageNo != 0)
            {
                _currPageNo = Range.GetNextPage(_currPageNo);
            }
            return _pageExists(_currPageNo);
        }
        private bool _pageExists(int pageNo)
        {
            if (_pages != null)
            {
                // Example: with 3 pages, page 3 passes (3 - 1 < 3), while page 4 and page 0 fail.
                return pageNo > 0 && pageNo - 1 < _pages.Count;
            }
            else
            {
                IC1Document c1Doc = Utils.AsC1Document(_document);
                if (c1Doc != null)
                {
                    return pageNo > 0 && pageNo - 1 < c1Doc.PageCount;
                }
                else
                {
                    // With no page list and a document that is not an IC1Document, page existence
                    // cannot be decided, so an exception is thrown.
                    throw new Exception(C1.FenleVel.Localization.Strings.Export.ErrorUnknownDocType);
                }
            }
        }

        private void _printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // _maxPageNumber is set from GetPages and bounds both _validatePage and
            // _totalPageCount.
            _pages = C1.FenleVel.Export.ExportUtil.GetPages(_document, out _maxPageNumber);
            _currPageNo = Range.GetFirstPage();
            _totalPageCount = Math.Min(Range.PageCount, _maxPageNumber);
            _currPageIdx = 0;

            // Cancelling here stops the job before any page is queried when Range selects no
            // existing page.
            if (!_validatePage())
            {
                e.Cancel = true;
                return;
            }

            if (_longOperation != null)
            {
                // Reports progress 0 at the start. A subscriber can cancel the whole job by
                // setting Cancel.
                C1.Win.LongOperationEventArgs lo = new C1.Win.LongOperationEventArgs(0, true);
                _longOperation(this, lo);
                e.Cancel = lo.Cancel;
            }
        }
        private void _printDocument_EndPrint(object sender, PrintEventArgs e)
        {
            // Drops the page list so the next Print reloads it. Progress 1 marks the end.
            _pages = null;
            _maxPageNumber = 0;

            if (_longOperation != null)
            {
                C1.Win.LongOperationEventArgs lo = new C1.Win.LongOperationEventArgs(1, true);
                _longOperation(this, lo);
                e.Cancel = lo.Cancel;
            }
        }
        private void _printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            // User handlers run first, so changes they make to e.PageSettings are used by the
            // layout below.
            if (_queryPageSettings != null)
            {
                _queryPageSettings(this, e);
            }

            if (!_validatePage())
            {
                e.Cancel = true;
                return;
            }

            // The page is rendered without GDI line drawing, whitening or metafile comments, and
            // it includes input controls.
            PageDrawParams drawParams = new PageDrawParams();
            drawParams.EmfType = null;
            drawParams.RenderInputControls = true;
            drawParams.SmoothingMode = SmoothingMode.Default;
            drawParams.UseGdiToDrawLinesWhenPossible = false;
            drawParams.Whiten = false;
            drawParams.WriteMetafileComments = false;
            _currPageMetafile = C1.FenleVel.Export.ExportUtil.GetPageMetafile(_currPageNo, _pages, _document, drawParams);

            SizeF sourcePageSize;
            RectangleF bodyRect;
            // The source page size and body rectangle come from the resolved page when the
            // document is a C1PrintDocument or C1MultiDocument. For any other document they come
            // from the metafile and the current page settings.
            if (Utils.IsC1PrintDocument(_document))
            {
                var resPage = Utils.AsC1PrintDocument(_document).Pages[_currPageNo - 1].ResolvedPage;
                PrintingUtil.LayoutPage(resPage, UnitTypeEnum.InHs, 0, 0, out sourcePageSize, out bodyRect);
                // With AutoPaperSize, the first printer paper whose Kind matches the page's
                // PaperKind is selected. If none matches, the paper size stays as it was.
                if (PrintOptions.AutoPaperSize)
                {
                    foreach (PaperSize paperSize in e.PageSettings.PrinterSettings.PaperSizes)
                    {
                        if (paperSize.Kind == resPage.PageSettings.PaperKind)
                        {
                            e.PageSettings.PaperSize = paperSize;
                            break;
                        }
                    }
                }
            }
            else if (_document is C1MultiDocument)
            {
                PrintingUtil.LayoutPage(((C1MultiDocument)_document).GetResolvedPage(_currPageNo - 1), UnitTypeEnum.InHs, 0, 0, out sourcePageSize, out bodyRect);
            }
            else
            {
                PrintingUtil.LayoutPage(_currPageMetafile, e.PageSettings, UnitTypeEnum.InHs, 0, 0, out sourcePageSize, out bodyRect);
            }

            // Paper size and printable area are in hundredths of an inch. In landscape both are
            // rotated by the printer's landscape angle so they describe the sheet in the
            // orientation it is drawn.
            SizeF pageSize = new SizeF(e.PageSettings.PaperSize.Width, e.PageSettings.PaperSize.Height);
            _currPrintableArea = e.PageSettings.PrintableArea;
            if (e.PageSettings.Landscape)
            {
                PrintingUtil.RotatePaper(PrintingUtil.PaperRotationAngle(e.PageSettings.PrinterSettings.LandscapeAngle), ref pageSize, ref _currPrintableArea);
            }
            bool landscapeSwap;
            double scale;
            PointF printPageOffset;
            // Works out where the source page goes on the sheet and at what scale, and whether
            // orientation must be flipped. _currPageRect combines the offset with the source size
            // multiplied by scale.
            PrintingUtil.LayoutPrintPage(pageSize, _currPrintableArea, e.PageSettings.PrinterSettings.LandscapeAngle, sourcePageSize, bodyRect, PrintOptions, out printPageOffset, out scale, out landscapeSwap);
            _currPageRect = new RectangleF(printPageOffset, DrawingUtil.ZoomSize(sourcePageSize, scale));
            if (landscapeSwap)
            {
                e.PageSettings.Landscape = !e.PageSettings.Landscape;
            }
        }
        private void _printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            if (_longOperation != null)
            {
                // Progress is pages done divided by total. Example: before the third of 4 pages, 2
                // / 4 = 0.5.
                C1.Win.LongOperationEventArgs lo = new C1.Win.LongOperationEventArgs((double)_currPageIdx / (double)_totalPageCount, true);
                _longOperation(this, lo);
                e.Cancel = lo.Cancel;
            }

            bool handled = false;
            if (_adjustPrintPage != null)
            {
                // Handlers get the current page metafile and may replace the printable area, which
                // is read back and used both for the default drawing and for the bounds rectangle.
                // Setting Handled skips the default drawing.
                AdjustPrintPageEventArgs x = new AdjustPrintPageEventArgs(this, _currPageMetafile, _currPrintableArea, e);
                _adjustPrintPage(this, x);
                _currPrintableArea = x.PrintableArea;
                handled = x.Handled;
            }

            if (!handled)
            {
                if (!PrintOptions.PrintAsBitmap)
                {
                    // The Graphics origin is at the top-left of the printable area, so the page
                    // rectangle is shifted back by the printable area's position. Example:
                    // printable X of 25 moves a page at X 0 to X -25.
                    _currPageRect.Offset(-_currPrintableArea.X, -_currPrintableArea.Y);
                    e.Graphics.DrawImage(_currPageMetafile, _currPageRect);
                }
                else
                {
                    // The bitmap path draws only the printable area, rendered at device
                    // resolution, into a rectangle of that size at the origin. The using block
                    // disposes the clipped bitmap after drawing.
                    RectangleF target = new RectangleF(0, 0, _currPrintableArea.Width, _currPrintableArea.Height);
                    using (Image clippedImage = ScaleClipMetafile(e.Graphics))
                    {
                        e.Graphics.DrawImage(clippedImage, target);
                    }
                }
            }

            if (PrintOptions.DrawPrintableAreaBounds)
            {
                Rectangle r = new Rectangle(0, 0, (int)Math.Round(_currPrintableArea.Width), (int)Math.Round(_currPrintableArea.Height));
                // Outlines the printable area, drawn at the origin, with the configured pen or
                // black if none is set.
                e.Graphics.DrawRectangle(PrintOptions.PrintableAreaBoundsPen ?? Pens.Black, r);
            }

            // The next page's metafile is built again in QueryPageSettings.
            _currPageMetafile = null;

            _currPageNo = Range.GetNextPage(_currPageNo);
            // HasMorePages is false once Range moves past the last existing page, which ends the
            // job.
            e.HasMorePages = _validatePage();

            _currPageIdx++;
        }

        /// <summary>
        /// Renders the whole page into a bitmap at the target's DPI, then crops out the printable
        /// area. Sizes in hundredths of an inch are multiplied by DPI / 100. Example: an 850 x 1100
        /// page at 600 DPI gives a 5100 x 6600 bitmap. The full-page bitmap is disposed here, and
        /// the caller owns the cropped bitmap that is returned.
        /// </summary>
        Image ScaleClipMetafile(Graphics targetGraphics)
        {
            Size pageSize = new Size(
                (int) Math.Round(_currPageRect.Width * targetGraphics.DpiX / 100),
                (int) Math.Round(_currPageRect.Height * targetGraphics.DpiY / 100)
            );
            Bitmap bm = new Bitmap(pageSize.Width, pageSize.Height);
            bm.SetResolution(targetGraphics.DpiX, targetGraphics.DpiY);
            using (Graphics pageGraphics = Graphics.FromImage(bm))
            {
                pageGraphics.PageUnit = GraphicsUnit.Pixel;
                pageGraphics.DrawImage(_currPageMetafile, new Rectangle(0, 0, pageSize.Width, pageSize.Height));
            }

            RectangleF source = new RectangleF(
                _currPrintableArea.X * targetGraphics.DpiX / 100,
                _currPrintableArea.Y * targetGraphics.DpiY / 100,
                _currPrintableArea.Width * targetGraphics.DpiX / 100,
                _currPrintableArea.Height * targetGraphics.DpiY / 100);
            Bitmap clipped = new Bitmap((int) Math.Round(source.Width), (int) Math.Round(source.Height));
            clipped.SetResolution(targetGraphics.DpiX, targetGraphics.DpiY);
            using (Graphics clippedGraphics = Graphics.FromImage(clipped))
            {
                clippedGraphics.PageUnit = GraphicsUnit.Pixel;
                clippedGraphics.DrawImage(bm, new RectangleF(0, 0, source.Width, source.Height), source, GraphicsUnit.Pixel);
            }
            bm.Dispose();
            return clipped;
        }
    }
}


namespace C1.FenleVel
{
    /// <summary>
    /// Carries one page's print state to AdjustPrintPage handlers. Only PrintableArea and Handled
    /// are writable, and C1PrintManager reads both back after the handlers run.
    /// </summary>
    public class AdjustPrintPageEventArgs
    {
        private bool _handled;
        private C1PrintManager _printManager;
        private Image _pageImage;
        private PrintPageEventArgs _printPageEventArgs;
        private RectangleF _printableArea = RectangleF.Empty;

        public AdjustPrintPageEventArgs()
        {
        }

        public AdjustPrintPageEventArgs(C1PrintManager printManager, Image pageImage, RectangleF printableArea, PrintPageEventArgs printPageEventArgs)
        {
            _printManager = printManager;
            _pageImage = pageImage;
            _printPageEventArgs = printPageEventArgs;
            _printableArea = printableArea;
        }

        public C1PrintManager PrintManager
        {
            get
            {
                return _printManager;
            }
        }
        /// <summary>
        /// The metafile of the page being printed. C1PrintManager drops its reference to it once
        /// the page is done.
        /// </summary>
        public Image PageImage
        {
            get
            {
                return _pageImage;
            }
        }
        public PrintPageEventArgs PrintPageEventArgs
        {
            get
            {
                return _printPageEventArgs;
            }
        }
        public RectangleF PrintableArea
        {
            get
            {
                return _printableArea;
            }
            set
            {
                _printableArea = value;
            }
        }
        public bool Handled
        {
            get
            {
                return _handled;
            }
            set
            {
                _handled = value;
            }
        }
    }
}
