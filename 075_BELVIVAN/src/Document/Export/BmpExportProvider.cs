using BELVIVAN.Document.Util;
using C1.Util.DX.WIC;

namespace BELVIVAN.Document.Export
{
	/// <summary>
	/// Use the <see cref="BmpExportProvider"/> class to create a <see cref="BmpFilter"/> object used for exporting to BMP files.
	/// </summary>
	/// <remarks>
	/// This class is used inside the <see cref="ExportProvider"/> 
	/// to provide access to the bitmap exporter.
	/// </remarks>
	public class BmpExportProvider : RasterImageExportProvider
	{
		/// <summary>
		/// Create a new BMP exporter.
		/// </summary>
		/// <returns>A <see cref="BmpFilter"/>.</returns>
		public override ExportFilter NewExporter()
		{
			// Each call returns a new filter instance.
			return new BmpFilter();
		}

		/// <summary>
		/// Gets the default file extensions for image files created with the BMP Export Provider.
		/// </summary>
		/// <value>
		/// The string "bmp".
		/// </value>
		public override string DefaultExtension
		{
			get
			{
				// The extension is given without a leading dot, and it also names each page file.
				return "bmp";
			}
		}

		/// <summary>
		/// Gets the BMP format name.
		/// </summary>
		/// <value>
		/// The string value "BMP".
		/// </value>
		public override string FormatName
		{
			// The name comes from localized resources.
			get { return Strings.ExportBmp; }
		}
	}
}
