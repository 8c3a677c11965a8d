// StyleContext: the registry of a grid's styles and the renderer that draws cells in them; no part of the
// tree holds it. Members are the ones BaseStyle, Style, the views, the borders and the layout blob call.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.TrueDBGrid.Styles.Borders;

namespace C1.Win.TrueDBGrid.Styles
{
	/// <summary>Holds the named styles of a grid (m_Styles, name to BaseStyle) under one base style that
	/// carries the default of every attribute, and draws cell background, border and content in a style.</summary>
	internal partial class StyleContext
	{
		/// <summary>Named styles by name (the base style is not among them).</summary>
		internal Hashtable m_Styles = new Hashtable();
		private BaseStyle m_base;
		private int m_uniqueCount;
		private bool m_useCompatibleTextRendering;

		public StyleContext()
		{
			m_base = new BaseStyle(this, "Base", null);
			m_base.m_Atts[AttributeFlags.AlignHorz] = AlignHorzEnum.General;
			m_base.m_Atts[AttributeFlags.AlignVert] = AlignVertEnum.Top;
			m_base.m_Atts[AttributeFlags.AlignImage] = AlignImageEnum.Stretch;
			m_base.m_Atts[AttributeFlags.Alpha] = 255;
			m_base.m_Atts[AttributeFlags.BackColor] = new SolidBrush(SystemColors.Window);
			m_base.m_Atts[AttributeFlags.BackColor2] = new SolidBrush(SystemColors.Window);
			m_base.m_Atts[AttributeFlags.BackgroundImage] = null;
			m_base.m_Atts[AttributeFlags.Border] = new Border();
			m_base.m_Atts[AttributeFlags.CellCondition] = null;
			m_base.m_Atts[AttributeFlags.Font] = Control.DefaultFont;
			m_base.m_Atts[AttributeFlags.ForeColor] = new SolidBrush(SystemColors.WindowText);
			m_base.m_Atts[AttributeFlags.ForegroundImage] = null;
			m_base.m_Atts[AttributeFlags.ForegroundImagePos] = ForeGroundPicturePositionEnum.LeftOfText;
			m_base.m_Atts[AttributeFlags.GammaCorrection] = false;
			m_base.m_Atts[AttributeFlags.GradientMode] = GradientModeEnum.None;
			m_base.m_Atts[AttributeFlags.Locked] = false;
			m_base.m_Atts[AttributeFlags.Margins] = new Margins(0, 0, 0, 0);
			m_base.m_Atts[AttributeFlags.MarqueeBorderColor] = new SolidBrush(SystemColors.Highlight);
			m_base.m_Atts[AttributeFlags.Opaque] = true;
			m_base.m_Atts[AttributeFlags.Padding] = new Margins(0, 0, 0, 0);
			m_base.m_Atts[AttributeFlags.RTL] = false;
			m_base.m_Atts[AttributeFlags.Trimming] = StringTrimming.None;
			m_base.m_Atts[AttributeFlags.WrapText] = TextWrapping.NoWrap;
		}

		/// <summary>Draw text with GDI+ (Graphics.DrawString) rather than GDI (TextRenderer).</summary>
		internal bool UseCompatibleTextRendering
		{
			get { return m_useCompatibleTextRendering; }
			set { m_useCompatibleTextRendering = value; }
		}

		#region registry
		/// <summary>The style at the end of every parent chain; it holds the default of every attribute.</summary>
		internal BaseStyle GetBaseStyle() { return m_base; }

		internal string CreateUniqueName()
		{
			string name;
			do
				name = "Style" + (++m_uniqueCount).ToString();
			while (m_Styles.ContainsKey(name));
			return name;
		}

		internal bool HasStyle(string name) { return name != null && m_Styles.ContainsKey(name); }

		internal BaseStyle GetStyle(string name) { return name == null ? null : (BaseStyle)m_Styles[name]; }

		internal BaseStyle AddStyle(string name) { return AddStyle(name, (BaseStyle)null); }

		/// <summary>Adds a style named <paramref name="name"/> (a unique name when null) inheriting from <paramref name="parent"/>.</summary>
		internal BaseStyle AddStyle(string name, BaseStyle parent)
		{
			if (name == null)
				name = CreateUniqueName();
			BaseStyle s = new BaseStyle(this, name, parent);
			m_Styles[name] = s;
			return s;
		}

