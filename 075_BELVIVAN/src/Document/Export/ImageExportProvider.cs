using BELVIVAN.Document.Util;

namespace BELVIVAN.Document.Export
{
	/// <summary>
	/// Base class for image exporter providers.
	/// </summary>
	/// <remarks>This class is used inside the <see cref="ExportProvider"/> 
	/// to provide access to the image exporters.</remarks>
	public abstract class ImageExportProvider : ExportProvider
	{
	}
}
