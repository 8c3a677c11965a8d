using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win.Document.Util;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Provides export to EMF image format.
    /// </summary>
    public class MetafileExportProvider : ImageExportProvider
    {
        /// <summary>
        /// Returns a new instance of <see cref="MetafileFilter"/>.
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new MetafileFilter();
        }
        /// <summary>
        /// Gets default extension for EMF files.
        /// </summary>
        public override string DefaultExtension
        {
            // Multiple EMF pages are packed into a single zip file, so the default extension is
            // zip rather than emf.
            get { return "zip"; }
        }

        /// <summary>
        /// Gets format name.
        /// </summary>
        public override string FormatName
        {
            get { return Strings.ExportEmf; }
        }

        /// <summary>
        /// Overridden. Gets <see cref="EmfOptionsForm"/>.
        /// </summary>
        public override Type OptionsFormClass
        {
            get { return typeof(EmfOptionsForm); }
        }
    }

    /// <summary>
    /// Provides functionality for exporting C1Document pages to EMF image format.
    /// </summary>
    public class MetafileFilter : ImageFilter
    {
        /// <summary>
        /// Creates a new instance of <see cref="MetafileFilter"/> class.
        /// </summary>
        public MetafileFilter()
        {
            // Each page becomes its own .emf file, and the files are bundled into one zip.
            UseZipForMultipleFiles = true;
        }

        private const EmfType c_DefEmfType = EmfType.EmfPlusDual;
        private EmfType _emfType = c_DefEmfType;

        /// <summary>
        /// When set, this graphics supplies the DPI and device context for the metafiles, and the
        /// caller keeps ownership of it.
        /// </summary>
        private System.Drawing.Graphics _referenceGraphics;

        /// <summary>
        /// Copies filter properties to options form.
        /// </summary>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            EmfOptionsForm form = (EmfOptionsForm)f;
            form.MetafileType = MetafileType;
        }

        /// <summary>
        /// Copies filter properties from options form.
        /// </summary>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            EmfOptionsForm form = (EmfOptionsForm)f;
            MetafileType = form.MetafileType;
        }

        /// <summary>
        /// Records each page as a metafile that references a device context, then writes the raw
        /// metafile bytes as pageN.emf.
        /// </summary>
        internal override void InternalExport(IExecutionContext context)
        {
            float dpix, dpiy;
            IntPtr hdc;
            GraphicsHolder gh = null;
            if (_referenceGraphics == null)
            {
                gh=GraphicsHolder.FromBitmap();
                dpix = gh.DpiX;
                dpiy = gh.DpiY;
                // The HDC must be released in finally before the holder is disposed, or the
                // graphics stays locked.
                hdc = gh.Graphics.GetHdc();
            }
            else
            {
                dpix = _referenceGraphics.DpiX;
                dpiy = _referenceGraphics.DpiY;
                hdc = _referenceGraphics.GetHdc();
            }
            try
            {
                int pagesToProcess = Range.GetPageCount(1, Pages.Count), processedPages = 1;
                var pageNums = Range.GetEnumerator(1, Pages.Count);
                while (pageNums.MoveNext())
                {
                    C1Page page = Pages[pageNums.Current - 1];
                    RectangleF rect = new RectangleF(0f, 0f,
                        (float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, dpix),
                        (float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, dpiy));

                    // The bounds are in pixels at the reference DPI, so the page keeps its
                    // physical size.
                    using (Metafile mf = new Metafile(hdc, rect, MetafileFrameUnit.Pixel, _emfType))
                    {
                        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(mf))
                        {
                            using(var gr = new C1GdiGraphics(g))
                            {
                                page.Draw(gr,  Utils.ZeroPoint, null, null, DrawAttrs.Default);
                            }
                        }

                        byte[] data = Utils.GetMetafileData(mf);
                        // File names use the running count, so the first exported page is
                        // page1.emf even when the range starts later.
                        using(Stream s = GetStream($"page{processedPages}.emf"))
                        {
                            s.Write(data, 0, data.Length);
                        }
                    }
                    context.LongOperationThrowIfCancelled((double)processedPages / pagesToProcess);
                    ++processedPages;
                }
            }
            finally
            {
                if (gh != null)
                {
                    gh.Graphics.ReleaseHdc(hdc);
                    gh.Dispose();
                }
                else
                {
                    _referenceGraphics.ReleaseHdc(hdc);
                }
            }
        }

        /// <summary>
        /// Gets export provider associated with this filter instance.
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.MetafileExportProvider;
        /// <summary>
        /// Gets or sets metafile preferred format.
        /// </summary>
        public EmfType MetafileType
        {
            get { return _emfType; }
            set { _emfType = value; }
        }
        /// <summary>
        /// Gets or sets reference graphics used during creation of metafiles.
        /// </summary>
        public System.Drawing.Graphics ReferenceGraphics 
        { get { return _referenceGraphics; } set { _referenceGraphics = value; } }
    }
}