		/// <summary>Adds a copy of <paramref name="source"/>'s own attributes under <paramref name="parent"/>.</summary>
		internal BaseStyle AddStyle(string name, BaseStyle source, BaseStyle parent)
		{
			BaseStyle s = AddStyle(name, parent);
			if (source != null)
			{
				s.m_Atts = (Hashtable)source.m_Atts.Clone();
				s.m_mask = source.m_mask;
			}
			return s;
		}

		internal void RemoveStyle(string name)
		{
			BaseStyle s = GetStyle(name);
			if (s != null)
				RemoveStyle(s);
		}

		/// <summary>Removes <paramref name="style"/>; its children inherit from its parent from then on.</summary>
		internal void RemoveStyle(BaseStyle style)
		{
			if (style == null || style == m_base)
				return;
			if (style.m_Name != null && m_Styles[style.m_Name] == style)
				m_Styles.Remove(style.m_Name);
			foreach (BaseStyle child in new ArrayList(style._childs.Keys))
				child.SetParent(style.m_Parent, false);
			if (style.m_Parent != null && style.m_Parent._childs.Contains(style))
				style.m_Parent._childs.Remove(style);
			NotifyChange(style);
		}

		/// <summary>Renames <paramref name="style"/>; false when the name is empty or used by another style.</summary>
		internal bool RenameStyle(BaseStyle style, string name)
		{
			if (name == null || name.Length == 0)
				return false;
			if (name == style.m_Name)
				return true;
			if (m_Styles.ContainsKey(name))
				return false;
			if (style.m_Name != null && m_Styles[style.m_Name] == style)
				m_Styles.Remove(style.m_Name);
			style.m_Name = name;
			m_Styles[name] = style;
			if (style.m_Parent != null && style.m_Parent._childs.Contains(style))
				style.m_Parent._childs[style] = name;
			return true;
		}

		/// <summary>Told when a style's attributes or parent change. Attributes are read through the parent
		/// chain each time a cell is drawn or measured, so nothing is cached here that a change would make stale;
		/// the Style wrappers raise their own StyleChanged for the grid to repaint.</summary>
		internal void NotifyChange(BaseStyle style)
		{
		}
		#endregion

		#region geometry
		/// <summary><paramref name="r"/> less the margins <paramref name="m"/> (never negative in size).</summary>
		internal static Rectangle InnerRect(Rectangle r, Margins m)
		{
			if (m == null)
				return r;
			return new Rectangle(r.X + m.Left, r.Y + m.Top,
				Math.Max(0, r.Width - m.Left - m.Right), Math.Max(0, r.Height - m.Top - m.Bottom));
		}

		private static Border GetBorder(BaseStyle s) { return s.GetAttribute(AttributeFlags.Border) as Border; }

		internal Rectangle GetContentRectangle(BaseStyle s, Rectangle r) { return GetContentRectangle(s, r, true); }

		/// <summary>The area inside the style's border (and padding, with <paramref name="withPadding"/>).</summary>
		internal Rectangle GetContentRectangle(BaseStyle s, Rectangle r, bool withPadding)
		{
			Border b = GetBorder(s);
			if (b != null)
				r = b.InnerRect(r);
			if (withPadding)
				r = InnerRect(r, s.GetPadding());
			return r;
		}

		internal Rectangle GetContentRectangle(BaseStyle s, Graphics g, Rectangle r) { return GetContentRectangle(s, r, true); }

		private static int HorzExtra(BaseStyle s)
		{
			Margins m = GetInsets(s);
			Margins p = s.GetPadding();
			return m.Left + m.Right + (p == null ? 0 : p.Left + p.Right);
		}

		private static int VertExtra(BaseStyle s)
		{
			Margins m = GetInsets(s);
			Margins p = s.GetPadding();
			return m.Top + m.Bottom + (p == null ? 0 : p.Top + p.Bottom);
		}

		private static Margins GetInsets(BaseStyle s)
		{
			Border b = GetBorder(s);
			return b != null ? b.GetInsets() : new Margins(0, 0, 0, 0);
		}
		#endregion

