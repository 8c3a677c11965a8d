using System;
using System.Drawing;

using C1.Chart;

using _Point = C1.Chart._Point;
using _Rect = C1.Chart._Rect;
using _Size = C1.Chart._Size;

#nullable enable

namespace C1.Win.Chart
{
	/// <summary>
	/// Provides a <see cref="IRenderEngine"/> implementation for SVG image exporting.
	/// </summary>
	internal class SvgRenderEngine : SvgRenderEngineBase, IDisposable
	{
		private Font? _font;

		// The scaling factor of Svg pixel size relative to WPF size values.
		// WPF 1 unit = 1/96 inch
		// SVG 1 unit = 1/72 inch
		// Therefore: wpf_size * SCALE = svg_size.
		// http://www.w3.org/TR/SVG/coords.html - see "ABOUT UNITS"
		private const float SCALE = 0.75f;

		private Graphics _g;
		private Bitmap _bmp;

		/// <summary>
		/// Initializes a new instance of the <see cref="SvgRenderEngine"/> class.
		/// </summary>
		/// <param name="w">The width.</param>
		/// <param name="h">The height.</param>
		public SvgRenderEngine(double w, double h)
			: base(w, h)
		{
			_font = new Font(FontFamily.GenericSansSerif, 10);
			// A 1×1 bitmap exists only to provide a Graphics for measuring text; nothing is drawn
			// on it.
			_bmp = new Bitmap(1, 1);
			_g = Graphics.FromImage(_bmp);
		}

		/// <summary>
		/// Measures the string.
		/// </summary>
		/// <param name="s">The <see cref="string"/> to measure.</param>
		/// <returns>The measured size.</returns>
		public override _Size MeasureString(string s)
		{
			// Null or empty text measures as a zero size instead of the nonzero height GDI+
			// reports.
			if (string.IsNullOrEmpty(s)) return default;
			var size = _g.MeasureString(s, _font!);
			return new _Size(size.Width, size.Height);
		}

		/// <summary>
		/// Measures the string.
		/// </summary>
		/// <param name="s">The <see cref="string"/> to measure.</param>
		/// <param name="layoutSize">The size of the layout area where the string is to be drawn.</param>
		/// <returns>The measured size.</returns>
		public override _Size MeasureString(string s, _Size layoutSize)
		{
			if (string.IsNullOrEmpty(s)) return default;
			var size = _g.MeasureString(s, _font!, new SizeF((float)layoutSize.Width, (float)layoutSize.Height));
			return new _Size(size.Width, size.Height);
		}

		/// <summary>
		/// Sets the stroke brush.
		/// </summary>
		/// <param name="brush">The brush.</param>
		public override void SetStroke(object? brush)
		{
			if (brush is int)
			{
				SetStroke((int)brush);
			}
			else if (brush is SolidBrush)
			{
				SetStroke(((SolidBrush)brush).Color.ToArgb());
			}
			else if (brush is null)
			{
				SetStroke(0);
			}
			// skips unknown brush
		}

		/// <summary>
		/// Sets the fill brush.
		/// </summary>
		/// <param name="brush">The brush.</param>
		public override void SetFill(object? brush)
		{
			if (brush is int)
			{
				SetFill((int)brush);
			}
			else if (brush is SolidBrush)
			{
				SetFill(((SolidBrush)brush).Color.ToArgb());
			}
			else
			{
				SetFill(0); // reset to default
			}
		}

		/// <summary>
		/// Sets the <see cref="System.Drawing.Font"/>.
		/// </summary>
		/// <param name="font">The <see cref="System.Drawing.Font"/> to use.</param>
		public override void SetFont(object? font)
		{
			var f = font as Font;
			if (f != null)
			{
				_font = f;
				_fontSize = _font.Size;
				// Only point units map to "pt"; every other GDI+ unit is written as "px".
				_fontUnit = _font.Unit == GraphicsUnit.Point ? "pt" : "px";
				_fontFamily = _font.FontFamily.Name;
				_fontItalic = f.Italic;
			}
		}

		/// <summary>
		/// Gets pixels of the image.
		/// </summary>
		/// <param name="source">Source image.</param>
		/// <returns>The image pixels.</returns>
		protected override byte[]? GetPixels(object? source)
		{
			byte[]? pixels = null;
			var bmp = source as Bitmap;
			if (bmp != null)
			{
				var conv = new ImageConverter();
				pixels = (byte[]?)conv.ConvertTo(bmp, typeof(byte[]));
			}
			return pixels;
		}

		/// <summary>
		/// Converts ARGB color from int to hexadecimal string representation.
		/// </summary>
		/// <param name="argb">ARGB color.</param>
		/// <returns>Hexadecimal color string.</returns>
		protected override string ArgbToHex(int argb)
		{
			if (argb != 0)
			{
				var clr = Color.FromArgb(argb);
				return string.Format("#{0:X2}{1:X2}{2:X2}", clr.R, clr.G, clr.B);
			}
			return "none";
		}

		/// <summary>
		/// Gets opacity from ARGB integer.
		/// </summary>
		/// <param name="argb">ARGB color.</param>
		/// <returns>Opacity.</returns>
		protected override double GetOpacity(int argb)
		{
			// Zero yields full opacity because its paint is "none" anyway.
			return argb == 0 ? 1 : (Color.FromArgb(argb).A / 255.0);
		}

		#region IRenderEngine Members

		/// <summary>
		/// Disposes resources.
		/// </summary>
		public void Dispose()
		{
			if (_g != null)
			{
				_g.Dispose();
				_g = null!;
			}

			if (_bmp != null)
			{
				_bmp.Dispose();
				_bmp = null!;
			}
		}

		#endregion
	}
}
