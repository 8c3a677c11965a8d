// Plain stand-in of the maker's PDF library (GrapeCity.Documents.Pdf, GcPdf), which is not used here: the names and
// members that 095's PDF filter, its options form and its GcPdf extensions call. The document holds its settings,
// metadata, security handler and pages as data; writing the PDF file needs the whole engine and throws
// NotSupportedException.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using GrapeCity.Documents.Drawing;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>The PDF/A conformance levels a document can be written to.</summary>
    public enum PdfAConformanceLevel { None, PdfA1a, PdfA1b, PdfA2a, PdfA2b, PdfA2u, PdfA3a, PdfA3b, PdfA3u }

    /// <summary>How the fonts a document uses are embedded.</summary>
    public enum FontEmbedMode { NotEmbedded, EmbedSubset, EmbedFullFont }

    /// <summary>The document's metadata (the PDF information dictionary).</summary>
    public partial class DocumentInfo
    {
        public string Title { get; set; }
        public string Author { get; set; }
        public string Subject { get; set; }
        public string Keywords { get; set; }
        public string Creator { get; set; }
        public string Producer { get; set; }
    }

    /// <summary>How a viewer shows the document when it opens.</summary>
    public class ViewerPreferences
    {
    }

    /// <summary>The document's security: the handler that encrypts it when it is written (none by default).</summary>
    public class DocumentSecurity
    {
        public GrapeCity.Documents.Pdf.Security.SecurityHandlerBase EncryptHandler { get; set; }
    }

    /// <summary>The graphics of one PDF page. Drawing into PDF content needs the whole engine.</summary>
    public class GcPdfGraphics : GcGraphics
    {
        internal GcPdfGraphics() : base(null)
        {
        }
    }

    /// <summary>A page of the document, with its size in points (1/72 inch) and its graphics.</summary>
    public partial class Page
    {
        private GcPdfGraphics _graphics;

        internal Page(SizeF size)
        {
            Size = size;
        }

        public SizeF Size { get; }

        public GcPdfGraphics Graphics
        {
            get { return _graphics ?? (_graphics = new GcPdfGraphics()); }
        }
    }

    /// <summary>
    /// A PDF document: its settings, metadata, security and pages. StartDoc/NewPage/EndDoc is the sequential mode:
    /// pages are added one after another and the file is written to the stream given to StartDoc, which takes the
    /// whole engine (this is a plain stand-in).
    /// </summary>
    public partial class GcPdfDocument
    {
        private readonly List<Page> _pages = new List<Page>();
        private Stream _stream;

        /// <summary>The licence key is kept as given; nothing is checked with it.</summary>
        public GcPdfDocument(string licenseKey = null)
        {
            LicenseKey = licenseKey;
        }

        internal string LicenseKey { get; }

        public PdfAConformanceLevel ConformanceLevel { get; set; }

        public FontEmbedMode FontEmbedMode { get; set; } = FontEmbedMode.EmbedSubset;

        public CompressionLevel CompressionLevel { get; set; } = CompressionLevel.Fastest;

        public DocumentInfo DocumentInfo { get; } = new DocumentInfo();

        public DocumentSecurity Security { get; } = new DocumentSecurity();

        /// <summary>The size of the pages that NewPage adds, in points; Letter by default.</summary>
        public SizeF PageSize { get; set; } = new SizeF(612f, 792f);

        /// <summary>Starts writing the document to the stream, page by page.</summary>
        public void StartDoc(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            if (_stream != null)
                throw new InvalidOperationException("The document is already started.");
            _stream = stream;
        }

        /// <summary>Adds a page of the current PageSize.</summary>
        public Page NewPage()
        {
            var page = new Page(PageSize) { Doc = this };
            _pages.Add(page);
            return page;
        }

        /// <summary>Ends the document started by StartDoc and writes it out.</summary>
        public void EndDoc()
        {
            if (_stream == null)
                throw new InvalidOperationException("StartDoc was not called.");
            throw new NotSupportedException("Writing a PDF needs the GcPdf engine; this is a plain stand-in.");
        }

        /// <summary>Drops the pages and ends a started document without writing it.</summary>
        public void Clear()
        {
            _pages.Clear();
            _stream = null;
        }
    }
}

namespace GrapeCity.Documents.Pdf.Security
{
    /// <summary>The algorithm a revision 4 handler encrypts with.</summary>
    public enum EncryptionAlgorithm { RC4, AES }

    /// <summary>What the user password allows to print.</summary>
    public enum PrintingPermissions { No, LowResolution, Full }

    /// <summary>What the user password allows to edit.</summary>
    public enum EditingPermissions { No, Assemble, FillForm, Annotations, AnyExceptExtract, Full }

    /// <summary>The base of the handlers that encrypt a document.</summary>
    public abstract class SecurityHandlerBase
    {
        public string OwnerPassword { get; set; }
        public string UserPassword { get; set; }
    }

    /// <summary>The standard handler, revision 2 (RC4, 40-bit key), with its permissions.</summary>
    public class StandardSecurityHandlerRev2 : SecurityHandlerBase
    {
        public bool AllowPrint { get; set; } = true;
        public bool AllowCopyContent { get; set; } = true;
        public bool AllowEditContent { get; set; } = true;
        public bool AllowEditAnnotations { get; set; } = true;
    }

    /// <summary>The standard handler, revision 4 (RC4 or AES, 128-bit key), with its permissions.</summary>
    public class StandardSecurityHandlerRev4 : SecurityHandlerBase
    {
        public EncryptionAlgorithm EncryptionAlgorithm { get; set; } = EncryptionAlgorithm.AES;
        public bool EncryptStrings { get; set; } = true;
        public PrintingPermissions PrintingPermissions { get; set; } = PrintingPermissions.Full;
        public bool CopyContent { get; set; } = true;
        public EditingPermissions EditingPermissions { get; set; } = EditingPermissions.Full;
    }
}

namespace GrapeCity.Documents.Pdf.TextMap
{

    /// <summary>The result of a hit test on a page's text: the position and the character's bounds.</summary>
    public partial struct HitTestInfo
    {
        public MapPos Pos { get; set; }
        public GrapeCity.Documents.Common.Quadrilateral Bounds { get; set; }
    }
}
