/*
 * Adjusts ColorF values in HSL space: each Ko method converts the color with RGB2HSL, changes one
 * of hue, saturation or lightness, and rebuilds the color with HSL2RGB. All three HSL values lie
 * in 0..1, with hue as a fraction of a full turn.
 */
using System;
using C1.Util.DX;
using Color = System.Drawing.Color;

namespace C1.Win.FlexReport.FlexDesigner
{
	/// <summary>
	/// Slightly extends the Color class with additional methods.
	/// </summary>
	internal static class Koler
	{
		internal static ColorF KoLighten(this ColorF color, double factor)
		{
			double h, s, l;
			RGB2HSL(color, out h, out s, out l);

			// Lightness is capped only at 1; HSL2RGB needs every channel to end in 0..1, since
			// Convert.ToByte throws outside 0..255.
			l = Math.Min(l * factor, 1);
			var newColor = HSL2RGB(h, s, l);

			return newColor;
		}

		internal static ColorF KoSaturate(this ColorF color, double factor)
		{
			double h, s, l;
			RGB2HSL(color, out h, out s, out l);

			s = Math.Min(s * factor, 1);
			var newColor = HSL2RGB(h, s, l);

			return newColor;
		}

		internal static ColorF KoHue(this ColorF color, double addHue)
		{
			double h, s, l;
			RGB2HSL(color, out h, out s, out l);

			var h1 = h + addHue;
			// Keeps only the fraction so hue wraps: 0.9 + 0.3 gives 0.2, and 0.1 - 0.3 gives -0.2,
			// which becomes 0.8 below.
			h = h1 - Math.Truncate(h1);
			if(h < 0)
				h = 1 + h;

			var newColor = HSL2RGB(h, s, l);
			return newColor;
		}

		internal static ColorF KoAlpha(this ColorF color, float alpha)
		{
			color.A = alpha;
			return color;
		}

		internal static Color NoAlpha(Color color)
		{
			return Color.FromArgb(255, color);
		}

		internal static Color MixColors(Color color1, Color color2)
		{
			// Averages each channel with integer division; this FromArgb overload makes the result
			// fully opaque.
			return Color.FromArgb((color1.R + color2.R) / 2, (color1.G + color2.G) / 2, (color1.B + color2.B) / 2);
		}

		internal static bool SameColors(Color color1, Color color2)
		{
			// Comparing packed ARGB values lets a named color equal an unnamed one with the same
			// channels.
			return color1.ToArgb() == color2.ToArgb();
		}

		internal static ColorF HSL2RGB(double h, double s, double l)
		{
			double v;
			double r, g, b;

			r = l;   // default to gray
			g = l;
			b = l;
			// v is the largest channel and m, set below, the smallest; h 0, s 1, l 0.5 gives v 1,
			// m 0, sextant 0, so pure red.
			v = (l <= 0.5) ? (l * (1.0 + s)) : (l + s - l * s);
			if(v > 0)
			{
				double m;
				double sv;
				int sextant;
				double fract, vsf, mid1, mid2;

				m = l + l - v;
				sv = (v - m) / v;
				h *= 6.0;
				sextant = (int)h;
				fract = h - sextant;
				vsf = v * sv * fract;
				mid1 = m + vsf;
				mid2 = v - vsf;
				switch(sextant)
				{
					case 0:
						r = v;
						g = mid1;
						b = m;
						break;
					case 1:
						r = mid2;
						g = v;
						b = m;
						break;
					case 2:
						r = m;
						g = v;
						b = mid1;
						break;
					case 3:
						r = m;
						g = mid2;
						b = v;
						break;
					case 4:
						r = mid1;
						g = m;
						b = v;
						break;
					case 5:
						r = v;
						g = m;
						b = mid2;
						break;

				}
			}
			var rr = Convert.ToByte(r * 255.0);
			var gg = Convert.ToByte(g * 255.0);
			var bb = Convert.ToByte(b * 255.0);

			return ColorF.FromArgb(rr, gg, bb);
		}

		internal static void RGB2HSL(ColorF color, out double h, out double s, out double l)
		{
			RGB2HSL(color.R, color.G, color.B, out h, out s, out l);
		}

		internal static void RGB2HSL(double r, double g, double b, out double h, out double s, out double l)
		{
			double v;
			double m;
			double vm;
			double r2, g2, b2;

			h = 0; // default to black
			s = 0;
			l = 0;

			v = Math.Max(r, g);
			v = Math.Max(v, b);
			m = Math.Min(r, g);
			m = Math.Min(m, b);
			l = (m + v) / 2.0;
			if(l <= 0)
				return;

			vm = v - m;
			s = vm;
			if(s > 0)
			{
				s /= (l <= 0.5) ? (v + m) : (2.0 - v - m);
			}
			else
				return;

			r2 = (v - r) / vm;
			g2 = (v - g) / vm;
			b2 = (v - b) / vm;
			// Hue is counted in sixths from the largest channel; pure red gives b2 1 with g at the
			// minimum, so h is 6, which the modulo folds to 0.
			if(r == v)
				h = (g == m ? 5.0 + b2 : 1.0 - g2);
			else if(g == v)
				h = (b == m ? 1.0 + r2 : 3.0 - b2);
			else
				h = (r == m ? 3.0 + g2 : 5.0 - r2);
			h = (h % 6.0) / 6.0;
		}
	}
}
