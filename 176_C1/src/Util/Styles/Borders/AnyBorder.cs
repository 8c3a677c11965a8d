using System;
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	internal class AnyBorder
	{
		/// <summary>
		/// creates a border of the specified style, color and thickness
		/// </summary>
		/// <param name="style"></param>
		/// <param name="color"></param>
		/// <param name="thickness"></param>
		/// <returns></returns>
		static public Border Create(BorderStyleEnum style, Color color, int thickness)
		{
			switch (style)
			{
				// Unlisted styles fall back to a plain solid border rather than failing.
				default:
					return new Border(color, thickness);
				case BorderStyleEnum.NotSet:
				case BorderStyleEnum.None:
					// NotSet is treated the same as None.
					return new Border(BorderStyleEnum.None, color, thickness);
				case BorderStyleEnum.Empty:
					return new BorderEmpty(color, thickness);
				case BorderStyleEnum.Solid:
					return new Border(color, thickness);
				case BorderStyleEnum.Raised:
					return new BorderRaised(color, thickness);
				case BorderStyleEnum.Inset:
					return new BorderInset(color, thickness);
				case BorderStyleEnum.RaisedBevel:
					return new BorderRaisedBevel(color, thickness);
				case BorderStyleEnum.InsetBevel:
					return new BorderInsetBevel(color, thickness);
				case BorderStyleEnum.Groove:
					return new BorderGroove(color, thickness);
				case BorderStyleEnum.Fillet:
					return new BorderFillet(color, thickness);
				case BorderStyleEnum.Double:
					// Double always uses spacing equal to thickness here.
					return new BorderDouble(color, thickness);
				case BorderStyleEnum.Dashed:
					return new BorderDashed(color, thickness);
				case BorderStyleEnum.Opaque:
					return new Border(BorderStyleEnum.Opaque, color, thickness);
			}
		}




		/// <summary>
		/// create a new border with chosen style and radiuses from an old border
		/// </summary>
		/// <param name="bs"></param>
		/// <param name="oldBorder"></param>
		/// <returns></returns>
		static public Border NewStyleFromOldStyle(BorderStyleEnum bs, Border oldBorder)
		{
			// Only colour, thickness and the four radii carry over; anything else on the old
			// border is lost.
			Border newBorder = Create(bs, oldBorder.Color, oldBorder.Thickness);
			newBorder.Rad0 = oldBorder.Rad0;
			newBorder.Rad1 = oldBorder.Rad1;
			newBorder.Rad2 = oldBorder.Rad2;
			newBorder.Rad3 = oldBorder.Rad3;
			return newBorder;
		}

		/// <summary>
		/// creates a border of the specified style, color and thickness
		/// </summary>
		/// <param name="style"></param>
		/// <param name="color"></param>
		/// <param name="thickness"></param>
		/// <returns></returns>
		static public Border Create(BorderStyleEnum style, Color color, int thickness,
				int rad0, int rad1, int rad2, int rad3)
		{
			// Radii are set after the style-specific border is built so they apply whatever type
			// Create returns.
			Border theBorder = Create(style, color, thickness);

			theBorder.Rad0 = rad0;
			theBorder.Rad1 = rad1;
			theBorder.Rad2 = rad2;
			theBorder.Rad3 = rad3;
			return theBorder;
		}
	}
}
