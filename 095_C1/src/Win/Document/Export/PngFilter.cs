using System;
using System.Drawing.Imaging;
using C1.Util.DX.WIC;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Provides export to PNG image format.
    /// </summary>
    public class PngExportProvider : RasterImageExportProvider
    {
        /// <summary>
        /// Returns a new instance of PNG export filter.
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new PngFilter();
        }
        /// <summary>
        /// Gets default file extension for an exported file.
        /// </summary>
        public override string DefaultExtension
        {
            get { return "png"; }
        }

        /// <summary>
        /// Gets format name.
        /// </summary>
        public override string FormatName
        {
            get { return Strings.ExportPng; }
        }
    }

    /// <summary>
    /// Provides functionality for exporting C1Document pages to PNG image format.
    /// </summary>
    public class PngFilter : RasterImageFilter
    {
        internal override ImageFormat GetImageFormat()
        {
            return ImageFormat.Png;
        }

        internal override Guid GetFormatGuid()
        {
            return ContainerFormatGuids.Png;
        }

        /// <summary>
        /// The PNG encoder can write straight to the page stream on the Direct2D path.
        /// </summary>
        internal override bool IsRandomAccessStreamRequired()
        {
            return false;
        }

        /// <summary>
        /// Gets export provider associated with this filter instance.
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.PngExportProvider;
    }
}
