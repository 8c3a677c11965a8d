// The page layout of the print document engine, which no part holds (the grid's edition of the engine hands the
// document to a preview assembly that generates the pages; here the engine generates them itself): each render
// object builds a fragment (RenderObject.InternalBuildFragment); fragments are measured (widths from the objects'
// Units against their parent, auto heights from the content: wrapped text lines, image sizes, table rows, stacked
// children) and the body's fragments are flowed top to bottom into the content area of the pages (the page settings'
// size less margins, page header and footer). A fragment that does not fit is cut at its last break that fits (a line
// of text, a row of a table, a child of an area) unless its split rule is Never, in which case it moves to the next
// page; a table repeats its header rows on every page. Page headers and footers are drawn per page with the page tags
// ([PageNo], [PageCount], the document's tags) resolved. All lengths are in points.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;

namespace C1.TalreNex
{
	#region contexts
	/// <summary>What fragments are measured with.</summary>
	internal sealed class LayoutContext : IDisposable
	{
		private readonly C1PrintDocument _document;
		private readonly Bitmap _bitmap;
		private readonly Graphics _graphics;

		public LayoutContext(C1PrintDocument document)
		{
			_document = document;
			_bitmap = new Bitmap(1, 1);
			_graphics = Graphics.FromImage(_bitmap);
		}

		public C1PrintDocument Document { get { return _document; } }

		/// <summary>The graphics text is measured on (in pixels: libgdiplus, Mono, measures text in pixels whatever the page unit).</summary>
		public Graphics Graphics { get { return _graphics; } }

		/// <summary>The text with its tags resolved for measuring (page numbers stand as wide numbers).</summary>
		public string ResolveTags(string text)
		{
			return TagResolver.Resolve(_document, text, 999, 999);
		}

		public void Dispose()
		{
			_graphics.Dispose();
			_bitmap.Dispose();
		}
	}

	/// <summary>What a page is drawn with: the graphics (null when only the text is collected) and the page's numbers.</summary>
	internal sealed class DrawContext
	{
		public Graphics Graphics;
		public C1PrintDocument Document;
		public int PageNo;
		public int PageCount;
		/// <summary>Collects the text drawn (in drawing order) when not null.</summary>
		public List<string> Text;

		public string ResolveTags(string text)
		{
			return TagResolver.Resolve(Document, text, PageNo, PageCount);
		}
	}

	/// <summary>Replaces the tags of a text ([PageNo], [PageCount], [name of a document tag]); an escaped open bracket stays.</summary>
	internal static class TagResolver
	{
		public static string Resolve(C1PrintDocument document, string text, int pageNo, int pageCount)
		{
			if (string.IsNullOrEmpty(text) || document == null)
				return text;
			string open = document.TagOpenParen;
			string close = document.TagCloseParen;
			string escape = document.TagEscapeString;
			if (string.IsNullOrEmpty(open) || string.IsNullOrEmpty(close) || text.IndexOf(open, StringComparison.Ordinal) < 0)
				return text;
			StringBuilder sb = new StringBuilder();
			int pos = 0;
			while (pos < text.Length)
			{
				if (!string.IsNullOrEmpty(escape) && string.CompareOrdinal(text, pos, escape + open, 0, escape.Length + open.Length) == 0)
				{
					sb.Append(open);
					pos += escape.Length + open.Length;
					continue;
				}
				if (string.CompareOrdinal(text, pos, open, 0, open.Length) == 0)
				{
					int end = text.IndexOf(close, pos + open.Length, StringComparison.Ordinal);
					if (end > 0)
					{
						string name = text.Substring(pos + open.Length, end - pos - open.Length);
						string value;
						if (TryGetValue(document, name, pageNo, pageCount, out value))
						{
							sb.Append(value);
							pos = end + close.Length;
							continue;
						}
					}
				}
				sb.Append(text[pos]);
				pos++;
			}
			return sb.ToString();
		}

		private static bool TryGetValue(C1PrintDocument document, string name, int pageNo, int pageCount, out string value)
		{
			value = null;
			switch (name)
			{
				case "PageNo":
				case "PageY":
					value = pageNo.ToString(CultureInfo.CurrentCulture);
					return true;
				case "PageCount":
				case "PageYCount":
					value = pageCount.ToString(CultureInfo.CurrentCulture);
					return true;
				case "PageX":
				case "PageXCount":
					value = "1";
					return true;
				case "GeneratedDateTime":
				case "PrintedDateTime":
					value = DateTime.Now.ToString(CultureInfo.CurrentCulture);
					return true;
			}
			Tag tag = document.Tags[name];
			if (tag == null)
				return false;
			value = tag.Value == null ? string.Empty : Convert.ToString(tag.Value, CultureInfo.CurrentCulture);
			return true;
		}
	}
	#endregion

