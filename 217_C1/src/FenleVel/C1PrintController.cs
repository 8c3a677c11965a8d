using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using C1.Util.Win;

using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Runtime.Serialization.Formatters;


namespace C1.FenleVel
{
    /// <summary>
    /// Custom print controller used by <see cref="PrintPreviewControl"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1PrintController : PreviewPrintController
    {
        /// <summary>
        /// Receives one Metafile per printed page; the list is cleared at the start of each print
        /// job.
        /// </summary>
        IList _pages;
        Metafile _currentPage;
        Graphics _g;
        bool _adjustForPrinterPhysicalOffset = false;

        /// <summary>
        /// Reference device context that every page metafile is created against; it exists only
        /// between OnStartPrint and OnEndPrint.
        /// </summary>
        IntPtr _refDC = IntPtr.Zero;
        Point _refOffset = Point.Empty;
        PointF _refDpi = PointF.Empty;


        /// <summary>
        /// Creates new instance of <see cref="C1PrintController"/> controller.
        /// </summary>
        /// <param name="pages">List of metafiles.</param>
        /// <param name="adjustForPrinterPhysicalOffset">Type boolean that shows whether need to adjust 
        /// physical offset. Value for True if the document is printed from the print preview control or
        /// less then the full page program.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1PrintController(IList pages, bool adjustForPrinterPhysicalOffset)
            : base()
        {
            _adjustForPrinterPhysicalOffset = adjustForPrinterPhysicalOffset;
            _pages = pages;
        }

        /// <summary>
        /// This method is called when the document's Print() method
        /// is executed, before the first page of the document is printed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            // Exceptions from the base start-of-print handling are swallowed so that page capture
            // can still go ahead.
            try
            {
                base.OnStartPrint(document, e);
            }
            catch
            {
            }
            _pages.Clear();

            _refDC = CreateBestReferenceDC(ref _refOffset, ref _refDpi);
            // The printer's physical margin is only applied when adjustment was requested;
            // otherwise pages start at the paper's top-left corner.
            if (!this._adjustForPrinterPhysicalOffset)
            {
                _refOffset = Point.Empty;
            }
        }

        /// <summary>
        /// This method is called after the last page of the document
        /// has been printed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
        {
            if (Win32.ReleaseDC(IntPtr.Zero, _refDC) == 0)
            {
                Win32.DeleteDC(_refDC);
            }
            _refDC = IntPtr.Zero;
            base.OnEndPrint(document, e);
        }

        /// <summary>
        /// This method is called before each page is printed.
        /// It returns document's Graphics object used as drawing surface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
        {
            // PageBounds is in hundredths of an inch, so it is scaled to reference pixels. At 300
            // dpi, a width of 850 gives 850 / 100 * 300 = 2550 pixels.
            RectangleF refPageBound = new RectangleF(
                0, 0, 
                e.PageBounds.Width  / 100F * _refDpi.X, 
                e.PageBounds.Height / 100F * _refDpi.Y
            );
            // Shifting the frame by the physical offset lines up metafile coordinates with the
            // printable area of the reference device.
            refPageBound.Offset(-_refOffset.X, -_refOffset.Y);

            EmfType emfType = C1PrintOptions.MsPrintDocumentPrintEmfType;
            Metafile mf = new Metafile(_refDC, refPageBound, MetafileFrameUnit.Pixel, emfType);
            _currentPage = mf;
            _g = Graphics.FromImage(mf);

            return _g;
        }

        /// <summary>
        /// Enumeration callback that copies each record into the current page metafile; returning
        /// true keeps the enumeration going.
        /// </summary>
        bool OffsetCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)
        {
            byte[] dataArray = new byte[dataSize];
            if (dataSize > 0)
            {
                Marshal.Copy(data, dataArray, 0, dataSize);
            }

            _currentPage.PlayRecord(recordType, flags, dataSize, dataArray);
            return true;
        }

        /// <summary>
        /// This method is called after each page is printed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
        {
            // The Graphics is disposed before the metafile is stored, which completes the
            // metafile's recording.
            _g.Dispose();
            _pages.Add(_currentPage);
            _currentPage = null;
            // Lets the UI process messages between pages while printing.
            Application.DoEvents();
        }


        /// <summary>
        /// Prefers an information context for a printer found by FindBestPrinter(300) and reads its
        /// physical offset and DPI. Otherwise it falls back to the screen DC at screen DPI with
        /// zero offset.
        /// </summary>
        static IntPtr CreateBestReferenceDC(ref Point printerPhysicalOffset, ref PointF dpi)
        {
            IntPtr dc;

            string printerName = PrinterUtil.FindBestPrinter(300);
            if (printerName != String.Empty)
            {
                dc = PrinterUtil.CreatePrinterIC(printerName);
                if (dc != IntPtr.Zero)
                {
                    printerPhysicalOffset.X = Win32.GetDeviceCaps(dc, (int)DeviceCap.PHYSICALOFFSETX);
                    printerPhysicalOffset.Y = Win32.GetDeviceCaps(dc, (int)DeviceCap.PHYSICALOFFSETY);
                    dpi.X = Win32.GetDeviceCaps(dc, (int)DeviceCap.LOGPIXELSX);
                    dpi.Y = Win32.GetDeviceCaps(dc, (int)DeviceCap.LOGPIXELSY);
                    return dc;
                }
            }

            printerPhysicalOffset = Point.Empty;
            dpi.X = GraphicsUtils.ScreenDpiX;
            dpi.Y = GraphicsUtils.ScreenDpiY;
            dc = Win32.GetDC(IntPtr.Zero);
            return dc;
        }


        // Function must return ArrayList of Metafile items
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ArrayList MakePageImageList(PrintDocument doc)
        {
            ArrayList pages = new ArrayList();

            // Physical offset adjustment is turned on only when the document also implements
            // IBindingList.
            var _adjustForPrinterPhysicalOffset = doc is System.ComponentModel.IBindingList;
            PrintController printController = new C1PrintController(pages, _adjustForPrinterPhysicalOffset);
            PrintController prevController = doc.PrintController;
            // The document's own controller is swapped out only for the duration of Print; it is
            // restored even if Print throws.
            doc.PrintController = printController;
            try
            {
                doc.Print();
            }
            finally
            {
                doc.PrintController = prevController;
            }

            return pages;
        }
    }
}
