/*
 * Converts between System.Drawing colours and an HSL form that keeps hue, saturation and lightness
 * each as a float from 0 to 1. Lighter or darker shades are made by changing lightness only.
 */
using System;
using System.Drawing;

namespace C1.Win.Ribbon
{
	internal struct HslColor
	{
		private float _h, _s, _l;

		private const float oneThird = 0.33333334F;
		private const float twoThirds = 0.6666667F;
		private const float oneSixth = 0.16666667F;

		public HslColor(float h, float s, float l) { _h = h; _s = s; _l = l; }

		/// <summary>
		/// Pure red 255,0,0 gives hue 0, lightness 255/510 = 0.5 and saturation 255/255 = 1. Greys
		/// take hue 240 degrees and saturation 0.
		/// </summary>
		public HslColor(System.Drawing.Color rgbColor)
		{
			int r = rgbColor.R, g = rgbColor.G, b = rgbColor.B;
			int min = r < g ? (r < b ? r : b) : (g < b ? g : b), max = r > g ? (r > b ? r : b) : (g > b ? g : b);
			_h = 0f;
			if (max == min)
				_h = 240f;
			else if (max == r)
			{
				_h = 60 * ((float)(g - b)) / (float)(max - min);
				if (g < b)
					_h += 360;
			}
			else if (max == g)
				_h = 60 * ((float)(b - r)) / (float)(max - min) + 120;
			else if (max == b)
				_h = 60 * ((float)(r - g)) / (float)(max - min) + 240;

			_l = (float)((min + max)) / 510f;
			if(max == min)
				_s = 0;
			else if( _l <= 0.5f)
				_s = (float)((max - min)) / (float)(max + min);
			else
				_s = (float)((max - min)) / (float)((510 - max) - min);
			_h /= 360f;
		}

		/// <summary>
		/// These scale the 0 to 1 components to 0 to 255, rounding through Convert.ToInt32.
		/// </summary>
		public int Hue { get { return Convert.ToInt32(_h * 255); } }
		public int Saturation { get { return Convert.ToInt32(_s * 255); } }
		public int Luminance { get { return Convert.ToInt32(_l * 255); } }

		/// <summary>
		/// A positive percent moves lightness toward 1 by that share of the gap, so 0.4 lightened
		/// by 50 becomes 0.4 + 0.6 x 0.5 = 0.7. A negative percent darkens proportionally instead.
		/// </summary>
		public HslColor Lighter(int percent)
		{
			float ret = _l;
			if (percent < 0)
				ret += ret * (percent * 0.01f);
			else
				ret += (1f - ret) * (percent * 0.01f);
			return new HslColor(_h, _s, ret);
		}

		public HslColor Darker(int percent)
		{
			float ret = _l;
			if (percent < 0)
				ret -= (1f - ret) * (percent * 0.01f);
			else
				ret -= ret * (percent * 0.01f);
			return new HslColor(_h, _s, ret);
		}

		/// <summary>
		/// Rebuilds each channel from the hue shifted by a third, with r and b wrapped back into
		/// the 0 to 1 range.
		/// </summary>
		public System.Drawing.Color ToColor()
		{
			float m2 = (_l < 0.5f) ? (_l * (_s + 1)) : (_l + _s - _l * _s);
			float m1 = (_l + _l - m2);
 
			float r = _h + oneThird;
			float g = _h;
			float b = _h - oneThird;
			if (r > 1f) r--;
			if (b < 0f) b++;

			if (r < oneSixth)
				r = (m2 - m1) * r * 6f + m1;
			else if (r < 0.5f)
				r = m2;
			else if (r < twoThirds)
				r = (m2 - m1) * (twoThirds - r) * 6f + m1;
			else
				r = m1;

			if (g < oneSixth)
				g = (m2 - m1) * g * 6f + m1;
			else if (g < 0.5f)
				g = m2;
			else if (g < twoThirds)
				g = (m2 - m1) * (twoThirds - g) * 6f + m1;
			else
				g = m1;

			if (b < oneSixth)
				b = (m2 - m1) * b * 6f + m1;
			else if (b < 0.5f)
				b = m2;
			else if (b < twoThirds)
				b = (m2 - m1) * (twoThirds - b) * 6f + m1;
			else
				b = m1;
 
			return System.Drawing.Color.FromArgb(Convert.ToInt32(r * 255), Convert.ToInt32(g * 255), Convert.ToInt32(b * 255));
		}
	}
}
