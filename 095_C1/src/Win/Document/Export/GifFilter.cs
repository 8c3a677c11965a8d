using System;
using System.Drawing.Imaging;
using C1.Util.DX.WIC;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Provides export to GIF image format.
    /// </summary>
    public class GifExportProvider : RasterImageExportProvider
    {
        /// <summary>
        /// Returns a new instance of GIF format export filter.
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new GifFilter();
        }
        /// <summary>
        /// Gets default file extension for an exported file.
        /// </summary>
        public override string DefaultExtension
        {
            get { return "gif"; }
        }

        /// <summary>
        /// Gets format name.
        /// </summary>
        public override string FormatName
        {
            get { return Strings.ExportGif; }
        }
    }

    /// <summary>
    /// Provides functionality for exporting C1Document pages to GIF image format.
    /// </summary>
    public class GifFilter : RasterImageFilter
    {
        internal override ImageFormat GetImageFormat()
        {
            return ImageFormat.Gif;
        }

        internal override Guid GetFormatGuid()
        {
            return ContainerFormatGuids.Gif;
        }

        /// <summary>
        /// The GIF encoder writes to a seekable memory buffer before the data is copied to the page
        /// stream.
        /// </summary>
        internal override bool IsRandomAccessStreamRequired()
        {
            return true;
        }

        /// <summary>
        /// Gets export provider associated with this filter instance.
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.GifExportProvider;
    }
}
