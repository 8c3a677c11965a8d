/*
 * Lays out an HTML string with a given font, brush and width, then renders slices of the laid-out
 * element into Enhanced Metafile images for page bands. Layout caches its inputs and re-runs only
 * when one changes. Width, Height and GetImage read the element Layout built, so Layout must run
 * first. GetImage moves a band's cut up to the top of any leaf element that would straddle it. It
 * reports that cut so the caller can start the next band there.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using C1.Framework.Html;
using C1.Framework;

namespace C1.Pdf
{
	internal class PdfHtml
	{
		string _text;
		Font _font;
		Brush _brush;
		float _width;

		HtmlElement _e;

		public void Layout(string text, Font font, Brush brush, float width)
		{
			// A null brush never forces a new layout, and the previous brush stays in effect.
			if (_e == null ||
				text != _text ||
				font != _font ||
				width != _width ||
				(brush != null && brush != _brush))
			{
				_text = text;
				_brush = brush;
				_font = font;
				_width = width;
				// Converts points to 96-dpi pixels, so 72 pt gives 96 px. A width of zero or less
				// passes -1 instead.
				int wid = width > 0 ? (int)(width * 96 / 72 + .5) : -1;
				Style bst = CreateStyle(font, brush);
				_e = new HtmlElement(bst, text, false, wid);
				_e.GeneratePdfTags = true;
				using (Bitmap bmp = new Bitmap(5, 5))
				using (Graphics g = Graphics.FromImage(bmp))
				{
					_e.Layout(g);
				}
			}
		}

		public float Width
		{
			get { return _e.Width; }
		}

		public float Height
		{
			get { return _e.Height; }
		}

		public Image GetImage(RectangleF rc, int offset, out int frameBottom)
		{
			// setup
			Size sz = new Size((int)(rc.Width * 96 / 72 + .5), (int)(rc.Height * 96 / 72 + .5));
			Metafile mf = null;
			Rectangle rcBmp = new Rectangle(0, 0, sz.Width, sz.Height);

			// get metafile
			using (Bitmap bmp = new Bitmap(5, 5))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				frameBottom = offset + sz.Height;
				// Example: offset 0 and a 100 px band, with a leaf spanning 90 to 110 px, gives fb
				// 90, so the band is cut at 90. If the straddling leaf starts at or above offset,
				// fb is not past offset and the full band is kept, so oversized content still
				// advances.
				int fb = GetFrameBottom(_e, offset + sz.Height);
				if (fb > offset)
				{
					frameBottom = fb;
					sz.Height = frameBottom - offset;
				}

				IntPtr hdc = g.GetHdc();
				mf = new Metafile(hdc, rcBmp, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
				using (Graphics gMf = Graphics.FromImage(mf))
				{
					// The frame keeps the band's full height; only the lines above frameBottom are drawn.
					gMf.IntersectClip(new Rectangle(0, 0, sz.Width, sz.Height));
					// Shifting the element up by offset puts the pixel row at offset at the top of
					// the metafile.
					Rectangle rcElem = new Rectangle(0, -offset, sz.Width, sz.Height + offset);
					_e.Render(gMf, rcElem);
				}
				g.ReleaseHdc(hdc);
			}

			// return built metafile
			return mf;
		}

		/// <summary>
		/// Only leaves are tested, and containers take the lowest result among their children. Each
		/// recursive call starts from the running bound, so the result never exceeds the value
		/// passed in.
		/// </summary>
		int GetFrameBottom(Element e, int frameBottom)
		{
			if (e != null)
			{
				if (e.HasChildren)
				{
					foreach (Element c in (System.Collections.IEnumerable)e.Children)
					{
						frameBottom = Math.Min(frameBottom, GetFrameBottom(c,frameBottom));
					}
				}
				else
				{
					Rectangle rc = e.GetBounds(null);
					if (rc.Top < frameBottom && rc.Bottom > frameBottom)
					{
						frameBottom = Math.Min(frameBottom, rc.Top);
					}
				}
			}
			return frameBottom;
		}

		Style CreateStyle(Font font, Brush brush)
		{
			Style newStyle = new Style();
			newStyle.Font = font;
			newStyle.ForeBrush = brush;
			return newStyle;
		}
	}
}
