// The document section that holds a loaded PDF document (GcPdf's GcPdfDocument), in no part: written from its
// callers. C1PdfDocumentSource adds one to the body with the loaded document and makes a RenderPdfFragment of it for
// each PDF page; the page fragments draw with the section's rendering cache, which the HTML filter drops (ClearCache)
// every 50 pages; the RTF filter reads the document's page sizes; clearing the source disposes the section.
using System;
using System.ComponentModel;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Pdf.Renderer;

namespace C1.Win.Document
{
    /// <summary>
    /// A section holding a PDF document, whose pages are shown by RenderPdfFragment fragments.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderPdf : RenderSection, IDisposable
    {
        /// <summary>
        /// Gets or sets the PDF document of the section.
        /// </summary>
        public GcPdfDocument Doc { get; set; }

        /// <summary>
        /// Gets the cache of the document's rendered page content, made on first use and dropped by ClearCache.
        /// </summary>
        public new RenderingCache RenderingCache
        {
            get
            {
                var cache = base.RenderingCache as RenderingCache;
                if (cache == null)
                {
                    cache = new RenderingCache();
                    base.RenderingCache = cache;
                }
                return cache;
            }
        }

        public override object CreateSame()
        {
            return new RenderPdf();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderPdf rp = source as RenderPdf;
            if (rp != null)
                Doc = rp.Doc;
        }

        /// <summary>
        /// Drops the document and the rendering cache.
        /// </summary>
        public void Dispose()
        {
            ClearCache();
            Doc = null;
        }
    }
}