	#region fragments
	/// <summary>
	/// The laid-out form of a render object: its measured size and (for a container) its children's fragments at their
	/// offsets. The base stacks flowed children top to bottom and places positioned children at their X/Y.
	/// </summary>
	internal class RenderFragment
	{
		private readonly RenderObject _renderObject;
		private readonly List<RenderFragment> _children = new List<RenderFragment>();
		public float Width;
		public float Height;
		/// <summary>The offset of this fragment in its parent's content (or in the page's content area, for the body).</summary>
		public float X;
		public float Y;
		protected float Padding;

		public RenderFragment(RenderObject renderObject)
		{
			_renderObject = renderObject;
		}

		public RenderObject RenderObject { get { return _renderObject; } }

		public List<RenderFragment> Children { get { return _children; } }

		protected Style Style { get { return _renderObject.Style; } }

		/// <summary>Measures the fragment in a parent content area of <paramref name="parentWidth"/> x <paramref name="parentHeight"/>.</summary>
		internal void Measure(LayoutContext ctx, float parentWidth, float parentHeight)
		{
			LengthResolver resolver = CreateResolver(ctx, parentWidth, parentHeight);
			Padding = Style.Padding.IsEmpty ? 0f : (float)Style.Padding.Resolve(resolver);
			Unit width = _renderObject.Width;
			resolver.PercentBase = parentWidth;
			Width = width.IsAuto ? MeasureAutoWidth(ctx, parentWidth) : (float)width.Resolve(resolver);
			if (float.IsNaN(Width) || Width < 0)
				Width = parentWidth;
			Unit height = _renderObject.Height;
			resolver.SelfWidth = Width;
			resolver.PercentBase = parentHeight;
			Height = height.IsAuto ? float.NaN : (float)height.Resolve(resolver);
			// The content of a fixed-height box is measured against that height.
			bool fixedHeight = !float.IsNaN(Height) && Height >= 0;
			float contentHeight = MeasureContent(ctx, Math.Max(Width - 2 * Padding, 0f), fixedHeight ? Math.Max(Height - 2 * Padding, 0f) : parentHeight);
			if (!fixedHeight)
				Height = contentHeight + 2 * Padding;
			resolver.SelfHeight = Height;
			if (!_renderObject.X.IsEmpty)
			{
				resolver.PercentBase = parentWidth;
				X = (float)_renderObject.X.Resolve(resolver);
			}
			if (!_renderObject.Y.IsEmpty)
			{
				resolver.PercentBase = parentHeight;
				Y = (float)_renderObject.Y.Resolve(resolver);
			}
		}

		protected LengthResolver CreateResolver(LayoutContext ctx, float parentWidth, float parentHeight)
		{
			LengthResolver resolver = new LengthResolver();
			resolver.ParentWidth = parentWidth;
			resolver.ParentHeight = parentHeight;
			resolver.PercentBase = parentWidth;
			Font font = Style.Font;
			if (font != null)
				resolver.FontSize = font.SizeInPoints;
			if (ctx.Document != null)
				resolver.DefaultUnit = ctx.Document.DefaultUnit;
			return resolver;
		}

		/// <summary>The width of an object whose width is auto (a container takes its parent's width).</summary>
		protected virtual float MeasureAutoWidth(LayoutContext ctx, float parentWidth)
		{
			return parentWidth;
		}

		/// <summary>The height of the content in <paramref name="contentWidth"/> (children stacked, positioned ones placed).</summary>
		protected virtual float MeasureContent(LayoutContext ctx, float contentWidth, float parentHeight)
		{
			float y = 0, bottom = 0;
			foreach (RenderFragment child in _children)
			{
				child.Measure(ctx, contentWidth, parentHeight);
				if (child.RenderObject.IsPositioned)
				{
					bottom = Math.Max(bottom, child.Y + child.Height);
					continue;
				}
				child.X = 0;
				child.Y = y;
				y += child.Height;
			}
			return Math.Max(y, bottom);
		}

		/// <summary>Whether the fragment may be cut between pages.</summary>
		internal bool CanSplit
		{
			get { return _renderObject.SplitVertBehavior != SplitBehaviorEnum.Never; }
		}

		/// <summary>The last place (in this fragment, after <paramref name="from"/>, at most <paramref name="limit"/>) the fragment may be cut; <paramref name="from"/> when none.</summary>
		internal float FindBreak(float from, float limit)
		{
			if (!CanSplit)
				return from;
			List<float> breaks = new List<float>();
			CollectBreaks(breaks, 0f);
			float best = from;
			foreach (float b in breaks)
				if (b > from + 0.01f && b <= limit + 0.01f && b > best)
					best = b;
			return best;
		}

		/// <summary>Adds the places the fragment may be cut (offsets in this fragment).</summary>
		protected virtual void CollectBreaks(List<float> breaks, float offset)
		{
			foreach (RenderFragment child in _children)
			{
				if (child.RenderObject.IsPositioned)
					continue;
				float top = offset + Padding + child.Y;
				breaks.Add(top);
				breaks.Add(top + child.Height);
				if (child.CanSplit)
					child.CollectBreaks(breaks, top);
			}
		}

