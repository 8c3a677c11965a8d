using System;
using System.Drawing.Imaging;
using C1.Util.DX.WIC;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Provides export to BMP image format.
    /// </summary>
    public class BmpExportProvider : RasterImageExportProvider
    {
        /// <summary>
        /// Returns a new instance of BMP format export filter.
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new BmpFilter();
        }
        /// <summary>
        /// Gets default file extension for an exported file.
        /// </summary>
        public override string DefaultExtension
        {
            get { return "bmp"; }
        }

        /// <summary>
        /// Gets format name.
        /// </summary>
        public override string FormatName
        {
            get { return Strings.ExportBmp; }
        }
    }

    /// <summary>
    /// Provides functionality for exporting C1Document pages to bitmap (BMP) images.
    /// </summary>
    public class BmpFilter : RasterImageFilter
    {
        internal override ImageFormat GetImageFormat()
        {
            return ImageFormat.Bmp;
        }

        internal override Guid GetFormatGuid()
        {
            return ContainerFormatGuids.Bmp;
        }

        /// <summary>
        /// The BMP encoder writes to a seekable memory buffer before the data is copied to the page
        /// stream.
        /// </summary>
        internal override bool IsRandomAccessStreamRequired()
        {
            return true;
        }


        /// <summary>
        /// Gets export provider associated with this filter instance.
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.BmpExportProvider;
    }
}
