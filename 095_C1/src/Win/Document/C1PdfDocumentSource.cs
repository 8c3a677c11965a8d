using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Pdf.Actions;
using C1.Util;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Text;
using C1.Win.Interop;
using C1.Win.Document.Util;
#nullable enable

namespace C1.Win.Document
{
    /// <summary>
    /// Represents a document source to access a PDF document.
    /// </summary>
    [C1Description("C1PdfDocumentSource", "Represents a document source to access a PDF document.")]
    [ToolboxBitmap(typeof(C1PdfDocumentSource), "C1PdfDocumentSource.png")]
    [Designer("C1.Win.Design.C1ComponentDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
    public partial class C1PdfDocumentSource : C1DocumentSource
    {
        #region Feature Set
        /// <summary>
        /// Feature set returned by Features: paginated view only, with text search and selection,
        /// and no editable page settings.
        /// </summary>
        private class DefaultModeFeatures : C1DocumentSourceFeatures
        {
            public override bool SupportsPaginated => true;
            public override bool SupportsNonPaginated => false;
            public override bool SupportsTextSearchInPaginatedMode => true;
            public override bool SupportsTextSelectionInPaginatedMode => true;
            public override bool SupportsPageSettings => false;
        }

        /// <summary>
        /// Same as the default set but without text search and text selection.
        /// </summary>
        private class SystemModeFeatures : C1DocumentSourceFeatures
        {
            public override bool SupportsPaginated => true;
            public override bool SupportsNonPaginated => false;
            public override bool SupportsTextSearchInPaginatedMode => false;
            public override bool SupportsTextSelectionInPaginatedMode => false;
            public override bool SupportsPageSettings => false;
        }

        private static readonly C1DocumentSourceFeatures s_DefaultModeFeatures = new DefaultModeFeatures();
        private static readonly C1DocumentSourceFeatures s_SystemModeFeatures = new SystemModeFeatures();
        #endregion

        #region Init

        /// <summary>
        /// The licence check runs on every construction, and an unlicensed result turns on the nag
        /// watermark.
        /// </summary>
        public C1PdfDocumentSource() : base()
        {
            var unlicensedData = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1PdfDocumentSource), this);
            AddNagWatermark = unlicensedData.ShouldNag;
        }

        /// <summary>
        /// Designer constructor. A null container is allowed and only skips registration.
        /// </summary>
        public C1PdfDocumentSource(IContainer? container) : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        #endregion

        #region Fields
        private C1Document? _document;
        private List<C1Page>? _pages;
        private string? _documentLocation;
        private Stream? _stream;
        /// <summary>
        /// Starts as an empty credential, so no password is passed until one with a password is
        /// set.
        /// </summary>
        private System.Net.NetworkCredential _credential = new ();
        #endregion

        #region Methods

        /// <summary>
        /// Disposes each RenderPdf section before clearing, because each one holds a loaded
        /// GcPdfDocument. Requires Init to have created the document.
        /// </summary>
        private void ClearDocument()
        {
            foreach (var section in _document!.Body.Sections)
            {
                if (!(section is RenderPdf rpdf)) continue;
                rpdf.Dispose();
            }
            _document.Clear();
        }

        /// <summary>
        /// Requires Init to have created the list.
        /// </summary>
        private void ClearPages()
        {
            _pages!.Clear();
        }

        /// <summary>
        /// Re-applied after every clear. DIP units match the 96-dpi page sizes computed during
        /// loading, so no conversion is needed.
        /// </summary>
        void InitDocument(C1Document doc)
        {
            doc.MeasurementUnits = UnitTypeEnum.Dip;
            doc.CompatibilityOptions.BordersMode = BordersModeEnum.C1Report;
        }

        /// <summary>
        /// Recursively mirrors the PDF outline tree into the document outline. A node's link target
        /// comes from its action, or from its destination when it has no action, and may be null.
        /// </summary>
        void AddOutlines(GcPdfDocument doc, IList<GrapeCity.Documents.Pdf.OutlineNode> src, OutlineNodeCollection dst)
        {
            foreach (var sn in src)
            {
                var dn = new C1.Win.Document.OutlineNode();
                dn.Caption = sn.Title;
                dn.LinkTarget = CreateLinkTarget(doc, sn.Action, sn.Dest);
                if (sn.HasChildren)
                {
                    AddOutlines(doc, sn.Children, dn.Children);
                }
                dst.Add(dn);
            }
        }

        /// <summary>
        /// Loads the current source into a new GcPdfDocument and appends one C1Page per PDF page.
        /// Earlier content must be cleared first, or the pages accumulate.
        /// </summary>
        void InternalGenerateDefault(IExecutionContext? context)
        {
            MemoryStream ms;

            //set up input
            if (_stream != null)
            {
                // The caller's stream is copied from its start, so its current position does not
                // matter. It is not closed here, and the loaded document reads only the copy.
                ms = new MemoryStream();
                _stream.Seek(0, SeekOrigin.Begin);
                Utils.CopyStream(_stream, ms);
            }
            else if (!string.IsNullOrEmpty(_documentLocation))
            {
                // The file is read fully and closed at once. FileShare.Read lets other readers
                // keep it open in the meantime.
                using (var fs = new FileStream(_documentLocation!, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    ms = new MemoryStream();
                    Utils.CopyStream(fs, ms);
                }
            }
            else
            {
                // No source is set, so nothing is loaded and the page count is left unchanged.
                return;
            }

            // Both copy paths leave the position at the end, so it must be rewound before Load.
            ms.Seek(0, SeekOrigin.Begin);

            GcBitmap.SetLicenseKey(Utils.GcBundleKey);

            //load document
            var doc = new GcPdfDocument(Utils.GcBundleKey);
            // A null credential or an empty password means Load gets no password.
            var password = _credential == null || string.IsNullOrEmpty(_credential.Password) ? null : _credential.Password;
            try
            {
                doc.Load(ms, password);
            }
            catch (GrapeCity.Documents.Pdf.PdfPasswordException e)
            {
                throw new PdfPasswordException(e.Message, e);
            }

            //process outlines
            AddOutlines(doc, doc.Outlines, _document!.Outlines);

            //create render section
            var rs = new RenderPdf() { Doc = doc };
            // The single RenderPdf section holds the loaded document. GetFonts and GetObjStream
            // find it here, and ClearDocument disposes it.
            _document!.Body.Sections.Add(rs);

            //copy document info
            var di = doc.DocumentInfo;
            if (di != null)
            {
                var ddi = _document.DocumentInfo;
                ddi.Author = di.Author;
                ddi.Title = di.Title;
                ddi.Creator = di.Creator;
                ddi.Subject = di.Subject;
                // Keywords is one comma-separated string, and the parts are not trimmed. For
                // example, "a, b" gives "a" and " b".
                if (di.Keywords != null) ddi.Keywords = di.Keywords.Split(',');
                // Dates kept as unparsed strings are skipped, so the corresponding time is left
                // unset.
                if (di.CreationDate.HasValue) { if (!di.CreationDate.Value.IsString) ddi.CreationTime = di.CreationDate.Value.DateTimeValue; }
                if (di.ModifyDate.HasValue) { if (!di.ModifyDate.Value.IsString) ddi.RevisionTime = di.ModifyDate.Value.DateTimeValue; }
            }

            //create RenderPdfFragment for each page
            foreach (var p in doc.Pages)
            {
                var cp = new C1Page(_document);
                // Size at 96 dpi, which is DIPs. For example, a 612 x 792 point page gives 816 x
                // 1056.
                var dropsz = p.GetRenderSize(96, 96);
                cp.PageIndex = p.Index;
                // PageNo is one-based; PageIndex is zero-based.
                cp.PageNo = cp.PageIndex + 1;
                cp.FullWidth = dropsz.Width;
                cp.FullHeight = dropsz.Height;

                var rf = new RenderPdfFragment(rs);
                rf.PdfPage = p;
                // The single fragment covers the whole page.
                rf.Bounds = new Rect(0, 0, cp.FullWidth, cp.FullHeight);
                cp.Fragments.Add(rf);

                _pages!.Add(cp);
            }

            // The count is published only after every page has been added.
            PageCount = _pages.Count;
            OnPageCountChanged();
        }

        #region C1DocumentSource overrides

        /// <summary>
        /// Creates the document and the page list that every other member relies on.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            _document = new C1Document();
            InitDocument(_document);

            _pages = new List<C1Page>();
        }

        /// <summary>
        /// Designer serialization pair: the location is written only when it is set, and
        /// ResetDocumentLocation clears it.
        /// </summary>
        protected bool ShouldSerializeDocumentLocation()
        {
            return !string.IsNullOrEmpty(_documentLocation);
        }

        protected void ResetDocumentLocation()
        {
            _documentLocation = null;
        }
        #endregion

        /// <summary>
        /// An action takes precedence. When any action is present, the destination is ignored. Only
        /// go-to and URI actions produce targets; other actions and empty URIs give null.
        /// </summary>
        internal static C1LinkTargetBase? CreateLinkTarget(GcPdfDocument doc, ActionBase pa, DestinationBase? pd)
        {
            if (pa != null)
            {
                switch (pa)
                {
                    case ActionGoTo ag:
                        return CreateLinkTarget(doc, ag.Dest);
                    case ActionURI au:
                        return string.IsNullOrEmpty(au.URI) ? null : new C1LinkTargetFile(au.URI);
                }
            }
            else if (pd != null)
            {
                return CreateLinkTarget(doc, pd);
            }

            return null;
        }

        /// <summary>
        /// Resolves a named destination through the document's name table, then maps it to a page
        /// index and a rectangle. Unknown names, a missing page or an out-of-range index give null.
        /// </summary>
        internal static C1LinkTargetBase? CreateLinkTarget(GcPdfDocument doc, DestinationBase pd)
        {
            if (pd == null) return null;
            Destination? d;
            if (pd is DestinationRef dr)
            {
                if (!doc.NamedDestinations.TryGetValue(dr.Name!, out d)) return null;
            }
            else
            {
                d = pd as Destination;
            }

            if (d == null) return null;

            int pageIndex = -1;
            double pageWidth = 0, pageHeight = 0;
            if (d.Page != null)
            {
                var sz = d.Page.GetRenderSize(96, 96);
                pageHeight = sz.Height;
                pageWidth = sz.Width;
                pageIndex = d.Page.Index;
            }
            else if (d.PageIndex.HasValue)
            {
                pageIndex = d.PageIndex.Value;
                // An index outside 0..Pages.Count-1 gives no target.
                if (pageIndex < 0 || pageIndex >= doc.Pages.Count) return null;
                var sz = doc.Pages[pageIndex].Size;
                pageHeight = sz.Height;
                pageWidth = sz.Width;
            }
            else
            {
                return null;
            }

            Rect r;
            // Fit and FitB cover the whole page. Horizontal fits keep only Top, vertical fits only
            // Left, and XYZ keeps both. A missing coordinate becomes 0, and any other kind gives
            // an empty rectangle.
            if (d is DestinationFit) r = new Rect(0, 0, pageWidth, pageHeight);
            else if (d is DestinationFitB) r = new Rect(0, 0, pageWidth, pageHeight);
            else if (d is DestinationFitBH df1) r = new Rect(0, df1.Top ?? 0, 0, 0);
            else if (d is DestinationFitBV df2) r = new Rect(df2.Left ?? 0, 0, 0, 0);
            else if (d is DestinationFitH df3) r = new Rect(0, df3.Top ?? 0, 0, 0);
            else if (d is DestinationFitR df4) r = GrapeCity.Documents.Drawing.RectangleFExt.ToC1Rect(df4.Bounds);
            else if (d is DestinationFitV df5) r = new Rect(df5.Left ?? 0, 0, 0, 0);
            else if (d is DestinationXYZ df6) r = new Rect(df6.Left ?? 0, df6.Top ?? 0, 0, 0);
            else r = new Rect();

            return new C1LinkTargetPage(null, pageIndex, r);
        }

        /// <summary>
        /// Gets a collection of fonts used in PDF document from the RenderDocument associated with the document source.
        /// </summary>
        internal ICollection<GrapeCity.Documents.Pdf.Text.Font> GetFonts()
        {
            // Fonts of the first RenderPdf section, or null when no document is loaded.
            foreach (var section in _document!.Body.Sections)
            {
                if (section is RenderPdf rpdf)
                {
                    return rpdf.Doc.GetFonts();
                }
            }

            return null!;
        }

        internal byte[] GetObjStream(int objID)
        {
            // Reads the data of the stream object with this ID from the first RenderPdf section.
            // Returns null when no document is loaded.
            foreach (var section in _document!.Body.Sections)
            {
                if (section is RenderPdf rpdf)
                {
                    using (Stream? stm = rpdf.Doc.GetStreamObjectData(objID, true))
                    {
                        var buffer = new byte[stm.Length];
                        stm.Read(buffer, 0, buffer.Length);
                        return buffer;
                    }
                }
            }

            return null!;
        }

        internal override void InternalPrint(C1PrintOptions options, IExecutionContext? context)
        {
            var printMgr = new C1DXPrintManager() { DocumentSource = this, Options = options };
            printMgr.Print();
        }

        internal override C1BookmarkPosition? InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext? context)
        {
            // Only page targets resolve; any other kind gives null.
            if (linkTarget is C1LinkTargetPage ltp)
                return new C1BookmarkPosition(ltp.PageIndex, ltp.PageBounds);

            return null;
        }