		/// <summary>The height drawn again on top of every continued piece (a table's header rows).</summary>
		internal virtual float GetContinuationHeaderHeight()
		{
			return 0f;
		}

		/// <summary>Draws the piece [<paramref name="from"/>, <paramref name="to"/>) of the fragment with its top at (x, y).</summary>
		internal virtual void Draw(DrawContext dc, float x, float y, float from, float to)
		{
			RectangleF bounds = new RectangleF(x, y, Width, to - from);
			DrawBackgroundAndBorders(dc, bounds, from == 0, to >= Height - 0.01f);
			DrawContent(dc, x, y, from, to);
			foreach (RenderFragment child in _children)
			{
				float top = Padding + child.Y;
				float bottom = top + child.Height;
				if (bottom <= from || top >= to)
					continue;
				float childFrom = Math.Max(0f, from - top);
				float childTo = Math.Min(child.Height, to - top);
				child.Draw(dc, x + Padding + child.X, y + Math.Max(0f, top - from), childFrom, childTo);
			}
		}

		/// <summary>Draws the fragment's own content (nothing for a plain container).</summary>
		protected virtual void DrawContent(DrawContext dc, float x, float y, float from, float to)
		{
		}

		/// <summary>The width in points a border or grid line is drawn with: its own width, at least one point.</summary>
		internal static float GetPenWidth(LineDef line)
		{
			return line.Width.IsEmpty ? 1f : Math.Max((float)line.Width.AsUnit.Resolve(null), 1f);
		}

