using BELVIVAN.Document.Util;
using C1.Util.DX.WIC;

namespace BELVIVAN.Document.Export
{
	/// <summary>
	/// Use the <see cref="JpegExportProvider"/> class to create a 
	/// <see cref="JpegFilter"/> object used for exporting to JPEG files.
	/// </summary>
	/// <remarks>This class is used inside the <see cref="ExportProvider"/> 
	/// to provide access to the JPEG exporter.</remarks>
	public class JpegExportProvider : RasterImageExportProvider
	{
		/// <summary>
		/// Create a new JPEG exporter.
		/// </summary>
		/// <returns>A <see cref="JpegFilter"/>.</returns>
		public override ExportFilter NewExporter()
		{
			// Each call returns a new filter instance.
			return new JpegFilter();
		}

		/// <summary>
		/// Gets the default file extension for image files created with the JPEG Export Provider.
		/// </summary>
		/// <value>
		/// The string "jpg".
		/// </value>
		public override string DefaultExtension
		{
			get
			{
				// The extension is "jpg", not "jpeg"; it is used in each page file name.
				return "jpg";
			}
		}

		/// <summary>
		/// Gets the JPEG format name.
		/// </summary>
		/// <value>
		/// The string value "JPEG".
		/// </value>
		public override string FormatName
		{
			// The name comes from localized resources.
			get { return Strings.ExportJpeg; }
		}
	}
}
