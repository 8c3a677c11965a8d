using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// A typed collection of export providers.
    /// </summary>
    public class ExportProviders : IEnumerable
    {
        internal class ImageFormatDesc
        {
            public string Extension;
            public ExportProvider Provider;

            public ImageFormatDesc(string extension, ExportProvider provider)
            {
                Extension = extension;
                Provider = provider;
            }
        }

        private static Dictionary<System.Drawing.Imaging.ImageFormat, ImageFormatDesc> s_SupportedImageFormats = new Dictionary<System.Drawing.Imaging.ImageFormat, ImageFormatDesc>();

        /// <summary>
        /// The registry is created before the providers are registered in the static constructor,
        /// which needs it.
        /// </summary>
        private static ExportProviders s_RegisteredProviders = new ExportProviders();

        private static C1dExportProvider    s_C1dExportProvider   = new C1dExportProvider();
        private static C1dxExportProvider   s_C1dxExportProvider   = new C1dxExportProvider();
        private static C1dbExportProvider   s_C1dbExportProvider   = new C1dbExportProvider();
        private static C1mdxExportProvider  s_C1mdxExportProvider   = new C1mdxExportProvider();

        private static XlsExportProvider    s_XlsExportProvider   = new XlsExportProvider();
        private static DocxExportProvider   s_DocxExportProvider  = new DocxExportProvider();
        private static XlsxExportProvider   s_XlsxExportProvider  = new XlsxExportProvider();
        private static RtfExportProvider    s_RtfExportProvider   = new RtfExportProvider();
        private static PdfExportProvider    s_PdfExportProvider   = new PdfExportProvider();
        private static EmfExportProvider    s_EmfExportProvider   = new EmfExportProvider();
        private static TiffExportProvider   s_TiffExportProvider  = new TiffExportProvider();
        private static PngExportProvider    s_PngExportProvider   = new PngExportProvider();
        private static JpegExportProvider   s_JpegExportProvider  = new JpegExportProvider();
        private static GifExportProvider    s_GifExportProvider   = new GifExportProvider();
        private static BmpExportProvider    s_BmpExportProvider   = new BmpExportProvider();
        private static HtmlExportProvider   s_HtmlExportProvider  = new HtmlExportProvider();
        private static XpsExportProvider    s_XpsExportProvider   = new XpsExportProvider();

        static ExportProviders()
        {
            // Registration order sets the collection order, which the extension indexer and
            // format-key search follow; the first match wins.
            Register(s_C1dExportProvider);

            Register(s_PdfExportProvider);
            Register(s_RtfExportProvider);
            Register(s_DocxExportProvider);
            Register(s_XlsExportProvider);
            Register(s_XlsxExportProvider);
            Register(s_EmfExportProvider);
            Register(s_TiffExportProvider);
            Register(s_PngExportProvider);
            Register(s_JpegExportProvider);
            Register(s_GifExportProvider);
            Register(s_BmpExportProvider);
            Register(s_HtmlExportProvider);
            Register(s_XpsExportProvider);

            Register(s_C1dxExportProvider);
            Register(s_C1dbExportProvider);
            Register(s_C1mdxExportProvider);

            // Image formats are linked to their providers once; the extension here is what image
            // export uses for the format.
            s_SupportedImageFormats.Add(System.Drawing.Imaging.ImageFormat.Bmp, new ImageFormatDesc("bmp", BmpExportProvider));
            s_SupportedImageFormats.Add(System.Drawing.Imaging.ImageFormat.Gif, new ImageFormatDesc("gif", GifExportProvider));
            s_SupportedImageFormats.Add(System.Drawing.Imaging.ImageFormat.Jpeg, new ImageFormatDesc("jpg", JpegExportProvider));
            s_SupportedImageFormats.Add(System.Drawing.Imaging.ImageFormat.Png, new ImageFormatDesc("png", PngExportProvider));
            s_SupportedImageFormats.Add(System.Drawing.Imaging.ImageFormat.Tiff, new ImageFormatDesc("tiff", TiffExportProvider));
        }

        private ExportProviders() { }

        private ArrayList _innerList = new ArrayList();

        /// <summary>
        /// Gets the image formats supported by the image export providers.
        /// </summary>
        internal static Dictionary<System.Drawing.Imaging.ImageFormat, ImageFormatDesc> SupportedImageFormats
        {
            get
            {
                return s_SupportedImageFormats;
            }
        }

        /// <summary>
        /// Gets position of the specified <see cref="ExportProvider"/> in the collection.
        /// </summary>
        /// <param name="exportProvider">Export provider.</param>
        /// <returns>Index of an item if it is found; otherwise (-1).</returns>
        public int IndexOf(ExportProvider exportProvider)
        {
            return _innerList.IndexOf(exportProvider);
        }

        /// <summary>
        /// Adds the specified <see cref="ExportProvider"/> object to the export collection.
        /// </summary>
        /// <param name="exportProvider"><see cref="ExportProvider"/> object to add to the collection.</param>
        public static void Register(ExportProvider exportProvider)
        {
            // Registering the same provider instance again is ignored, so each provider appears
            // only once.
            if (s_RegisteredProviders.IndexOf(exportProvider) == -1)
            {
                s_RegisteredProviders._innerList.Add(exportProvider);
            }
        }

        /// <summary>
        /// Gets the export provider with the specified format key.
        /// </summary>
        /// <param name="formatKey">Format key of the export provider.</param>
        /// <returns><see cref="ExportProvider"/> object with the specified name.</returns>
        public ExportProvider FindExportProviderByFormatKey(string formatKey)
        {
            foreach (ExportProvider export in this)
            {
                if (export.FormatKey == formatKey)
                {
                    return export;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the <see cref="ExportProvider"/> object at the specified position in the collection.
        /// </summary>
        public ExportProvider this[int index]
        {
            get
            {
                return (ExportProvider)_innerList[index];
            }
        }

        /// <summary>
        /// Gets the first <see cref="ExportProvider"/> object with the specified extension in the collection.
        /// </summary>
        public ExportProvider this[string extension]
        {
            get
            {
                // The extension is compared without regard to case and must not include a dot; a
                // null extension throws.
                extension = extension.ToLower();
                foreach (ExportProvider export in _innerList)
                {
                    if (export.DefaultExtension.ToLower() == extension)
                    {
                        return export;
                    }
                }
                return null;
            }
        }


        /// <summary>
        /// Gets the number of <see cref="ExportProvider"/> objects in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _innerList.Count;
            }
        }

        /// <summary>
        /// Gets the collection of registered <see cref="ExportProvider"/> objects.
        /// </summary>
        public static ExportProviders RegisteredProviders
        {
            get
            {
                return s_RegisteredProviders;
            }
        }

        /// <summary>
        /// Gets the XLS <see cref="ExportProvider"/> object.
        /// </summary>
        public static XlsExportProvider XlsExportProvider
        {
            get
            {
                return s_XlsExportProvider;
            }
        }

        /// <summary>
        /// Gets the XLSX <see cref="ExportProvider"/> object.
        /// </summary>
        public static XlsxExportProvider XlsxExportProvider
        {
            get
            {
                return s_XlsxExportProvider;
            }
        }

        /// <summary>
        /// Gets the DOCX <see cref="ExportProvider"/> object.
        /// </summary>
        public static DocxExportProvider DocxExportProvider
        {
            get
            {
                return s_DocxExportProvider;
            }
        }

        /// <summary>
        /// Gets the RTF <see cref="ExportProvider"/> object.
        /// </summary>
        public static RtfExportProvider RtfExportProvider
        {
            get
            {
                return s_RtfExportProvider;
            }
        }

        /// <summary>
        /// Gets the PDF <see cref="ExportProvider"/> object.
        /// </summary>
        public static PdfExportProvider PdfExportProvider
        {
            get
            {
                return s_PdfExportProvider;
            }
        }

        /// <summary>
        /// Gets the EMF <see cref="ExportProvider"/> object.
        /// </summary>
        public static EmfExportProvider EmfExportProvider
        {
            get
            {
                return s_EmfExportProvider;
            }
        }

        /// <summary>
        /// Gets the TIFF <see cref="ExportProvider"/> object.
        /// </summary>
        public static TiffExportProvider TiffExportProvider
        {
            get
            {
                return s_TiffExportProvider;
            }
        }

        /// <summary>
        /// Gets the PNG <see cref="ExportProvider"/> object.
        /// </summary>
        public static PngExportProvider PngExportProvider
        {
            get
            {
                return s_PngExportProvider;
            }
        }

        /// <summary>
        /// Gets the JPEG <see cref="ExportProvider"/> object.
        /// </summary>
        public static JpegExportProvider JpegExportProvider
        {
            get
            {
                return s_JpegExportProvider;
            }
        }

        /// <summary>
        /// Gets the GIF <see cref="ExportProvider"/> object.
        /// </summary>
        public static GifExportProvider GifExportProvider
        {
            get
            {
                return s_GifExportProvider;
            }
        }

        /// <summary>
        /// Gets the BMP <see cref="ExportProvider"/> object.
        /// </summary>
        public static BmpExportProvider BmpExportProvider
        {
            get
            {
                return s_BmpExportProvider;
            }
        }

        /// <summary>
        /// Gets the HTML <see cref="ExportProvider"/> object.
        /// </summary>
        public static HtmlExportProvider HtmlExportProvider
        {
            get
            {
                return s_HtmlExportProvider;
            }
        }


        /// <summary>
        /// Gets the C1D <see cref="ExportProvider"/> object.
        /// </summary>
        public static C1dExportProvider C1dExportProvider
        {
            get
            {
                return s_C1dExportProvider;
            }
        }

        /// <summary>
        /// Gets the C1DX <see cref="ExportProvider"/> object.
        /// </summary>
        public static C1dxExportProvider C1dxExportProvider
        {
            get
            {
                return s_C1dxExportProvider;
            }
        }

        /// <summary>
        /// Gets the C1DB <see cref="ExportProvider"/> object.
        /// </summary>
        public static C1dbExportProvider C1dbExportProvider
        {
            get
            {
                return s_C1dbExportProvider;
            }
        }

        /// <summary>
        /// Gets the C1MDX <see cref="ExportProvider"/> object.
        /// </summary>
        public static C1mdxExportProvider C1mdxExportProvider
        {
            get
            {
                return s_C1mdxExportProvider;
            }
        }

        /// <summary>
        /// Gets the XPS <see cref="ExportProvider"/> object.
        /// </summary>
        public static XpsExportProvider XpsExportProvider
        {
            get
            {
                return s_XpsExportProvider;
            }
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        #endregion
    }
}