		protected void DrawBackgroundAndBorders(DrawContext dc, RectangleF bounds, bool top, bool bottom)
		{
			Graphics g = dc.Graphics;
			if (g == null)
				return;
			Color back = Style.BackColor;
			if (back.A != 0)
				using (SolidBrush brush = new SolidBrush(back))
					g.FillRectangle(brush, bounds);
			LineDef border = Style.Borders;
			if (!border.IsEmpty())
			{
				using (Pen pen = border.CreatePen(GetPenWidth(border)))
				{
					g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
					g.DrawLine(pen, bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
					if (top)
						g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
					if (bottom)
						g.DrawLine(pen, bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
				}
			}
		}
	}

	/// <summary>The fragment of an object that draws nothing (RenderEmpty); its children are laid out.</summary>
	internal class RenderEmptyFragment : RenderFragment
	{
		public RenderEmptyFragment(RenderObject renderObject)
			: base(renderObject)
		{
		}
	}

	/// <summary>Text wrapped to the fragment's width in lines; the fragment may be cut between lines.</summary>
	internal class RenderTextFragment : RenderFragment
	{
		private readonly string _text;
		private readonly List<string> _lines = new List<string>();
		private float _lineHeight;

		public RenderTextFragment(RenderObject renderObject, string text)
			: base(renderObject)
		{
			_text = text ?? string.Empty;
		}

		/// <summary>The lines the text was wrapped in (as measured).</summary>
		public IList<string> Lines { get { return _lines; } }

		public float LineHeight { get { return _lineHeight; } }

		protected override float MeasureAutoWidth(LayoutContext ctx, float parentWidth)
		{
			float widest = 0;
			foreach (string paragraph in _text.Replace("\r\n", "\n").Split('\n'))
				widest = Math.Max(widest, MeasureWidth(ctx, paragraph));
			return Math.Min(widest + 2 * Padding + 1, parentWidth);
		}

		protected override float MeasureContent(LayoutContext ctx, float contentWidth, float parentHeight)
		{
			_lines.Clear();
			_lineHeight = Style.Font.GetHeight(ctx.Graphics) * 72f / ctx.Graphics.DpiY;
			_lines.AddRange(Wrap(ctx, _text, contentWidth));
			return _lines.Count * _lineHeight;
		}

		/// <summary>The width of <paramref name="s"/> with its tags resolved (the lines keep the tags: they are resolved per page when drawn).</summary>
		private float MeasureWidth(LayoutContext ctx, string s)
		{
			s = ctx.ResolveTags(s);
			if (s.Length == 0)
				return 0;
			return ctx.Graphics.MeasureString(s, Style.Font, PointF.Empty, StringFormat.GenericTypographic).Width * 72f / ctx.Graphics.DpiX;
		}

		/// <summary>The text in lines no wider than <paramref name="width"/> (broken at spaces, a long word by characters).</summary>
		private List<string> Wrap(LayoutContext ctx, string text, float width)
		{
			List<string> lines = new List<string>();
			bool wrap = Style.WordWrap;
			foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
			{
				if (!wrap || MeasureWidth(ctx, paragraph) <= width)
				{
					lines.Add(paragraph);
					continue;
				}
				string line = string.Empty;
				foreach (string word in paragraph.Split(' '))
				{
					string candidate = line.Length == 0 ? word : line + " " + word;
					if (MeasureWidth(ctx, candidate) <= width)
					{
						line = candidate;
						continue;
					}
					if (line.Length > 0)
						lines.Add(line);
					line = word;
					while (line.Length > 1 && MeasureWidth(ctx, line) > width)
					{
						int fit = line.Length - 1;
						while (fit > 1 && MeasureWidth(ctx, line.Substring(0, fit)) > width)
							fit--;
						lines.Add(line.Substring(0, fit));
						line = line.Substring(fit);
					}
				}
				lines.Add(line);
			}
			return lines;
		}

		protected override void CollectBreaks(List<float> breaks, float offset)
		{
			for (int i = 1; i < _lines.Count; i++)
				breaks.Add(offset + Padding + i * _lineHeight);
			base.CollectBreaks(breaks, offset);
		}

		protected override void DrawContent(DrawContext dc, float x, float y, float from, float to)
		{
			if (_lines.Count == 0)
				return;
			float contentWidth = Math.Max(Width - 2 * Padding, 0f);
			float textHeight = _lines.Count * _lineHeight;
			float shift = 0;
			AlignVertEnum alignVert = Style.TextAlignVert;
			float room = Height - 2 * Padding - textHeight;
			if (room > 0 && alignVert == AlignVertEnum.Center)
				shift = room / 2;
			else if (room > 0 && alignVert == AlignVertEnum.Bottom)
				shift = room;
			Graphics g = dc.Graphics;
			Brush brush = g == null ? null : new SolidBrush(Style.TextColor);
			// Page.Draw scales the device's pixels to points: the font is sized in those world units (a font in points
			// would be turned into pixels and then scaled again, a third too large).
			Font font = g == null ? null : new Font(Style.Font.FontFamily, Style.Font.SizeInPoints, Style.Font.Style, GraphicsUnit.World);
			// The default format (not GenericTypographic, whose lines libgdiplus draws below their box) without wrapping:
			// the lines are already wrapped.
			StringFormat format = new StringFormat();
			format.FormatFlags |= StringFormatFlags.NoWrap;
			switch (Style.TextAlignHorz)
			{
				case AlignHorzEnum.Center: format.Alignment = StringAlignment.Center; break;
				case AlignHorzEnum.Right: format.Alignment = StringAlignment.Far; break;
				default: format.Alignment = StringAlignment.Near; break;
			}
			float angle = Style.TextAngle;
			System.Drawing.Drawing2D.GraphicsState turned = null;
			if (g != null && angle != 0f)
			{
				// Turned text: drawn about the middle of the box, the lines centred on it in turned space.
				turned = g.Save();
				g.TranslateTransform(x + Width / 2, y - from + Height / 2);
				g.RotateTransform(-angle);
				x = -Width / 2;
				y = from - Height / 2;
			}
			try
			{
				for (int i = 0; i < _lines.Count; i++)
				{
					float top = Padding + shift + i * _lineHeight;
					// A line belongs to the piece that holds its top.
					if (top < from - 0.01f || top >= to - 0.01f)
						continue;
					string line = dc.ResolveTags(_lines[i]);
					if (dc.Text != null)
						dc.Text.Add(line);
					if (g != null)
						g.DrawString(line, font, brush, new RectangleF(x + Padding, y + top - from, contentWidth, _lineHeight * 1.25f), format);
				}
			}
			finally
			{
				if (turned != null)
					g.Restore(turned);
				if (brush != null)
					brush.Dispose();
				if (font != null)
					font.Dispose();
				format.Dispose();
			}
		}
	}

	/// <summary>An image in its area, aligned or stretched by the style's ImageAlign.</summary>
	internal class RenderImageFragment : RenderFragment
	{
		public RenderImageFragment(RenderImage renderImage)
			: base(renderImage)
		{
		}

		private Image Image { get { return ((RenderImage)RenderObject).Image; } }

		/// <summary>The image's size in points (from its resolution).</summary>
		private SizeF ImageSize
		{
			get
			{
				Image image = Image;
				if (image == null)
					return SizeF.Empty;
				float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f;
				float dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96f;
				return new SizeF(image.Width * 72f / dpiX, image.Height * 72f / dpiY);
			}
		}

		protected override float MeasureAutoWidth(LayoutContext ctx, float parentWidth)
		{
			return Math.Min(ImageSize.Width + 2 * Padding, parentWidth);
		}

		protected override float MeasureContent(LayoutContext ctx, float contentWidth, float parentHeight)
		{
			base.MeasureContent(ctx, contentWidth, parentHeight);
			SizeF size = ImageSize;
			if (size.Width <= 0)
				return 0;
			return size.Width > contentWidth ? size.Height * contentWidth / size.Width : size.Height;
		}

		protected override void DrawContent(DrawContext dc, float x, float y, float from, float to)
		{
			Graphics g = dc.Graphics;
			Image image = Image;
			if (g == null || image == null)
				return;
			RectangleF area = new RectangleF(x + Padding, y - from + Padding, Width - 2 * Padding, Height - 2 * Padding);
			ImageAlign align = Style.ImageAlign;
			SizeF size = ImageSize;
			if (align.StretchHorz || align.BestFit)
				size.Width = area.Width;
			if (align.StretchVert || align.BestFit)
				size.Height = area.Height;
			if (align.KeepAspectRatio && (align.StretchHorz || align.StretchVert || align.BestFit) && ImageSize.Width > 0 && ImageSize.Height > 0)
			{
				float scale = Math.Min(area.Width / ImageSize.Width, area.Height / ImageSize.Height);
				size = new SizeF(ImageSize.Width * scale, ImageSize.Height * scale);
			}
			float left = align.AlignHorz == ImageAlignHorzEnum.Left ? area.Left : align.AlignHorz == ImageAlignHorzEnum.Right ? area.Right - size.Width : area.Left + (area.Width - size.Width) / 2;
			float top = align.AlignVert == ImageAlignVertEnum.Top ? area.Top : align.AlignVert == ImageAlignVertEnum.Bottom ? area.Bottom - size.Height : area.Top + (area.Height - size.Height) / 2;
			GraphicsState state = g.Save();
			g.SetClip(new RectangleF(x, y, Width, to - from));
			if (align.TileHorz || align.TileVert)
			{
				for (float ty = area.Top; ty < area.Bottom; ty += ImageSize.Height)
					for (float tx = area.Left; tx < area.Right; tx += ImageSize.Width)
						g.DrawImage(image, new RectangleF(tx, ty, ImageSize.Width, ImageSize.Height));
			}
			else
				g.DrawImage(image, new RectangleF(left, top, size.Width, size.Height));
			g.Restore(state);
		}
	}

	/// <summary>
	/// A table: column widths (absolute, auto ones share what is left), row heights (the tallest cell), the cells'
	/// fragments; it may be cut between rows, and its header rows are drawn again on top of every continued piece.
	/// </summary>
	internal class RenderTableFragment : RenderFragment
	{
		private float[] _colX;
		private float[] _colWidths;
		private float[] _rowY;
		private float[] _rowHeights;
		private int[] _headerRows;
		private float _headerHeight;
		private readonly Dictionary<TableCell, RenderFragment> _cellFragments = new Dictionary<TableCell, RenderFragment>();

		public RenderTableFragment(RenderTable table)
			: base(table)
		{
		}

		private RenderTable Table { get { return (RenderTable)RenderObject; } }

		/// <summary>The heights of the rows (as measured).</summary>
		internal float[] RowHeights { get { return _rowHeights; } }

		/// <summary>The rows whose top lies in the piece [from, to) (header rows repeated on a continued piece included).</summary>
		internal int[] GetRowsInPiece(float from, float to)
		{
			List<int> rows = new List<int>();
			if (from > 0)
				rows.AddRange(_headerRows);
			for (int r = 0; r < _rowY.Length; r++)
				if (_rowHeights[r] > 0 && _rowY[r] >= from - 0.01f && _rowY[r] < to - 0.01f)
					rows.Add(r);
			return rows.ToArray();
		}

		private static float CellPadding(TableCell cell, LengthResolver resolver)
		{
			if (cell.HasStyle && !cell.Style.Padding.IsEmpty)
				return (float)cell.Style.Padding.Resolve(resolver);
			return 2f;
		}

		protected override float MeasureContent(LayoutContext ctx, float contentWidth, float parentHeight)
		{
			RenderTable table = Table;
			int cols = table.Cols.Count, rows = table.Rows.Count;
			LengthResolver resolver = CreateResolver(ctx, contentWidth, parentHeight);
			_colWidths = new float[cols];
			float fixedWidth = 0;
			int autoCount = 0;
			for (int c = 0; c < cols; c++)
			{
				TableCol col = table.Cols[c];
				if (!col.Visible)
					continue;
				if (col.Width.IsAuto)
					autoCount++;
				else
				{
					_colWidths[c] = (float)col.Width.Resolve(resolver);
					fixedWidth += _colWidths[c];
				}
			}
			float autoWidth = autoCount == 0 ? 0 : Math.Max(contentWidth - fixedWidth, 0) / autoCount;
			_colX = new float[cols + 1];
			for (int c = 0; c < cols; c++)
			{
				if (table.Cols[c].Visible && table.Cols[c].Width.IsAuto)
					_colWidths[c] = autoWidth;
				_colX[c + 1] = _colX[c] + _colWidths[c];
			}
			_rowHeights = new float[rows];
			_rowY = new float[rows + 1];
			_cellFragments.Clear();
			for (int r = 0; r < rows; r++)
			{
				TableRow row = table.Rows[r];
				float height = 0;
				if (row.Visible)
				{
					for (int c = 0; c < cols; c++)
					{
						TableCell cell = table.Cells.Find(r, c);
						if (cell == null || cell.RenderObject == null || !table.Cols[c].Visible)
							continue;
						float width = _colX[Math.Min(c + cell.SpanCols, cols)] - _colX[c];
						float padding = CellPadding(cell, resolver);
						RenderFragment fragment = cell.RenderObject.InternalBuildFragment();
						ApplyCellStyle(cell, row, table.Cols[c]);
						fragment.Measure(ctx, Math.Max(width - 2 * padding, 0), parentHeight);
						_cellFragments[cell] = fragment;
						if (cell.SpanRows == 1)
							height = Math.Max(height, fragment.Height + 2 * padding);
					}
					if (!row.Height.IsAuto)
						height = (float)row.Height.Resolve(resolver);
				}
				_rowHeights[r] = height;
				_rowY[r + 1] = _rowY[r] + height;
			}
			_headerRows = table.GetHeaderRows();
			_headerHeight = 0;
			foreach (int r in _headerRows)
				if (r < rows)
					_headerHeight += _rowHeights[r];
			// The bottom grid line is centred on the last row's bottom: the table takes in its lower half, so that what
			// follows does not cover it.
			LineDef gridLines = table.Style.GridLines;
			return _rowY[rows] + (gridLines.IsEmpty() ? 0f : GetPenWidth(gridLines) / 2);
		}

		/// <summary>The cell's content takes the styles of its row, column and cell (in that order) as its own defaults.</summary>
		private static void ApplyCellStyle(TableCell cell, TableRow row, TableCol col)
		{
			Style target = cell.RenderObject.Style;
			if (col.HasStyle)
				target.AssignNonInheritedFrom(col.Style);
			if (row.HasStyle)
				target.AssignNonInheritedFrom(row.Style);
			if (cell.HasStyle)
			{
				Unit padding = cell.Style.Padding;
				target.AssignNonInheritedFrom(cell.Style);
				// The cell's padding is the room around the content, not the content's own.
				if (!padding.IsEmpty)
					target.Padding = Unit.Empty;
			}
		}

		protected override void CollectBreaks(List<float> breaks, float offset)
		{
			int firstBody = 0;
			foreach (int r in _headerRows)
				firstBody = Math.Max(firstBody, r + 1);
			// A table is not cut inside its header rows nor before its first body row.
			// Nor after its last row (the rest below it is the table's padding and grid line).
			for (int r = firstBody + 1; r < _rowY.Length - 1; r++)
				breaks.Add(offset + Padding + _rowY[r]);
		}

		internal override float GetContinuationHeaderHeight()
		{
			return _headerHeight;
		}

		internal override void Draw(DrawContext dc, float x, float y, float from, float to)
		{
			DrawBackgroundAndBorders(dc, new RectangleF(x, y, Width, to - from + (from > 0 ? _headerHeight : 0)), from == 0, to >= Height - 0.01f);
			float top = y;
			if (from > 0)
			{
				foreach (int r in _headerRows)
				{
					DrawRow(dc, r, x + Padding, top);
					top += _rowHeights[r];
				}
			}
			for (int r = 0; r < _rowHeights.Length; r++)
			{
				if (_rowHeights[r] <= 0 || _rowY[r] < from - 0.01f || _rowY[r] >= to - 0.01f)
					continue;
				DrawRow(dc, r, x + Padding, top + _rowY[r] - from);
			}
		}

		private void DrawRow(DrawContext dc, int r, float x, float y)
		{
			RenderTable table = Table;
			Graphics g = dc.Graphics;
			LineDef gridLines = table.Style.GridLines;
			for (int c = 0; c < _colWidths.Length; c++)
			{
				if (_colWidths[c] <= 0)
					continue;
				TableCell cell = table.Cells.Find(r, c);
				int spanCols = cell == null ? 1 : cell.SpanCols;
				RectangleF bounds = new RectangleF(x + _colX[c], y, _colX[Math.Min(c + spanCols, _colWidths.Length)] - _colX[c], _rowHeights[r]);
				if (g != null)
				{
					Color back = cell != null && cell.HasStyle ? cell.Style.BackColor : Color.Transparent;
					if (back.A == 0 && table.Rows[r].HasStyle)
						back = table.Rows[r].Style.BackColor;
					if (back.A != 0)
						using (SolidBrush brush = new SolidBrush(back))
							g.FillRectangle(brush, bounds);
					if (!gridLines.IsEmpty())
						using (Pen pen = gridLines.CreatePen(GetPenWidth(gridLines)))
							g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
				}
				RenderFragment fragment;
				if (cell != null && _cellFragments.TryGetValue(cell, out fragment))
				{
					float padding = (bounds.Width - fragment.Width) / 2;
					fragment.Draw(dc, bounds.X + padding, bounds.Y + padding, 0, fragment.Height);
				}
				c += spanCols - 1;
			}
		}
	}
	#endregion

	#region pages
	/// <summary>A piece of a fragment placed on a page: the part [From, To) of the fragment, with its top at Location.</summary>
	internal sealed class PageItem
	{
		public readonly RenderFragment Fragment;
		public readonly PointF Location;
		public readonly float From;
		public readonly float To;

		public PageItem(RenderFragment fragment, PointF location, float from, float to)
		{
			Fragment = fragment;
			Location = location;
			From = from;
			To = to;
		}
	}

	/// <summary>A generated page: its size, the pieces of the body on it, its header and footer.</summary>
	internal sealed class Page
	{
		private readonly C1PrintDocument _document;
		private readonly int _pageNo;
		private readonly SizeF _size;
		private readonly List<PageItem> _items = new List<PageItem>();
		private readonly PageItem _header;
		private readonly PageItem _footer;
		private int _pageCount;

		internal Page(C1PrintDocument document, int pageNo, SizeF size, PageItem header, PageItem footer)
		{
			_document = document;
			_pageNo = pageNo;
			_size = size;
			_header = header;
			_footer = footer;
		}

		/// <summary>The number of the page (from 1).</summary>
		public int PageNo { get { return _pageNo; } }

		/// <summary>The size of the page in points.</summary>
		public SizeF Size { get { return _size; } }

		public IList<PageItem> Items { get { return _items; } }

		internal int PageCount { get { return _pageCount; } set { _pageCount = value; } }

		/// <summary>Draws the page on <paramref name="g"/> (the page's top left at the origin, at the device's resolution).</summary>
		public void Draw(Graphics g)
		{
			// Points are drawn through a scale of the device's pixels (libgdiplus draws no text in the Point page unit).
			GraphicsState state = g.Save();
			g.PageUnit = GraphicsUnit.Pixel;
			g.ScaleTransform(g.DpiX / 72f, g.DpiY / 72f);
			g.FillRectangle(Brushes.White, 0, 0, _size.Width, _size.Height);
			Render(g, null);
			g.Restore(state);
		}

		/// <summary>The page as an image of <paramref name="dpi"/> dots per inch.</summary>
		public Bitmap ToBitmap(float dpi)
		{
			Bitmap bitmap = new Bitmap((int)Math.Ceiling(_size.Width * dpi / 72f), (int)Math.Ceiling(_size.Height * dpi / 72f));
			bitmap.SetResolution(dpi, dpi);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				Draw(g);
			}
			return bitmap;
		}

		/// <summary>The lines of text the page shows (header, body, footer), in drawing order.</summary>
		public IList<string> GetText()
		{
			List<string> text = new List<string>();
			Render(null, text);
			return text;
		}

		private void Render(Graphics g, List<string> text)
		{
			DrawContext dc = new DrawContext();
			dc.Graphics = g;
			dc.Document = _document;
			dc.PageNo = _pageNo;
			dc.PageCount = _pageCount;
			dc.Text = text;
			if (_header != null)
				_header.Fragment.Draw(dc, _header.Location.X, _header.Location.Y, _header.From, _header.To);
			foreach (PageItem item in _items)
				item.Fragment.Draw(dc, item.Location.X, item.Location.Y, item.From, item.To);
			if (_footer != null)
				_footer.Fragment.Draw(dc, _footer.Location.X, _footer.Location.Y, _footer.From, _footer.To);
		}
	}

