/*
 * Makes copies of a font with a new size, given either directly or by rescaling between two scale
 * factors. Rescaling keeps the fractional part of the font's current size, and every other font
 * attribute is carried over.
 */
using System;
using System.Drawing;
namespace C1.Win.TouchToolKit
{
	class FontHelper
	{
		public static Font ChangeFontSize(Font font, float newFontSize)
		{
			return new Font(font.FontFamily, newFontSize, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
		}

		#region font scale
		/// <summary>
		/// Snaps both the unscaled size and the scaled size to the current size's fraction.
		/// Example: size 10.5, factors 1.5 to 2, fraction 0.5. 10.5/1.5 = 7.0 has fraction 0 &lt;
		/// 0.5, so it becomes 7.5. 7.5*2 = 15.0 again has fraction 0 &lt; 0.5, so it becomes 15 - 1
		/// + 0.5 = 14.5.
		/// </summary>
		public static Font ChangeFontSize(Font font, float currentFactor, float targetFactor)
		{
			float decimals = font.Size;
			float integer = (float)Math.Truncate(decimals);
			float factor = decimals - integer;
			factor = (float)Math.Round(factor, 3);
			float nWorkSize = font.Size / currentFactor;
			float originalInteger = (float)Math.Truncate(nWorkSize);
			float decimalOriginal = nWorkSize - originalInteger;
			decimalOriginal = (float)Math.Round(decimalOriginal, 3);
			if (decimalOriginal < factor)
				nWorkSize = originalInteger + factor;
			else if (decimalOriginal > factor)
				nWorkSize = originalInteger + 1 + factor;
			float targetSize = nWorkSize * targetFactor;
			float noDecimalTarget = (float)Math.Truncate(targetSize);
			float decimalTarget = targetSize - noDecimalTarget;
			decimalTarget = (float)Math.Round(decimalTarget, 3);
			if (decimalTarget < factor)
				targetSize = noDecimalTarget - 1 + factor;
			else if (decimalTarget > factor)
				targetSize = noDecimalTarget + factor;
			targetSize = (float)Math.Round(targetSize, 3);
			return FontHelper.ChangeFontSize(font, targetSize);
		}
		#endregion

		static bool Near(float value, float valueCompare)
		{
			return Math.Abs(value - valueCompare) < 0.00000001f;
		}
	}
}
