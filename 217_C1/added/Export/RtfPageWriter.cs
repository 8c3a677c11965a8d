// The RTF export of a generated document's pages: the page size with no margins, then each page's content placed where
// the page holds it: text lines as paragraphs in frames positioned on the page (\phpg\pvpg\posx\posy), lines and
// rectangles as drawing objects (\do) anchored to the page, images as PNG pictures in frames; a page break (\page)
// between pages. 217's RtfExporter (src/FenleVel/Export/RtfExporter.cs) builds the ElbeLio RTF document model over the
// full engine's fragments, charts and report fields; that stays out (see README). Lengths are written in twips.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;

namespace C1.FenleVel.Export
{
	internal sealed class RtfPageWriter : PageExportWriter
	{
		private readonly StringBuilder _body = new StringBuilder();
		private readonly List<string> _fonts = new List<string>();
		private readonly List<Color> _colors = new List<Color>();
		private SizeF _pageSize = new SizeF(612, 792);
		private int _pages;

		private static int Twips(float points)
		{
			return (int)Math.Round(points * 20f);
		}

		private int FontIndex(Font font)
		{
			int index = _fonts.IndexOf(font.Name);
			if (index < 0)
			{
				_fonts.Add(font.Name);
				index = _fonts.Count - 1;
			}
			return index;
		}

		/// <summary>The index of <paramref name="color"/> in the colour table (0 is the automatic colour, the table starts at 1).</summary>
		private int ColorIndex(Color color)
		{
			Color opaque = Color.FromArgb(color.R, color.G, color.B);
			int index = _colors.IndexOf(opaque);
			if (index < 0)
			{
				_colors.Add(opaque);
				index = _colors.Count - 1;
			}
			return index + 1;
		}

		private static void AppendText(StringBuilder sb, string text)
		{
			foreach (char ch in text)
			{
				if (ch == '\\' || ch == '{' || ch == '}')
					sb.Append('\\').Append(ch);
				else if (ch == '\t')
					sb.Append("\\tab ");
				else if (ch < 0x20)
					continue;
				else if (ch > 0x7e)
					sb.Append("\\u").Append(((int)(short)ch).ToString(CultureInfo.InvariantCulture)).Append('?');
				else
					sb.Append(ch);
			}
		}

		/// <summary>Opens a paragraph in a frame at <paramref name="bounds"/> on the page (exactly that high).</summary>
		private void BeginFrame(RectangleF bounds)
		{
			_body.AppendFormat(CultureInfo.InvariantCulture, "{{\\pard\\plain\\phpg\\pvpg\\posx{0}\\posy{1}\\absw{2}\\absh-{3}\\nowrap ",
				Twips(bounds.X), Twips(bounds.Y), Math.Max(Twips(bounds.Width), 1), Math.Max(Twips(bounds.Height), 1));
		}

		public override void BeginPage(SizeF size)
		{
			if (_pages == 0)
				_pageSize = size;
			else
				_body.Append("{\\pard\\plain\\page\\par}\r\n");
			_pages++;
		}

		/// <summary>A drawing object anchored to the page: its kind's words and the box it fills.</summary>
		private void AppendDrawingObject(string shape, RectangleF box, Pen pen, Color? fill)
		{
			_body.AppendFormat(CultureInfo.InvariantCulture, "{{\\*\\do\\dobxpage\\dobypage\\dodhgt0{0}\\dpx{1}\\dpy{2}\\dpxsize{3}\\dpysize{4}",
				shape, Twips(box.X), Twips(box.Y), Twips(box.Width), Twips(box.Height));
			if (pen != null)
			{
				Color c = pen.Color;
				_body.AppendFormat(CultureInfo.InvariantCulture, "\\dplinew{0}\\dplinecor{1}\\dplinecog{2}\\dplinecob{3}", Math.Max(Twips(pen.Width), 1), c.R, c.G, c.B);
			}
			else
				_body.Append("\\dplinehollow");
			if (fill.HasValue)
			{
				Color c = fill.Value;
				_body.AppendFormat(CultureInfo.InvariantCulture, "\\dpfillfgcr{0}\\dpfillfgcg{1}\\dpfillfgcb{2}\\dpfillbgcr{0}\\dpfillbgcg{1}\\dpfillbgcb{2}\\dpfillpat1", c.R, c.G, c.B);
			}
			_body.Append("}\r\n");
		}

		public override void FillRectangle(Color color, RectangleF bounds)
		{
			AppendDrawingObject("\\dprect", bounds, null, color);
		}

