/*
 * Helpers shared by export filters derived from this abstract base. They render a fragment to an
 * image, turn that image into a GDI+ image, map a style to a GDI+ font and measure text with it,
 * and classify, average or extract colors from brushes. The fragment renderer takes a Direct2D
 * path when DX is available and otherwise draws through GDI+. The other helpers are static and
 * keep no state.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using C1.Win.Interop;
using System.IO;
using C1.Win.Document.Util;

namespace C1.Win.Document.Export
{
	/// <summary>
	/// This is a base class for generating documents with index of contents and bookmarks.
	/// </summary>
	public abstract class StructureFilter : ExportFilter
	{
		#region Uihelpers
		internal const string c_MismatchObjects = "Mismatch objects.";

		/// <summary>
		/// Returns the fragment drawn into an image sized from its bounds at the given dpi. On the
		/// DX path, shape fragments are drawn inset by one pixel on every side. The inset size is
		/// clamped at zero, so a one-pixel-wide fragment gets a zero width rather than a negative
		/// one.
		/// </summary>
		internal C1Image GetFragmentImage(RenderFragment rf, C1.Win.Interop.Point dpi)
		{
			C1Image image;
			if (Utils.IsDXAvailable())
			{
				using var wrapper = new C1DXGraphics();
				var b = rf.Bounds;
				var imageSize = wrapper.ToPixels(rf.Bounds, Document.MeasurementUnits);
				wrapper.BeginGetImage(new C1.Win.Interop.Size(imageSize.Width, imageSize.Height), dpi);
				Rect rfBounds;
				if (rf is RenderShapeFragment)
				{
					rfBounds = new Rect(1, 1, Math.Max(0, imageSize.Width - 2), Math.Max(0, imageSize.Height - 2));
				}
				else
				{
					rfBounds = new Rect(0, 0, imageSize.Width, imageSize.Height);
				}
				rf.Draw(wrapper, rfBounds);
				image = wrapper.EndGetImage();
			}
			else
			{
				// On the GDI+ path the pixel size is rounded to nearest, so a converted width of
				// 99.6 gives a 100-pixel bitmap.
				var rfBounds = rf.Bounds;
				Rect r = new Rect(0, 0, Unit.Convert(rfBounds.Width, Document.MeasurementUnits, dpi.X), Unit.Convert(rfBounds.Height, Document.MeasurementUnits, dpi.Y));
				using (Bitmap b = new Bitmap((int)(r.Width + 0.5), (int)(r.Height + 0.5)))
				{
					using (Graphics g = Graphics.FromImage(b))
					{
						using (var _graphics = new C1GdiGraphics(g))
							rf.Draw(_graphics, r);
					}
					image = new C1Image(b);
				}
			}
			return image;
		}

		internal static Image GetBitmap(C1Image image)
		{
			// The returned Image is created from a stream that stays open for the image's lifetime,
			// as GDI+ requires.
			MemoryStream msGIF = image.GetData();
			{
				return Image.FromStream(msGIF);
			}
		}
		// Some helper functions made static to enable reuse from third-party plugins.
		internal static Font GetFontByStyle(Style style)
		{
			FontStyle fs = FontStyle.Regular;
			if (style.FontWeight == C1FontWeight.Bold ||
				style.FontWeight == C1FontWeight.ExtraBold ||
				style.FontWeight == C1FontWeight.DemiBold)
				fs |= FontStyle.Bold;
			if (style.FontStyle == C1FontStyle.Italic)
				fs |= FontStyle.Italic;
			C1TextDecoration td = style.TextDecoration;
			if ((td & C1TextDecoration.Strikeout) != 0)
				fs |= FontStyle.Strikeout;
			if ((td & C1TextDecoration.Underline) != 0)
				fs |= FontStyle.Underline;
			return new Font(style.FontName, style.FontSize, fs, System.Drawing.GraphicsUnit.World);
		}

		/// <summary>
		/// Returns the size in points, using a throwaway 1x1 bitmap only to obtain a Graphics. A
		/// null font yields an empty size of 0 by 0.
		/// </summary>
		internal static SizeF MeasureText(string text, Font font)
		{
			SizeF sz = SizeF.Empty;
			if (font != null)
			{
				using (Bitmap bitmap = new Bitmap(1, 1))
				{
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.PageUnit = System.Drawing.GraphicsUnit.Point;
						sz = g.MeasureString(text, font);
					}
				}
			}
			return sz;
		}

		internal static bool IsColorTransparent(System.Drawing.Color clr)
		{
			return clr.A == 0;
		}

		/// <summary>
		/// Empty means transparent black in every channel, which is a narrower test than
		/// IsColorTransparent, since that one looks only at alpha.
		/// </summary>
		internal static bool IsColorEmpty(System.Drawing.Color clr)
		{
			return clr.A == 0 && clr.R == 0 && clr.G == 0 && clr.B == 0;
		}

		internal static bool IsColorBlack(System.Drawing.Color clr)
		{
			return clr.A == 255 && clr.R == 0 && clr.G == 0 && clr.B == 0;
		}
		internal static bool IsColorWhite(System.Drawing.Color clr)
		{
			return clr.A == 255 && clr.R == 255 && clr.G == 255 && clr.B == 255;
		}

		/// <summary>
		/// Gradient and linear brushes are reduced to the average of their two colors, and any
		/// other brush type falls back to opaque white.
		/// </summary>
		internal static Color BrushToColor(C1Brush b)
		{
			if (b is C1SolidBrush)
				return ((C1SolidBrush)b).Color;
			else if (b is C1GradientBrush)
				return StructureFilter.MixColors(((C1GradientBrush)b).Color1, ((C1GradientBrush)b).Color2);
			else if (b is C1LinearBrush)
				return StructureFilter.MixColors(((C1LinearBrush)b).Color1, ((C1LinearBrush)b).Color2);
			return Color.FromArgb(255, 255, 255, 255);
		}

		/// <summary>
		/// Each channel is the truncated integer mean, so 255 and 0 give 127. The sum is at most
		/// 510, so the halved value always fits in a byte.
		/// </summary>
		internal static Color MixColors(Color clr1, Color clr2)
		{
			return Color.FromArgb(
				(byte)((clr1.A + clr2.A) / 2),
				(byte)((clr1.R + clr2.R) / 2),
				(byte)((clr1.G + clr2.G) / 2),
				(byte)((clr1.B + clr2.B) / 2));
		}
		#endregion
	}
}
