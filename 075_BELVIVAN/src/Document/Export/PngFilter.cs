using System;
using System.Drawing.Imaging;
using BELVIVAN.Document.Util;
using C1.Util.DX.WIC;

namespace BELVIVAN.Document.Export
{
	/// <summary>
	/// Use the <see cref="PngFilter"/> class to export a <see cref="C1Document"/> to PNG files.
	/// </summary>
	public class PngFilter : RasterImageFilter
	{
		internal override Guid GetFormatGuid()
		{
			// Selects the WIC PNG container encoder.
			return ContainerFormatGuids.Png;
		}

		internal override bool IsRandomAccessStreamRequired()
		{
			// PNG is encoded straight into the destination stream, with no buffering.
			return false;
		}

		/// <summary>
		/// Gets the <see cref="PngExportProvider"/> to access this filter class.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get
			{
				return ExportProvider.PngExportProvider;
			}
		}
	}
}
