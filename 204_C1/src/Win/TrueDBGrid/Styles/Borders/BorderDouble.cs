/*
 * Two solid lines of one color with a gap between them. When no spacing is given, the gap equals
 * the line thickness.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderDouble : BorderMulti 
	{
		public BorderDouble(Color color, int thickness) 
		{
			BuildMultiBorder(color, 2, thickness, thickness);
		}

		public BorderDouble(Color color, int thickness, int spacing) 
		{
			BuildMultiBorder(color, 2, thickness, spacing);
		}
	} // BorderDouble
} // namespace
