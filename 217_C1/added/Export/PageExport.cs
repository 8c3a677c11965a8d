// The export of a generated document's pages. 217's own PDF and RTF exporters (PDF.cs, RtfExporter.cs) draw
// each page as a metafile made by the full engine's GDI layer and convert it (PDF through the PDF library's metafile
// converter, RTF through the ElbeLio RTF model); the RTF one is not in this build (its RTF and XLS exporters,
// Providers.cs, write through the writers here), the PDF one is, and hands its pages on to the PDF writer here
// where page metafiles record nothing (Mono).
// Here the pages of the engine (204's layout, read under this
// namespace; its classes read as partial in this edition, see C1.FenleVel.csproj) are walked piece by piece the way
// Page.Draw draws them, and each piece goes to an IPageCanvas (text lines, filled and stroked rectangles, lines,
// images) in points from the page's top left corner; the PDF, RTF and XLS writers are such canvases.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using C1.FenleVel.Export;

namespace C1.FenleVel.Export
{
	/// <summary>What a page is exported to (lengths in points, from the page's top left corner).</summary>
	internal interface IPageCanvas
	{
		/// <summary>Starts a page of <paramref name="size"/>; everything drawn after goes to it.</summary>
		void BeginPage(SizeF size);
		void FillRectangle(Color color, RectangleF bounds);
		void DrawRectangle(Pen pen, RectangleF bounds);
		void DrawLine(Pen pen, PointF from, PointF to);
		/// <summary>One line of text (already wrapped) in <paramref name="bounds"/>, aligned in its width.</summary>
		void DrawString(string text, Font font, Color color, RectangleF bounds, StringAlignment alignment);
		void DrawImage(Image image, RectangleF bounds);
	}
}

namespace C1.FenleVel
{
	public sealed partial class DrawContext
	{
		/// <summary>The canvas the page is exported to (null when drawn on a Graphics).</summary>
		internal IPageCanvas Canvas;
	}

	public sealed partial class Page
	{
		/// <summary>Exports the page (header, body pieces, footer) to <paramref name="canvas"/>, as Draw draws it.</summary>
		internal void Export(IPageCanvas canvas)
		{
			canvas.BeginPage(_size);
			DrawContext dc = new DrawContext();
			dc.Canvas = canvas;
			dc.Document = _document;
			dc.PageNo = _pageNo;
			dc.PageCount = _pageCount;
			if (_header != null)
				_header.Fragment.Export(dc, _header.Location.X, _header.Location.Y, _header.From, _header.To);
			foreach (PageItem item in _items)
				item.Fragment.Export(dc, item.Location.X, item.Location.Y, item.From, item.To);
			if (_footer != null)
				_footer.Fragment.Export(dc, _footer.Location.X, _footer.Location.Y, _footer.From, _footer.To);
		}
	}

	public partial class RenderFragment
	{
		/// <summary>Exports the piece [<paramref name="from"/>, <paramref name="to"/>) of the fragment with its top at (x, y) (as Draw).</summary>
		internal virtual void Export(DrawContext dc, float x, float y, float from, float to)
		{
			RectangleF bounds = new RectangleF(x, y, Width, to - from);
			ExportBackgroundAndBorders(dc, bounds, from == 0, to >= Height - 0.01f);
			ExportContent(dc, x, y, from, to);
			foreach (RenderFragment child in _children)
			{
				float top = Padding + child.Y;
				float bottom = top + child.Height;
				if (bottom <= from || top >= to)
					continue;
				float childFrom = Math.Max(0f, from - top);
				float childTo = Math.Min(child.Height, to - top);
				child.Export(dc, x + Padding + child.X, y + Math.Max(0f, top - from), childFrom, childTo);
			}
		}

		/// <summary>Exports the fragment's own content (nothing for a plain container).</summary>
		protected virtual void ExportContent(DrawContext dc, float x, float y, float from, float to)
		{
		}

