using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.FenleVel
{
    // The print manager the preview pane (026, FenleVelPane.PrintingAndProperties) prints with, written from the pane's calls:
    // System.Drawing.Printing's PrintDocument over the generated pages (C1PrintDocument, C1MultiDocument) or the pane's
    // page images (an enumerable of images), laid out on the paper with 217's own PrintingUtil and the print options.
    // src/FenleVel/C1PrintManager.cs (the same names) draws the pages' metafiles of the engine's ExportUtil, which this
    // engine does not make: it stays out and takes over when those build. Pages are drawn as bitmaps of PrintDpi.

    /// <summary>The page about to be drawn on the printer: a handler may draw it itself (Handled) or change the printable area.</summary>
    public class AdjustPrintPageEventArgs
    {
        public AdjustPrintPageEventArgs(C1PrintManager printManager, Image pageImage, RectangleF printableArea, PrintPageEventArgs printPageEventArgs)
        {
            PrintManager = printManager;
            PageImage = pageImage;
            PrintableArea = printableArea;
            PrintPageEventArgs = printPageEventArgs;
        }

        public C1PrintManager PrintManager { get; private set; }

        public Image PageImage { get; private set; }

        public PrintPageEventArgs PrintPageEventArgs { get; private set; }

        public RectangleF PrintableArea { get; set; }

        public bool Handled { get; set; }
    }

    /// <summary>Prints documents, multi-documents and enumerables of page images.</summary>
    public class C1PrintManager
    {
        /// <summary>The resolution the pages are drawn at for the printer.</summary>
        private const float PrintDpi = 300f;

        private object _document;
        private C1PrintOptions _printOptions = new C1PrintOptions();
        private OutputRange _range = OutputRange.All;
        private readonly PrintDocument _printDocument = new PrintDocument();

        private IList _pages;
        private int _currPageNo;
        private int _currPageIdx;
        private int _totalPageCount;
        private Image _currPageImage;
        private RectangleF _currPageRect;
        private RectangleF _currPrintableArea;

        private C1.Win.LongOperationEventHandler _longOperation;
        private System.IO.ErrorEventHandler _error;
        private AdjustPrintPageEventHandler _adjustPrintPage;
        private PrintQueryPageSettingsEventHandler _queryPageSettings;

        public static bool IsSupportedDocument(object document)
        {
            return Utils.IsC1PrintDocument(document) || document is C1MultiDocument || document is PrintDocument || document is IEnumerable;
        }

        public object Document
        {
            get { return _document; }
            set
            {
                if (value == null)
                    throw new ArgumentException("The document to print cannot be null.");
                if (!IsSupportedDocument(value))
                    throw new ArgumentException(string.Format("Cannot print a document of type {0}.", value.GetType()));
                _document = value;
            }
        }

        public C1PrintOptions PrintOptions
        {
            get { return _printOptions; }
            set { _printOptions = value ?? new C1PrintOptions(); }
        }

        public OutputRange Range
        {
            get { return _range; }
            set { _range = value ?? OutputRange.All; }
        }

        /// <summary>The name of the printer the document prints on.</summary>
        public string PrinterName
        {
            get { return _printDocument.PrinterSettings.PrinterName; }
        }

        public event C1.Win.LongOperationEventHandler LongOperation
        {
            add { _longOperation += value; }
            remove { _longOperation -= value; }
        }

        public event System.IO.ErrorEventHandler Error
        {
            add { _error += value; }
            remove { _error -= value; }
        }

        public event AdjustPrintPageEventHandler AdjustPrintPage
        {
            add { _adjustPrintPage += value; }
            remove { _adjustPrintPage -= value; }
        }

        public event PrintQueryPageSettingsEventHandler QueryPageSettings
        {
            add { _queryPageSettings += value; }
            remove { _queryPageSettings -= value; }
        }

        /// <summary>Prints the document's pages of Range on the printer of <paramref name="printerSettings"/> (the default when null).</summary>
        public bool Print(PrinterSettings printerSettings, PageSettings defaultPageSettings)
        {
            if (_document == null)
                throw new InvalidOperationException("No document to print.");
            PrintDocument printDoc = _document as PrintDocument;
            if (printDoc != null)
            {
                // A PrintDocument prints itself.
                if (printerSettings != null)
                    printDoc.PrinterSettings = printerSettings;
                return PrintCatching(printDoc);
            }
            if (printerSettings != null)
                _printDocument.PrinterSettings = printerSettings;
            if (defaultPageSettings != null)
                _printDocument.DefaultPageSettings = (PageSettings)defaultPageSettings.Clone();
            C1PrintDocument c1doc = Utils.AsC1PrintDocument(_document);
            _printDocument.DocumentName = c1doc != null && c1doc.DocumentInfo != null && !string.IsNullOrEmpty(c1doc.DocumentInfo.Title)
                ? c1doc.DocumentInfo.Title
                : _document is C1MultiDocument ? ((C1MultiDocument)_document).DocumentName : "document";
            _printDocument.BeginPrint += BeginPrint;
            _printDocument.QueryPageSettings += PrintQueryPageSettings;
            _printDocument.PrintPage += PrintPage;
            _printDocument.EndPrint += EndPrint;
            try
            {
                return PrintCatching(_printDocument);
            }
            finally
            {
                _printDocument.BeginPrint -= BeginPrint;
                _printDocument.QueryPageSettings -= PrintQueryPageSettings;
                _printDocument.PrintPage -= PrintPage;
                _printDocument.EndPrint -= EndPrint;
            }
        }

        private bool PrintCatching(PrintDocument printDoc)
        {
            try
            {
                printDoc.Print();
                return true;
            }
            catch (Exception ex)
            {
                if (_error == null)
                    throw;
                _error(this, new System.IO.ErrorEventArgs(ex));
                return false;
            }
        }

        /// <summary>The pages to print: the engine's pages, or the images of an enumerable.</summary>
        private IList GetPages()
        {
            C1PrintDocument c1doc = Utils.AsC1PrintDocument(_document);
            if (c1doc != null)
                return c1doc.Pages;
            if (_document is C1MultiDocument)
                return (IList)((C1MultiDocument)_document).GetPages();
            List<object> pages = new List<object>();
            foreach (object o in (IEnumerable)_document)
                pages.Add(o);
            return pages;
        }

        private bool ValidPage()
        {
            return _currPageNo >= 1 && _currPageNo <= _pages.Count;
        }

        private void BeginPrint(object sender, PrintEventArgs e)
        {
            _pages = GetPages();
            _totalPageCount = Math.Max(1, Math.Min(_range.PageCount, _pages.Count));
            _currPageNo = _range.GetFirstPage();
            _currPageIdx = 0;
            if (!ValidPage())
                e.Cancel = true;
        }

        private void EndPrint(object sender, PrintEventArgs e)
        {
            DisposePageImage();
            _pages = null;
        }

        private void DisposePageImage()
        {
            if (_currPageImage != null && _pages != null && !_pages.Contains(_currPageImage))
                _currPageImage.Dispose();
            _currPageImage = null;
        }

        private void PrintQueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            if (_queryPageSettings != null)
                _queryPageSettings(this, e);
            if (!ValidPage())
            {
                e.Cancel = true;
                return;
            }
            object page = _pages[_currPageNo - 1];
            SizeF sourcePageSize;
            RectangleF bodyRect;
            Page c1page = page as Page;
            if (c1page != null)
            {
                _currPageImage = c1page.ToBitmap(PrintDpi);
                ResolvedPage resPage = c1page.ResolvedPage;
                PrintingUtil.LayoutPage(resPage, UnitTypeEnum.InHs, 0, 0, out sourcePageSize, out bodyRect);
                if (PrintOptions.AutoPaperSize)
                {
                    foreach (PaperSize paperSize in e.PageSettings.PrinterSettings.PaperSizes)
                        if (paperSize.Kind == resPage.PageSettings.PaperKind)
                        {
                            e.PageSettings.PaperSize = paperSize;
                            break;
                        }
                }
            }
            else
            {
                _currPageImage = (Image)page;
                PrintingUtil.LayoutPage(_currPageImage, e.PageSettings, UnitTypeEnum.InHs, 0, 0, out sourcePageSize, out bodyRect);
            }
            SizeF paper = new SizeF(e.PageSettings.PaperSize.Width, e.PageSettings.PaperSize.Height);
            _currPrintableArea = e.PageSettings.PrintableArea;
            if (e.PageSettings.Landscape)
                PrintingUtil.RotatePaper(PrintingUtil.PaperRotationAngle(e.PageSettings.PrinterSettings.LandscapeAngle), ref paper, ref _currPrintableArea);
            PointF offset;
            double scale;
            bool landscapeSwap;
            PrintingUtil.LayoutPrintPage(paper, _currPrintableArea, e.PageSettings.PrinterSettings.LandscapeAngle, sourcePageSize, bodyRect, PrintOptions, out offset, out scale, out landscapeSwap);
            _currPageRect = new RectangleF(offset, DrawingUtil.ZoomSize(sourcePageSize, scale));
            if (landscapeSwap)
                e.PageSettings.Landscape = !e.PageSettings.Landscape;
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            if (_longOperation != null)
            {
                C1.Win.LongOperationEventArgs lo = new C1.Win.LongOperationEventArgs((double)_currPageIdx / _totalPageCount, true);
                _longOperation(this, lo);
                e.Cancel = lo.Cancel;
            }
            bool handled = false;
            if (_adjustPrintPage != null)
            {
                AdjustPrintPageEventArgs x = new AdjustPrintPageEventArgs(this, _currPageImage, _currPrintableArea, e);
                _adjustPrintPage(this, x);
                _currPrintableArea = x.PrintableArea;
                handled = x.Handled;
            }
            if (!handled && _currPageImage != null)
            {
                _currPageRect.Offset(-_currPrintableArea.X, -_currPrintableArea.Y);
                e.Graphics.DrawImage(_currPageImage, _currPageRect);
            }
            if (PrintOptions.DrawPrintableAreaBounds)
            {
                Rectangle r = new Rectangle(0, 0, (int)Math.Round(_currPrintableArea.Width), (int)Math.Round(_currPrintableArea.Height));
                e.Graphics.DrawRectangle(PrintOptions.PrintableAreaBoundsPen ?? Pens.Black, r);
            }
            DisposePageImage();
            _currPageNo = _range.GetNextPage(_currPageNo);
            e.HasMorePages = ValidPage();
            _currPageIdx++;
        }
    }
}
