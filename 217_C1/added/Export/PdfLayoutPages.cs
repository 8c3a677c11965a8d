// A platform adaptation of 217's own PdfExporter (src/FenleVel/Export/PDF.cs), in no part: the exporter
// draws each page's metafile into the PDF document with 116's DrawMetafile, and libgdiplus (Mono) records nothing drawn
// into a metafile (and cannot play one back through GDI), so there the exporter hands the page on to the PDF page writer
// of added/Export, which draws the print document's page from its layout. Whether metafiles keep what is drawn into
// them is found once (added/Gdi/MetafileRecording.cs), as for the preview's pages.
using System;
using C1.Pdf;

namespace C1.FenleVel.Export
{
	internal static class PdfLayoutPages
	{
		/// <summary>
		/// Where page metafiles record nothing, writes the page numbered <paramref name="pageNo"/> (from 1) of
		/// <paramref name="document"/> (a print document) from its layout on the current page of <paramref name="pdf"/>;
		/// false (nothing written) where the page's metafile is to be drawn, or the document has no such page.
		/// </summary>
		internal static bool WritePage(C1PdfDocument pdf, object document, int pageNo)
		{
			if (MetafileRecording.KeepsDrawing)
				return false;
			C1PrintDocument doc = Utils.AsC1PrintDocument(document);
			// The layout numbers its pages from 1 in order.
			if (doc == null || pageNo < 1 || pageNo > doc.Pages.Count)
				return false;
			doc.Pages[pageNo - 1].Export(new PdfPageWriter(pdf));
			return true;
		}
	}
}
