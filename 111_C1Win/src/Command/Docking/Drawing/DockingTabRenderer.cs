/*
 * Builds shared drawing resources for docking tabs and provides helpers that use them. The static
 * constructor sets up the caption and tab string formats and draws four small black button glyphs
 * through Glyph, all sized by dim. Callers read these fields, shrink tab rectangles with
 * SInflateBorder and strip extra ampersands with PrepareText. DrawCaptionImage centers a glyph and
 * recolors it when focused, and the Lines helpers return three-point outlines inside a rectangle.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.Command.Docking.Drawing
{
	internal static class DockingTabRenderer
	{
		// frame
		internal static Bitmap s_frame;
		internal static Color s_frameTransparencyKey;
		internal static Bitmap s_splitterFrame;

		// point (0,0) [needed to distinguish default created and returned by converter static objects]
		static private readonly Point _zeroPoint = new Point(0, 0);

		// image dimentions
		static private readonly int dim;

		// images
		internal static Image s_imgClose;
		internal static Image s_imgList;
		internal static Image s_imgPinOn;
		internal static Image s_imgPinOff;

		// caption & tab string formats
		internal static StringFormat s_captionFormat;
		internal static StringFormat s_captionFormatR;
		internal static StringFormat s_tabFormatHorz;
		internal static StringFormat s_tabFormatVert;

		// The string formats and the caption/tab-area button glyphs (drawn: no image of them is in the tree).
		static DockingTabRenderer()
		{
			// Must be assigned before the Glyph calls below, because Glyph and every drawing
			// lambda read it.
			dim = 9;
			s_captionFormat = new StringFormat(StringFormatFlags.NoWrap);
			s_captionFormat.LineAlignment = StringAlignment.Center;
			s_captionFormat.Trimming = StringTrimming.EllipsisCharacter;
			// The clone keeps NoWrap, vertical centering and ellipsis trimming, then only adds
			// right-to-left layout.
			s_captionFormatR = (StringFormat)s_captionFormat.Clone();
			s_captionFormatR.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			s_tabFormatHorz = new StringFormat(StringFormatFlags.NoWrap);
			s_tabFormatHorz.LineAlignment = StringAlignment.Center;
			s_tabFormatHorz.Trimming = StringTrimming.EllipsisCharacter;
			// Same settings as the horizontal tab format, plus vertical text direction.
			s_tabFormatVert = (StringFormat)s_tabFormatHorz.Clone();
			s_tabFormatVert.FormatFlags |= StringFormatFlags.DirectionVertical;
			s_frameTransparencyKey = Color.Magenta;

			// With dim 9, the close glyph is two diagonals, (1,1)-(7,7) and (1,7)-(7,1).
			s_imgClose = Glyph(g => { g.DrawLine(Pens.Black, 1, 1, dim - 2, dim - 2); g.DrawLine(Pens.Black, 1, dim - 2, dim - 2, 1); });
			// Down-pointing triangle with corners (1,3), (8,3) and (4,7).
			s_imgList = Glyph(g => g.FillPolygon(Brushes.Black, new[] { new Point(1, 3), new Point(dim - 1, 3), new Point(dim / 2, dim - 2) }));
			s_imgPinOn = Glyph(g => { g.DrawRectangle(Pens.Black, 2, 0, dim - 5, dim - 4); g.DrawLine(Pens.Black, 0, dim - 4, dim - 1, dim - 4); g.DrawLine(Pens.Black, dim / 2, dim - 4, dim / 2, dim - 1); });
			s_imgPinOff = Glyph(g => { g.DrawRectangle(Pens.Black, 3, 2, dim - 4, dim - 5); g.DrawLine(Pens.Black, 3, 0, 3, dim - 1); g.DrawLine(Pens.Black, 0, dim / 2, 3, dim / 2); });
		}

		private static Image Glyph(Action<Graphics> draw)
		{
			// A new Bitmap starts fully transparent, so only the pixels the lambda draws show.
			Bitmap b = new Bitmap(dim, dim);
			// The Graphics is disposed here, and the bitmap is returned to the caller, which owns
			// it.
			using (Graphics g = Graphics.FromImage(b))
				draw(g);
			return b;
		}

		public static Rectangle SInflateBorder(IDockingTab owner, Rectangle r)
		{
			Rectangle rc = r;
			// With a border, each side shrinks by one pixel: (0,0,100,20) becomes (1,1,98,18).
			if (owner.BorderStyle != BorderStyle.None)
			{
				rc.Inflate(-1, -1);
			}
			else
			{
				// Without a border, one pixel is trimmed only from the edge chosen by Alignment;
				// Top turns (0,0,100,20) into (0,1,100,19).
				switch (owner.Alignment)
				{
					case TabAlignment.Top:
						rc.Y += 1;
						rc.Height -= 1;
						break;
					case TabAlignment.Bottom:
						rc.Height -= 1;
						break;
					case TabAlignment.Left:
						rc.X += 1;
						rc.Width -= 1;
						break;
					case TabAlignment.Right:
						rc.Width -= 1;
						break;
				}
			}
			return rc;
		}
		public static string PrepareText(string text, StringFormat f)
		{
			string s = text;
			if (s == null || s.Length == 0)
				return s;
			if (s.IndexOf('&') < 0)
				return s;
			// Strings that are null, empty or free of '&' return above. Formats whose HotkeyPrefix
			// is not Show leave the text unchanged.
			if (f.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Show)
			{
				StringBuilder sb = new StringBuilder(s);
				int index = sb.Length - 1;
				bool removeLastFlag = true;
				// The scan runs from the end and keeps only the rightmost single '&'. For example
				// "&a&b" becomes "a&b".
				while (index >= 0)
				{
					if (sb[index] == '&')
					{
						// A doubled "&&" is a literal ampersand, so both characters are skipped
						// and kept.
						if ((index > 0) && (sb[index - 1] == '&'))
							index -= 2;
						else
						{
							if (removeLastFlag)
								removeLastFlag = false;
							else
								sb.Remove(index, 1);
							index--;
						}
					}
					else
						index--;
				}
				s = sb.ToString();
			}
			return s;
		}

		// captions drawing helpers
		internal static void DrawCaptionImage(
			Graphics g, Image img, Rectangle r, bool focus
			)
		{
			// Centers the image in r, but Math.Max stops it starting left of or above r. A 9-pixel
			// image in a 5-pixel rectangle starts at r.X, not r.X-2.
			int x = Math.Max(r.X + (r.Width - img.Width) / 2, r.X); 
			int y = Math.Max(r.Y + (r.Height - img.Height) / 2, r.Y); 
			if (focus)
			{
				// Black glyph pixels are remapped to ActiveCaptionText, and the image is drawn at
				// its own size.
				using (ImageAttributes ia = new ImageAttributes())
				{
					ColorMap[] cm = new ColorMap[1];
					cm[0] = new ColorMap();
					cm[0].OldColor = Color.Black;
					cm[0].NewColor = SystemColors.ActiveCaptionText;
					ia.SetRemapTable(cm);
					g.DrawImage(img,
						new Rectangle(x, y, img.Width, img.Height),
						0, 0, img.Width, img.Height,
						GraphicsUnit.Pixel,
						ia);
				}
			}
			else
				g.DrawImage(img, x, y);
		}

		// points calculation helpers
		internal static Point[] LinesPrevHorz(Rectangle r)
		{
			// For r=(0,0,10,20) this gives (0,4), (9,0) and (9,19): a slanted top edge, then down
			// the right side.
			Point[] p = new Point[3];
			p[0].X = r.Left;
			p[0].Y = r.Top + 4;
			p[1].X = r.Right - 1;
			p[1].Y = r.Top;
			p[2].X = r.Right - 1;
			p[2].Y = r.Bottom - 1;
			return p;
		}
		internal static Point[] LinesNextHorz(Rectangle r)
		{
			// Mirror of LinesPrevHorz: it starts at the right, four pixels down, and ends down the
			// left side.
			Point[] p = new Point[3];
			p[0].X = r.Right - 1;
			p[0].Y = r.Top + 4;
			p[1].X = r.Left;
			p[1].Y = r.Top;
			p[2].X = r.Left;
			p[2].Y = r.Bottom - 1;
			return p;
		}
		internal static Point[] LinesPrevVert(Rectangle r)
		{
			// For r=(0,0,10,20) this gives (4,0), (0,19) and (9,19): a slant down the left, then
			// along the bottom.
			Point[] p = new Point[3];
			p[0].X = r.Left + 4;
			p[0].Y = r.Top;
			p[1].X = r.Left;
			p[1].Y = r.Bottom - 1;
			p[2].X = r.Right - 1;
			p[2].Y = r.Bottom - 1;
			return p;
		}
		internal static Point[] LinesNextVert(Rectangle r)
		{
			Point[] p = new Point[3];
			p[0].X = r.Left + 4;
			p[0].Y = r.Bottom - 1;
			p[1].X = r.Left;
			p[1].Y = r.Top;
			p[2].X = r.Right - 1;
			p[2].Y = r.Top;
			return p;
		}
	}
}
