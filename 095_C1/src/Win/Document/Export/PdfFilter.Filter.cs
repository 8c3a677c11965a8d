/*
 * Renders document pages into a PDF through the GrapeCity.Documents.Pdf library. Init builds a
 * GcPdfDocument from the filter's settings (PDF/A level, font embedding, compression, document
 * info and encryption) and also creates a drawing wrapper. ExportPage starts the output stream on
 * the first page, then adds one PDF page per document page and draws into it through that wrapper.
 * ExportFinished ends the document, and Deinit clears it and disposes the wrapper. Settings are
 * copied to and from a PdfOptionsForm, and encryption comes from a lazily created
 * PdfSecurityOptions.
 */
namespace C1.Win.Document.Export
{
    using System;
	using System.Text;
	using C1.Win.Document.Util;
    using GrapeCity.Documents.Pdf.Security;
    using GrapeCity.Documents.Pdf;
    using System.Drawing;

    public class PdfFilter : GraphicsFilter
    {
        private bool _embedFonts;
        /// <summary>
        /// Stays null until the PdfSecurityOptions getter first runs; Init builds an encryption
        /// handler only when this is non-null.
        /// </summary>
        private PdfSecurityOptions _pdfSecurityOptions;
        /// <summary>
        /// Counts pages written since Init; zero tells ExportPage to attach the output stream
        /// before the first page.
        /// </summary>
        private int _pageCount;
        private GcPdfDocument _pdf;
        /// <summary>
        /// One wrapper is reused for every page; ExportPage points it at each new page's graphics.
        /// </summary>
        private C1GcGraphics _graphics;

        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            // The cast throws InvalidCastException if the form is not a PdfOptionsForm.
            PdfOptionsForm pdfOptionsForm = (PdfOptionsForm)f;
            PdfACompatible = pdfOptionsForm.PdfACompatible;
            UseCompression = pdfOptionsForm.UseCompression;
            UseOutlines = pdfOptionsForm.UseOutlines;
            EmbedFonts = pdfOptionsForm.EmbedFonts;
            // Reading PdfSecurityOptions here creates the options object, so after a copy from the
            // form Init takes the encryption branch.
            PdfSecurityOptions.EncryptionType = pdfOptionsForm.EncryptionType;
            PdfSecurityOptions.OwnerPassword = pdfOptionsForm.SecurityOwnerPassword;
            PdfSecurityOptions.UserPassword = pdfOptionsForm.SecurityUserPassword;
            PdfSecurityOptions.AllowCopyContent = pdfOptionsForm.SecurityAllowCopyContent;
            PdfSecurityOptions.AllowEditAnnotations = pdfOptionsForm.SecurityAllowEditAnnotations;
            PdfSecurityOptions.AllowPrint = pdfOptionsForm.SecurityAllowPrint;
            PdfSecurityOptions.AllowEditContent = pdfOptionsForm.SecurityAllowEditContent;
        }
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            PdfOptionsForm pdfOptionsForm = (PdfOptionsForm)f;
            pdfOptionsForm.UseCompression = UseCompression;
            pdfOptionsForm.EmbedFonts = EmbedFonts;
            pdfOptionsForm.PdfACompatible = PdfACompatible;
            pdfOptionsForm.UseOutlines = UseOutlines;
            // This also reads PdfSecurityOptions and so creates it, which likewise sends a later
            // Init into the encryption branch.
            pdfOptionsForm.EncryptionType = PdfSecurityOptions.EncryptionType;
            pdfOptionsForm.SecurityOwnerPassword = PdfSecurityOptions.OwnerPassword;
            pdfOptionsForm.SecurityUserPassword = PdfSecurityOptions.UserPassword;
            pdfOptionsForm.SecurityAllowCopyContent = PdfSecurityOptions.AllowCopyContent;
            pdfOptionsForm.SecurityAllowEditAnnotations = PdfSecurityOptions.AllowEditAnnotations;
            pdfOptionsForm.SecurityAllowPrint = PdfSecurityOptions.AllowPrint;
            pdfOptionsForm.SecurityAllowEditContent = PdfSecurityOptions.AllowEditContent;
        }
        internal override void Init()
        {
            // Each Init starts a fresh document with the page count reset to match, so ExportPage
            // calls StartDoc again on the next export.
            _pageCount = 0;
            _pdf = new GcPdfDocument(Utils.GcBundleKey);
            // PDF/A takes precedence: when it is on, EmbedFonts is not consulted. Because
            // PdfACompatible defaults to true, a filter with default settings produces PdfA2b.
            if (this.PdfACompatible)
            {
                _pdf.ConformanceLevel = PdfAConformanceLevel.PdfA2b;
            }
            else if (this.EmbedFonts == true)
            {
                _pdf.FontEmbedMode = FontEmbedMode.EmbedFullFont;
            }
            // Maps the UseCompression flag to Optimal when true and to NoCompression when false.
            _pdf.CompressionLevel = UseCompression ? System.IO.Compression.CompressionLevel.Optimal : System.IO.Compression.CompressionLevel.NoCompression;
            GrapeCity.Documents.Pdf.DocumentInfo info = _pdf.DocumentInfo;
            info.Producer = "GrapeCity C1FlexReport";
            // DocumentInfo set on the filter wins over the document's own, and if both are null no
            // metadata is copied.
            var di = this.DocumentInfo != null ? this.DocumentInfo : this.Document.DocumentInfo;
            if (di != null)
            {
                info.Title = di.Title;
                info.Author = di.Author;
                info.Subject = di.Subject;
                if (di.Keywords != null && di.Keywords.Length > 0)
                {
                    StringBuilder keywords = new StringBuilder();
                    foreach (string s in di.Keywords)
                    {
                        // Each keyword entry is split on tabs and line breaks, each piece is
                        // trimmed, and empty pieces are dropped. The remaining pieces are joined
                        // with a comma and a space. For example, {"a\tb", " c "} gives "a, b, c".
                        string[] sa = s.Split(new char[] { '\t', '\n', '\r' });
                        foreach (var item in sa)
                        {
                            string trimmed = item.Trim();
                            if (trimmed != string.Empty)
                            {
                                if (keywords.Length > 0)
                                    keywords.Append(", ");
                                keywords.Append(trimmed);
                            }
                        }
                    }
                    // If every piece was empty, the PDF's Keywords stay unset rather than being
                    // set to an empty string.
                    if (keywords.Length > 0)
                        info.Keywords = keywords.ToString();
                }
                info.Creator = di.Creator;
            }
            if (_pdfSecurityOptions != null)
            {
                var security = _pdf.Security;
                var pdfSecurityOptions = this.PdfSecurityOptions;
                SecurityHandlerBase securityHandlerBase = null;
                // Both 128-bit types use the revision 4 handler, with AES for Aes128 and RC4 for
                // Standard128.
                if (pdfSecurityOptions.EncryptionType == PdfEncryptionType.Aes128 ||
                    pdfSecurityOptions.EncryptionType == PdfEncryptionType.Standard128)
                {
                    // Editing is graded: AllowEditContent gives Full; otherwise
                    // AllowEditAnnotations gives Annotations; otherwise it is No. Printing is all
                    // or nothing.
                    var ssh = new StandardSecurityHandlerRev4
                    {
                        EncryptionAlgorithm = pdfSecurityOptions.EncryptionType == PdfEncryptionType.Aes128 ? EncryptionAlgorithm.AES : EncryptionAlgorithm.RC4,
                        EncryptStrings = true,
                        PrintingPermissions = pdfSecurityOptions.AllowPrint ? PrintingPermissions.Full : PrintingPermissions.No,
                        CopyContent = pdfSecurityOptions.AllowCopyContent,
                        EditingPermissions = pdfSecurityOptions.AllowEditContent ? EditingPermissions.Full : pdfSecurityOptions.AllowEditAnnotations ? EditingPermissions.Annotations : EditingPermissions.No,
                        OwnerPassword = pdfSecurityOptions.OwnerPassword,
                        UserPassword = pdfSecurityOptions.UserPassword,
                    };
                    securityHandlerBase = ssh;
                }
                else if (pdfSecurityOptions.EncryptionType == PdfEncryptionType.Standard40)
                {
                    // The 40-bit handler gets the passwords and the basic permission flags.
                    var ssh = new StandardSecurityHandlerRev2()
                    {
                        AllowPrint = pdfSecurityOptions.AllowPrint,
                        AllowCopyContent = pdfSecurityOptions.AllowCopyContent,
                        AllowEditContent = pdfSecurityOptions.AllowEditContent,
                        AllowEditAnnotations = pdfSecurityOptions.AllowEditAnnotations,
                        OwnerPassword = pdfSecurityOptions.OwnerPassword,
                        UserPassword = pdfSecurityOptions.UserPassword
                    };
                    securityHandlerBase = ssh;
                }
                // An encryption type that matches neither branch leaves the handler null.
                security.EncryptHandler = securityHandlerBase;
            }
            // The wrapper is created with no native target; ExportPage supplies each page's
            // graphics before drawing.
            _graphics = new C1GcGraphics(null);
        }
		
		/// <summary>
		/// Releases the document content and the drawing wrapper; ExportPage cannot run again until
		/// Init recreates both.
		/// </summary>
		internal override void Deinit()
		{
            _pdf.Clear();
            _graphics.Dispose();
            _graphics = null;
		}
        private void AddOutlines(OutlineNodeCollection onc)
        {
            foreach (C1.Win.Document.OutlineNode link in onc)
            {
                if (link.LinkTarget is C1LinkTarget)
                {
                    var bmid = ((C1LinkTarget)link.LinkTarget).Bookmark;
                    if (link.HasChildren)
                        AddOutlines(link.Children);
                }
            }
        }
        internal override void ExportFinished()
        {
            AddOutlines(this.Document.Outlines);
            // EndDoc finishes the output that StartDoc began on the first exported page.
            _pdf.EndDoc();
        }
        internal override void ExportPage(C1Page page)
        {
            // The main stream is attached lazily, when the first page arrives.
            if (_pageCount == 0)
                _pdf.StartDoc(GetMainStream());
            // Page size is the page's full width and height converted from the document's
            // measurement units to device-independent pixels (1/96 inch). For example, an 8.5 x 11
            // inch page becomes 816 x 1056. It is set before NewPage so the new page takes this
            // size.
            _pdf.PageSize = new SizeF((float)Unit.Convert(page.FullWidth, this.Document.MeasurementUnits, UnitTypeEnum.Dip),
                    (float)Unit.Convert(page.FullHeight, this.Document.MeasurementUnits, UnitTypeEnum.Dip));
            var gcPage = _pdf.NewPage();
            // The shared wrapper is retargeted at the new page's graphics and reset before
            // drawing, so each page starts from the wrapper's initial state.
            _graphics.NativeGraphics = gcPage.Graphics;
            _graphics.Reset();
            // The page is drawn at the origin with default draw attributes and no clipping or
            // extra arguments.
            page.Draw(_graphics, new Interop.Point(0, 0), null, null, DrawAttrs.Default);
            _pageCount++;
        }
        /// <summary>
        /// Formats with the invariant culture, so the decimal separator is always '.'. Up to three
        /// decimals are kept and trailing zeros are dropped, so 1.50 gives "1.5" and 2.0004 gives
        /// "2".
        /// </summary>
        internal string FmtDouble(double d)
        {
            return d.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Every output range type is accepted.
        /// </summary>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return true;
        }
        
        /// <summary>
        /// Off by default; Init applies it only when PdfACompatible is off, because the PDF/A
        /// branch is tested first.
        /// </summary>
        public bool EmbedFonts
        {
            get { return _embedFonts; }
            set { _embedFonts = value; }
        }
        private bool _outlines = true;

        public bool UseOutlines
        {
            get { return _outlines; }
            set { _outlines = value; }
        }

        /// <summary>
        /// On by default; Init maps it to Optimal compression.
        /// </summary>
        private bool _compress = true;

        public bool PdfACompatible
        {
            get { return _pdfA; }
            set { _pdfA = value; }
        }

        /// <summary>
        /// PDF/A is on by default, which keeps EmbedFonts from taking effect until it is switched
        /// off.
        /// </summary>
        private bool _pdfA = true;

        public bool UseCompression
        {
            get { return _compress; }
            set { _compress = value; }
        }

        /// <summary>
        /// Created on first read and reused afterwards. There is no setter, so callers change its
        /// properties in place.
        /// </summary>
        public PdfSecurityOptions PdfSecurityOptions
        {
            get
            {
                if (_pdfSecurityOptions == null)
                {
                    _pdfSecurityOptions = new PdfSecurityOptions();
                }
                return _pdfSecurityOptions;
            }
        }

        public override ExportProvider ExportProvider
        {
            get
            {
                return C1.Win.Document.Export.ExportProvider.PdfExportProvider;
            }
        }
    }
}
