// A platform adaptation of 217's own RtfExporter (src/FenleVel/Export/RtfExporter.cs), in no part: the
// exporter draws the document's objects on a drawing canvas through the page metafiles' converter, which needs GDI
// metafiles; libgdiplus (Mono) records nothing drawn into a metafile (found once, MetafileRecording), so there the
// exporter hands the document on to the RTF page writer of added/Export, which writes the pages from their layout.
using System;

namespace C1.FenleVel.Export
{
	internal static class RtfLayoutPages
	{
		/// <summary>
		/// Where page metafiles record nothing and <paramref name="exporter"/> draws on the canvas, writes its document's
		/// pages in its range with the RTF page writer to <paramref name="outputStream"/> (or the file
		/// <paramref name="outputFileName"/> where it is null); false (nothing written) where the exporter goes on
		/// itself. A Word (DOCX) document is drawn on the canvas only, so there it is refused.
		/// </summary>
		internal static bool Write(RtfExporter exporter, System.IO.Stream outputStream, string outputFileName)
		{
			if (!exporter.UseDrawingCanvas || MetafileRecording.KeepsDrawing)
				return false;
			if (exporter.OpenXmlDocument)
				throw new NotSupportedException("Word (DOCX) documents are drawn on a canvas from page metafiles, which record nothing here.");
			PageWriterExport.Write(exporter, "rtf", outputStream, outputFileName);
			return true;
		}
	}
}