	/// <summary>The pages of a generated document.</summary>
	internal sealed class PageCollection : System.Collections.ObjectModel.ReadOnlyCollection<Page>
	{
		internal PageCollection(IList<Page> pages)
			: base(pages)
		{
		}
	}

	/// <summary>
	/// Flows the document's body into pages (see the top of this file). While it generates, the document's
	/// <c>Generating</c> is this engine: its current page and place in the body's column, and a new page on request.
	/// </summary>
	internal sealed class LayoutEngine
	{
		private readonly C1PrintDocument _document;
		private readonly List<Page> _pages = new List<Page>();
		private SizeF _pageSize;
		private RectangleF _content;
		private RenderFragment _header;
		private RenderFragment _footer;
		private float _bodyTop;
		private Page _page;
		private float _y;

		public LayoutEngine(C1PrintDocument document)
		{
			_document = document;
		}

		/// <summary>The page being laid out (null before the first).</summary>
		internal Page CurrentPage { get { return _page; } }

		/// <summary>The place (in points on the page) where the body's next object goes: the left and current bottom of the body's column.</summary>
		internal PointF CurrentPoint { get { return new PointF(_content.Left, _bodyTop + _y); } }

		/// <summary>Ends the current page: the body continues at the top of a new page, which is returned.</summary>
		internal Page NewPage()
		{
			PageItem headerItem = _header == null ? null : new PageItem(_header, new PointF(_content.Left + _header.X, _content.Top), 0, _header.Height);
			PageItem footerItem = _footer == null ? null : new PageItem(_footer, new PointF(_content.Left + _footer.X, _content.Bottom - _footer.Height), 0, _footer.Height);
			_page = new Page(_document, _pages.Count + 1, _pageSize, headerItem, footerItem);
			_pages.Add(_page);
			_y = 0;
			return _page;
		}