		#region text
		private static bool IsRtl(BaseStyle s)
		{
			object o = s.GetAttribute(AttributeFlags.RTL);
			return o is bool && (bool)o;
		}

		private static StringFormat GetStringFormat(BaseStyle s, bool forMeasure)
		{
			StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
			sf.FormatFlags &= ~StringFormatFlags.LineLimit;
			TextWrapping wrap = (TextWrapping)s.GetAttribute(AttributeFlags.WrapText);
			if (wrap == TextWrapping.NoWrap)
				sf.FormatFlags |= StringFormatFlags.NoWrap;
			if (IsRtl(s))
				sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			sf.Trimming = forMeasure ? StringTrimming.None : (StringTrimming)s.GetAttribute(AttributeFlags.Trimming);
			switch ((AlignHorzEnum)s.GetAttribute(AttributeFlags.AlignHorz))
			{
				case AlignHorzEnum.Center: sf.Alignment = StringAlignment.Center; break;
				case AlignHorzEnum.Far: sf.Alignment = StringAlignment.Far; break;
				default: sf.Alignment = StringAlignment.Near; break;
			}
			switch ((AlignVertEnum)s.GetAttribute(AttributeFlags.AlignVert))
			{
				case AlignVertEnum.Center: sf.LineAlignment = StringAlignment.Center; break;
				case AlignVertEnum.Bottom: sf.LineAlignment = StringAlignment.Far; break;
				default: sf.LineAlignment = StringAlignment.Near; break;
			}
			return sf;
		}

		private TextFormatFlags GetTextFormatFlags(BaseStyle s)
		{
			TextFormatFlags f = TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;
			if ((TextWrapping)s.GetAttribute(AttributeFlags.WrapText) == TextWrapping.NoWrap)
				f |= TextFormatFlags.SingleLine;
			else
				f |= TextFormatFlags.WordBreak;
			if (IsRtl(s))
				f |= TextFormatFlags.RightToLeft;
			StringTrimming t = (StringTrimming)s.GetAttribute(AttributeFlags.Trimming);
			if (t == StringTrimming.EllipsisCharacter || t == StringTrimming.EllipsisWord)
				f |= TextFormatFlags.EndEllipsis;
			else if (t == StringTrimming.EllipsisPath)
				f |= TextFormatFlags.PathEllipsis;
			switch ((AlignHorzEnum)s.GetAttribute(AttributeFlags.AlignHorz))
			{
				case AlignHorzEnum.Center: f |= TextFormatFlags.HorizontalCenter; break;
				case AlignHorzEnum.Far: f |= TextFormatFlags.Right; break;
			}
			switch ((AlignVertEnum)s.GetAttribute(AttributeFlags.AlignVert))
			{
				case AlignVertEnum.Center: f |= TextFormatFlags.VerticalCenter; break;
				case AlignVertEnum.Bottom: f |= TextFormatFlags.Bottom; break;
			}
			return f;
		}

		/// <summary>Size of <paramref name="str"/> (and <paramref name="img"/>) in the style's font, wrapped to <paramref name="layout"/>'s width.</summary>
		internal SizeF GetTextSize(BaseStyle s, Graphics g, SizeF layout, string str, Image img)
		{
			SizeF size = SizeF.Empty;
			if (!string.IsNullOrEmpty(str))
			{
				Font font = (Font)s.GetAttribute(AttributeFlags.Font);
				if (m_useCompatibleTextRendering)
				{
					using (StringFormat sf = GetStringFormat(s, true))
						size = g.MeasureString(str, font, layout, sf);
				}
				else
				{
					Size proposed = new Size(layout.Width <= 0 ? int.MaxValue : (int)layout.Width, int.MaxValue);
					size = TextRenderer.MeasureText(g, str, font, proposed, GetTextFormatFlags(s));
				}
			}
			if (img != null)
				size = new SizeF(size.Width + img.Width, Math.Max(size.Height, img.Height));
			return size;
		}