		public override void DrawRectangle(Pen pen, RectangleF bounds)
		{
			AppendDrawingObject("\\dprect", bounds, pen, null);
		}

		public override void DrawLine(Pen pen, PointF from, PointF to)
		{
			RectangleF box = RectangleF.FromLTRB(Math.Min(from.X, to.X), Math.Min(from.Y, to.Y), Math.Max(from.X, to.X), Math.Max(from.Y, to.Y));
			// The line's end points are relative to its box.
			string shape = string.Format(CultureInfo.InvariantCulture, "\\dpline\\dpptx{0}\\dppty{1}\\dpptx{2}\\dppty{3}",
				Twips(from.X - box.X), Twips(from.Y - box.Y), Twips(to.X - box.X), Twips(to.Y - box.Y));
			AppendDrawingObject(shape, box, pen, null);
		}

		public override void DrawString(string text, Font font, Color color, RectangleF bounds, StringAlignment alignment)
		{
			BeginFrame(bounds);
			_body.Append(alignment == StringAlignment.Center ? "\\qc" : alignment == StringAlignment.Far ? "\\qr" : "\\ql");
			_body.AppendFormat(CultureInfo.InvariantCulture, "\\f{0}\\fs{1}\\cf{2}", FontIndex(font), (int)Math.Round(font.SizeInPoints * 2), ColorIndex(color));
			if (font.Bold)
				_body.Append("\\b");
			if (font.Italic)
				_body.Append("\\i");
			if (font.Underline)
				_body.Append("\\ul");
			if (font.Strikeout)
				_body.Append("\\strike");
			_body.Append(' ');
			AppendText(_body, text);
			_body.Append("\\par}\r\n");
		}

		public override void DrawImage(Image image, RectangleF bounds)
		{
			byte[] png;
			using (MemoryStream ms = new MemoryStream())
			{
				image.Save(ms, ImageFormat.Png);
				png = ms.ToArray();
			}
			BeginFrame(bounds);
			_body.AppendFormat(CultureInfo.InvariantCulture, "{{\\pict\\pngblip\\picw{0}\\pich{1}\\picwgoal{2}\\pichgoal{3}\r\n",
				image.Width, image.Height, Twips(bounds.Width), Twips(bounds.Height));
			for (int i = 0; i < png.Length; i++)
			{
				_body.Append(png[i].ToString("x2", CultureInfo.InvariantCulture));
				if (i % 64 == 63)
					_body.Append("\r\n");
			}
			_body.Append("}\\par}\r\n");
		}

		private static void AppendInfo(StringBuilder sb, string word, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;
			sb.Append("{\\").Append(word).Append(' ');
			AppendText(sb, value);
			sb.Append('}');
		}

		public override void Save(Stream stream)
		{
			StringBuilder rtf = new StringBuilder();
			rtf.Append("{\\rtf1\\ansi\\ansicpg1252\\deff0\\uc1\r\n{\\fonttbl");
			if (_fonts.Count == 0)
				_fonts.Add("Arial");
			for (int i = 0; i < _fonts.Count; i++)
			{
				rtf.AppendFormat(CultureInfo.InvariantCulture, "{{\\f{0}\\fnil ", i);
				AppendText(rtf, _fonts[i]);
				rtf.Append(";}");
			}
			rtf.Append("}\r\n{\\colortbl;");
			foreach (Color c in _colors)
				rtf.AppendFormat(CultureInfo.InvariantCulture, "\\red{0}\\green{1}\\blue{2};", c.R, c.G, c.B);
			rtf.Append("}\r\n");
			if (DocumentInfo != null)
			{
				rtf.Append("{\\info");
				AppendInfo(rtf, "title", DocumentInfo.Title);
				AppendInfo(rtf, "subject", DocumentInfo.Subject);
				AppendInfo(rtf, "author", DocumentInfo.Author);
				AppendInfo(rtf, "manager", DocumentInfo.Manager);
				AppendInfo(rtf, "company", DocumentInfo.Company);
				AppendInfo(rtf, "operator", DocumentInfo.Operator);
				AppendInfo(rtf, "keywords", DocumentInfo.GetKeywordsAsText());
				AppendInfo(rtf, "doccomm", DocumentInfo.Comment);
				rtf.Append("}\r\n");
			}
			rtf.AppendFormat(CultureInfo.InvariantCulture, "\\paperw{0}\\paperh{1}\\margl0\\margr0\\margt0\\margb0\r\n",
				Twips(_pageSize.Width), Twips(_pageSize.Height));
			rtf.Append(_body);
			rtf.Append("}");
			byte[] bytes = Encoding.ASCII.GetBytes(rtf.ToString());
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
