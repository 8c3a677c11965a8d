using C1.Util;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Provides the export provider with Tiff format.
    /// </summary>
    public class TiffExportProvider : RasterImageExportProvider
    {
        /// <summary>
        /// Creates a Tiff format export filter.
        /// </summary>
        /// <returns>
        /// Returns a TiffFilter.
        /// </returns>
        public override ExportFilter NewExporter()
        {
            // Every call returns a fresh filter, so settings such as Monochrome are not shared
            // between exports.
            return new TiffFilter();
        }

        /// <summary>
        /// Gets the default extension.
        /// </summary>
        public override string DefaultExtension
        {
            // Given without a leading dot.
            get { return "tiff"; }
        }

        /// <summary>
        /// Gets the name of the particular export provider.
        /// </summary>
        public override string FormatName
        {
            // Display name comes from localized resources.
            get { return Strings.ExportTiff; }
        }
    }
}
