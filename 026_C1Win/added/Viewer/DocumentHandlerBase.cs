using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
    // The viewer core's document handlers, in no part: written from the preview pane's callers
    // (FenleVelPane*.cs: Document, layout, history, hyperlinks, keyboard) and from the handlers in
    // src/BELVIVAN/C1Viewer, which derive from DocumentHandlerBase.

    /// <summary>
    /// Stands between the preview pane and the document it shows: fills the pane's pages from the document, gives the
    /// size and margins of each page, and saves the document for the view history. The pane's layout places the pages
    /// in a matrix of <see cref="FenleVelPane.Cols"/> columns.
    /// </summary>
    internal abstract class DocumentHandlerBase : IDisposable
    {
        protected FenleVelPane _pane;
        private int _documentChanging;

        protected DocumentHandlerBase(FenleVelPane pane)
        {
            _pane = pane;
        }

        /// <summary>
        /// The handler of a document the pane can show: a C1PrintDocument, the pane's own detached pages, a
        /// System.Drawing PrintDocument (its pages printed into page images), a list of page images or a multi-document.
        /// </summary>
        public static DocumentHandlerBase NewPreviewDocHandler(FenleVelPane pane, object document)
        {
            if (document is C1PrintDocument)
                return new DocumentHandlerC1Doc(pane, (C1PrintDocument)document);
            if (document is DetachedPreviewDoc)
                return new DocumentHandlerDetached(pane, (DetachedPreviewDoc)document);
            if (document is C1MultiDocument)
                return new DocumentHandlerMultiDoc(pane, (C1MultiDocument)document);
            if (document is PrintDocument)
                return new DocumentHandlerPrintDoc(pane, (PrintDocument)document);
            if (document is IEnumerable && !(document is string))
                return new DocumentHandlerPageList(pane, (IEnumerable)document);
            throw new WinPreviewException(string.Format(Strings.DocumentHandler.UnsupportedDocument, document.GetType().FullName));
        }

        /// <summary>The document shown.</summary>
        public abstract object Document { get; }

        /// <summary>The page settings of the document (null when it has none).</summary>
        public virtual PageSettings PageSettings
        {
            get { return null; }
            set { throw new WinPreviewException(Strings.DocumentHandler.CannotAssignPageSettings); }
        }

        /// <summary>Whether the pane's page setup may change the document's page settings.</summary>
        public virtual bool CanSetPageSettings
        {
            get { return false; }
        }

        /// <summary>Whether the document can lay its pages out again (after a change of page settings or margins).</summary>
        public virtual bool Reflowable
        {
            get { return false; }
        }

        /// <summary>Lays the document's pages out again.</summary>
        public virtual void Reflow()
        {
        }

        /// <summary>Fills the pane's pages from the document.</summary>
        public virtual void RefreshPreview()
        {
        }

        /// <summary>Sets a margin (in pixels at the pane's resolution); false when the document keeps its margins.</summary>
        public virtual bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            return false;
        }

        /// <summary>
        /// The size of a page, its content area (inside the margins) and the heights of its header and footer, in
        /// pixels at the pane's resolution.
        /// </summary>
        public abstract void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight);

        /// <summary>The part of a page shown: the whole page, or without the top and bottom (or left and right) margins.</summary>
        public virtual RectangleF GetPageBounds(int pageIdx, bool hideHorzMargins, bool hideVertMargins)
        {
            SizeF pageSize;
            RectangleF content;
            float headerHeight, footerHeight;
            GetPageLayout(pageIdx, out pageSize, out content, out headerHeight, out footerHeight);
            RectangleF bounds = new RectangleF(PointF.Empty, pageSize);
            if (hideHorzMargins)
            {
                bounds.Y = content.Top;
                bounds.Height = content.Height;
            }
            if (hideVertMargins)
            {
                bounds.X = content.Left;
                bounds.Width = content.Width;
            }
            return bounds;
        }

        /// <summary>
        /// The columns and rows of the page matrix: the pane's columns, and as many rows as the pages fill (in the
        /// facing layout the first page stands alone on the right).
        /// </summary>
        public virtual Size GetPageMatrixSize()
        {
            int cols = Math.Max(1, _pane.Cols);
            int slots = _pane.Pages.Count + FirstPageColumn(_pane, cols);
            return new Size(cols, (slots + cols - 1) / cols);
        }

        /// <summary>Whether a page stands at a place of the page matrix.</summary>
        public virtual bool TestPageAtMatrixPos(FenleVelPane pane, Point pos, Size matrixSize)
        {
            int pageIdx = pos.Y * matrixSize.Width + pos.X - FirstPageColumn(pane, matrixSize.Width);
            return pageIdx >= 0 && pageIdx < pane.Pages.Count;
        }

        private static int FirstPageColumn(FenleVelPane pane, int cols)
        {
            return pane.PageLayout == PageLayoutEnum.Facing && cols > 1 ? 1 : 0;
        }

        /// <summary>The number printed on a page (its index from 1 where the document numbers no pages).</summary>
        public virtual int GetPageNo(int pageIdx)
        {
            return pageIdx + 1;
        }

        /// <summary>The hyperlinks of a page (null when it has none).</summary>
        public virtual C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx)
        {
            return null;
        }

        /// <summary>The anchor of a name, with its page and place (null when there is none).</summary>
        public virtual C1AnchorInfo FindAnchor(string anchorName)
        {
            return null;
        }

        /// <summary>The page and the rectangle on it of a document location; false when the document has none such.</summary>
        public virtual bool GetDocumentLocationInfo(IDocumentLocation documentLocation, out int pageIndex, out RectangleF pageRect)
        {
            pageIndex = -1;
            pageRect = RectangleF.Empty;
            return false;
        }

        /// <summary>The lines of text of a page with their bounds (pixels at the pane's resolution), for selection and search.</summary>
        public virtual PreviewTextLine[] GetPageTextLines(int pageIdx)
        {
            return new PreviewTextLine[0];
        }

        /// <summary>Moves the focus among the document's input controls; false when it has none.</summary>
        public virtual bool ProcessTab(bool forward)
        {
            return false;
        }

        /// <summary>Lets an input control of the document take the Enter key; false when none does.</summary>
        public virtual bool ProcessEnter(ref System.Windows.Forms.Keys keyData)
        {
            return false;
        }

        #region visited documents

        /// <summary>The type of the storage that makes the document again from its saved bytes (null: not saved).</summary>
        protected virtual Type GetVisitedDocumentStorageType()
        {
            return null;
        }

        /// <summary>Writes the document to the stream its storage reads.</summary>
        protected virtual void SaveDocumentToStream(Stream stream)
        {
        }

        /// <summary>A saved copy of the document for the view history (null when the document cannot be saved).</summary>
        public VisitedDocumentStorage CreateVisitedDocumentStorage()
        {
            Type type = GetVisitedDocumentStorageType();
            if (type == null)
                return null;
            VisitedDocumentStorage storage = (VisitedDocumentStorage)Activator.CreateInstance(type);
            storage.Save(SaveDocumentToStream);
            return storage;
        }

        /// <summary>Puts the document's own title into the caption of its history entry, where it has one.</summary>
        public virtual void BuildVisitedDocumentCaption(ref string documentCaption, ref bool hasAutoDocumentCaption)
        {
        }

        #endregion

        #region document changes

        /// <summary>Whether the handler is changing the pane's pages (the pane then does not detach the document).</summary>
        public bool IsDocumentChanging
        {
            get { return _documentChanging > 0; }
        }

        /// <summary>
        /// Whether a change of page settings from <paramref name="oldSettings"/> to the current ones changes the layout
        /// (paper size, orientation or margins).
        /// </summary>
        protected bool DocumentNeedsReflow(PageSettings oldSettings)
        {
            PageSettings newSettings = PageSettings;
            if (oldSettings == null || newSettings == null)
                return oldSettings != newSettings;
            return oldSettings.Landscape != newSettings.Landscape
                || oldSettings.PaperSize.Width != newSettings.PaperSize.Width
                || oldSettings.PaperSize.Height != newSettings.PaperSize.Height
                || !oldSettings.Margins.Equals(newSettings.Margins);
        }

        /// <summary>Marks the handler's own changes of the pane's pages for the time of a using block.</summary>
        protected internal class DocumentChangingSection : IDisposable
        {
            private DocumentHandlerBase _handler;

            public DocumentChangingSection(DocumentHandlerBase handler)
            {
                _handler = handler;
                _handler._documentChanging++;
            }

            public void Dispose()
            {
                if (_handler != null)
                {
                    _handler._documentChanging--;
                    _handler = null;
                }
            }
        }

        #endregion

        /// <summary>Releases what the handler holds of the document (its events); the pane's pages stay.</summary>
        protected virtual void Disposing()
        {
        }

        public void Dispose()
        {
            if (_pane == null)
                return;
            Disposing();
            _pane = null;
        }
    }

    /// <summary>The handler while the pane shows no document: no pages.</summary>
    internal sealed class DocumentHandlerEmpty : DocumentHandlerBase
    {
        /// <summary>The one empty handler (it holds no pane, and disposing it does nothing).</summary>
        public static readonly DocumentHandlerEmpty Empty = new DocumentHandlerEmpty();

        private DocumentHandlerEmpty()
            : base(null)
        {
        }

        public override object Document
        {
            get { return null; }
        }

        public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
        {
            pageSize = SizeF.Empty;
            contentRectangle = RectangleF.Empty;
            headerHeight = footerHeight = 0;
        }

        public override Size GetPageMatrixSize()
        {
            return new Size(1, 0);
        }

        public override bool TestPageAtMatrixPos(FenleVelPane pane, Point pos, Size matrixSize)
        {
            return false;
        }
    }

    /// <summary>A line of text on a page and its bounds (pixels at the pane's resolution from the page's top left).</summary>
    internal sealed class PreviewTextLine
    {
        public PreviewTextLine(string text, RectangleF bounds, Font font)
        {
            Text = text ?? string.Empty;
            Bounds = bounds;
            Font = font;
        }

        public string Text { get; private set; }

        public RectangleF Bounds { get; private set; }

        /// <summary>The font the line is drawn with (at the pane's resolution), to measure parts of the line.</summary>
        public Font Font { get; private set; }
    }
}