		protected void ExportBackgroundAndBorders(DrawContext dc, RectangleF bounds, bool top, bool bottom)
		{
			Color back = Style.BackColor;
			if (back.A != 0)
				dc.Canvas.FillRectangle(back, bounds);
			LineDef border = Style.Borders;
			if (border.IsEmpty())
				return;
			using (Pen pen = border.CreatePen(GetPenWidth(border)))
			{
				dc.Canvas.DrawLine(pen, new PointF(bounds.Left, bounds.Top), new PointF(bounds.Left, bounds.Bottom));
				dc.Canvas.DrawLine(pen, new PointF(bounds.Right, bounds.Top), new PointF(bounds.Right, bounds.Bottom));
				if (top)
					dc.Canvas.DrawLine(pen, new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top));
				if (bottom)
					dc.Canvas.DrawLine(pen, new PointF(bounds.Left, bounds.Bottom), new PointF(bounds.Right, bounds.Bottom));
			}
		}
	}

	public partial class RenderTextFragment
	{
		protected override void ExportContent(DrawContext dc, float x, float y, float from, float to)
		{
			if (_lines.Count == 0)
				return;
			float contentWidth = Math.Max(Width - 2 * Padding, 0f);
			float room = Height - 2 * Padding - _lines.Count * _lineHeight;
			float shift = 0;
			if (room > 0 && Style.TextAlignVert == AlignVertEnum.Center)
				shift = room / 2;
			else if (room > 0 && Style.TextAlignVert == AlignVertEnum.Bottom)
				shift = room;
			StringAlignment alignment = Style.TextAlignHorz == AlignHorzEnum.Center ? StringAlignment.Center
				: Style.TextAlignHorz == AlignHorzEnum.Right ? StringAlignment.Far : StringAlignment.Near;
			for (int i = 0; i < _lines.Count; i++)
			{
				float top = Padding + shift + i * _lineHeight;
				// A line belongs to the piece that holds its top.
				if (top < from - 0.01f || top >= to - 0.01f)
					continue;
				string line = dc.ResolveTags(_lines[i]);
				if (line.Length > 0)
					dc.Canvas.DrawString(line, Style.Font, Style.TextColor, new RectangleF(x + Padding, y + top - from, contentWidth, _lineHeight), alignment);
			}
		}
	}

	public partial class RenderImageFragment
	{
		protected override void ExportContent(DrawContext dc, float x, float y, float from, float to)
		{
			Image image = Image;
			if (image == null)
				return;
			RectangleF area = new RectangleF(x + Padding, y - from + Padding, Width - 2 * Padding, Height - 2 * Padding);
			ImageAlign align = Style.ImageAlign;
			SizeF natural = ImageSize;
			SizeF size = natural;
			if (align.StretchHorz || align.BestFit)
				size.Width = area.Width;
			if (align.StretchVert || align.BestFit)
				size.Height = area.Height;
			if (align.KeepAspectRatio && (align.StretchHorz || align.StretchVert || align.BestFit) && natural.Width > 0 && natural.Height > 0)
			{
				float scale = Math.Min(area.Width / natural.Width, area.Height / natural.Height);
				size = new SizeF(natural.Width * scale, natural.Height * scale);
			}
			float left = align.AlignHorz == ImageAlignHorzEnum.Left ? area.Left : align.AlignHorz == ImageAlignHorzEnum.Right ? area.Right - size.Width : area.Left + (area.Width - size.Width) / 2;
			float top = align.AlignVert == ImageAlignVertEnum.Top ? area.Top : align.AlignVert == ImageAlignVertEnum.Bottom ? area.Bottom - size.Height : area.Top + (area.Height - size.Height) / 2;
			if ((align.TileHorz || align.TileVert) && natural.Width > 0 && natural.Height > 0)
			{
				for (float ty = area.Top; ty < area.Bottom; ty += natural.Height)
					for (float tx = area.Left; tx < area.Right; tx += natural.Width)
						dc.Canvas.DrawImage(image, new RectangleF(tx, ty, natural.Width, natural.Height));
			}
			else
				dc.Canvas.DrawImage(image, new RectangleF(left, top, size.Width, size.Height));
		}
	}

	public partial class RenderTableFragment
	{
		internal override void Export(DrawContext dc, float x, float y, float from, float to)
		{
			ExportBackgroundAndBorders(dc, new RectangleF(x, y, Width, to - from + (from > 0 ? _headerHeight : 0)), from == 0, to >= Height - 0.01f);
			float top = y;
			if (from > 0)
			{
				foreach (int r in _headerRows)
				{
					ExportRow(dc, r, x + Padding, top);
					top += _rowHeights[r];
				}
			}
			for (int r = 0; r < _rowHeights.Length; r++)
			{
				if (_rowHeights[r] <= 0 || _rowY[r] < from - 0.01f || _rowY[r] >= to - 0.01f)
					continue;
				ExportRow(dc, r, x + Padding, top + _rowY[r] - from);
			}
		}

		private void ExportRow(DrawContext dc, int r, float x, float y)
		{
			RenderTable table = Table;
			LineDef gridLines = table.Style.GridLines;
			for (int c = 0; c < _colWidths.Length; c++)
			{
				if (_colWidths[c] <= 0)
					continue;
				TableCell cell = table.Cells.Find(r, c);
				int spanCols = cell == null ? 1 : cell.SpanCols;
				RectangleF bounds = new RectangleF(x + _colX[c], y, _colX[Math.Min(c + spanCols, _colWidths.Length)] - _colX[c], _rowHeights[r]);
				Color back = cell != null && cell.HasStyle ? cell.Style.BackColor : Color.Transparent;
				if (back.A == 0 && table.Rows[r].HasStyle)
					back = table.Rows[r].Style.BackColor;
				if (back.A != 0)
					dc.Canvas.FillRectangle(back, bounds);
				if (!gridLines.IsEmpty())
					using (Pen pen = gridLines.CreatePen(GetPenWidth(gridLines)))
						dc.Canvas.DrawRectangle(pen, bounds);
				RenderFragment fragment;
				if (cell != null && _cellFragments.TryGetValue(cell, out fragment))
				{
					float padding = (bounds.Width - fragment.Width) / 2;
					fragment.Export(dc, bounds.X + padding, bounds.Y + padding, 0, fragment.Height);
				}
				c += spanCols - 1;
			}
		}
	}

	public partial class C1PrintDocument
	{
		/// <summary>
		/// Exports the document's pages to a file, in the format its extension names (".pdf", ".rtf" or ".xls"); PDF is
		/// written by the library's own PDF exporter (src/FenleVel/Export/PDF.cs), and the RTF and XLS exporters of
		/// Providers.cs write a page range through ExportPages too.
		/// </summary>
		internal void Export(string fileName)
		{
			// Exported first, written after: an unknown format (or a failed export) leaves no file.
			MemoryStream stream = new MemoryStream();
			Export(stream, Path.GetExtension(fileName));
			File.WriteAllBytes(fileName, stream.ToArray());
		}

		/// <summary>
		/// Exports the document's pages to <paramref name="stream"/> in the format <paramref name="extension"/> names
		/// ("pdf", "rtf" or "xls", with or without the dot).
		/// </summary>
		internal void Export(Stream stream, string extension)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			string format = (extension ?? string.Empty).TrimStart('.').ToLowerInvariant();
			if (format == "pdf" || format == "rtf")
			{
				// The library's own PDF or RTF exporter (src/FenleVel/Export/PDF.cs, RtfExporter.cs), all pages, no options dialog.
				C1.FenleVel.Export.Exporter exporter = format == "pdf" ? (C1.FenleVel.Export.Exporter)new C1.FenleVel.Export.PdfExporter() : new C1.FenleVel.Export.RtfExporter();
				exporter.Document = this;
				exporter.ShowOptions = false;
				exporter.Export(stream);
				return;
			}
			List<int> pageNumbers = new List<int>();
			for (int pageNo = 1; pageNo <= Pages.Count; pageNo++)
				pageNumbers.Add(pageNo);
			ExportPages(stream, format, pageNumbers, null);
		}
	}
}

namespace C1.FenleVel.Export
{
	/// <summary>A canvas that writes the pages drawn on it to a file format.</summary>
	internal abstract class PageExportWriter : IPageCanvas
	{
		/// <summary>The document's title, author... (null when none).</summary>
		public DocumentInfo DocumentInfo;

		public abstract void BeginPage(SizeF size);
		public abstract void FillRectangle(Color color, RectangleF bounds);
		public abstract void DrawRectangle(Pen pen, RectangleF bounds);
		public abstract void DrawLine(Pen pen, PointF from, PointF to);
		public abstract void DrawString(string text, Font font, Color color, RectangleF bounds, StringAlignment alignment);
		public abstract void DrawImage(Image image, RectangleF bounds);

		/// <summary>Writes the pages drawn to <paramref name="stream"/>.</summary>
		public abstract void Save(Stream stream);
	}
}
