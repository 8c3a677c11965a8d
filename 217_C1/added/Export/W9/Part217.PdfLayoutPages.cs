// A platform adaptation of 217's own PdfExporter (src/FenleVel/Export/PDF.cs, issue 22, W9), in no part: the exporter
// draws each page's metafile into the PDF document with 116's DrawMetafile, and libgdiplus (Mono) records nothing drawn
// into a metafile (and cannot play one back through GDI), so there the exporter hands the page on to the PDF page writer
// of added/Export, which draws the print document's page from its layout. Whether metafiles keep what is drawn into
// them is found once, as the preview's pages do (026_C1Win/added/V9/PreviewPageDocBase.cs).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Pdf;

namespace C1.FenleVel.Export
{
	internal static class PdfLayoutPages
	{
		private static bool? s_metafilesKeepDrawing;

		/// <summary>
		/// Where page metafiles record nothing, writes the page numbered <paramref name="pageNo"/> (from 1) of
		/// <paramref name="document"/> (a print document) from its layout on the current page of <paramref name="pdf"/>;
		/// false (nothing written) where the page's metafile is to be drawn, or the document has no such page.
		/// </summary>
		internal static bool WritePage(C1PdfDocument pdf, object document, int pageNo)
		{
			if (MetafilesKeepDrawing)
				return false;
			C1PrintDocument doc = Utils.AsC1PrintDocument(document);
			// The layout numbers its pages from 1 in order.
			if (doc == null || pageNo < 1 || pageNo > doc.Pages.Count)
				return false;
			doc.Pages[pageNo - 1].Export(new PdfPageWriter(pdf));
			return true;
		}

		/// <summary>
		/// Whether a metafile keeps what is drawn into it (a black square recorded and played back into a bitmap comes
		/// out black); libgdiplus records nothing.
		/// </summary>
		internal static bool MetafilesKeepDrawing
		{
			get
			{
				if (s_metafilesKeepDrawing == null)
				{
					bool keeps = false;
					try
					{
						using (Bitmap reference = new Bitmap(1, 1))
						using (Graphics referenceGraphics = Graphics.FromImage(reference))
						{
							IntPtr hdc = referenceGraphics.GetHdc();
							Metafile metafile;
							try
							{
								metafile = new Metafile(hdc, new RectangleF(0, 0, 8, 8), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
							}
							finally
							{
								referenceGraphics.ReleaseHdc(hdc);
							}
							using (metafile)
							{
								using (Graphics g = Graphics.FromImage(metafile))
									g.FillRectangle(Brushes.Black, 0, 0, 8, 8);
								using (Bitmap played = new Bitmap(8, 8))
								{
									using (Graphics g = Graphics.FromImage(played))
									{
										g.Clear(Color.White);
										g.DrawImage(metafile, new Rectangle(0, 0, 8, 8));
									}
									keeps = played.GetPixel(4, 4).ToArgb() == Color.Black.ToArgb();
								}
							}
						}
					}
					catch (Exception)
					{
						keeps = false;
					}
					s_metafilesKeepDrawing = keeps;
				}
				return s_metafilesKeepDrawing.Value;
			}
		}
	}
}
