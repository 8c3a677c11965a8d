// The XLS export of a generated document's pages on the book of 217's spreadsheet layer (C1.C1Excel.C1XLBook, saved
// as a whole .xls): the text lines of the pages are laid into cells by their positions, the lines of the pages become
// cell borders, the filled areas cell fills and the images pictures. As 217's XLS export does by default (062's
// XlsMetaBook, XlsOptionsForm): each page goes to a sheet of its own (or, with PagePerSheet off, the pages are stacked
// one after another on one sheet); the grid's row edges are the distinct tops and bottoms of the texts and filled
// areas and the heights of level lines, its column edges their distinct lefts and rights and the places of upright
// lines (edges nearer than Tolerance points are one), starting at the page's top left corner, so the rows are as high
// and the columns as wide as the gaps between the edges; a text goes to the cell whose top left edges lie nearest its
// own (a text inside a drawn rectangle, a table's cell, to the rectangle's cell), in its font; a line borders the
// cells along it, a filled area fills the cells inside it (lines thicker than 1 point are medium, thicker than 2 thick
// borders); an image is a picture placed from the cell its corner lies in. The book's author is the document's. 217's
// XlsExporter lays page metafiles out through 062's XlsMetaBook (which also merges cells); XlsMetaBook builds
// (added/Export/Xls) but needs the printer's page settings and the GDI metafile records, so the pages are not
// exported through it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using C1.C1Excel;

namespace C1.FenleVel.Export
{
	internal sealed class XlsPageWriter : PageExportWriter
	{
		private const int PointToTwips = 20;

		/// <summary>A text line and where it stands (points, on its sheet).</summary>
		private sealed class TextItem
		{
			public string Text;
			public Font Font;
			public RectangleF Bounds;
			// Where the text's cell begins: its own top left corner, or that of the drawn rectangle it lies in.
			public PointF Anchor;
		}

		/// <summary>A line (points, on its sheet).</summary>
		private sealed class LineItem
		{
			public PointF From;
			public PointF To;
			public float Width;
			public Color Color;
		}

		/// <summary>A filled area (points, on its sheet).</summary>
		private sealed class FillItem
		{
			public RectangleF Bounds;
			public Color Color;
		}

		/// <summary>A picture (points, on its sheet).</summary>
		private sealed class ImageItem
		{
			public Image Image;
			public RectangleF Bounds;
		}

		/// <summary>What goes to one sheet.</summary>
		private sealed class SheetItems
		{
			public readonly List<TextItem> Texts = new List<TextItem>();
			public readonly List<LineItem> Lines = new List<LineItem>();
			public readonly List<FillItem> Fills = new List<FillItem>();
			public readonly List<ImageItem> Images = new List<ImageItem>();
			// The rectangles drawn (their sides are in Lines too).
			public readonly List<RectangleF> Rectangles = new List<RectangleF>();
		}

		/// <summary>How a cell looks: its font, fill and borders (left, top, right, bottom).</summary>
		private sealed class CellFormat
		{
			public Font Font;
			public Color Fill;
			public readonly XLLineStyleEnum[] Borders = new XLLineStyleEnum[4];
			public readonly Color[] BorderColors = new Color[4];

			public string Key
			{
				get
				{
					string key = (Font == null ? string.Empty : Font.Name + "|" + Font.SizeInPoints + "|" + Font.Style) + "|" + Fill.ToArgb();
					for (int i = 0; i < 4; i++)
						key += "|" + Borders[i] + "|" + BorderColors[i].ToArgb();
					return key;
				}
			}
		}

		private const int Left = 0, Top = 1, Right = 2, Bottom = 3;

		private readonly List<SheetItems> _sheets = new List<SheetItems>();
		private float _down;
		private float _pageHeight;

		/// <summary>Each page goes to a sheet of its own (else the pages follow each other down one sheet).</summary>
		public bool PagePerSheet = true;

		/// <summary>Edges nearer than this (points) are one edge of the grid.</summary>
		public float Tolerance = 4;

		private SheetItems Current
		{
			get { return _sheets[_sheets.Count - 1]; }
		}

