/*
 * Writes document pages into one PDF file, with C1PdfFilter as the filter and C1PdfExportProvider
 * creating it. The export code calls Init once, then ExportPage for each page, then ExportFinished
 * and Deinit; the fields set in Init hold the PDF document and graphics across those calls. Each
 * page is drawn in device-independent pixels through C1PdfGraphics, and a PDF transform written
 * before the drawing scales it to points. Options are copied to and from PdfOptionsForm, and
 * outlines and document info are added to the saved file.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using C1.Pdf;
using C1.Win.Document.Util;
using C1.Win.Document;
using C1.Win.Document.Internal;
using C1.Win.Interop;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Provides export to PDF format via <see cref="C1PdfFilter"/>.
    /// </summary>
    public class C1PdfExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns a new instance of <see cref="C1PdfFilter"/>.
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new C1PdfFilter();
        }
        /// <summary>
        /// Gets "pdf".
        /// </summary>
        public override string DefaultExtension
        {
            get { return "pdf"; }
        }

        /// <summary>
        /// Gets format name.
        /// </summary>
        public override string FormatName
        {
            get { return Strings.ExportPdf; }
        }

        /// <summary>
        /// Gets <see cref="PdfOptionsForm"/>.
        /// </summary>
        public override Type OptionsFormClass
        {
            get { return typeof(PdfOptionsForm); }
        }

        /// <summary>
        /// Gets supported <see cref="DocumentInfo"/> fields.
        /// </summary>
        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            get
            {
                // These five fields are the ones Init copies from DocumentInfo into the PDF info
                // block.
                return DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Subject |
                    DocumentInfoFields.Creator | DocumentInfoFields.Keywords;
            }
        }
    }

    /// <summary>
    /// Provides functionality for exporting C1Document pages into PDF files.
    /// </summary>
    public class C1PdfFilter : GraphicsFilter
    {
        /// <summary>
        /// Defaults: outlines, Flate compression and PDF/A are on; font embedding and JPEG images
        /// are off.
        /// </summary>
        private bool _embedFonts;
        private bool _outlines = true;
        private bool _compress = true;
        private bool _pdfA = true;
        private bool _jpegCompress = false;

        /// <summary>
        /// Created on first read of the PdfSecurityOptions property, so Init applies security only
        /// once something has read that property.
        /// </summary>
        private PdfSecurityOptions _pdfSecurityOptions;

        /// <summary>
        /// Counts the pages written so far; ExportPage uses it to know whether the first page
        /// already exists.
        /// </summary>
        private int _pageCount;
        private C1PdfDocument _pdf;
        private C1PdfGraphics _graphics;

        private PdfViewerPreferences _pdfViewerPreferences;

        /// <summary>
        /// Reading PdfSecurityOptions here creates the options object, so after the dialog has been
        /// used Init always applies the security settings.
        /// </summary>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            PdfOptionsForm form = (PdfOptionsForm)f;
            PdfACompatible = form.PdfACompatible;
            UseCompression = form.UseCompression;
            UseOutlines = form.UseOutlines;
            EmbedFonts = form.EmbedFonts;
            PdfSecurityOptions.EncryptionType = form.EncryptionType;
            PdfSecurityOptions.OwnerPassword = form.SecurityOwnerPassword;
            PdfSecurityOptions.UserPassword = form.SecurityUserPassword;
            PdfSecurityOptions.AllowCopyContent = form.SecurityAllowCopyContent;
            PdfSecurityOptions.AllowEditAnnotations = form.SecurityAllowEditAnnotations;
            PdfSecurityOptions.AllowPrint = form.SecurityAllowPrint;
            PdfSecurityOptions.AllowEditContent = form.SecurityAllowEditContent;
            _pdfViewerPreferences = form.ViewerPreferencesC1Pdf;
        }

        /// <summary>
        /// Mirrors CopyPropertiesFromOptionsForm field by field, so the dialog opens showing the
        /// filter's current values.
        /// </summary>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            PdfOptionsForm form = (PdfOptionsForm)f;
            form.UseCompression = UseCompression;
            form.EmbedFonts = EmbedFonts;
            form.PdfACompatible = PdfACompatible;
            form.UseOutlines = UseOutlines;
            form.EncryptionType = PdfSecurityOptions.EncryptionType;
            form.SecurityOwnerPassword = PdfSecurityOptions.OwnerPassword;
            form.SecurityUserPassword = PdfSecurityOptions.UserPassword;
            form.SecurityAllowCopyContent = PdfSecurityOptions.AllowCopyContent;
            form.SecurityAllowEditAnnotations = PdfSecurityOptions.AllowEditAnnotations;
            form.SecurityAllowPrint = PdfSecurityOptions.AllowPrint;
            form.SecurityAllowEditContent = PdfSecurityOptions.AllowEditContent;
            form.ViewerPreferencesC1Pdf = _pdfViewerPreferences;
        }

        /// <summary>
        /// Runs before any page is exported and builds a fresh PDF document each time, so a filter
        /// can run more than one export.
        /// </summary>
        internal override void Init()
        {
            _pageCount = 0;
            _pdf = new C1PdfDocument();

            if (_pdfViewerPreferences != null)
            {
                _pdf.ViewerPreferences = _pdfViewerPreferences;
            }

            // PDF/A takes precedence: font embedding is only set when PdfACompatible is false.
            if (PdfACompatible)
                _pdf.ConformanceLevel = PdfAConformanceLevel.PdfA1b;
            else
                if (EmbedFonts)
                _pdf.FontType = PdfFontType.Embedded;

            if (UseJpegCompression)
                _pdf.SaveAllImagesAsJpeg = true;

            // Only two levels are used: the library default or no compression at all.
            _pdf.Compression = UseCompression ? CompressionLevel.DefaultCompression : CompressionLevel.NoCompression;

            PdfDocumentInfo info = _pdf.DocumentInfo;
            info.Producer = "GrapeCity C1FlexReport";

            // The filter's own DocumentInfo, when set, wins over the document's.
            DocumentInfo di = DocumentInfo != null ? DocumentInfo : Document.DocumentInfo;
            if (di != null)
            {
                info.Title = di.Title;
                info.Author = di.Author;
                info.Subject = di.Subject;
                // Each keyword is split on tab, CR and LF, trimmed, and empty pieces are dropped;
                // for example {"a\tb", " ", "c"} gives "a, b, c". If nothing remains, Keywords is
                // left unset.
                string[] keywords = di.Keywords;
                if (keywords != null && keywords.Length > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string s in keywords)
                    {
                        foreach (string ss in s.Split(new char[] { '\t', '\n', '\r' }))
                        {
                            string sss = ss.Trim();
                            if (sss != string.Empty)
                            {
                                if (sb.Length > 0) sb.Append(", ");
                                sb.Append(sss);
                            }
                        }
                    }
                    if (sb.Length > 0) info.Keywords = sb.ToString();
                }
                info.Creator = di.Creator;
            }

            // The security settings are applied only when an options object exists; the encryption
            // type is cast by its numeric value into the library's enum.
            if (_pdfSecurityOptions != null)
            {
                var security = _pdf.Security;
                PdfSecurityOptions psec = PdfSecurityOptions;
                security.AllowCopyContent = psec.AllowCopyContent;
                security.AllowEditAnnotations = psec.AllowEditAnnotations;
                security.AllowEditContent = psec.AllowEditContent;
                security.AllowPrint = psec.AllowPrint;
                security.OwnerPassword = psec.OwnerPassword;
                security.UserPassword = psec.UserPassword;
                security.Encryption = (C1.Pdf.PdfEncryptionType)psec.EncryptionType;
            }
            // Created last, after every document setting is in place.
            _graphics = new C1PdfGraphics(_pdf);
        }

        /// <summary>
        /// Releases what Init created; Init must run again before another export.
        /// </summary>
        internal override void Deinit()
        {
            _pdf.Clear();
            _graphics.Dispose();
            _graphics = null;
        }

        /// <summary>
        /// Walks the outline tree depth first, so a parent's bookmark comes before its children's.
        /// Page targets use their page index at vertical offset 0; bookmark targets use the named
        /// bookmark. Nodes with any other target add no entry, but their children are still
        /// visited.
        /// </summary>
        private void AddOutlines(OutlineNodeCollection onc)
        {
            foreach (OutlineNode on in onc)
            {
                C1LinkTargetBase target = on.LinkTarget;
                if (target is C1LinkTargetPage)
                {
                    int pageIdx = (target as C1LinkTargetPage).PageIndex;
                    _pdf.AddBookmark(on.Caption, on.Level, pageIdx, 0d);
                }
                else if (target is C1LinkTarget)
                {
                    string bookmark = ((C1LinkTarget)target).Bookmark;
                    _pdf.AddBookmark(on.Caption, on.Level, bookmark);
                }
                if (on.HasChildren)
                    AddOutlines(on.Children);
            }
        }

        /// <summary>
        /// Outlines are added after all pages have been written, and then the whole document is
        /// saved to the main stream.
        /// </summary>
        internal override void ExportFinished()
        {
            if (UseOutlines)
                AddOutlines(Document.Outlines);
            _pdf.Save(GetMainStream());
        }

        internal override void ExportPage(C1Page page)
        {
            // The new document already has one page, so only pages after the first call NewPage.
            if (_pageCount > 0) _pdf.NewPage();

            // Page size converted from document units to points.
            _pdf.PageSize = new System.Drawing.SizeF( 
                (float)Unit.Convert(page.FullWidth, Document.MeasurementUnits, UnitTypeEnum.Point),
                (float)Unit.Convert(page.FullHeight, Document.MeasurementUnits, UnitTypeEnum.Point));

            // Scale from device-independent pixels (96 per inch) to points (72 per inch), usually
            // 0.75; for example an 8.5 inch page is 612 pt over 816 DIP.
            double scaleX = (double)_pdf.PageSize.Width / Unit.Convert(page.FullWidth, Document.MeasurementUnits, UnitTypeEnum.Dip);
            double scaleY = (double)_pdf.PageSize.Height / Unit.Convert(page.FullHeight, Document.MeasurementUnits, UnitTypeEnum.Dip);

            // Writes q (save state) and a cm matrix [sx 0 0 sy 0 ty]. ty = height × (1 − sy) keeps
            // the top edge fixed, because PDF's origin is at the bottom; for example a 792 pt page
            // with sy = 0.75 gives ty = 198, and y = 792 still maps to 792.
            _pdf.Write("q\r\n{0} 0 0 {1} {2} {3} cm\r\n",
                FmtDouble(scaleX), FmtDouble(scaleY), FmtDouble(0), 
                FmtDouble(0 + _pdf.PageRectangle.Height * (1 - scaleY)));

            // The graphics object gets the same factors and is reset before each page is drawn
            // from the origin.
            _graphics.PageScale(scaleX, scaleY);
            _graphics.Reset();
            page.Draw(_graphics, new C1.Win.Interop.Point(0, 0), null, null, DrawAttrs.Default);
            // Restores the state saved by q, so the scaling does not carry into anything written
            // after the page.
            _pdf.Write("Q\r\n");

            _pageCount++;
        }

        /// <summary>
        /// Invariant culture keeps '.' as the decimal separator that PDF syntax needs; at most
        /// three decimals, so 0.75 gives "0.75", 1/3 gives "0.333" and 0 gives "0".
        /// </summary>
        internal string FmtDouble(double d)
        {
            return d.ToString("0.###", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Overridden because C1PdfFilter supports exporting any ranges of pages.
        /// </summary>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // Any page range can be exported, since pages are written one at a time.
            return true;
        }

        /// <summary>
        /// Gets or sets whether to embed base-14 fonts into output PDF file.
        /// </summary>
        public bool EmbedFonts
        {
            get { return _embedFonts; }
            set { _embedFonts = value; }
        }

        /// <summary>
        /// Gets or sets whether to use bookmarks to generate document outlines.
        /// </summary>
        public bool UseOutlines
        {
            get { return _outlines; }
            set { _outlines = value; }
        }

        /// <summary>
        /// Gets or sets whether to comply with PDF/A-1b specification.
        /// </summary>
        public bool PdfACompatible
        {
            get { return _pdfA; }
            set { _pdfA = value; }
        }

        /// <summary>
        /// Gets or sets whether to use Flate compression technique.
        /// </summary>
        public bool UseCompression
        {
            get { return _compress; }
            set { _compress = value; }
        }

        /// <summary>
        /// Gets or sets whether to use JPEG compression technique.
        /// </summary>
        public bool UseJpegCompression
        {
            get { return _jpegCompress; }
            set { _jpegCompress = value; }
        }

        /// <summary>
        /// Gets or sets the security options for output PDF file.
        /// </summary>
        public PdfSecurityOptions PdfSecurityOptions
        {
            // Created on first access, so this getter never returns null.
            get
            {
                if (_pdfSecurityOptions == null)
                {
                    _pdfSecurityOptions = new PdfSecurityOptions();
                }
                return _pdfSecurityOptions;
            }
        }

        /// <summary>
        /// Gets export provider associated with this filter instance.
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.PdfExportProvider;
    }
}
