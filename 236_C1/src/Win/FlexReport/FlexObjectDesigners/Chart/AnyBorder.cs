using System;
using C1.Win.FlexReport.FlexDesigner;
using btype = C1.Win.FlexReport.Chart.ChartBorderStyle;
using System.Drawing;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	internal class AnyBorder
	{
		public static Border Create(btype style, Color color, int thickness)
		{
			switch(style)
			{
				case btype.None:
				case btype.Flat:
					// None is drawn the same as Flat.
					return new Border(btype.Flat, color, thickness);

				case btype.Empty:
					return new BorderEmpty(color, thickness);

				case btype.Sunken:
					// The plain Border constructor without a style is used for Sunken and for any
					// unlisted style.
					return new Border(color, thickness);

				case btype.Raised:
					return new BorderRaised(color, thickness);

				case btype.Inset:
					return new BorderInset(color, thickness);

				case btype.Outset:
					// Outset maps to a raised bevel and Etched to an inset bevel.
					return new BorderRaisedBevel(color, thickness);

				case btype.Etched:
					return new BorderInsetBevel(color, thickness);

				case btype.Groove:
					return new BorderGroove(color, thickness);

				case btype.Fillet:
					return new BorderFillet(color, thickness);

				case btype.Double:
					// Double uses spacing equal to the thickness.
					return new BorderDouble(color, thickness);

				case btype.Dashed:
					return new BorderDashed(color, thickness);

				case btype.RoundedFlat:
					return new Border(btype.RoundedFlat, color, thickness);

				default:
					return new Border(color, thickness);

			}
		}

		/// <summary>
		/// Creates new border with style <code>bs</code>, color and thickness of 
		/// <code>oldBorder</code>, copying corner radiuses of <code>oldBorder</code> 
		/// to newly created border.
		/// </summary>
		/// <param name="bs">New border style</param>
		/// <param name="oldBorder">Old border to copy thickness, color and corner radiuses from</param>
		/// <returns>New created border</returns>
		public static Border NewStyleFromOldStyle(btype bs, Border oldBorder)
		{
			// Only colour, thickness and the four radii carry over; other settings of the old
			// border are not copied.
			Border b = AnyBorder.Create(bs, oldBorder.Color, oldBorder.Thickness);
			b.Rad0 = oldBorder.Rad0;
			b.Rad1 = oldBorder.Rad1;
			b.Rad2 = oldBorder.Rad2;
			b.Rad3 = oldBorder.Rad3;

			return b;
		}

		/// <summary>
		/// Create border with given style, color, thickness and corners radiuses.
		/// </summary>
		public static Border Create(btype style, Color color, int thickness, int rad0, int rad1, int rad2, int rad3)
		{
			// Radii are set after creation so they override any defaults of the chosen style.
			Border b = AnyBorder.Create(style, color, thickness);
			b.Rad0 = rad0;
			b.Rad1 = rad1;
			b.Rad2 = rad2;
			b.Rad3 = rad3;
			return b;
		}
	}
}