		/// <summary>Width a cell needs to show <paramref name="str"/> and <paramref name="img"/> in one line.</summary>
		internal int GetWidth(BaseStyle s, Graphics g, string str, Image img)
		{
			SizeF size = GetTextSize(s, g, SizeF.Empty, str, img);
			return (int)Math.Ceiling(size.Width) + HorzExtra(s);
		}

		/// <summary>Height a cell of width <paramref name="wid"/> needs to show <paramref name="str"/> and <paramref name="img"/>.</summary>
		internal int GetHeight(BaseStyle s, Graphics g, int wid, string str, Image img)
		{
			int inner = Math.Max(1, wid - HorzExtra(s) - (img != null ? img.Width : 0));
			Font font = (Font)s.GetAttribute(AttributeFlags.Font);
			float h = string.IsNullOrEmpty(str) ? font.GetHeight(g) : GetTextSize(s, g, new SizeF(inner, 0), str, null).Height;
			if (img != null)
				h = Math.Max(h, img.Height);
			return (int)Math.Ceiling(h) + VertExtra(s);
		}
		#endregion

		#region drawing
		/// <summary>The brush the style fills its background with: the back colour, or a gradient to BackColor2.</summary>
		internal Brush GetBrush(BaseStyle s, Rectangle r)
		{
			Brush b = (Brush)s.GetAttribute(AttributeFlags.BackColor);
			int alpha = (int)s.GetAttribute(AttributeFlags.Alpha);
			GradientModeEnum mode = (GradientModeEnum)s.GetAttribute(AttributeFlags.GradientMode);
			SolidBrush sb = b as SolidBrush;
			if (sb == null)
				return b;
			Color c1 = alpha < 255 ? Color.FromArgb(alpha, sb.Color) : sb.Color;
			if (mode == GradientModeEnum.None || r.Width <= 0 || r.Height <= 0)
				return alpha < 255 ? new SolidBrush(c1) : b;
			Color c2 = ((SolidBrush)s.GetAttribute(AttributeFlags.BackColor2)).Color;
			if (alpha < 255)
				c2 = Color.FromArgb(alpha, c2);
			LinearGradientMode lgm;
			switch (mode)
			{
				case GradientModeEnum.Vertical: lgm = LinearGradientMode.Vertical; break;
				case GradientModeEnum.ForwardDiagonal: lgm = LinearGradientMode.ForwardDiagonal; break;
				case GradientModeEnum.BackwardDiagonal: lgm = LinearGradientMode.BackwardDiagonal; break;
				default: lgm = LinearGradientMode.Horizontal; break;
			}
			LinearGradientBrush lg = new LinearGradientBrush(r, c1, c2, lgm);
			lg.GammaCorrection = (bool)s.GetAttribute(AttributeFlags.GammaCorrection);
			return lg;
		}

