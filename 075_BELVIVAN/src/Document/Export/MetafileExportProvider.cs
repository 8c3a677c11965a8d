using System.Drawing.Imaging;

using BELVIVAN.Document.Util;

namespace BELVIVAN.Document.Export
{
	/// <summary>
	/// Use the <see cref="MetafileExportProvider"/> class to create a <see cref="MetafileFilter"/> object
	/// used for exporting to Metafiles.
	/// </summary>
	/// <remarks>This class is used inside the <see cref="ExportProvider"/> 
	/// to provide access to the metafile exporter.</remarks>
	public class MetafileExportProvider : ImageExportProvider
	{
		/// <summary>
		/// Create a new Metafile exporter.
		/// </summary>
		/// <returns>An <see cref="MetafileFilter"/>.</returns>
		public override ExportFilter NewExporter()
		{
			// Each call returns a new filter instance.
			return new MetafileFilter();
		}

        /// <summary>
        /// Gets the default file extension for the metafiles created with the Metafile exporter.
        /// </summary>
        /// <value>
        /// The string "zip".
        /// </value>
        public override string DefaultExtension
		{
			get
			{
				// The extension is "zip" because the metafile filter enables
				// UseZipForMultipleFiles, which bundles the per-page EMF files.
				return "zip";
			}
		}

        /// <summary>
        /// Gets an EMF format name.
        /// </summary>
        /// <value>
        /// The string value "EMF".
        /// </value>
        public override string FormatName
		{
			// The name comes from localized resources.
			get { return Strings.ExportEmf; }
		}
    }
}