		public PageCollection Generate()
		{
			PageLayout layout = _document.PageLayouts.Default ?? new PageLayout();
			C1PageSettings settings = layout.PageSettings ?? C1PageSettings.CreateDefaultPageSettings();
			_pageSize = settings.GetPageSize();
			_content = settings.GetContentBounds();
			RectangleF content = _content;
			List<Page> pages = _pages;
			using (LayoutContext ctx = new LayoutContext(_document))
			{
				_header = Measure(ctx, layout.PageHeader, content);
				_footer = Measure(ctx, layout.PageFooter, content);
				RenderFragment header = _header;
				RenderFragment footer = _footer;
				float bodyTop = content.Top + (header == null ? 0 : header.Height);
				float bodyHeight = content.Height - (header == null ? 0 : header.Height) - (footer == null ? 0 : footer.Height);
				if (bodyHeight <= 0)
					throw new InvalidOperationException("The page header and footer leave no room for the body.");
				_bodyTop = bodyTop;

				NewPage();

				if (_document.Body.HasChildren)
				{
					foreach (RenderObject ro in _document.Body.Children)
					{
						RenderFragment fragment = ro.InternalBuildFragment();
						fragment.Measure(ctx, content.Width, bodyHeight);
						if (ro.BreakBefore == BreakEnum.Page && _y > 0)
							NewPage();
						if (ro.IsPositioned)
						{
							_page.Items.Add(new PageItem(fragment, new PointF(content.Left + fragment.X, bodyTop + fragment.Y), 0, fragment.Height));
							continue;
						}
						float from = 0;
						while (from < fragment.Height - 0.01f)
						{
							float extra = from > 0 ? fragment.GetContinuationHeaderHeight() : 0;
							float available = bodyHeight - _y - extra;
							if (fragment.Height - from <= available + 0.01f)
							{
								_page.Items.Add(new PageItem(fragment, new PointF(content.Left + fragment.X, bodyTop + _y), from, fragment.Height));
								_y += fragment.Height - from + extra;
								break;
							}
							float cut = fragment.FindBreak(from, from + available);
							if (cut <= from + 0.01f)
							{
								if (_y > 0)
								{
									NewPage();
									continue;
								}
								// Nothing fits on an empty page: the piece is cut at the page's end.
								cut = from + available;
							}
							_page.Items.Add(new PageItem(fragment, new PointF(content.Left + fragment.X, bodyTop + _y), from, cut));
							NewPage();
							from = cut;
						}
						if (ro.BreakAfter == BreakEnum.Page && _y > 0)
							NewPage();
					}
				}
			}
			foreach (Page p in pages)
				p.PageCount = pages.Count;
			return new PageCollection(pages);
		}

