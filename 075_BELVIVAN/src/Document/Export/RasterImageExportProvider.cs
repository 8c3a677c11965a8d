using BELVIVAN.Document.Util;

namespace BELVIVAN.Document.Export
{
	/// <summary>
	/// Base class for raster image exporter providers.
	/// </summary>
	/// <remarks>This class is used inside the <see cref="ExportProvider"/> 
	/// to provide access to the raster image exporters.</remarks>
	public abstract class RasterImageExportProvider : ExportProvider
	{
	}
}
