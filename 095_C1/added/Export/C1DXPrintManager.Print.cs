// The print job of the Direct2D print manager (C1DXPrintManager.InternalPrint), in no part: written from its callers
// (C1PrintManager.Print, which hands it the completed options) and its own PrintPage/DrawContent, which draw each page
// into a command list for a Direct2D print control. The pages are those of the options' output range, else of the
// printer settings' range, each drawn at 96 units an inch on the paper of the page settings (turned for landscape),
// fitted to the paper or to its printable area. The print control is the host's (stubs/C1.Util.DX: not here).
using System.Drawing.Printing;
using C1.Util.DX.Direct2D;
using C1.Win.Document.Util;
using C1.Win.Interop;

namespace C1.Win.Document
{
    public partial class C1DXPrintManager
    {
        protected override void InternalPrint(C1PrintOptions options)
        {
            // The first 20% of the progress is the job's start (see PrintPage).
            if (!OnLongOperation(0, true))
                return;

            OutputRange range = options.OutputRange;
            if (range == null)
            {
                int pMin, pMax;
                GetPrintPageRange(options.PrinterSettings, out pMin, out pMax);
                range = new OutputRange(pMin, pMax);
            }
            int pageCount = range.GetPageCount(1, DocumentSource.PageCount);
            if (pageCount <= 0)
                return;

            PageSettings pageSettings = options.PageSettings ?? options.PrinterSettings.DefaultPageSettings;
            // Paper and printable area are in hundredths of an inch: at 96 units an inch, 0.96 units each.
            double paperWidth = pageSettings.PaperSize.Width * 0.96, paperHeight = pageSettings.PaperSize.Height * 0.96;
            var area = pageSettings.PrintableArea;
            var printableArea = new Rect(area.X * 0.96, area.Y * 0.96, area.Width * 0.96, area.Height * 0.96);
            if (pageSettings.Landscape)
            {
                double w = paperWidth;
                paperWidth = paperHeight;
                paperHeight = w;
                printableArea = new Rect(printableArea.Y, printableArea.X, printableArea.Height, printableArea.Width);
            }

            string printerName = options.PrinterSettings.PrinterName;
            using (var graphics = new C1DXGraphics())
            using (var printControl = PrintControl.Create(graphics.Device, graphics.ImagingFactory, printerName, options.PrintJobName))
            {
                int pageNo = 0;
                var pages = range.GetEnumerator(1, DocumentSource.PageCount);
                while (pages.MoveNext())
                {
                    if (!PrintPage(options, printerName, graphics.Context, printControl, graphics, pages.Current - 1,
                        (float)paperWidth, (float)paperHeight, printableArea, pageCount, ref pageNo))
                        return;
                }
                printControl.Close();
            }
        }
    }
}
