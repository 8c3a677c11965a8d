using BELVIVAN.Document.Util;
using C1.Util.DX.WIC;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Use the <see cref="GifExportProvider"/> class to create a <see cref="GifFilter"/> object
    /// used for exporting to GIF format.
    /// </summary>
    /// <remarks>
    /// This class is used inside the <see cref="ExportProvider"/> 
    /// to provide access to the GIF exporter.
    /// </remarks>
    public class GifExportProvider : RasterImageExportProvider
    {
        /// <summary>
        /// Create a new GIF exporter.
        /// </summary>
        /// <returns>A <see cref="GifFilter"/>.</returns>
        public override ExportFilter NewExporter()
        {
            // Each call returns a new filter instance.
            return new GifFilter();
        }

        /// <summary>
        /// Gets the default file extension for image files created with the GIF Export Provider.
        /// </summary>
        /// <value>
        /// The string "gif".
        /// </value>
        public override string DefaultExtension
        {
            get
            {
                // The extension is given without a leading dot, and it is used in each page file
                // name as "pageN.gif".
                return "gif";
            }
        }

        /// <summary>
        /// Gets the GIF format name.
        /// </summary>
        /// <value>
        /// The string value "GIF".
        /// </value>
        public override string FormatName
        {
            // The name comes from localized resources.
            get { return Strings.ExportGif; }
        }
    }
}
