/*
 * Prints a C1PrintDocument's pages through the PrintDocument event sequence. OnBeginPrint syncs
 * settings, regenerates when needed and turns the printer range into zero-based indices in
 * _currPage and _lastPage. OnPrintPage draws one page per call and advances _currPage, and
 * OnEndPrint resets the range.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.FenleVel
{
    // PrintDocument interface implementation based on PrintDocument provided
    // in .NET Framework
    internal abstract class PrintDocumentBase : PrintDocument
    {
        // printing state
        private int _currPage;
        private int _lastPage;

        protected abstract C1PrintDocument C1Document
        {
            get;
        }

        protected abstract bool IsC1DocumentDirty();

        protected abstract void GenerateC1Document();

        public abstract bool CopyPropertiesToC1Document();

        public abstract void CopyPropertiesFromC1Document();

        // locate the printable area
        private Rectangle GetPhysicalPageBounds(PrintPageEventArgs e)
        {
            // ** calculate default page margins, in pixels
            double xOfs, yOfs;
            PrintingUtil.GetPhysOffset(e.Graphics, out xOfs, out yOfs);
            Rectangle pb = e.PageBounds;
            // Moves the bounds up and left by the physical offset in hundredths of an inch, so the
            // image is placed relative to the paper edge rather than the printable-area origin.
            pb.Offset(Utils.Round(-xOfs), Utils.Round(-yOfs));
            return pb;
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            // CopyPropertiesToC1Document is evaluated first, so it runs on every print.
            if (CopyPropertiesToC1Document() || (C1Document.Pages.Count == 0) || IsC1DocumentDirty())
            {
                GenerateC1Document();
            }

            _currPage = 0;
            _lastPage = C1Document.Pages.Count - 1;
            switch (PrinterSettings.PrintRange)
            {
                case PrintRange.Selection:
                    // Printer page numbers start at 1. For example, SomePages from 2 to 5 on a
                    // 10-page document gives indices 1 to 4, and a ToPage of 20 clamps to 9.
                    _currPage = _lastPage = Math.Max(_currPage, PrinterSettings.FromPage - 1);
                    break;
                case PrintRange.SomePages:
                    _currPage = Math.Max(_currPage, PrinterSettings.FromPage - 1);
                    _lastPage = Math.Min(_lastPage, PrinterSettings.ToPage - 1);
                    break;
            }

            e.Cancel = C1Document.Pages.Count <= 0;
            base.OnBeginPrint(e);
        }

        protected override void OnEndPrint(PrintEventArgs e)
        {
            base.OnEndPrint(e);
            // Resetting the range keeps one job's page range from limiting the next job.
            PrinterSettings.PrintRange = PrintRange.AllPages;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            Rectangle pb = GetPhysicalPageBounds(e);

            if (_currPage < C1Document.Pages.Count)
            {
                using (Image metafile = C1Document.Pages[_currPage].AsMetafile(
                    C1Document.CreationGraphics, C1Document.EmfType, /*raster=*/true, /*addBgOncePriorToRasterize=*/true))
                {
                    e.Graphics.DrawImage(metafile, pb);
                }
            }
            else
            {
                e.Graphics.DrawRectangle(Pens.Black, e.MarginBounds);
            }
            // This is set before the increment, so when _currPage and _lastPage are both 4 this
            // page is the last one.
            e.HasMorePages = _currPage < _lastPage;
            ++_currPage;

            base.OnPrintPage(e);
            // base.OnPrintPage raises PrintPage, and a handler that cancels ends the job.
            if (e.Cancel)
                e.HasMorePages = false;
        }
    }
}
