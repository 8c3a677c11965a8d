/*
 * A pen border drawn dotted by default or with the given dash style. SetPen derives the insets
 * from the pen width.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderDashed : BorderPen
	{
		public BorderDashed(Color color, int thickness)
		{
			Pen p = new Pen(color, thickness);
			p.DashStyle = DashStyle.Dot;
			SetPen(p);
		}

		public BorderDashed(Color color, int thickness, DashStyle style)
		{
			Pen p = new Pen(color, thickness);
			p.DashStyle = style;
			SetPen(p);
		}
	}
}
