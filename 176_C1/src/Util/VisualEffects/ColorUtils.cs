using System.Drawing;

namespace C1.Util.VisualEffects
{
	/// <summary>
	/// Represents a class with a helper methods working around color.
	/// </summary>
	internal class ColorUtils
	{		
		#region Methods
		#region Public

		/// <summary>
		/// Method returns a <see cref="Color"/> object created from HSL values.
		/// </summary>
		/// <param name="h">An hue value.</param>
		/// <param name="s">A saturation value.</param>
		/// <param name="l">A luminosity value.</param>
		/// <returns>A <see cref="Color"/> object.</returns>
		public static Color ColorFromHSL(double h, double s, double l)
		{
			double r = 0.0;
			double g = 0.0;
			double b = 0.0;

			// Hue arrives in degrees and is scaled to 0..1; e.g. 120 becomes 0.333.
			h = h / 360.0;

			// Zero lightness is always black, whatever the hue and saturation.
			if (l == 0.0)
			{
				r = g = b = 0.0;
			}
			else if (s == 0)
			{
				// Zero saturation gives a grey whose channels all equal the lightness.
				r = g = b = l;
			}
			else
			{				
				double temp1 = (l <= 0.5) ? l * (1.0 + s) : l + s - (l * s);
				double temp2 = 2.0 * l - temp1;
			
				// Red, green and blue sample the hue a third of a turn apart: h+1/3, h, h-1/3.
				double[] t3 = new double[] 
			    {
			        h + (1.0 / 3.0),
			        h,
			        h - (1.0 / 3.0)
			    };

				double[] clr = new double[] {0.0, 0.0, 0.0};

				for (int i = 0; i < 3; i++)
				{					
					// Wrap each sample back into 0..1; only one step is taken, so hues beyond one
					// extra turn stay out of range.
					if (t3[i] < 0.0)
						t3[i]++;
					if (t3[i] > 1.0)
						t3[i]--;

					if (((6.0 * t3[i]) < 1.0))
						clr[i] = temp2 + ((temp1 - temp2) * t3[i] * 6.0);
					else if (((2.0 * t3[i]) < 1.0))
						clr[i] = temp1;
					else if (((3.0 * t3[i]) < 2.0))
						clr[i] = (temp2 + ((temp1 - temp2) * ((2.0 / 3.0) - t3[i]) * 6.0));
					else
						clr[i] = temp2;

				}

				r = clr[0];
				g = clr[1];
				b = clr[2];
			}

			// Channels in 0..1 are scaled to 0..255 and truncated, e.g. 0.5 gives 127;
			// out-of-range inputs can make Color.FromArgb throw.
			return Color.FromArgb((int)(255.0 * r), (int)(255.0 * g), (int)(255.0 * b));		
		}
		#endregion
		#endregion
	}
}
