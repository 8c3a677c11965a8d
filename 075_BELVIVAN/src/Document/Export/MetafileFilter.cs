using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using BELVIVAN.Document.Util;
using System.Drawing.Printing;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Use the <see cref="MetafileFilter"/> class to export a 
    /// <see cref="C1Document"/> to metafile format (EMF).
    /// </summary>
    public class MetafileFilter : ImageFilter
    {
        private const EmfType c_DefEmfType = EmfType.EmfPlusDual;

        private Graphics _referenceGraphics;

        private EmfType _emfType = c_DefEmfType;

        /// <summary>
        /// Create a new <see cref="MetafileFilter"/> class.
        /// </summary>
        public MetafileFilter() : base()
        {
            // Each page becomes its own .emf file, so several files are packed into a zip.
            UseZipForMultipleFiles = true;
        }

        /// <summary>
        /// The device context from ReferenceGraphics, or from a temporary bitmap Graphics, sets the
        /// metafile's DPI and compatibility. It must be released in finally, or that Graphics stays
        /// locked.
        /// </summary>
        internal override void InternalExport(IExecutionContext context)
        {
            float dpiX, dpiY;
            IntPtr hdc;
            GraphicsHolder gh = null;

            if (this._referenceGraphics == null)
            {
                gh = GraphicsHolder.FromBitmap();

                dpiX = gh.DpiX;
                dpiY = gh.DpiY;
                hdc = gh.Graphics.GetHdc();
            }
            else {
                dpiX = _referenceGraphics.DpiX;
                dpiY = _referenceGraphics.DpiY;
                hdc = _referenceGraphics.GetHdc();
            }

            try
            {
                int totalPages = this.Range.GetPageCount(1, Pages.Count);
                int currentPage = 1;
                IEnumerator<int> pageNumbers = Range.GetEnumerator(1, Pages.Count);
                while (pageNumbers.MoveNext())
                {
                    C1Page page = Pages[pageNumbers.Current - 1];
                    RectangleF pageBounds = new RectangleF(
                        0, 0,
                        (float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, (double)dpiX),
                        (float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, (double)dpiY)
                    );

                    // The page bounds are given in pixels at the reference DPI. A 8.5in page at 96
                    // DPI is 816 px wide.
                    using (Metafile metafile = new Metafile(hdc, pageBounds, MetafileFrameUnit.Pixel, _emfType))
                    {
                        using (var g = Graphics.FromImage(metafile))
                        {
                            using (var gg = new C1GdiGraphics(g))
                            {
                                page.Draw(gg, Utils.ZeroPoint, null, null, DrawAttrs.Default);
                            }
                        }
                        // The Graphics must be disposed before the data is read, so that the
                        // recording is complete.
                        byte[] buf = Utils.GetMetafileData(metafile);
                        // Unlike the raster filter, this name uses the position within the range:
                        // exporting pages 3-4 writes page1.emf and page2.emf.
                        using (Stream stream = GetStream(string.Format("page{0}.emf", currentPage)))
                        {
                            stream.Write(buf, 0, buf.Length);
                        }
                    }
                    context.LongOperationThrowIfCancelled((double)currentPage / totalPages);
                    currentPage++;
                }
            }
            finally
            {
                if (gh != null)
                {
                    gh.Graphics.ReleaseHdc(hdc);
                    gh.Dispose();
                }
                else {
                    // A caller-supplied Graphics gets its HDC released but is not disposed; the
                    // caller keeps ownership.
                    _referenceGraphics.ReleaseHdc(hdc);
                }
            }
        }

        #region exporter-related members

        /// <summary>
        /// Gets the <see cref="MetafileExportProvider"/> to access this filter class.
        /// </summary>
        public override ExportProvider ExportProvider
		{
			get
			{
				return ExportProvider.MetafileExportProvider;
			}
		}

		/// <summary>
		/// Get or set the type of this <see cref="MetafileFilter"/>.
		/// </summary>
		/// <remarks>The default is <see cref="EmfType.EmfPlusDual"/>.</remarks>
		public EmfType MetafileType
		{
			get
			{
				return _emfType;
			}
			set
			{
				_emfType = value;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="Graphics"/> object from which will the function 
		/// obtain a device context for metafiles (which compatible with the context 
		/// of provided <see cref="Graphics"/> object) before exporting to EMF.
		/// </summary>
		/// <remarks>If the property is not set (<see langword="null"/>, 
		/// which is the default), the export function will create one (just for the 
		/// duration of export).</remarks>
		public Graphics ReferenceGraphics
		{
			get
			{
				return _referenceGraphics;
			}
			set
			{
				_referenceGraphics = value;
			}
		}

        #endregion
    }
}
