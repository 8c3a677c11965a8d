// The HTML export of a generated document's pages, for the HtmlExporter of Providers.cs (217's own HTML exporter
// is in no part): one HTML file, each page a box of its size (in points) one under the other, its content placed where
// the page holds it: text lines as absolutely placed spans in their font, filled and stroked rectangles as boxes, lines
// as inline SVG, images as PNG data URIs. The document's title is the page title.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace C1.FenleVel.Export
{
	internal sealed class HtmlPageWriter : PageExportWriter
	{
		private readonly StringBuilder _body = new StringBuilder();
		private bool _inPage;

		private static string Pt(float value)
		{
			return value.ToString("0.##", CultureInfo.InvariantCulture) + "pt";
		}

		private static string Css(Color color)
		{
			return color.A == 255
				? string.Format(CultureInfo.InvariantCulture, "#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B)
				: string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3:0.###})", color.R, color.G, color.B, color.A / 255f);
		}

		private static string Box(RectangleF bounds)
		{
			return "position:absolute;left:" + Pt(bounds.X) + ";top:" + Pt(bounds.Y) + ";width:" + Pt(bounds.Width) + ";height:" + Pt(bounds.Height) + ";";
		}

		private void EndPage()
		{
			if (_inPage)
				_body.Append("</div>\n");
			_inPage = false;
		}

		public override void BeginPage(SizeF size)
		{
			EndPage();
			_body.Append("<div class=\"page\" style=\"position:relative;width:").Append(Pt(size.Width)).Append(";height:").Append(Pt(size.Height))
				.Append(";\">\n");
			_inPage = true;
		}

		public override void FillRectangle(Color color, RectangleF bounds)
		{
			_body.Append("<div style=\"").Append(Box(bounds)).Append("background:").Append(Css(color)).Append(";\"></div>\n");
		}

		public override void DrawRectangle(Pen pen, RectangleF bounds)
		{
			_body.Append("<div style=\"").Append(Box(bounds)).Append("box-sizing:border-box;border:").Append(Pt(pen.Width)).Append(" solid ")
				.Append(Css(pen.Color)).Append(";\"></div>\n");
		}

		public override void DrawLine(Pen pen, PointF from, PointF to)
		{
			float left = Math.Min(from.X, to.X) - pen.Width, top = Math.Min(from.Y, to.Y) - pen.Width;
			float width = Math.Abs(to.X - from.X) + 2 * pen.Width, height = Math.Abs(to.Y - from.Y) + 2 * pen.Width;
			_body.Append("<svg style=\"").Append(Box(new RectangleF(left, top, width, height))).Append("\" viewBox=\"0 0 ")
				.Append(width.ToString("0.##", CultureInfo.InvariantCulture)).Append(' ').Append(height.ToString("0.##", CultureInfo.InvariantCulture))
				.Append("\"><line x1=\"").Append((from.X - left).ToString("0.##", CultureInfo.InvariantCulture))
				.Append("\" y1=\"").Append((from.Y - top).ToString("0.##", CultureInfo.InvariantCulture))
				.Append("\" x2=\"").Append((to.X - left).ToString("0.##", CultureInfo.InvariantCulture))
				.Append("\" y2=\"").Append((to.Y - top).ToString("0.##", CultureInfo.InvariantCulture))
				.Append("\" stroke=\"").Append(Css(pen.Color)).Append("\" stroke-width=\"").Append(pen.Width.ToString("0.##", CultureInfo.InvariantCulture))
				.Append("\"/></svg>\n");
		}

		public override void DrawString(string text, Font font, Color color, RectangleF bounds, StringAlignment alignment)
		{
			string align = alignment == StringAlignment.Center ? "center" : alignment == StringAlignment.Far ? "right" : "left";
			_body.Append("<span style=\"").Append(Box(bounds)).Append("white-space:pre;overflow:hidden;font-family:'").Append(font.Name.Replace("'", ""))
				.Append("';font-size:").Append(Pt(font.SizeInPoints)).Append(";color:").Append(Css(color)).Append(";text-align:").Append(align).Append(';');
			if (font.Bold)
				_body.Append("font-weight:bold;");
			if (font.Italic)
				_body.Append("font-style:italic;");
			if (font.Underline || font.Strikeout)
				_body.Append("text-decoration:").Append(font.Underline ? "underline" : "").Append(font.Underline && font.Strikeout ? " " : "")
					.Append(font.Strikeout ? "line-through" : "").Append(';');
			_body.Append("\">").Append(WebUtility.HtmlEncode(text)).Append("</span>\n");
		}

		public override void DrawImage(Image image, RectangleF bounds)
		{
			using (MemoryStream png = new MemoryStream())
			{
				image.Save(png, ImageFormat.Png);
				_body.Append("<img style=\"").Append(Box(bounds)).Append("\" src=\"data:image/png;base64,").Append(Convert.ToBase64String(png.ToArray()))
					.Append("\"/>\n");
			}
		}

		public override void Save(Stream stream)
		{
			EndPage();
			string title = DocumentInfo != null && !string.IsNullOrEmpty(DocumentInfo.Title) ? DocumentInfo.Title : string.Empty;
			StringBuilder html = new StringBuilder();
			html.Append("<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\"/>\n<title>").Append(WebUtility.HtmlEncode(title)).Append("</title>\n")
				.Append("<style>body{background:#808080;margin:0;padding:8pt;} .page{background:#fff;margin:0 auto 8pt auto;overflow:hidden;}</style>\n")
				.Append("</head>\n<body>\n").Append(_body).Append("</body>\n</html>\n");
			byte[] bytes = new UTF8Encoding(false).GetBytes(html.ToString());
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