		private static RenderFragment Measure(LayoutContext ctx, RenderObject ro, RectangleF content)
		{
			if (ro == null)
				return null;
			RenderFragment fragment = ro.InternalBuildFragment();
			fragment.Measure(ctx, content.Width, content.Height);
			return fragment;
		}
	}
	#endregion

	internal partial class C1PrintDocument
	{
		private PageCollection _layoutPages;
		private LayoutEngine _generating;

		/// <summary>The layout engine while the document generates its pages (null otherwise).</summary>
		internal LayoutEngine Generating { get { return _generating; } }

		/// <summary>
		/// Runs as the document starts generating, before the layout (a derived document sets itself up for the page
		/// settings in force). This engine runs no document scripts, so the base does nothing.
		/// </summary>
		protected virtual void ExecuteDocumentStartingScript()
		{
		}

		/// <summary>The document as a link target is its start: the first page.</summary>
		int IDocumentLocation.PageNo
		{
			get { return Pages.Count > 0 ? Pages[0].PageNo : 0; }
		}

		/// <summary>The index of the first page showing a fragment of <paramref name="renderObject"/>, or -1.</summary>
		internal int FindPageIndex(RenderObject renderObject)
		{
			PageCollection pages = Pages;
			for (int i = 0; i < pages.Count; i++)
				foreach (PageItem item in pages[i].Items)
					if (item.Fragment != null && ContainsObject(item.Fragment, renderObject))
						return i;
			return -1;
		}

		private static bool ContainsObject(RenderFragment fragment, RenderObject renderObject)
		{
			if (fragment.RenderObject == renderObject)
				return true;
			if (fragment.Children != null)
				foreach (RenderFragment child in fragment.Children)
					if (ContainsObject(child, renderObject))
						return true;
			return false;
		}

		/// <summary>The pages of the document, generated from its body on first use (see GeneratePages).</summary>
		public PageCollection Pages
		{
			get
			{
				if (_layoutPages == null)
					GeneratePages();
				return _layoutPages;
			}
		}

		/// <summary>Lays the body out into pages again (after the body or the page layout changed).</summary>
		public PageCollection GeneratePages()
		{
			SetBusyState(BusyStateEnum.Generating);
			try
			{
				ExecuteDocumentStartingScript();
				_generating = new LayoutEngine(this);
				_layoutPages = _generating.Generate();
			}
			finally
			{
				_generating = null;
				SetBusyState(BusyStateEnum.Ready);
			}
			return _layoutPages;
		}
	}
}
