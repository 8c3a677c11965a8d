// The PDF export of a generated document's pages on the PDF library's C1PdfDocument (116): one PDF page per page of
// the document, of its size, with the text lines, rectangles, lines and images the page holds. 217's PdfExporter
// (src/FenleVel/Export/PDF.cs) draws page metafiles through the PDF library's metafile converter; that stays out (see
// README), this writes what its InternalExport writes (document information, pages) from the engine's pages (for the
// PdfExporter of ../Part217.Providers.cs, on the library's own provider and exporter base).
using System.Drawing;
using System.IO;
using C1.Pdf;

namespace C1.FenleVel.Export
{
	internal sealed class PdfPageWriter : PageExportWriter
	{
		private readonly C1PdfDocument _pdf = new C1PdfDocument();
		private int _pages;

		public override void BeginPage(SizeF size)
		{
			// The PDF document starts with one page, so a page is added only from the second page on; the size is set
			// first so the new page takes it.
			if (_pages > 0)
			{
				_pdf.PageSize = size;
				_pdf.NewPage();
			}
			_pdf.PageSize = size;
			_pages++;
		}

		public override void FillRectangle(Color color, RectangleF bounds)
		{
			using (SolidBrush brush = new SolidBrush(color))
				_pdf.FillRectangle(brush, bounds);
		}

		public override void DrawRectangle(Pen pen, RectangleF bounds)
		{
			_pdf.DrawRectangle(pen, bounds);
		}

		public override void DrawLine(Pen pen, PointF from, PointF to)
		{
			_pdf.DrawLine(pen, from, to);
		}

		public override void DrawString(string text, Font font, Color color, RectangleF bounds, StringAlignment alignment)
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

		public override void DrawImage(Image image, RectangleF bounds)
		{
			_pdf.DrawImage(image, bounds);
		}

		public override void Save(Stream stream)
		{
			if (DocumentInfo != null)
			{
				_pdf.DocumentInfo.Title = DocumentInfo.Title;
				_pdf.DocumentInfo.Author = DocumentInfo.Author;
				_pdf.DocumentInfo.Subject = DocumentInfo.Subject;
				_pdf.DocumentInfo.Creator = DocumentInfo.Creator;
				_pdf.DocumentInfo.Producer = DocumentInfo.Producer;
				_pdf.DocumentInfo.Keywords = DocumentInfo.GetKeywordsAsText();
			}
			_pdf.Save(stream);
		}
	}
}
