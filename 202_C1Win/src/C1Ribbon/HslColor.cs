/*
 * Converts a color between RGB and hue, saturation and lightness, with each of the three stored as
 * a fraction from 0 to 1. Lighter and Darker return new instances that move only the lightness,
 * and ToColor rebuilds RGB from the stored fractions.
 */
using System.Drawing;

namespace C1.Win.C1Ribbon
{
	internal struct HslColor
	{
		#region Fields
		private float _h;
		private float _s;
		private float _l;

		private const float oneThird = 0.333333333f;
		private const float twoThirds = 0.666666667f;
		private const float oneSixth = 0.166666667f;
		#endregion

		#region Ctor

		public HslColor(float h, float s, float l)
		{
			_h = h;
			_s = s;
			_l = l;
		}

		public HslColor(System.Drawing.Color rgbColor)
		{
			int R = rgbColor.R;
			int G = rgbColor.G;
			int B = rgbColor.B;

			int cmin = R < G ? (R < B ? R : B) : (G < B ? G : B);
			int cmax = R > G ? (R > B ? R : B) : (G > B ? G : B);

			_h = 0;
			// For grays the hue is arbitrary, because saturation is 0 and ToColor then gives every
			// channel the lightness.
			if (cmax == cmin)
				_h = 240;
			else if (cmax == R)
			{
				_h = (float)(60F * (G - B) / (cmax - cmin));
				// A negative hue is wrapped, so (255,0,128) gives about -30.1 and then 329.9.
				if (G < B)
					_h = _h + 360;
			}
			else if (cmax == G)
				_h = (float)(60F * (B - R) / (cmax - cmin) + 120);
			else if (cmax == B)
				_h = (float)(60F * (R - G) / (cmax - cmin) + 240);

			// This is the mean of the extremes over 255, so pure red (255,0,0) gives 0.5.
			_l = (float)(cmin + cmax) / 510F;
			if (cmax == cmin)
				_s = 0;
			else if (_l <= .5F)
				_s = (float)(cmax - cmin) / (cmax + cmin);
			else
				_s = (float)(cmax - cmin) / (510 - cmax - cmin);

			// Hue becomes a fraction, matching the thirds used by ToColor.
			_h /= 360;
		}

		#endregion

		#region Public properties

		public int Hue
		{
			get { return System.Convert.ToInt32(_h * 255); }
		}

		public int Saturation
		{
			get { return System.Convert.ToInt32(_s * 255); }
		}

		public int Luminance
		{
			get { return System.Convert.ToInt32(_l * 255); }
		}
		#endregion

		#region Public methods

		public HslColor Lighter(int percent)
		{
			float l = _l;
			// This moves toward 0 or 1 by that share of the distance, so l=0.4 at 50 gives 0.7 and
			// at -50 gives 0.2.
			if (percent < 0)
				l = l + l * percent * 0.01f;
			else
				l = l + (1 - l) * percent * 0.01f;
			return new HslColor(_h, _s, l);
		}

		public HslColor Darker(int percent)
		{
			float l = _l;
			if (percent < 0)
				l = l - (1 - l) * percent * 0.01f;
			else
				l = l - l * percent * 0.01f;
			return new HslColor(_h, _s, l);
		}

		//
		// Convert from HSL(inside) do RGB as a Color object.
		//
		public System.Drawing.Color ToColor()
		{
			// m2 and m1 are the highest and lowest channel values, and they average to the
			// lightness.
			float m2 = _l < 0.5f ? _l * (_s + 1) : _l + _s - _l * _s;
			float m1 = _l + _l - m2;

			// red
			float r = _h + oneThird;
			if (r > 1.0f) r--;
			// green
			float g = _h;
			// blue
			float b = _h - oneThird;
			if (b < 0) b++;

			// Each channel rises from m1 below one sixth, holds m2 up to one half, then falls back
			// to m1 by two thirds.
			if (r < oneSixth)
			{
				r = (m2 - m1) * r * 6 + m1;
			}
			else
				if (r < 0.5f)
				{
					r = m2;
				}
				else
					if (r < twoThirds)
					{
						r = (m2 - m1) * (twoThirds - r) * 6 + m1;
					}
					else
					{
						r = m1;
					}

			if (g < oneSixth)
			{
				g = (m2 - m1) * g * 6 + m1;
			}
			else
				if (g < 0.5f)
				{
					g = m2;
				}
				else
					if (g < twoThirds)
					{
						g = (m2 - m1) * (twoThirds - g) * 6 + m1;
					}
					else
					{
						g = m1;
					}

			if (b < oneSixth)
			{
				b = (m2 - m1) * b * 6 + m1;
			}
			else
				if (b < 0.5f)
				{
					b = m2;
				}
				else
					if (b < twoThirds)
					{
						b = (m2 - m1) * (twoThirds - b) * 6 + m1;
					}
					else
					{
						b = m1;
					}

			return System.Drawing.Color.FromArgb(
				System.Convert.ToInt32(r * 255),
				System.Convert.ToInt32(g * 255),
				System.Convert.ToInt32(b * 255));
		}
		#endregion
	}
}