        internal override C1Page? InternalGetPage(int pageIndex, IExecutionContext? context)
        {
            return GetLoadedPage(pageIndex);
        }

        internal override void InternalSetupExporter(Export.ExportFilter exporter)
        {
            base.InternalSetupExporter(exporter);
            // With no loaded pages, no maximum page number is set.
            exporter.MaxPageNumber = _pages!.Count > 0 ? _pages.Count : null;
        }

        internal override void InternalExport(Export.ExportFilter exporter, IExecutionContext? context)
        {
            // Pages and document are lent to the exporter only while Export runs. The finally
            // block detaches them even when export throws.
            exporter.Pages = _pages;
            exporter.Document = _document;
            try
            {
                exporter.Export(context);
            }
            finally
            {
                exporter.Document = null;
                exporter.Pages = null;
            }
        }

        internal override void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext? context)
        {
            return;
        }

        internal override C1BookmarkPosition? InternalExecuteAction(C1DocumentAction action, IExecutionContext? context)
        {
            //PdfDocumentSource doesn't support actions
            return null;
        }

        /// <summary>
        /// Without a source, the current content is kept. Otherwise it is cleared before loading,
        /// so new pages do not follow the old ones.
        /// </summary>
        internal override void InternalGenerate(IExecutionContext? context)
        {
            if (string.IsNullOrEmpty(_documentLocation) && (_stream == null))
                return;

            InternalClearContent();
            InternalGenerateDefault(context);
        }

        internal override void InternalDispose()
        {
            ClearPages();
            ClearDocument();
            base.InternalDispose();
        }

        /// <summary>
        /// Restores units and the borders mode after the document is cleared.
        /// </summary>
        internal override void InternalClearContent()
        {
            ClearPages();
            ClearDocument();
            InitDocument(_document!);
        }

        /// <summary>
        /// No metafile is produced: callers get null and nothing to dispose.
        /// </summary>
        public override void GetPageMetafile(int pageIndex, out Metafile metafile, out bool disposeMetafile)
        {
            metafile = null!;
            disposeMetafile = false;
        }
        #endregion

        #region Public Methods & Properties
        /// <summary>
        /// Loads pdf document from the specified stream.
        /// </summary>
        /// <param name="stream">The stream containing the content to load.</param>
        /// <remarks>
        /// This method immediately generates the document.
        /// </remarks>
        public void LoadFromStream(Stream stream)
        {
            // Refuses while busy. Setting Stream also clears DocumentLocation.
            if (IsBusy) throw new Exception(string.Format(Strings.DocumentSourceBusy, GetType().Name));
            Stream = stream;
            Generate();
        }

        /// <summary>
        /// Loads pdf document from the specified file.
        /// </summary>
        /// <param name="fileName">The file to load the content from.</param>
        /// <remarks>
        /// This method immediately generates the document.
        /// </remarks>
        public void LoadFromFile(string fileName)
        {
            // Refuses while busy. Setting DocumentLocation also clears Stream.
            if (IsBusy) throw new Exception(string.Format(Strings.DocumentSourceBusy, GetType().Name));
            DocumentLocation = fileName;
            Generate();
        }

        /// <summary>
        /// Returns the <see cref="T:C1.Win.Document.C1Page"/> at the position specified by the <paramref name="pageIndex"/> parameter.
        /// This method doesn't generate the pages that aren't in the range [<see cref="GeneratedPageCount"/>, <paramref name="pageIndex"/>]. It also doesn't mark the Document Source as busy. 
        /// </summary>
        /// <param name="pageIndex">Zero based index of the page to get.</param>
        /// <returns>Generated page or null if the page at specified index doesn't exist.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]        
        public override C1Page? GetLoadedPage(int pageIndex)
        {
            // An out-of-range index gives null instead of throwing.
            if (pageIndex >= 0 && pageIndex < _pages!.Count)
                return _pages[pageIndex];
            return null;
        }

        public override C1DocumentRange? GetDocumentRange(C1DocumentTextPosition startPosition, C1DocumentTextPosition endPosition, IC1TextMeasurementContext? textMeasurementContext)
        {
            // Only RenderPdfFragment text positions are handled. Any other kind, or equal start
            // and end positions, gives no range.
            var startRenderPdfTextPosition = startPosition as RenderPdfFragment.TextPosition;
            var endRenderPdfTextPosition = endPosition as RenderPdfFragment.TextPosition;

            if (startRenderPdfTextPosition == null || endRenderPdfTextPosition == null)
                return null;

            if (startRenderPdfTextPosition == endRenderPdfTextPosition)
                return null;

            // Within one fragment, that fragment builds the range. Across fragments, a
            // multi-fragment range spanning this source is built.
            if (startRenderPdfTextPosition.Fragment == endRenderPdfTextPosition.Fragment)
                return ((IC1TextFragment)startRenderPdfTextPosition.Fragment).GetDocumentRange(startRenderPdfTextPosition, endRenderPdfTextPosition, textMeasurementContext);

            return RenderPdfFragment.DocumentRangeEx.Create(startRenderPdfTextPosition, endRenderPdfTextPosition, this);
        }

        public override C1DocumentRange GetPageDocumentRange(C1Page page, IC1TextMeasurementContext? textMeasurementContext)
        {
            return RenderPdfFragment.DocumentRangeEx.Create(page);
        }

        public override C1DocumentRange GetWholeDocumentRange(IC1TextMeasurementContext? textMeasurementContext)
        {
            return RenderPdfFragment.DocumentRangeEx.Create(this);
        }

        /// <summary>
        /// Gets the <see cref="C1Document"/> object produced by the PDF report.
        /// </summary>
        public override C1Document? Document => _document;

        /// <summary>
        /// Gets the name of the document.
        /// </summary>
        public override string DocumentName => string.IsNullOrEmpty(_documentLocation) ? "Pdf Document" : Path.GetFileNameWithoutExtension(_documentLocation);

        /// <summary>
        /// Gets or sets the document file location.
        /// </summary>
        /// <remarks>
        /// To provide the source document, set either <see cref="C1PdfDocumentSource.DocumentLocation" /> or
        /// <see cref="C1PdfDocumentSource.Stream" /> property. The <see cref="C1PdfDocumentSource.DocumentLocation" />
        /// is defining location of a document that can be located on the local file system or on a remote server.
        /// Use the <see cref="C1PdfDocumentSource.Stream" /> property to provide input document in the form of a <see cref="System.IO.Stream" />.
        /// These settings are mutually exclusive – i.e., the most recently set property overrides the value of the other one.
        /// </remarks>
        [C1Category("Data")]
        [C1Description("C1PdfDocumentSource.DocumentLocation", "The location of the PDF document.")]
        public string? DocumentLocation
        {
            get { return _documentLocation; }
            set 
            {
                // The same value does not mark the source dirty. A new location drops any stream,
                // so only one source is ever active.
                if (_documentLocation == value) return;
                _documentLocation = value;
                _stream = null;
                Dirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="System.IO.Stream"/> that contains the document to be opened.
        /// </summary>
        /// <remarks>
        /// To provide the source document, set either <see cref="C1PdfDocumentSource.DocumentLocation" /> or
        /// <see cref="C1PdfDocumentSource.Stream" /> property. The <see cref="C1PdfDocumentSource.DocumentLocation" />
        /// is defining location of a document that can be located on the local file system or on a remote server.
        /// Use the <see cref="C1PdfDocumentSource.Stream" /> property to provide input document in the form of a <see cref="System.IO.Stream" />.
        /// These settings are mutually exclusive – i.e., the most recently set property overrides the value of the other one.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Stream? Stream    
        {
            get { return _stream; }
            set
            {
                // The same stream instance does not mark the source dirty. A new stream drops any
                // location, so only one source is ever active.
                if (_stream == value) return;
                _stream = value;
                _documentLocation = null;
                Dirty = true;
            }
        }

        /// <summary>
        /// Gets a <see cref="C1DocumentSourceFeatures"/> object contaning information about features supported by the C1PdfDocumentSource class when it's attached to the C1PrintPreviewControl.
        /// </summary>
        public override C1DocumentSourceFeatures Features => s_DefaultModeFeatures;

        /// <summary>
        /// Gets set of export providers for the document source.
        /// </summary>
        public override Export.ExportProvider[] SupportedExportProviders => new C1.Win.Document.Export.ExportProvider[]
        {
            C1.Win.Document.Export.ExportProvider.PdfExportProvider,
            C1.Win.Document.Export.ExportProvider.HtmlExportProvider,
            C1.Win.Document.Export.ExportProvider.TiffExportProvider,
            C1.Win.Document.Export.ExportProvider.BmpExportProvider,
            C1.Win.Document.Export.ExportProvider.PngExportProvider,
            C1.Win.Document.Export.ExportProvider.JpegExportProvider,
            C1.Win.Document.Export.ExportProvider.GifExportProvider,
            C1.Win.Document.Export.ExportProvider.XlsxExportProvider,
            C1.Win.Document.Export.ExportProvider.DocxExportProvider
        };

        /// <summary>
        /// Gets or sets the credential to use to open the pdf document if the document is password protected.
        /// </summary>
        public override System.Net.NetworkCredential? Credential
        {
            get { return _credential; }
            // Null is accepted, and loading then uses no password.
            set { _credential = value!; }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override C1PageSettings? PageSettings
        {
            get
            {
                // Taken from the first page in DIPs, with zero margins. Null when there are no
                // pages; setting always throws.
                if (PageCount <= 0) return null;
                var page = GetPage(0);
                return new C1PageSettings
                {
                    Width = new Unit(page.FullWidth, UnitTypeEnum.Dip),
                    Height = new Unit(page.FullHeight, UnitTypeEnum.Dip),
                    LeftMargin = Unit.Zero, TopMargin = Unit.Zero,
                    RightMargin = Unit.Zero, BottomMargin = Unit.Zero
                };
            }
            set => throw new NotSupportedException();
        }
        #endregion
    }
}