		public override void BeginPage(SizeF size)
		{
			if (PagePerSheet || _sheets.Count == 0)
			{
				_sheets.Add(new SheetItems());
				_down = 0;
			}
			else
				_down += _pageHeight;
			_pageHeight = size.Height;
		}

		public override void FillRectangle(Color color, RectangleF bounds)
		{
			if (color.A == 0)
				return;
			FillItem item = new FillItem();
			item.Bounds = new RectangleF(bounds.X, bounds.Y + _down, bounds.Width, bounds.Height);
			item.Color = color;
			Current.Fills.Add(item);
		}

		public override void DrawRectangle(Pen pen, RectangleF bounds)
		{
			if (pen.Color.A != 0)
				Current.Rectangles.Add(new RectangleF(bounds.X, bounds.Y + _down, bounds.Width, bounds.Height));
			DrawLine(pen, new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top));
			DrawLine(pen, new PointF(bounds.Right, bounds.Top), new PointF(bounds.Right, bounds.Bottom));
			DrawLine(pen, new PointF(bounds.Left, bounds.Bottom), new PointF(bounds.Right, bounds.Bottom));
			DrawLine(pen, new PointF(bounds.Left, bounds.Top), new PointF(bounds.Left, bounds.Bottom));
		}

		public override void DrawLine(Pen pen, PointF from, PointF to)
		{
			if (pen.Color.A == 0)
				return;
			LineItem item = new LineItem();
			item.From = new PointF(Math.Min(from.X, to.X), Math.Min(from.Y, to.Y) + _down);
			item.To = new PointF(Math.Max(from.X, to.X), Math.Max(from.Y, to.Y) + _down);
			item.Width = pen.Width;
			item.Color = pen.Color;
			Current.Lines.Add(item);
		}

		public override void DrawString(string text, Font font, Color color, RectangleF bounds, StringAlignment alignment)
		{
			if (string.IsNullOrEmpty(text))
				return;
			TextItem item = new TextItem();
			item.Text = text;
			item.Font = font;
			item.Bounds = new RectangleF(bounds.X, bounds.Y + _down, bounds.Width, bounds.Height);
			Current.Texts.Add(item);
		}

		public override void DrawImage(Image image, RectangleF bounds)
		{
			ImageItem item = new ImageItem();
			item.Image = image;
			item.Bounds = new RectangleF(bounds.X, bounds.Y + _down, bounds.Width, bounds.Height);
			Current.Images.Add(item);
		}

		/// <summary>Whether a line is level (else upright, or slanting when neither).</summary>
		private static bool IsLevel(LineItem line)
		{
			return line.To.Y - line.From.Y < 0.5f && line.To.X - line.From.X >= 0.5f;
		}

		private static bool IsUpright(LineItem line)
		{
			return line.To.X - line.From.X < 0.5f && line.To.Y - line.From.Y >= 0.5f;
		}

		/// <summary>The distinct edges (sorted, from 0), an edge nearer than the tolerance to the one before it left out.</summary>
		private List<float> GetEdges(List<float> positions)
		{
			positions.Add(0);
			positions.Sort();
			List<float> edges = new List<float>();
			foreach (float position in positions)
			{
				if (position < 0)
					continue;
				if (edges.Count == 0 || position - edges[edges.Count - 1] >= Tolerance)
					edges.Add(position);
			}
			return edges;
		}

		/// <summary>The index of the edge nearest <paramref name="position"/>.</summary>
		private static int GetNearest(List<float> edges, float position)
		{
			int nearest = 0;
			for (int i = 1; i < edges.Count; i++)
				if (Math.Abs(edges[i] - position) < Math.Abs(edges[nearest] - position))
					nearest = i;
			return nearest;
		}

		/// <summary>The index of the last edge at or before <paramref name="position"/> (0 when none is).</summary>
		private static int GetBefore(List<float> edges, float position)
		{
			int before = 0;
			for (int i = 1; i < edges.Count; i++)
				if (edges[i] <= position)
					before = i;
			return before;
		}

		private static CellFormat GetFormat(Dictionary<XLCell, CellFormat> formats, XLSheet sheet, int r, int c)
		{
			XLCell cell = sheet[r, c];
			CellFormat format;
			if (!formats.TryGetValue(cell, out format))
			{
				format = new CellFormat();
				formats.Add(cell, format);
			}
			return format;
		}

