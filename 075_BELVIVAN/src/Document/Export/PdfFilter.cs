using System;
using System.Globalization;
using System.Windows;
using System.IO.Compression;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Document exporter to PDF file.
    /// </summary>

    public class PdfFilter : GraphicsFilter
    {
        bool _embedFonts;
        bool _outlines = true;
        bool _compress = true;
        bool _pdfA = true;
        PdfSecurityOptions _pdfSecurityOptions;
        int _pageCount;
        GrapeCity.Documents.Pdf.GcPdfDocument _pdf;

        BELVIVAN.Document.Util.C1GcGraphics _graphics;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFilter"/> class.
        /// </summary>
		public PdfFilter() { }

        /// <summary>
        /// Builds a fresh PDF document for each export run and applies archival, embedding,
        /// compression, metadata and security settings before any page is started, since these must
        /// be fixed before StartDoc is called on the first exported page.
        /// </summary>
        internal override void Init() {
            _pageCount = 0;
            _pdf = new GrapeCity.Documents.Pdf.GcPdfDocument(Utils.GcBundleKey);
            // PDF/A takes priority: when PdfACompatible is set, EmbedFonts is not consulted at
            // all, and the conformance level alone governs embedding.
            if (PdfACompatible)
                _pdf.ConformanceLevel = GrapeCity.Documents.Pdf.PdfAConformanceLevel.PdfA2b;
            else
                if (EmbedFonts)
                _pdf.FontEmbedMode = GrapeCity.Documents.Pdf.FontEmbedMode.EmbedAll;
            // UseCompression maps to only two levels, Optimal or NoCompression; no intermediate
            // level is offered.
            _pdf.CompressionLevel = UseCompression ? CompressionLevel.Optimal : CompressionLevel.NoCompression;
            var docInfo = _pdf.DocumentInfo;
            docInfo.Producer = "GrapeCity C1FlexReport";
            // Filter-level DocumentInfo overrides the document's own; if both are null, no title,
            // author, subject, keywords or creator are written, and only Producer is set.
            var di = this.DocumentInfo != null ? this.DocumentInfo : this.Document.DocumentInfo;
            if (di != null) {
                docInfo.Title = di.Title;
                docInfo.Author = di.Author;
                docInfo.Subject = di.Subject;
                string[] keywords = di.Keywords;
                if (keywords != null && keywords.Length != 0) {
                    System.Text.StringBuilder kw = new System.Text.StringBuilder();
                    foreach (string keywordsLine in keywords) {
                        // Each keyword entry may hold several keywords separated by tab, newline
                        // or carriage return. For example, {"a\tb", " c "} becomes "a, b, c".
                        string[] ks = keywordsLine.Split(new char[] { '\t', '\n', '\r' });
                        foreach (string k in ks) {
                            string kk = k.Trim();
                            // Blank and whitespace-only pieces are dropped, so no empty items or
                            // doubled separators appear in the joined list.
                            if (kk != string.Empty) {
                                if (kw.Length > 0)
                                    kw.Append(", ");
                                kw.Append(kk);
                            }
                        }
                    }
                    // Keywords stays unset when every piece was blank, rather than being set to an
                    // empty string.
                    if (kw.Length > 0)
                        docInfo.Keywords = kw.ToString();
                }
                docInfo.Creator = di.Creator;
            }
            // The backing field is tested rather than the property, because the getter creates
            // options on demand. Encryption is therefore applied only when PdfSecurityOptions was
            // read at least once before Init.
            if (_pdfSecurityOptions != null) {
                var epp = _pdf.Security;
                var pso = this.PdfSecurityOptions;
                GrapeCity.Documents.Pdf.Security.SecurityHandlerBase sh = null;
                // AES-128 and RC4-128 share the revision 4 handler and differ only in algorithm.
                // Edit permissions fall back from full editing, to annotations only, to none.
                if ((pso.EncryptionType == PdfEncryptionType.Aes128) ||
                    (pso.EncryptionType == PdfEncryptionType.Standard128)) {
                    sh = new GrapeCity.Documents.Pdf.Security.StandardSecurityHandlerRev4() {
                        EncryptionAlgorithm = pso.EncryptionType == PdfEncryptionType.Aes128 ?
                                GrapeCity.Documents.Pdf.Security.EncryptionAlgorithm.AES : GrapeCity.Documents.Pdf.Security.EncryptionAlgorithm.RC4,
                        EncryptStrings = true,
                        PrintingPermissions = pso.AllowPrint
                        ? GrapeCity.Documents.Pdf.Security.PrintingPermissions.All : GrapeCity.Documents.Pdf.Security.PrintingPermissions.None,
                        CopyContent = pso.AllowCopyContent,
                        EditingPermissions = pso.AllowEditContent
                            ? GrapeCity.Documents.Pdf.Security.EditingPermissions.All :
                                pso.AllowEditAnnotations ? GrapeCity.Documents.Pdf.Security.EditingPermissions.AddOrModifyAnnotations : GrapeCity.Documents.Pdf.Security.EditingPermissions.None,
                        OwnerPassword = pso.OwnerPassword,
                        UserPassword = pso.UserPassword
                    };
                } else if (pso.EncryptionType == PdfEncryptionType.Standard40) {
                    // The 40-bit handler receives the passwords and the basic permission flags.
                    sh = new GrapeCity.Documents.Pdf.Security.StandardSecurityHandlerRev2() {
                        AllowPrint = pso.AllowPrint,
                        AllowCopyContent = pso.AllowCopyContent,
                        AllowEditContent = pso.AllowEditContent,
                        AllowEditAnnotations = pso.AllowEditAnnotations,
                        OwnerPassword = pso.OwnerPassword,
                        UserPassword = pso.UserPassword
                    };
                }
                // When EncryptionType matches none of the branches, sh stays null and null is
                // assigned.
                epp.EncryptHandler = sh;
            }
            // Page graphics are attached per page in ExportPage; this wrapper starts with no
            // native target.
            _graphics = new BELVIVAN.Document.Util.C1GcGraphics(null);
        }

        /// <summary>
        /// Releases the PDF content and the graphics wrapper after export. This relies on Init
        /// having run first, because both fields are created there.
        /// </summary>
        internal override void Deinit() {
            _pdf.Clear();
            _graphics.Dispose();
            _graphics = null;
        }

        #region Outlines
        /// <summary>
        /// Walks the outline tree recursively, descending only into nodes whose link target is a
        /// C1LinkTarget; children under other targets are not visited.
        /// </summary>
        void AddOutlines(OutlineNodeCollection onc) {
            foreach (var outline in onc) {
                if (outline.LinkTarget is C1LinkTarget) {
                    var bm = ((C1LinkTarget)outline.LinkTarget).Bookmark;
                    if (outline.HasChildren)
                        AddOutlines(outline.Children);
                }
            }
        }
        #endregion

        #region Export
        /// <summary>
        /// Outlines are processed before EndDoc, while the document is still open.
        /// </summary>
        internal override void ExportFinished() {
            AddOutlines(Document.Outlines);
            _pdf.EndDoc();
        }

        internal override void ExportPage(C1Page page) {
            // The output stream is opened lazily on the first page, so an export with zero pages
            // never calls StartDoc.
            if (_pageCount == 0) {
                _pdf.StartDoc(GetMainStream());
            }
            // Page size is set before NewPage because it applies to the page being created; each
            // page may have its own size, converted from document units to DIPs.
            _pdf.PageSize = new System.Drawing.SizeF((float)Unit.Convert(page.FullWidth, Document.MeasurementUnits, UnitTypeEnum.Dip),
                (float)Unit.Convert(page.FullHeight, Document.MeasurementUnits, UnitTypeEnum.Dip));
            var p = _pdf.NewPage();
            // The single wrapper is retargeted to the new page's graphics and reset, so that no
            // state from the previous page carries over.
            _graphics.NativeGraphics = p.Graphics;
            _graphics.Reset();
            page.Draw(_graphics, new Point(0, 0), null, null, DrawAttrs.Default);
            _pageCount++;
        }

        internal string FmtDouble(double d) {
            // Uses invariant culture with at most three decimals, so 1.23456 gives "1.235" and 2.0
            // gives "2" on any locale.
            return d.ToString("0.###", CultureInfo.InvariantCulture);
        }

        #endregion


        /// <summary>
        /// Determines whether 'Range' output type is suppported.
        /// </summary>
        /// <param name="rangeType">Rage type.</param>
        /// <returns>True if exporter supports Range type.</returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return true;
        }

        #region Options

        /// <summary>
        /// Determines whether exporter should embed fonts into the document.
        /// </summary>
        /// <remarks>
        /// Font embedding allows the saved document to have exact the same look as the original document rendered on another machine.
        /// It must always be turned on for PDF/A-1b-compatible documents.
        /// </remarks>
        public bool EmbedFonts {
            get { return _embedFonts; }
            set { _embedFonts = value; }
        }

        /// <summary>
        /// Determines whether the document outline should be exported to PDF file.
        /// </summary>
		public bool UseOutlines { 
            get { return _outlines; }
            set { _outlines = value; }
        }

        /// <summary>
        /// Determines whether result should be compatible with PDF/A-1b for document archiving (requires font embedding).
        /// </summary>
		public bool PdfACompatible {
            get { return _pdfA; }
            set { _pdfA = value; }
        }

        /// <summary>
        /// Determines whether stream compression is used.
        /// </summary>
		public bool UseCompression { 
            get { return _compress; }
            set { _compress = value; }
        }

        /// <summary>
        /// Controls encryption and permissions of the exported PDF document.
        /// </summary>
		public PdfSecurityOptions PdfSecurityOptions {
            // Created lazily on first read; because Init checks the backing field, merely reading
            // this property turns encryption on.
            get {
                if (_pdfSecurityOptions == null)
                    _pdfSecurityOptions = new PdfSecurityOptions();
                return _pdfSecurityOptions;
            }
        }

        #endregion

        /// <summary>
        /// Gets the export provider that provides this exporter.
        /// </summary>
        public override ExportProvider ExportProvider {
            get { return BELVIVAN.Document.Export.ExportProvider.PdfExportProvider; }
        }
    }

    /// <summary>
    /// Contains options that control encryption and permissions of the exported PDF document.
    /// </summary>
	public class PdfSecurityOptions {
        bool _allowCopyContent = true;
        bool _allowEditAnnotations = true;
        bool _allowEditContent = true;
        bool _allowPrint = true;
        string _ownerPassword = string.Empty;
        string _userPassword = string.Empty;
        PdfEncryptionType _pdfEncryptionType = PdfEncryptionType.Standard40;

        /// <summary>
        /// Determines whether text and graphics extraction is allowed.
        /// </summary>
        public bool AllowCopyContent {
            get { return _allowCopyContent; }
            set { _allowCopyContent = value; }
        }

        /// <summary>
        /// Determines whether annotation editing (including interactive form field editing) is allowed.
        /// </summary>
        public bool AllowEditAnnotations {
            get { return _allowEditAnnotations; }
            set { _allowEditAnnotations = value; }
        }

        /// <summary>
        /// Determines whether content editing is allowed.
        /// </summary>
        public bool AllowEditContent {
            get { return _allowEditContent; }
            set { _allowEditContent = value; }
        }

        /// <summary>
        /// Determines whether printing is allowed.
        /// </summary>
        public bool AllowPrint {
            get { return _allowPrint; }
            set { _allowPrint = value; }
        }

        /// <summary>
        /// Password for modifying this document.
        /// </summary>
        public string OwnerPassword {
            get { return _ownerPassword; }
            set { _ownerPassword = value; }
        }

        /// <summary>
        /// Password for opening this document.
        /// </summary>
        public string UserPassword {
            get { return _userPassword; }
            set { _userPassword = value; }
        }

        /// <summary>
        /// Determines the encryption type of the document.
        /// </summary>
        public PdfEncryptionType EncryptionType {
            get {
                // None is never reported: it reads back as Standard40, the default, so any
                // encryption type set by the caller results in encryption.
                if (_pdfEncryptionType == PdfEncryptionType.None)
                    return PdfEncryptionType.Standard40;
                else
                    return _pdfEncryptionType;
            }
            set { _pdfEncryptionType = value; }
        }
    }

    /// <summary>
    /// Gets the export provider that provides exporter to RTF format.
    /// </summary>
    /// <remarks>
    /// This provider can export to both <c>.rtf</c> file extension.
    /// </remarks>
    public class RtfExportProvider : ExportProvider {
        /// <summary>
        /// Creates an instance of the exporter that provides this provider.
        /// </summary>
        /// <returns>An exporter, inheritor of <see cref="ExportFilter"/>,
        /// that provides this provider.</returns>
        public override ExportFilter NewExporter() {
            // RTF and DOCX share RtfFilter and differ only in the OpenXml flag.
            return new RtfFilter() { OpenXml = false };
        }

        /// <summary>
        /// Default file extension for exporter.
        /// </summary>
        public override string DefaultExtension => "rtf";

        /// <summary>
        /// Returns descriptive name of export format.
        /// </summary>
        public override string FormatName => Strings.ExportRtf;

        /// <summary>
        /// Document information fields that exporter supports.
        /// </summary>
        public override DocumentInfoFields SupportedDocumentInfoFields => DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Operator | DocumentInfoFields.Manager 
            | DocumentInfoFields.Company | DocumentInfoFields.Subject | DocumentInfoFields.Comment | DocumentInfoFields.CreationTime 
            | DocumentInfoFields.RevisionTime | DocumentInfoFields.Creator |DocumentInfoFields.Keywords;
    }

    /// <summary>
    /// Gets the export provider that provides exporter to DOCX format.
    /// </summary>
    /// <remarks>
    /// This provider can export to both <c>.docx</c> file extension.
    /// </remarks>
	public class DocxExportProvider : RtfExportProvider {
        /// <summary>
        /// Creates an instance of the exporter that provides this provider.
        /// </summary>
        /// <returns>An exporter, inheritor of <see cref="ExportFilter"/>,
        /// that provides this provider.</returns>
        public override ExportFilter NewExporter() {
            return new RtfFilter() { OpenXml = true };
        }

        /// <summary>
        /// Default file extension for exporter.
        /// </summary>
        public override string DefaultExtension => "docx";

        /// <summary>
        /// Returns descriptive name of export format.
        /// </summary>
        public override string FormatName => Strings.ExportDocx;
    }
}
