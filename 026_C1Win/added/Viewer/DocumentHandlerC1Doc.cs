using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
    // The handler over a C1PrintDocument and the one over the pane's detached pages, in no part: written
    // from the pane's callers (Document, SetFocus, DetachedPreviewDoc) and the other handlers' pattern. The engine's
    // pages are drawn into bitmaps (Page.ToBitmap): libgdiplus records metafiles empty, so the pages are not metafiles.

    /// <summary>Shows the generated pages of a C1PrintDocument.</summary>
    internal class DocumentHandlerC1Doc : DocumentHandlerBase
    {
        private C1PrintDocument _doc;

        public DocumentHandlerC1Doc(FenleVelPane pane, C1PrintDocument doc)
            : base(pane)
        {
            _doc = doc;
        }

        public override object Document
        {
            get { return _doc; }
        }

        public override PageSettings PageSettings
        {
            get
            {
                C1PageSettings ps = _doc.PageLayout == null ? null : _doc.PageLayout.PageSettings;
                if (ps == null)
                    return null;
                // System.Drawing's page settings are in hundredths of an inch (1 point = 100/72 of them).
                SizeF size = ps.GetPageSize();
                RectangleF content = ps.GetContentBounds();
                PageSettings result = _pane != null && _pane.PrinterSettings != null ? new PageSettings(_pane.PrinterSettings) : new PageSettings();
                result.Landscape = ps.Landscape;
                SizeF paper = ps.Landscape ? new SizeF(size.Height, size.Width) : size;
                result.PaperSize = new PaperSize(ps.PaperKind.ToString(), ToHundredths(paper.Width), ToHundredths(paper.Height));
                result.Margins = new Margins(ToHundredths(content.Left), ToHundredths(size.Width - content.Right),
                    ToHundredths(content.Top), ToHundredths(size.Height - content.Bottom));
                return result;
            }
            set
            {
                PageSettings old = PageSettings;
                _doc.PageLayout.PageSettings = C1PageSettings.FromPageSettings(value);
                if (DocumentNeedsReflow(old))
                    Reflow();
            }
        }

        private static int ToHundredths(float points)
        {
            return (int)Math.Round(points * 100f / 72f);
        }

        public override bool CanSetPageSettings
        {
            get { return _doc.PageLayout != null; }
        }

        public override bool Reflowable
        {
            get { return !_doc.DisableUserReflow; }
        }

        public override void Reflow()
        {
            _doc.GeneratePages();
            RefreshPreview();
        }

        public override void RefreshPreview()
        {
            using (new DocumentChangingSection(this))
            {
                _pane.Pages.Clear();
                _pane.Pages.BeginChanges(true);
                try
                {
                    IList<Page> pages = _doc.Pages;
                    for (int i = 0; i < pages.Count; i++)
                    {
                        _pane.Pages.Add(new PreviewPageC1Doc(pages[i], _pane.DpiX));
                        _pane.OnLongOperation((double)(i + 1) / pages.Count, false);
                    }
                }
                finally
                {
                    _pane.Pages.EndChanges();
                }
            }
        }

        public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            if (_doc.PageLayout == null || _doc.PageLayout.PageSettings == null || marginIndex == MarginIndexEnum.Vertical)
                return false;
            C1PageSettings ps = _doc.PageLayout.PageSettings;
            // The pane gives the margin in pixels at its resolution; the page settings keep points.
            Unit margin = new Unit(Math.Max(0, value) * 72.0 / (marginIndex == MarginIndexEnum.Left || marginIndex == MarginIndexEnum.Right ? _pane.DpiX : _pane.DpiY), UnitTypeEnum.Point);
            switch (marginIndex)
            {
                case MarginIndexEnum.Left: ps.LeftMargin = margin; break;
                case MarginIndexEnum.Right: ps.RightMargin = margin; break;
                case MarginIndexEnum.Top: ps.TopMargin = margin; break;
                case MarginIndexEnum.Bottom: ps.BottomMargin = margin; break;
            }
            Reflow();
            return true;
        }

        public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
        {
            Page page = _doc.Pages[pageIdx];
            float zoomX = _pane.DpiX / 72f;
            float zoomY = _pane.DpiY / 72f;
            pageSize = new SizeF(page.Size.Width * zoomX, page.Size.Height * zoomY);
            C1PageSettings ps = _doc.PageLayout == null ? null : _doc.PageLayout.PageSettings;
            RectangleF content = ps == null ? new RectangleF(PointF.Empty, page.Size) : ps.GetContentBounds();
            contentRectangle = new RectangleF(content.X * zoomX, content.Y * zoomY, content.Width * zoomX, content.Height * zoomY);
            headerHeight = footerHeight = 0;
        }

        public override int GetPageNo(int pageIdx)
        {
            IList<Page> pages = _doc.Pages;
            return pageIdx >= 0 && pageIdx < pages.Count ? pages[pageIdx].PageNo : 0;
        }

        /// <summary>
        /// The page of a location of this document (a render object or paragraph run: its first page; a place on a page)
        /// and its rectangle there in pixels at the pane's resolution; false for an object of another document or a page
        /// the pane does not show.
        /// </summary>
        public override bool GetDocumentLocationInfo(IDocumentLocation documentLocation, out int pageIndex, out RectangleF pageRect)
        {
            pageIndex = documentLocation.PageIndex;
            RenderObject renderObject = documentLocation as RenderObject;
            RectangleD r = documentLocation.Location;
            pageRect = new RectangleF(
                (float)Utils.ConvertUnits(r.X, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiX),
                (float)Utils.ConvertUnits(r.Y, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiY),
                (float)Utils.ConvertUnits(r.Width, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiX),
                (float)Utils.ConvertUnits(r.Height, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiY));
            return (renderObject == null || renderObject.Document == _doc) && pageIndex >= 0 && pageIndex < _pane.Pages.Count;
        }

        /// <summary>The hyperlinks of a page over their areas in pixels at the pane's resolution.</summary>
        public override C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx)
        {
            return _doc.GetPageHyperlinks(pageIdx, _pane.DpiX, _pane.DpiY);
        }

        /// <summary>The first anchor of the name the pages show, placed in pixels at the pane's resolution (null when none).</summary>
        public override C1AnchorInfo FindAnchor(string anchorName)
        {
            C1AnchorInfo anchor = _doc.FindAnchor(anchorName);
            int pageIndex;
            RectangleF pageRect;
            if (anchor == null || !GetDocumentLocationInfo(anchor.DocumentLocation, out pageIndex, out pageRect))
                return null;
            return new C1AnchorInfo(anchor.Anchor, new DocumentLocation(anchor.DocumentLocation.PageNo, pageIndex,
                new RectangleD(pageRect.X, pageRect.Y, pageRect.Width, pageRect.Height), UnitTypeEnum.Pixel, _pane.DpiX));
        }

        public override PreviewTextLine[] GetPageTextLines(int pageIdx)
        {
            IList<Page> pages = _doc.Pages;
            if (pageIdx < 0 || pageIdx >= pages.Count)
                return new PreviewTextLine[0];
            float zoomX = _pane.DpiX / 72f;
            float zoomY = _pane.DpiY / 72f;
            List<PreviewTextLine> lines = new List<PreviewTextLine>();
            using (Bitmap measure = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(measure))
            {
                foreach (PageTextLine line in pages[pageIdx].GetTextLines())
                {
                    if (line.Text.Length == 0)
                        continue;
                    // The text's own width in its box, placed by its alignment.
                    float width = Math.Min(line.Box.Width, g.MeasureString(line.Text, line.Font, PointF.Empty, StringFormat.GenericTypographic).Width * 72f / g.DpiX);
                    float left = line.Box.Left;
                    if (line.Alignment == StringAlignment.Center)
                        left += (line.Box.Width - width) / 2;
                    else if (line.Alignment == StringAlignment.Far)
                        left += line.Box.Width - width;
                    RectangleF bounds = new RectangleF(left * zoomX, line.Box.Top * zoomY, width * zoomX, line.Box.Height * zoomY);
                    lines.Add(new PreviewTextLine(line.Text, bounds, line.Font));
                }
            }
            return lines.ToArray();
        }

        public override void BuildVisitedDocumentCaption(ref string documentCaption, ref bool hasAutoDocumentCaption)
        {
            string title = _doc.DocumentInfo == null ? null : _doc.DocumentInfo.Title;
            if (!string.IsNullOrEmpty(title))
            {
                documentCaption = title;
                hasAutoDocumentCaption = false;
            }
        }

        /// <summary>Input controls of the document are not built (RenderInputFragment has no input in this engine).</summary>
        public void SetFocus(RenderInputFragment inputFragment)
        {
        }

        /// <summary>
        /// Runs the actions the document's input objects left for the pane (the pane calls this when its window gets
        /// the actions-ready message): this engine's documents have no input objects, so there are none to run.
        /// </summary>
        public void ExecuteActions()
        {
        }

        protected override Type GetVisitedDocumentStorageType()
        {
            return typeof(VisitedDocumentStorageC1Doc);
        }

        protected override void SaveDocumentToStream(Stream stream)
        {
            VisitedDocumentStorageC1Doc.Keep(stream, _doc);
        }

        protected override void Disposing()
        {
            _doc = null;
            base.Disposing();
        }
    }

    /// <summary>
    /// The visited copy of a C1PrintDocument: the engine reads no saved documents, so the document itself is kept
    /// (the stream holds the key it is kept under).
    /// </summary>
    public class VisitedDocumentStorageC1Doc : VisitedDocumentStorage
    {
        private static readonly Dictionary<Guid, WeakReference> s_documents = new Dictionary<Guid, WeakReference>();

        internal static void Keep(Stream stream, C1PrintDocument doc)
        {
            Guid key = Guid.NewGuid();
            lock (s_documents)
                s_documents[key] = new WeakReference(doc);
            byte[] bytes = key.ToByteArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        protected override object CreateDocument(Stream stream)
        {
            byte[] bytes = new byte[16];
            if (stream.Read(bytes, 0, bytes.Length) != bytes.Length)
                return null;
            WeakReference reference;
            lock (s_documents)
                if (!s_documents.TryGetValue(new Guid(bytes), out reference))
                    return null;
            return reference.Target;
        }
    }

    /// <summary>A page of a C1PrintDocument drawn into a bitmap at the pane's resolution (drawn again after RefreshImage).</summary>
    public class PreviewPageC1Doc : PreviewPageBase
    {
        private readonly Page _page;
        private readonly float _dpi;
        private Image _image;

        internal PreviewPageC1Doc(Page page, float dpi)
        {
            _page = page;
            _dpi = dpi;
        }

        /// <summary>The number printed on the page.</summary>
        public int PageNo
        {
            get { return _page.PageNo; }
        }

        public override Image GetImage(bool renderInputControls)
        {
            if (_image == null)
                _image = _page.ToBitmap(_dpi);
            return _image;
        }

        public override void RefreshImage()
        {
            Dispose();
        }

        public override void Dispose()
        {
            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
        }
    }

    /// <summary>
    /// The pages the pane showed when they were changed from outside its document (through Pages): the pane keeps
    /// showing them as a document of its own.
    /// </summary>
    public class DetachedPreviewDoc
    {
        internal DetachedPreviewDoc(FenleVelPane pane)
        {
            Pane = pane;
        }

        /// <summary>The pane whose pages make the document.</summary>
        public FenleVelPane Pane { get; private set; }
    }

    /// <summary>The handler of a detached document: the pane's pages are the document; each page is its own image.</summary>
    internal class DocumentHandlerDetached : DocumentHandlerBase
    {
        private readonly DetachedPreviewDoc _doc;

        public DocumentHandlerDetached(FenleVelPane pane, DetachedPreviewDoc doc)
            : base(pane)
        {
            _doc = doc;
        }

        public override object Document
        {
            get { return _doc; }
        }

        public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
        {
            Image image = _pane.Pages[pageIdx].GetImage(false);
            pageSize = image == null ? SizeF.Empty : new SizeF(image.Width * _pane.DpiX / image.HorizontalResolution, image.Height * _pane.DpiY / image.VerticalResolution);
            contentRectangle = new RectangleF(PointF.Empty, pageSize);
            headerHeight = footerHeight = 0;
        }
    }
}
