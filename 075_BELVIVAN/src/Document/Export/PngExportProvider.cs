using BELVIVAN.Document.Util;
using C1.Util.DX.WIC;

namespace BELVIVAN.Document.Export
{
	/// <summary>
	/// Use the <see cref="PngExportProvider"/> class to create a <see cref="PngFilter"/> 
	/// object used for exporting to PNG format.
	/// </summary>
	public class PngExportProvider : RasterImageExportProvider
	{
		/// <summary>
		/// Create a new PNG exporter.
		/// </summary>
		/// <returns>A <see cref="PngFilter"/>.</returns>
		public override ExportFilter NewExporter()
		{
			// Each call returns a new filter instance.
			return new PngFilter();
		}

		/// <summary>
		/// Gets the default file extension for image files created with the PNG Export Provider.
		/// </summary>
		/// <value>
		/// The string "png".
		/// </value>
		public override string DefaultExtension
		{
			get
			{
				// The extension is given without a dot, and it is used in each page file name.
				return "png";
			}
		}

		/// <summary>
		/// Gets the PNG format name.
		/// </summary>
		/// <value>
		/// The string value "PNG".
		/// </value>
		public override string FormatName
		{
			// The name comes from localized resources.
			get { return Strings.ExportPng; }
		}
	}
}
