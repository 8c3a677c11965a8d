/*
 * Provides shared helpers for the tile control: DPI scaling, right-to-left mirroring, laying out
 * and drawing elements, editing bitmap pixels, loading elements from XML and raising validation
 * errors. The static constructor reads the display DPI once, and every scaling method works from
 * that stored factor. Layout helpers mirror margins and alignment with AdjustRtl before placing an
 * element in its parent rectangle. MovingTileWindow is a separate layered popup that shows a tile
 * bitmap at a fixed opacity while it moves.
 */
using System;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Tile
{
	/// <summary>
	/// Stateless helpers except for the converter, scale factor and theme flag, which the static
	/// constructor fills once and never changes.
	/// </summary>
	internal static class Util
	{
		// color type converter
		static System.ComponentModel.TypeConverter _tc;

		/// <summary>
		/// Display DPI divided by 96, averaged over both axes; for example, 120 by 120 DPI gives
		/// 240 / 192 = 1.25.
		/// </summary>
		static float _scaleFactor = 1f;
		static bool _osSupportsThemes;
		static bool _defaultDpi;

		/// <summary>
		/// Reads the DPI from a display information context, and deletes the context only after
		/// both values have been read.
		/// </summary>
		static Util()
		{
			// converter for colors
			_tc = TypeDescriptor.GetConverter(typeof(Color));

            IntPtr dc = Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            int lpixelScreen = Win32.GetDeviceCaps(dc, Win32.LOGPIXELSX);
			int lpixelScreenY = Win32.GetDeviceCaps(dc, Win32.LOGPIXELSY);
            Win32.DeleteDC(dc);

			// True only when both axes are exactly 96 DPI, so 96 by 120 DPI counts as scaled.
			_defaultDpi = (lpixelScreen == 96 && lpixelScreenY == 96);
			_scaleFactor = (float)(lpixelScreen + lpixelScreenY) / (2 * 96);

			// check the OS for themes support before using the DLL
			try { _osSupportsThemes = OSFeature.Feature.IsPresent(OSFeature.Themes); } catch { }
		}

		internal static bool DefaultDpi
		{
			get { return _defaultDpi; }
		}
		internal static float ScaleFactor
		{
			get { return _scaleFactor; }
		}
		/// <summary>
		/// Converts a width in image pixels to screen pixels, allowing for both the image's own DPI
		/// and the screen scale. For example, a 16-pixel width in a 96 DPI image at scale 1.25
		/// gives 16 × 1.25 × 96 / 96 + 0.5 = 20.5, which truncates to 20. The same width in a 192
		/// DPI image at scale 1 gives 8.
		/// </summary>
		internal static int GetScaledImageWidth(Image img, int width)
		{
			return (int)(width * _scaleFactor * 96f / img.HorizontalResolution + 0.5f);
		}
		internal static int GetScaledImageHeight(Image img, int height)
		{
			return (int)(height * _scaleFactor * 96f / img.VerticalResolution + 0.5f);
		}
		/// <summary>
		/// Inverse of GetScaledImageWidth; for example, 20 at scale 1.25 with a 96 DPI image gives
		/// 20 × 96 / 120 + 0.5, which truncates to 16.
		/// </summary>
		internal static int GetUnscaledImageWidth(Image img, int width)
		{
			return (int)(width * img.HorizontalResolution / (_scaleFactor * 96f) + 0.5f);
		}
		internal static int GetUnscaledImageHeight(Image img, int height)
		{
			return (int)(height * img.VerticalResolution / (_scaleFactor * 96f) + 0.5f);
		}
		/// <summary>
		/// Multiplies n by k and rounds half away from zero; adding or subtracting 0.5 before the
		/// cast is needed because the cast truncates toward zero.
		/// </summary>
		internal static void Scale(float k, ref int n)
		{
			n = n >= 0 ? (int)(k * n + 0.5f) : (int)(k * n - 0.5f);
		}
		/// <summary>
		/// Uses the same rounding as Scale(k, ref n) with the display factor. At 1.5, Scale(3) is
		/// (int)5.0 = 5 and Scale(-3) is (int)(-5.0) = -5, so negative offsets stay symmetric with
		/// positive ones.
		/// </summary>
		internal static int Scale(int n)
		{
			if (n >= 0)
			{
				n = (int)(_scaleFactor * n + 0.5f);
			}
			else
			{
				n = (int)(_scaleFactor * n - 0.5f);
			}
			return n;
		}

		/// <summary>
		/// Evaluated on every read because the app and the user's theme state can change while
		/// running. Any exception from the native calls makes it report false.
		/// </summary>
		internal static bool ThemesAvailable
		{
			get
			{
				bool themesAvailable = false;
				try
				{
					themesAvailable = _osSupportsThemes &&
						Win32.IsAppThemed() && Win32.IsThemeActive();
				}
				catch
				{
				}

				return themesAvailable;
			}
		}
		/// <summary>
		/// Returns true as soon as one property that is not hidden from the designer differs from
		/// its default, and false for an object with no such property.
		/// </summary>
		internal static bool ShouldSerializeObject(object obj)
		{
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(obj))
			{
				if (pd.SerializationVisibility != DesignerSerializationVisibility.Hidden 
					&& pd.ShouldSerializeValue(obj))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Clamps to the range by checking the lower bound first, so if minValue exceeds maxValue,
		/// any value below minValue returns minValue.
		/// </summary>
		internal static int EnsureInRange(int value, int minValue, int maxValue)
		{
			if (value < minValue)
			{
				return minValue;
			}
			if (value > maxValue)
			{
				return maxValue;
			}
			return value;
		}
		/// <summary>
		/// Builds an identifier from proposedName, then appends a counter until no site name in the
		/// container matches it, ignoring case. Whitespace is skipped, characters are kept until
		/// the first other invalid character, and the first kept character must be a letter or
		/// underscore. For example, "My Tile 1" becomes "MyTile1", "a-b" becomes "a", and "3abc"
		/// returns null. If "MyTile1" is taken, the next try is "MyTile11".
		/// </summary>
		internal static string CreateUniqueName(IContainer container, string proposedName)
		{
			if (String.IsNullOrEmpty(proposedName))
				return null;

			// remove invalid characters
			StringBuilder sb = new StringBuilder(proposedName.Length);
			for (int i = 0; i < proposedName.Length; i++)
			{
				char ch = proposedName[i];
				if (sb.Length > 0)
				{
					if (char.IsLetterOrDigit(ch) || ch == '_')
					{
						sb.Append(ch);
					}
					else if (!char.IsWhiteSpace(ch))
					{
						break;
					}
				}
				else
				{
					if (char.IsLetter(ch) || ch == '_')
					{
						sb.Append(ch);
					}
					else if (!char.IsWhiteSpace(ch))
					{
						break;
					}
				}
			}
			// no valid name found
			if (sb.Length == 0)
				return null;
			// use collected filtered name
			proposedName = sb.ToString();

			string uniqueName = proposedName;
			int n = 0;
			// Rescans every component after each rename, because the new suffixed name could
			// itself already be in use.
			do
			{
				bool nameExists = false;
				foreach (IComponent component in container.Components)
				{
					if (string.Compare(component.Site.Name, uniqueName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						n++;
						uniqueName = proposedName + n.ToString(System.Globalization.CultureInfo.InvariantCulture);
						nameExists = true;
						break;
					}
				}
				if (!nameExists)
					break;
			} while (true);
			return uniqueName;
		}		
		/// <summary>
		/// rect and pp are copies of value types, so shrinking them here does not affect the
		/// caller. Only the element's X and possibly its Width change. Center example: with rect.X
		/// at 10 after insets, a 100-wide area and a 30-wide element, X = (100 - 30) / 2 + 10 = 45.
		/// </summary>
		internal static void AlignFixedHorizontal(BaseElement e, bool rtl, Rectangle rect, Padding pp)
		{
			// apply padding
			rect.X += pp.Left;
			rect.Width -= pp.Horizontal;

			// apply margin
			pp = AdjustRtl(e.Margin, rtl);
			rect.X += pp.Left;
			rect.Width -= pp.Horizontal;

			// ensure width doesn't exceed
			if (e.Width > rect.Width)
				e.Width = rect.Width;

			// align horizontal
			switch (AdjustRtl(e.Alignment, rtl))
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					e.X = rect.X;
					break;

				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					e.X = rect.X + rect.Width - e.Width;
					break;

				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					e.X = (rect.Width - e.Width) / 2 + rect.X;
					break;
			}
		}
		/// <summary>
		/// Vertical counterpart of AlignFixedHorizontal. It never mirrors, because right-to-left
		/// layout only swaps horizontal positions. It changes only Y and possibly Height.
		/// </summary>
		internal static void AlignFixedVertical(BaseElement e, Rectangle rect, Padding pp)
		{
			// apply padding
			rect.Y += pp.Top;
			rect.Height -= pp.Vertical;

			// apply margin
			pp = e.Margin;
			rect.Y += pp.Top;
			rect.Height -= pp.Vertical;

			// ensure height doesn't exceed
			if (e.Height > rect.Height)
				e.Height = rect.Height;

			// align vertical
			switch (e.Alignment)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					e.Y = rect.Y;
					break;

				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					e.Y = rect.Y + rect.Height - e.Height;
					break;

				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					e.Y = (rect.Height - e.Height) / 2 + rect.Y;
					break;
			}
		}
		/// <summary>
		/// Padding is a struct, so only the returned copy has Left and Right swapped.
		/// </summary>
		internal static Padding AdjustRtl(Padding p, bool rtl)
		{
			if (rtl)
			{
				int tmp = p.Left;
				p.Left = p.Right;
				p.Right = tmp;
			}
			return p;
		}
		/// <summary>
		/// Only Left and Right are swapped; Up, Down, Next and the other values pass through
		/// unchanged.
		/// </summary>
		internal static AccessibleNavigation AdjustRtl(AccessibleNavigation an, bool rtl)
		{
			if (rtl)
			{
				if (an == AccessibleNavigation.Right)
				{
					an = AccessibleNavigation.Left;
				}
				else if (an == AccessibleNavigation.Left)
				{
					an = AccessibleNavigation.Right;
				}
			}
			return an;
		}
		/// <summary>
		/// Swaps left and right in each row; the three center values fall through unchanged.
		/// </summary>
		internal static ContentAlignment AdjustRtl(ContentAlignment align, bool rtl)
		{
			if (rtl)
			{
				switch (align)
				{
					case ContentAlignment.MiddleRight:
						align = ContentAlignment.MiddleLeft;
						break;
					case ContentAlignment.TopRight:
						align = ContentAlignment.TopLeft;
						break;
					case ContentAlignment.BottomRight:
						align = ContentAlignment.BottomLeft;
						break;
					case ContentAlignment.TopLeft:
						align = ContentAlignment.TopRight;
						break;
					case ContentAlignment.BottomLeft:
						align = ContentAlignment.BottomRight;
						break;
					case ContentAlignment.MiddleLeft:
						align = ContentAlignment.MiddleRight;
						break;
				}
			}
			return align;
		}
		/// <summary>
		/// Only horizontal pushes are mirrored; any other transition is returned as is.
		/// </summary>
		internal static SlideTransition AdjustRtl(SlideTransition transition, bool rtl)
		{
			if (rtl)
			{
				if (transition == SlideTransition.PushFromLeft)
				{
					transition = SlideTransition.PushFromRight;
				}
				else if (transition == SlideTransition.PushFromRight)
				{
					transition = SlideTransition.PushFromLeft;
				}
			}
			return transition;
		}
		/// <summary>
		/// Mirrors corner and side handles left to right; top-center and bottom-center handles, and
		/// any other value, are unchanged.
		/// </summary>
		internal static ResizingDirection AdjustRtl(ResizingDirection rd, bool rtl)
		{
			if (rtl)
			{
				switch (rd)
				{
					case ResizingDirection.TopLeft:
						rd = ResizingDirection.TopRight;
						break;
					case ResizingDirection.TopRight:
						rd = ResizingDirection.TopLeft;
						break;
					case ResizingDirection.MiddleLeft:
						rd = ResizingDirection.MiddleRight;
						break;
					case ResizingDirection.MiddleRight:
						rd = ResizingDirection.MiddleLeft;
						break;
					case ResizingDirection.BottomLeft:
						rd = ResizingDirection.BottomRight;
						break;
					case ResizingDirection.BottomRight:
						rd = ResizingDirection.BottomLeft;
						break;
				}
			}
			return rd;
		}
		/// <summary>
		/// Uses the invariant culture so that text written by FormatColor parses back with
		/// ParseColor on any machine locale.
		/// </summary>
		internal static string FormatColor(Color color)
		{
			return _tc.ConvertToString((ITypeDescriptorContext)null, System.Globalization.CultureInfo.InvariantCulture, color);
		}

		internal static Color ParseColor(string s)
		{
			return (Color)_tc.ConvertFromString((ITypeDescriptorContext)null, System.Globalization.CultureInfo.InvariantCulture, s);
		}
		/// <summary>
		/// Keeps the RGB channels and forces alpha to 255; opaque colors are returned unchanged.
		/// </summary>
		internal static Color MakeOpaque(Color color)
		{
			if (color.A < 255)
				color = Color.FromArgb(255, color);
			return color;
		}
		/// <summary>
		/// DrawRectangle covers Width + 1 by Height + 1 pixels, so for odd pen widths the size is
		/// reduced by one to keep the outline within r.
		/// </summary>
		internal static void DrawThickRect(Graphics g, Rectangle r, Color c, int thinkness)
		{
			Pen p = new Pen(c, thinkness);
			if (thinkness % 2 == 1) // if odd number
			{
				r.Width -= 1;
				r.Height -= 1;
			}
			g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
			p.Dispose();
		}
		/// <summary>
		/// Draws a one-pixel hatched outline just inside r, using c1 and c2 for the hatch.
		/// </summary>
		internal static void DrawHotRect(Graphics g, Rectangle r, Color c1, Color c2)
		{
			HatchBrush b = new HatchBrush(HatchStyle.DarkDownwardDiagonal, c1, c2);
			Pen p = new Pen(b);
			g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
			p.Dispose();
			b.Dispose();
		}
		internal static void DrawSelectionRect(Graphics g, Rectangle r, Color c1, Color c2)
		{
			HatchBrush b = new HatchBrush(HatchStyle.Percent50, c1, c2);
			Pen p = new Pen(b);
			g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
			p.Dispose();
			b.Dispose();
		}
		/// <summary>
		/// Draws eight 3×3 white handles at the corners and edge midpoints of r, each framed by a
		/// black outline.
		/// </summary>
		internal static void DrawSelectionAdornment(Graphics g, Rectangle r)
		{
			r.X -= 1; r.Y -= 1;
			// Half sizes are taken before the width and height shrink, so the middle handles sit
			// at the center of the original rectangle.
			int w = r.Width / 2;
			int h = r.Height / 2;
			r.Width -= 1;
			r.Height -= 1;
			
			// corners
			Brush b = Brushes.White;
			g.FillRectangle(b, r.X, r.Y, 3, 3); // tl
			g.FillRectangle(b, r.X + w, r.Y, 3, 3); // tc
			g.FillRectangle(b, r.X + r.Width, r.Y, 3, 3); // tr
			g.FillRectangle(b, r.X + r.Width, r.Y + h, 3, 3); // mr
			g.FillRectangle(b, r.X + r.Width, r.Y + r.Height, 3, 3); // br
			g.FillRectangle(b, r.X + w, r.Y + r.Height, 3, 3); // bc
			g.FillRectangle(b, r.X, r.Y + r.Height, 3, 3); // bl
			g.FillRectangle(b, r.X, r.Y + h, 3, 3); // ml

			// black frames
			r.X -= 1; r.Y -= 1;
			Pen p = Pens.Black;
			g.DrawRectangle(p, r.X, r.Y, 4, 4); // tl
			g.DrawRectangle(p, r.X + w, r.Y, 4, 4); // tc
			g.DrawRectangle(p, r.X + r.Width, r.Y, 4, 4); // tr
			g.DrawRectangle(p, r.X + r.Width, r.Y + h, 4, 4); // mr
			g.DrawRectangle(p, r.X + r.Width, r.Y + r.Height, 4, 4); // br
			g.DrawRectangle(p, r.X + w, r.Y + r.Height, 4, 4); // bc
			g.DrawRectangle(p, r.X, r.Y + r.Height, 4, 4); // bl
			g.DrawRectangle(p, r.X, r.Y + h, 4, 4); // ml
		}
		/// <summary>
		/// Same handle layout as DrawSelectionAdornment, but with 5×5 handles, so the origin is
		/// shifted by 2 instead of 1.
		/// </summary>
		internal static void DrawResizingAdornment(Graphics g, Rectangle r)
		{
			r.X -= 2; r.Y -= 2;
			int w = r.Width / 2;
			int h = r.Height / 2;
			r.Width -= 1;
			r.Height -= 1;

			Brush b = Brushes.White;
			Pen p = Pens.Black;
			DrawResizingHandle(g, r.X, r.Y, b, p); // tl
			DrawResizingHandle(g, r.X + w, r.Y, b, p); // tc
			DrawResizingHandle(g, r.X + r.Width, r.Y, b, p); // tr
			DrawResizingHandle(g, r.X + r.Width, r.Y + h, b, p); // mr
			DrawResizingHandle(g, r.X + r.Width, r.Y + r.Height, b, p); // br
			DrawResizingHandle(g, r.X + w, r.Y + r.Height, b, p); // bc
			DrawResizingHandle(g, r.X, r.Y + r.Height, b, p); // bl
			DrawResizingHandle(g, r.X, r.Y + h, b, p); // ml
		}
		/// <summary>
		/// Fills a 5×5 square and draws its border one pixel outside each side, stopping short of
		/// the corners so each corner pixel is left undrawn.
		/// </summary>
		static void DrawResizingHandle(Graphics g, int x, int y, Brush b, Pen p)
		{
			g.FillRectangle(b, x, y, 5, 5);
			g.DrawLine(p, x, y - 1, x + 4, y - 1);
			g.DrawLine(p, x - 1, y, x - 1, y + 4);
			g.DrawLine(p, x + 5, y, x + 5, y + 4);
			g.DrawLine(p, x, y + 5, x + 4, y + 5);
		}
		/// <summary>
		/// Treats srcImage as a grid of xCount by yCount equal cells and returns cell (xIndex,
		/// yIndex) resized by the DPI scaling. For example, a 64-pixel-wide strip with xCount 4 has
		/// 16-pixel cells, and index 2 starts at x = 32. Returns null for a null image or an index
		/// at or past its count. The caller owns the returned bitmap.
		/// </summary>
		internal static Image ExtractImage(Image srcImage, int xIndex, int xCount, int yIndex, int yCount)
		{
			Bitmap b = null;
			if (srcImage != null && (xIndex < xCount) && (yIndex < yCount))
			{
				// The 16 bit format of the image may cause drawing artifacts.
				// Because of this we create a 32 bit bitmap and draw the srcImage into it.
				int w = srcImage.Width / xCount;
				int h = srcImage.Height / yCount;
				int wScaled = GetScaledImageWidth(srcImage, w);
				int hScaled = GetScaledImageHeight(srcImage, h);

				b = new Bitmap(wScaled, hScaled, PixelFormat.Format32bppPArgb);
				Graphics gg = Graphics.FromImage(b);
				gg.DrawImage(srcImage, new Rectangle(0, 0, wScaled, hScaled),
					xIndex * w, yIndex * h, w, h, GraphicsUnit.Pixel);
				gg.Dispose();
			}
			return b;
		}
		/// <summary>
		/// Works on a new copy, so sourceImage is left unchanged. Each locked pixel is read as one
		/// 32-bit ARGB value and compared exactly, alpha included.
		/// </summary>
		internal static Image ReplaceColor(Image sourceImage, Color srcColor, Color dstColor)
		{
			int srcColorArgb = srcColor.ToArgb();
			int dstColorArgb = dstColor.ToArgb();
			Bitmap bitmap = new Bitmap(sourceImage);
			int w = bitmap.Width;
			int h = bitmap.Height;
			int totalPixels = w * h;
			BitmapData bd = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int[] pixels = new int[totalPixels];
			Marshal.Copy(bd.Scan0, pixels, 0, totalPixels);
			for (int i = 0; i < totalPixels; i++)
			{
				if (pixels[i] == srcColorArgb)
				{
					pixels[i] = dstColorArgb;
				}
			}
			Marshal.Copy(pixels, 0, bd.Scan0, totalPixels);
			bitmap.UnlockBits(bd);
			return bitmap;
		}
		/// <summary>
		/// Keeps each pixel's alpha and sets its RGB from dstColor. Fully transparent pixels are
		/// left unchanged, so shape and antialiasing come from the source's alpha alone.
		/// </summary>
		internal static Image ReplaceWhiteColor(Image sourceImage, int dstColor)
		{
			Bitmap bitmap = new Bitmap(sourceImage);
			int w = bitmap.Width;
			int h = bitmap.Height;
			int pixelsCount = w * h;
			BitmapData bd = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int[] pixels = new int[pixelsCount];
			Marshal.Copy(bd.Scan0, pixels, 0, pixelsCount);
			for (int i = 0; i < pixelsCount; i++)
			{
				uint alpha = (uint)(pixels[i] & 0xFF000000);
				if (alpha != 0)
				{
					pixels[i] = (int)(alpha | (uint)dstColor);
				}
			}
			Marshal.Copy(pixels, 0, bd.Scan0, pixelsCount);
			bitmap.UnlockBits(bd);
			return bitmap;
		}
		/// <summary>
		/// Modifies bitmap in place. Each pixel's alpha becomes its former red byte and its RGB
		/// becomes the RGB of color, so black turns fully transparent and white turns fully opaque.
		/// </summary>
		internal static void BlackToTransparent(Bitmap bitmap, Color color, int w, int h)
		{
			int pixelsCount = w * h;
			int c = color.ToArgb() & 0x00FFFFFF;
			BitmapData bd = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int[] pixels = new int[pixelsCount];
			Marshal.Copy(bd.Scan0, pixels, 0, pixelsCount);
			for (int i = 0; i < pixelsCount; i++)
			{
				uint alpha = (uint)((pixels[i] & 0x00FF0000) << 8);
				pixels[i] = (int)(alpha | c);
			}
			Marshal.Copy(pixels, 0, bd.Scan0, pixelsCount);
			bitmap.UnlockBits(bd);
		}
		/// <summary>
		/// Nine-slice drawing: the four corners are copied at their natural size, the edges stretch
		/// along one axis and the center stretches both ways. Example: with a 30×30 image and a
		/// 100×60 target, the corners are 10×10, the top edge stretches 10 source pixels to 80 and
		/// the center maps 10×10 to 80×40.
		/// </summary>
		internal static void TileStretchImage(Graphics g, Image img, Rectangle r)
		{
			Size sz = new Size(
				Math.Max(1, Math.Min(img.Width / 3, r.Width / 3)), // make zero width impossible
				Math.Max(1, Math.Min(img.Height / 3, r.Height / 3))); // make zero height impossible

			if (sz.Height > 0 && sz.Width > 0)
			{
				// caps
				Rectangle dr = new Rectangle(r.Location, sz); // tl
				Rectangle sr = new Rectangle(Point.Empty, sz);
				g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
				dr.X = r.Right - sz.Width; // tr
				sr.X = img.Width - sz.Width;
				g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
				dr = new Rectangle(new Point(r.X, r.Bottom - sz.Height), sz); // bl
				sr = new Rectangle(new Point(0, img.Height - sz.Height), sz);
				g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
				dr.X = r.Right - sz.Width; // br
				sr.X = img.Width - sz.Width;
				g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
			}
			if (sz.Height > 0)
			{
				// horizontal stretch
				Rectangle dr = new Rectangle(r.X + sz.Width, r.Y, r.Width - 2 * sz.Width, sz.Height); // t
				Rectangle sr = new Rectangle(sz.Width, 0, img.Width - 2 * sz.Width, sz.Height);
				g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
				dr.Y = r.Bottom - sz.Height; // b
				sr.Y = img.Height - sz.Height;
				g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
			}
			if (sz.Width > 0)
			{
				// vertical stretch
				Rectangle dr = new Rectangle(r.X, r.Y + sz.Height, sz.Width, r.Height - 2 * sz.Height); // l
				Rectangle sr = new Rectangle(0, sz.Height, sz.Width, img.Height - 2 * sz.Height);
				g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
				dr.X = r.Right - sz.Width; // r
				sr.X = img.Width - sz.Width;
				g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
			}

			// stretch block
			Rectangle rc = new Rectangle(r.X + sz.Width, r.Y + sz.Height, r.Width - 2 * sz.Width, r.Height - 2 * sz.Height);
			Rectangle cr = new Rectangle(sz.Width, sz.Height, img.Width - 2 * sz.Width, img.Height - 2 * sz.Height);
			g.DrawImage(img, rc, cr, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Reads the child elements of node's subNodeName child, in document order. Each known tag
		/// creates the matching element, which loads itself before being added. Unknown tags,
		/// comments and text nodes are skipped, and a missing subnode adds nothing.
		/// </summary>
		internal static void LoadElements(XmlNode node, ElementCollection elements, string subNodeName)
		{
			XmlNode n = node.SelectSingleNode(subNodeName);
			if (n != null)
			{
				foreach (XmlNode nn in n.ChildNodes)
				{
					if (nn.NodeType == XmlNodeType.Element)
					{
						BaseElement e = null;
						switch (nn.Name)
						{
							case "textElement":
								e = new TextElement();
								break;
							case "imageElement":
								e = new ImageElement();
								break;
							case "panelElement":
								e = new PanelElement();
								break;
						}
						if (e != null)
						{
							e.Load(nn);
							elements.Add(e);
						}
					}
				}
			}
		}
		// design-time support
		internal static void ThrowAlreadyAdded(string className)
		{
			// Always throws, using a localized message that names className.
			throw new System.ApplicationException(string.Format(Localization.Strings.AlreadyAdded, className));
		}
		/// <summary>
		/// Throws unconditionally; the caller decides when value is below minValue.
		/// </summary>
		internal static void ConstraintGE(string propertyName, int value, int minValue)
		{
			throw new ArgumentException(System.String.Format(Localization.Strings.MustBeGreaterOrEqual, value, propertyName, minValue), "value");
		}
		/// <summary>
		/// Throws unconditionally; the caller decides when value is above maxValue.
		/// </summary>
		internal static void ConstraintLE(string propertyName, int value, int maxValue)
		{
			throw new ArgumentException(System.String.Format(Localization.Strings.MustBeLessOrEqual, value, propertyName, maxValue), "value");
		}
	}
	/// <summary>
	/// Popup window that shows a tile bitmap at a fixed opacity over other windows; it takes
	/// ownership of the bitmap and disposes it along with the window.
	/// </summary>
	internal class MovingTileWindow : Control
	{
		private Bitmap _bmp;
		private byte _alpha;

		public MovingTileWindow(Bitmap tileBmp, double opacity)
		{
			_bmp = tileBmp;
			// Converts opacity from 0 to 1 into a byte; for example, 0.5 gives Math.Round(127.5),
			// which is 128 under banker's rounding.
			_alpha = (byte)Math.Round(opacity * 255);

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Opaque, true);
			
			// The window is created hidden; the caller shows and positions it.
			Visible = false;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_bmp.Dispose();
				_bmp = null;
			}
			base.Dispose(disposing);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// Repaints the whole client area at the bitmap's native size with no scaling, so the
			// window should be sized to the bitmap.
			e.Graphics.Clear(Color.Transparent);
			
			int w = Width;
			int h = Height;
			e.Graphics.DrawImage(_bmp, new Rectangle(0, 0, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;

                cp.Style = unchecked((int)0x80000000L); // WS_POPUP = 0x80000000
				
				// 0x08080028 = WS_EX_NOACTIVATE | WS_EX_LAYERED | WS_EX_TRANSPARENT | WS_EX_TOPMOST
                cp.ExStyle = 0x08080028;
                
                cp.ClassStyle = 0x800; // CS_SAVEBITS

				return cp;
			}
		}

		/// <summary>
		/// The layered alpha needs a window handle, so it is applied only after the handle exists.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
            Win32.SetLayeredWindowAttributes(Handle, 0, _alpha, 2); // LWA_ALPHA
		}

		protected override void WndProc(ref Message m)
		{
			// Reports the background as already erased so Windows does not fill it before OnPaint,
			// which draws the whole surface itself.
			if (m.Msg == Win32.WM_ERASEBKGND)
			{
				m.Result = new IntPtr(1);
				return;
			}
			base.WndProc(ref m);
		}
	}
}
