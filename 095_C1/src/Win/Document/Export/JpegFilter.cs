using System;
using System.Drawing.Imaging;
using C1.Util.DX.WIC;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Provides export to JPEG image format.
    /// </summary>
    public class JpegExportProvider : RasterImageExportProvider
    {
        /// <summary>
        /// Returns a new instance of JPEG format export filter.
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new JpegFilter();
        }
        /// <summary>
        /// Gets default file extension for an exported file.
        /// </summary>
        public override string DefaultExtension
        {
            get { return "jpg"; }
        }

        /// <summary>
        /// Gets format name.
        /// </summary>
        public override string FormatName
        {
            get { return Strings.ExportJpeg; }
        }
    }

    /// <summary>
    /// Provides functionality for exporting C1Document pages to jpeg image format.
    /// </summary>
    public class JpegFilter : RasterImageFilter
    {

        /// <summary>
        /// GDI+ saves JPEG only to a seekable stream, so non-seekable targets get a memory buffer
        /// even though WIC does not need one.
        /// </summary>
        internal override bool IsGdiRandomAccessStreamRequired()
        {
            return true;
        }

        internal override ImageFormat GetImageFormat()
        {
            return ImageFormat.Jpeg;
        }

        internal override Guid GetFormatGuid()
        {
            return ContainerFormatGuids.Jpeg;
        }

        /// <summary>
        /// The WIC JPEG encoder writes straight to the page stream.
        /// </summary>
        internal override bool IsRandomAccessStreamRequired()
        {
            return false;
        }


        /// <summary>
        /// Gets export provider associated with this filter instance.
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.JpegExportProvider;
    }
}