		private void RenderBackground(BaseStyle s, Graphics g, Rectangle r)
		{
			if ((bool)s.GetAttribute(AttributeFlags.Opaque))
			{
				Brush b = GetBrush(s, r);
				g.FillRectangle(b, r);
			}
			Image img = (Image)s.GetAttribute(AttributeFlags.BackgroundImage);
			if (img == null)
				return;
			switch ((AlignImageEnum)Convert.ToInt32(s.GetAttribute(AttributeFlags.AlignImage)))
			{
				case AlignImageEnum.Left:
					g.DrawImage(img, r.X, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
					break;
				case AlignImageEnum.Center:
					g.DrawImage(img, r.X + (r.Width - img.Width) / 2, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
					break;
				case AlignImageEnum.Tile:
					using (TextureBrush tb = new TextureBrush(img, WrapMode.Tile))
					{
						tb.TranslateTransform(r.X, r.Y);
						g.FillRectangle(tb, r);
					}
					break;
				case AlignImageEnum.Fill:
					float scale = Math.Max((float)r.Width / img.Width, (float)r.Height / img.Height);
					Region clip = g.Clip;
					g.SetClip(r, CombineMode.Intersect);
					g.DrawImage(img, r.X, r.Y, img.Width * scale, img.Height * scale);
					g.Clip = clip;
					break;
				default:
					g.DrawImage(img, r);
					break;
			}
		}

		/// <summary>Draws the parts of a cell named by <paramref name="flags"/> (background, border, text) in <paramref name="r"/>.</summary>
		internal void Render(BaseStyle s, Graphics g, Rectangle r, string str, DrawCellFlags flags)
		{
			Render(s, g, r, str, null, flags);
		}

		internal void Render(BaseStyle s, Graphics g, Rectangle r, Image img, DrawCellFlags flags)
		{
			Render(s, g, r, null, img, flags);
		}

		private void Render(BaseStyle s, Graphics g, Rectangle r, string str, Image img, DrawCellFlags flags)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return;
			if ((flags & DrawCellFlags.Background) != 0)
				RenderBackground(s, g, r);
			Border b = GetBorder(s);
			if ((flags & DrawCellFlags.Border) != 0 && b != null)
				b.Render(g, r);
			if ((flags & DrawCellFlags.Content) != 0)
			{
				Rectangle inner = b != null ? b.InnerRect(r) : r;
				RenderContent(s, g, inner, str, img);
			}
		}

		/// <summary>Draws the text inside <paramref name="r"/> with no background and no border.</summary>
		internal void RenderNoBDR(BaseStyle s, Graphics g, Rectangle r, string str)
		{
			RenderContent(s, g, r, str, null);
		}

		internal void RenderContent(BaseStyle s, Graphics g, Rectangle r, string str)
		{
			RenderContent(s, g, r, str, null);
		}

		/// <summary>Draws the foreground image (or <paramref name="img"/>) and the text aligned in <paramref name="r"/>.</summary>
		internal void RenderContent(BaseStyle s, Graphics g, Rectangle r, string str, Image img)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return;
			Image fore = img ?? (Image)s.GetAttribute(AttributeFlags.ForegroundImage);
			if (fore != null)
			{
				ForeGroundPicturePositionEnum pos = (ForeGroundPicturePositionEnum)s.GetAttribute(AttributeFlags.ForegroundImagePos);
				if (pos == ForeGroundPicturePositionEnum.TextOnly && img == null)
					fore = null;
				else
					r = DrawForeImage(s, g, r, fore, pos, string.IsNullOrEmpty(str));
			}
			if (string.IsNullOrEmpty(str) || r.Width <= 0)
				return;
			Font font = (Font)s.GetAttribute(AttributeFlags.Font);
			Color fc = ((SolidBrush)s.GetAttribute(AttributeFlags.ForeColor)).Color;
			if (m_useCompatibleTextRendering)
			{
				using (StringFormat sf = GetStringFormat(s, false))
				using (SolidBrush fb = new SolidBrush(fc))
					g.DrawString(str, font, fb, r, sf);
			}
			else
				TextRenderer.DrawText(g, str, font, r, fc, GetTextFormatFlags(s));
		}

		/// <summary>Draws the image where the style puts it and gives the area left for the text.</summary>
		private Rectangle DrawForeImage(BaseStyle s, Graphics g, Rectangle r, Image img, ForeGroundPicturePositionEnum pos, bool alone)
		{
			int w = Math.Min(img.Width, r.Width);
			int h = Math.Min(img.Height, r.Height);
			int y = r.Y + (r.Height - h) / 2;
			bool far = pos == ForeGroundPicturePositionEnum.RightOfText || pos == ForeGroundPicturePositionEnum.Far
				|| pos == ForeGroundPicturePositionEnum.AfterCaption;
			if (IsRtl(s))
				far = !far;
			if (alone)
			{
				int x;
				switch ((AlignHorzEnum)s.GetAttribute(AttributeFlags.AlignHorz))
				{
					case AlignHorzEnum.Center: x = r.X + (r.Width - w) / 2; break;
					case AlignHorzEnum.Far: x = r.Right - w; break;
					default: x = far ? r.Right - w : r.X; break;
				}
				g.DrawImage(img, x, y, w, h);
				return Rectangle.Empty;
			}
			if (far)
			{
				g.DrawImage(img, r.Right - w, y, w, h);
				return new Rectangle(r.X, r.Y, r.Width - w, r.Height);
			}
			g.DrawImage(img, r.X, y, w, h);
			return new Rectangle(r.X + w, r.Y, r.Width - w, r.Height);
		}
		#endregion
	}
}
