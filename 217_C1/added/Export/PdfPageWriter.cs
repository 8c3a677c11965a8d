// The PDF drawing of a generated document's page from its layout, on the PDF library's C1PdfDocument (116): the text
// lines, rectangles, lines and images the page holds, on the current page of the document 217's own PdfExporter
// (src/FenleVel/Export/PDF.cs) writes. That exporter draws each page's metafile; where page metafiles record nothing
// (libgdiplus, Mono) it hands the page on to this writer instead (PdfLayoutPages.cs).
using System.Drawing;
using C1.Pdf;

namespace C1.FenleVel.Export
{
	internal sealed class PdfPageWriter : IPageCanvas
	{
		private readonly C1PdfDocument _pdf;

		/// <summary>A writer drawing on the current page of <paramref name="pdf"/> (the exporter starts the pages).</summary>
		public PdfPageWriter(C1PdfDocument pdf)
		{
			_pdf = pdf;
		}

		/// <summary>The current page takes the size of the layout's page.</summary>
		public void BeginPage(SizeF size)
		{
			_pdf.PageSize = size;
		}

		public void FillRectangle(Color color, RectangleF bounds)
		{
			using (SolidBrush brush = new SolidBrush(color))
				_pdf.FillRectangle(brush, bounds);
		}

		public void DrawRectangle(Pen pen, RectangleF bounds)
		{
			_pdf.DrawRectangle(pen, bounds);
		}

		public void DrawLine(Pen pen, PointF from, PointF to)
		{
			_pdf.DrawLine(pen, from, to);
		}

		public void DrawString(string text, Font font, Color color, RectangleF bounds, StringAlignment alignment)
		{
			using (SolidBrush brush = new SolidBrush(color))
			using (StringFormat format = new StringFormat())
			{
				// The line is already wrapped by the layout.
				format.FormatFlags |= StringFormatFlags.NoWrap;
				format.Alignment = alignment;
				_pdf.DrawString(text, font, brush, bounds, format);
			}
		}

		public void DrawImage(Image image, RectangleF bounds)
		{
			_pdf.DrawImage(image, bounds);
		}
	}
}