		private static void SetBorder(CellFormat format, int side, LineItem line)
		{
			format.Borders[side] = line.Width > 2 ? XLLineStyleEnum.Thick : line.Width > 1 ? XLLineStyleEnum.Medium : XLLineStyleEnum.Thin;
			format.BorderColors[side] = line.Color;
		}

		private void Fill(C1XLBook book, XLSheet sheet, SheetItems items, Dictionary<string, XLStyle> styles)
		{
			List<float> tops = new List<float>();
			List<float> lefts = new List<float>();
			foreach (TextItem item in items.Texts)
			{
				// A text in a drawn rectangle (a table's cell) takes the rectangle's cell and adds no edges of its own.
				RectangleF ruled = RectangleF.Empty;
				foreach (RectangleF rectangle in items.Rectangles)
					if (RectangleF.Inflate(rectangle, Tolerance, Tolerance).Contains(item.Bounds)
						&& (ruled.IsEmpty || rectangle.Width * rectangle.Height < ruled.Width * ruled.Height))
						ruled = rectangle;
				if (!ruled.IsEmpty)
				{
					item.Anchor = ruled.Location;
					continue;
				}
				item.Anchor = item.Bounds.Location;
				tops.Add(item.Bounds.Top);
				tops.Add(item.Bounds.Bottom);
				lefts.Add(item.Bounds.Left);
				lefts.Add(item.Bounds.Right);
			}
			foreach (FillItem item in items.Fills)
			{
				RectangleF area = item.Bounds;
				tops.Add(area.Top);
				tops.Add(area.Bottom);
				lefts.Add(area.Left);
				lefts.Add(area.Right);
			}
			foreach (LineItem line in items.Lines)
			{
				if (IsLevel(line))
					tops.Add(line.From.Y);
				else if (IsUpright(line))
					lefts.Add(line.From.X);
			}
			List<float> rowEdges = GetEdges(tops);
			List<float> columnEdges = GetEdges(lefts);
			int rowCount = Math.Min(rowEdges.Count - 1, book.MaxRows);
			int columnCount = Math.Min(columnEdges.Count - 1, book.MaxColumns);
			if (rowCount <= 0 || columnCount <= 0)
				return;
			while (sheet.Rows.Count < rowCount)
				sheet.Rows.Add(new XLRow());
			while (sheet.Columns.Count < columnCount)
				sheet.Columns.Add(new XLColumn());
			for (int r = 0; r < rowCount; r++)
				sheet.Rows[r].Height = (int)Math.Round((rowEdges[r + 1] - rowEdges[r]) * PointToTwips);
			for (int c = 0; c < columnCount; c++)
				sheet.Columns[c].Width = (int)Math.Round((columnEdges[c + 1] - columnEdges[c]) * PointToTwips);

			Dictionary<XLCell, CellFormat> formats = new Dictionary<XLCell, CellFormat>();
			float lastTop = float.NaN;
			XLCell lastCell = null;
			foreach (TextItem item in items.Texts)
			{
				int r = Math.Min(GetNearest(rowEdges, item.Anchor.Y), rowCount - 1);
				int c = Math.Min(GetNearest(columnEdges, item.Anchor.X), columnCount - 1);
				XLCell cell = sheet[r, c];
				string text = cell.Value as string;
				if (string.IsNullOrEmpty(text))
				{
					cell.Value = item.Text;
					GetFormat(formats, sheet, r, c).Font = item.Font;
				}
				// A text that lands in a cell already holding one joins it: on its line when it follows it there, else on a
				// line below.
				else if (cell == lastCell && Math.Abs(item.Bounds.Top - lastTop) < Tolerance)
					cell.Value = text + item.Text;
				else
					cell.Value = text + "\n" + item.Text;
				lastCell = cell;
				lastTop = item.Bounds.Top;
			}

			// A filled area fills the cells inside it.
			foreach (FillItem item in items.Fills)
			{
				for (int r = GetNearest(rowEdges, item.Bounds.Top); r < rowCount && rowEdges[r + 1] <= item.Bounds.Bottom + Tolerance; r++)
					for (int c = GetNearest(columnEdges, item.Bounds.Left); c < columnCount && columnEdges[c + 1] <= item.Bounds.Right + Tolerance; c++)
						GetFormat(formats, sheet, r, c).Fill = item.Color;
			}

			// A level line is the top border of the cells below it along its length (the bottom border of the last row);
			// an upright line the left border of the cells right of it (the right border of the last column).
			foreach (LineItem line in items.Lines)
			{
				if (IsLevel(line))
				{
					int edge = GetNearest(rowEdges, line.From.Y);
					if (Math.Abs(rowEdges[edge] - line.From.Y) >= Tolerance)
						continue;
					for (int c = 0; c < columnCount; c++)
					{
						if (columnEdges[c] < line.From.X - Tolerance || columnEdges[c + 1] > line.To.X + Tolerance)
							continue;
						if (edge < rowCount)
							SetBorder(GetFormat(formats, sheet, edge, c), Top, line);
						else
							SetBorder(GetFormat(formats, sheet, rowCount - 1, c), Bottom, line);
					}
				}
				else if (IsUpright(line))
				{
					int edge = GetNearest(columnEdges, line.From.X);
					if (Math.Abs(columnEdges[edge] - line.From.X) >= Tolerance)
						continue;
					for (int r = 0; r < rowCount; r++)
					{
						if (rowEdges[r] < line.From.Y - Tolerance || rowEdges[r + 1] > line.To.Y + Tolerance)
							continue;
						if (edge < columnCount)
							SetBorder(GetFormat(formats, sheet, r, edge), Left, line);
						else
							SetBorder(GetFormat(formats, sheet, r, columnCount - 1), Right, line);
					}
				}
			}

			// A picture is placed from the cell its top left corner lies in (past the grid, in the rows and columns of
			// default size that follow it), as large as it is drawn.
			foreach (ImageItem item in items.Images)
			{
				int r = GetBefore(rowEdges, item.Bounds.Top);
				int c = GetBefore(columnEdges, item.Bounds.Left);
				XLPictureShape picture = new XLPictureShape(item.Image,
					(int)Math.Round(Math.Max(0f, item.Bounds.Left - columnEdges[c]) * PointToTwips),
					(int)Math.Round(Math.Max(0f, item.Bounds.Top - rowEdges[r]) * PointToTwips),
					(int)Math.Round(item.Bounds.Width * PointToTwips), (int)Math.Round(item.Bounds.Height * PointToTwips));
				picture._row = r;
				picture._col = c;
				sheet.Shapes.Add(picture);
			}

			// One style for each distinct look.
			foreach (KeyValuePair<XLCell, CellFormat> pair in formats)
			{
				CellFormat format = pair.Value;
				string key = format.Key;
				XLStyle style;
				if (!styles.TryGetValue(key, out style))
				{
					style = new XLStyle(book);
					style.Font = format.Font;
					style.BackColor = format.Fill;
					style.BorderLeft = format.Borders[Left];
					style.BorderTop = format.Borders[Top];
					style.BorderRight = format.Borders[Right];
					style.BorderBottom = format.Borders[Bottom];
					style.BorderColorLeft = format.BorderColors[Left];
					style.BorderColorTop = format.BorderColors[Top];
					style.BorderColorRight = format.BorderColors[Right];
					style.BorderColorBottom = format.BorderColors[Bottom];
					styles.Add(key, style);
				}
				pair.Key.Style = style;
			}
		}

		public override void Save(Stream stream)
		{
			C1XLBook book = new C1XLBook();
			// Of the document's information the author is exported (as the XLS export provider has it).
			if (DocumentInfo != null)
				book._author = DocumentInfo.Author;
			Dictionary<string, XLStyle> styles = new Dictionary<string, XLStyle>();
			for (int i = 0; i < _sheets.Count; i++)
			{
				XLSheet sheet;
				if (i == 0)
					sheet = book.Sheets[0];
				else
				{
					sheet = new XLSheet(book);
					book.Sheets.Add(sheet);
				}
				Fill(book, sheet, _sheets[i], styles);
			}
			book.Save(stream);
		}
	}
}
