using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	internal class FontSizeHelper
	{
		public static Font CreateFontWithSize(Font originalFont, float newSize)
		{
			return new Font(originalFont.FontFamily,
							newSize,
							originalFont.Style,

							originalFont.Unit,
							originalFont.GdiCharSet,
							originalFont.GdiVerticalFont);
		}

		/// <summary>
		/// Snaps a font size so its fractional part stays the same after dividing by dpiX and
		/// multiplying by dpiY. Both factors must be nonzero.
		/// </summary>
		public static Font SnapFontToStep(Font tileFont, float dpiX, float dpiY)
		{
			//To font size in pixel unit
			float floatPointBeforeConverting = tileFont.Size;
			// Fraction of the original size, rounded to 3 digits, is the target fraction for both
			// passes.
			float integerPartBeforeConverting = (float)Math.Truncate(floatPointBeforeConverting);
			float floatPointFirstBeforeConverting = floatPointBeforeConverting - integerPartBeforeConverting;
			//Round 3 digit after floating-point
			floatPointFirstBeforeConverting = (float)Math.Round(floatPointFirstBeforeConverting, 3);

			// Pass one: divide by dpiX, then force the result's fraction to the original fraction.
			// If the scaled fraction is larger, round up to the next integer. For example, 6.9
			// with fraction 0.8 becomes 7.8.
			float floatPointFirstFontPixel = tileFont.Size / dpiX;
			//Eg.: 6.8 => integerPart = 6
			float integerPartFontPixel = (float)Math.Truncate(floatPointFirstFontPixel);
			//Get floatpoint part => floatpoint = 0.8
			float floatPointSecondFontPixel = floatPointFirstFontPixel - integerPartFontPixel;
			//Round 3 digit after floating-point
			floatPointSecondFontPixel = (float)Math.Round(floatPointSecondFontPixel, 3);
			/*
			* floatPointSecondFontPixel < floatPointFirstBeforeConverting:
			* Eg.: floatPointFirstBeforeConverting = 0.8, floatPointSecondFontPixel = 0.7 
			* then change floatPointFirstFontPixel = integerPart + floatPointFirstBeforeConverting (6.8)
			*/
			//==============================================================
			/*
			* floatPointSecondFontPixel > floatPointFirstBeforeConverting:
			* Eg.: floatPointFirstBeforeConverting = 0.8, floatPointSecondFontPixel = 0.9 
			* then change floatPointFirstFontPixel = integerPart + 1 + floatPointFirstBeforeConverting (7.8)
			*/
			if (floatPointSecondFontPixel < floatPointFirstBeforeConverting)
			{
				// When the two fractions are equal, neither branch runs and the scaled value is
				// kept.
				floatPointFirstFontPixel = integerPartFontPixel + floatPointFirstBeforeConverting;
			}
			else if (floatPointSecondFontPixel > floatPointFirstBeforeConverting)
			{
				floatPointFirstFontPixel = integerPartFontPixel + 1 + floatPointFirstBeforeConverting;
			}
			//End checking

			//To font size in point unit for painting
			float floatPointFirstAfterConvertingFontPixel = floatPointFirstFontPixel * dpiY;
			//Eg.: 6.8 => integerPart = 6
			float integerPartAfterFontPixel = (float)Math.Truncate(floatPointFirstAfterConvertingFontPixel);
			//Get floatpoint part => floatpoint = 0.8
			float floatPointAfterConvertingFontPixel = floatPointFirstAfterConvertingFontPixel - integerPartAfterFontPixel;
			//Round 3 digit after floating-point
			floatPointAfterConvertingFontPixel = (float)Math.Round(floatPointAfterConvertingFontPixel, 3);
			/*
			* floatPointAfterConvertingFontPixel < floatPointFirstBeforeConverting:
			* Eg.: floatPointAfterConvertingFontPixel = 0.7, floatPointFirstBeforeConverting = 0.8 
			* then change floatPointFirstAfterConvertingFontPixel = integerPart - 1 + floatPointFirstBeforeConverting (5.8)
			*/
			//==============================================================
			/*
			* floatPointAfterConvertingFontPixel > floatPointFirstBeforeConverting:
			* Eg.: floatPointFirstBeforeConverting = 0.8, floatPointAfterConvertingFontPixel = 0.9 
			* then change floatPointFirstAfterConvertingFontPixel = integerPart + floatPointFirstBeforeConverting (6.8)
			*/
			if (floatPointAfterConvertingFontPixel < floatPointFirstBeforeConverting)
			{
				// Pass two rounds down instead. For example, 6.7 with fraction 0.8 becomes 5.8,
				// and 6.9 becomes 6.8.
				floatPointFirstAfterConvertingFontPixel = integerPartAfterFontPixel - 1 + floatPointFirstBeforeConverting;
			}
			else if (floatPointAfterConvertingFontPixel > floatPointFirstBeforeConverting)
			{
				floatPointFirstAfterConvertingFontPixel = integerPartAfterFontPixel + floatPointFirstBeforeConverting;
			}

			// The final size is rounded to 3 digits before the font is built. It must stay
			// positive, or the Font constructor throws.
			floatPointFirstAfterConvertingFontPixel = (float)Math.Round(floatPointFirstAfterConvertingFontPixel, 3);

			//Create the font
			var tntFont1 = CreateFontWithSize(tileFont, floatPointFirstAfterConvertingFontPixel);
			return tntFont1;
		}
	}
}
