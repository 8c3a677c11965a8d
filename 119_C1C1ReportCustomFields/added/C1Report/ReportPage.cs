// A rendered page: its size and the positioned items the report's sections put on it (text boxes, section
// backgrounds, lines and images), in twips from the page's top left corner, and their drawing with GDI+.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.C1Report
{
	/// <summary>An item placed on a rendered page.</summary>
	public class PageItem
	{
		/// <summary>Gets the kind of the item.</summary>
		public PageItemKind Kind { get; internal set; }
		/// <summary>Gets the item's rectangle on the page (twips).</summary>
		public RectangleF Bounds { get; internal set; }
		/// <summary>Gets the text shown (empty for shapes and images).</summary>
		public string Text { get; internal set; }
		/// <summary>Gets the value the text was formatted from (the text itself for plain fields).</summary>
		public object Value { get; internal set; }
		/// <summary>Gets the field the item was rendered from (null for section backgrounds).</summary>
		public Field Field { get; internal set; }
		/// <summary>Gets the section the item was rendered in.</summary>
		public SectionTypeEnum Section { get; internal set; }
		/// <summary>Gets the image shown by an image item.</summary>
		public Image Image { get; internal set; }
		internal Font Font;
		internal Color ForeColor, BackColor, BorderColor;
		internal BorderStyleEnum BorderStyle;
		internal double LineWidth;
		internal FieldAlignEnum Align;
		internal bool WordWrap;
		internal LineSlantEnum LineSlant;
		internal double MarginLeft, MarginTop, MarginRight, MarginBottom;

		/// <summary>Returns the item's kind and text.</summary>
		public override string ToString()
		{
			return Kind + (string.IsNullOrEmpty(Text) ? string.Empty : ": " + Text);
		}
	}

	/// <summary>A rendered page of a report.</summary>
	public class ReportPage
	{
		readonly List<PageItem> _items = new List<PageItem>();

		internal ReportPage(int pageNumber, SizeF size)
		{
			PageNumber = pageNumber;
			Size = size;
		}

		/// <summary>Gets the page's number (from 1).</summary>
		public int PageNumber { get; private set; }
		/// <summary>Gets the size of the page (twips).</summary>
		public SizeF Size { get; private set; }
		/// <summary>Gets the items on the page, in drawing order.</summary>
		public IList<PageItem> Items { get { return _items; } }

		internal void Add(PageItem item)
		{
			_items.Add(item);
		}

		/// <summary>Draws the page onto <paramref name="g"/> (at the graphics' resolution, from its origin).</summary>
		public void Draw(Graphics g)
		{
			float sx = g.DpiX / 1440f, sy = g.DpiY / 1440f;
			foreach (PageItem item in _items)
			{
				RectangleF rc = new RectangleF(item.Bounds.X * sx, item.Bounds.Y * sy, item.Bounds.Width * sx, item.Bounds.Height * sy);
				if (item.BackColor.A > 0 && item.Kind != PageItemKind.Line)
					using (Brush b = new SolidBrush(item.BackColor))
						g.FillRectangle(b, rc);
				switch (item.Kind)
				{
					case PageItemKind.Text:
						DrawText(g, item, rc, sx, sy);
						break;
					case PageItemKind.Image:
						if (item.Image != null)
							g.DrawImage(item.Image, rc);
						break;
					case PageItemKind.Line:
						using (Pen p = MakePen(item, sx))
						{
							if (item.LineSlant == LineSlantEnum.Up)
								g.DrawLine(p, rc.Left, rc.Bottom, rc.Right, rc.Top);
							else if (item.LineSlant == LineSlantEnum.Down)
								g.DrawLine(p, rc.Left, rc.Top, rc.Right, rc.Bottom);
							else if (rc.Height <= rc.Width)
								g.DrawLine(p, rc.Left, rc.Top + rc.Height / 2, rc.Right, rc.Top + rc.Height / 2);
							else
								g.DrawLine(p, rc.Left + rc.Width / 2, rc.Top, rc.Left + rc.Width / 2, rc.Bottom);
						}
						break;
				}
				if (item.BorderStyle != BorderStyleEnum.Transparent && item.Kind != PageItemKind.Line)
					using (Pen p = MakePen(item, sx))
						g.DrawRectangle(p, rc.X, rc.Y, rc.Width, rc.Height);
			}
		}

		static Pen MakePen(PageItem item, float sx)
		{
			Pen p = new Pen(item.BorderColor, Math.Max(1f, (float)item.LineWidth * sx));
			switch (item.BorderStyle)
			{
				case BorderStyleEnum.Dash: p.DashStyle = DashStyle.Dash; break;
				case BorderStyleEnum.Dot: p.DashStyle = DashStyle.Dot; break;
				case BorderStyleEnum.DashDot: p.DashStyle = DashStyle.DashDot; break;
				case BorderStyleEnum.DashDotDot: p.DashStyle = DashStyle.DashDotDot; break;
			}
			return p;
		}

		static void DrawText(Graphics g, PageItem item, RectangleF rc, float sx, float sy)
		{
			if (string.IsNullOrEmpty(item.Text))
				return;
			RectangleF inner = RectangleF.FromLTRB(rc.Left + (float)item.MarginLeft * sx, rc.Top + (float)item.MarginTop * sy,
				rc.Right - (float)item.MarginRight * sx, rc.Bottom - (float)item.MarginBottom * sy);
			using (StringFormat sf = TextFormat(item, item.Value))
			using (Brush b = new SolidBrush(item.ForeColor))
				g.DrawString(item.Text, item.Font, b, inner, sf);
		}

		/// <summary>The string format of a field's alignment; General aligns numbers right and other values left.</summary>
		internal static StringFormat TextFormat(PageItem item, object value)
		{
			StringFormat sf = new StringFormat();
			if (!item.WordWrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
			int a = (int)item.Align;
			int h = a / 3, v = a % 3;
			switch (h)
			{
				case 1: sf.Alignment = StringAlignment.Center; break;
				case 2: sf.Alignment = StringAlignment.Far; break;
				case 3:
					sf.Alignment = value is string || value == null ? StringAlignment.Near : StringAlignment.Far;
					break;
				default: sf.Alignment = StringAlignment.Near; break;
			}
			sf.LineAlignment = v == 0 ? StringAlignment.Near : v == 1 ? StringAlignment.Center : StringAlignment.Far;
			return sf;
		}

		/// <summary>Draws the page on a white bitmap at <paramref name="dpi"/> dots per inch.</summary>
		public Bitmap ToImage(float dpi)
		{
			int w = (int)Math.Ceiling(Size.Width / 1440f * dpi), h = (int)Math.Ceiling(Size.Height / 1440f * dpi);
			Bitmap bmp = new Bitmap(w, h);
			bmp.SetResolution(dpi, dpi);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				Draw(g);
			}
			return bmp;
		}
	}
}
