/*
 * Static helpers for the chart designer: copying a tooltip to child controls, insetting a
 * rectangle by margins, converting between twips and pixels at a fixed 96 dpi, the truncating
 * integer conversion used by SymbolDraw, and building GDI+ gradient brushes for each
 * ChartGradientStyle. The methods keep no state, and only TwipsToPixels calls another of them,
 * AsInt.
 */
using C1.Win.FlexReport.Chart;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	internal class Utils
	{
		/// <summary>
		/// A twip is 1/1440 inch, so at the fixed 96 dpi 15 twips make one pixel, whatever the
		/// actual screen.
		/// </summary>
		const double TwipsPerInch = 1440D;
		const double Dpi = 96D;

		/// <summary>
		/// Sets the tooltip on the direct children of the control only. An empty text falls back to
		/// the control's own tooltip, and if that is empty too, nothing changes.
		/// </summary>
		public static void SetToolTipAll(ToolTip tooltip, Control control, string text)
		{
			if (String.IsNullOrEmpty(text))
			{
				text = tooltip.GetToolTip(control);
			}

			if (String.IsNullOrEmpty(text))
			{
				return;
			}

			foreach (Control c in control.Controls)
			{
				tooltip.SetToolTip(c, text);
			}
		}

		public static Rectangle InnerRect(Rectangle rect, Margins margin)
		{
			// Rectangle is a struct, so only the local copy is shrunk and the caller's value stays
			// unchanged. Margins larger than the rectangle give a negative width or height, which
			// is returned as is.
			rect.X += margin.Left;
			rect.Y += margin.Top;
			rect.Width -= margin.Left + margin.Right;
			rect.Height -= margin.Top + margin.Bottom;

			return rect;
		}

		/// <summary>
		/// Convert from twips to pixels
		/// </summary>
		/// <param name="value">value in twips</param>
		/// <returns>converted value in pixels</returns>
		public static int TwipsToPixels(double value)
		{
			// 1440 twips give 96 pixels, and 100 twips give 6.67, which is truncated to 6.
			return Utils.AsInt((value / TwipsPerInch) * Dpi);
		}

		/// <summary>
		/// Convert from pixels to twips
		/// </summary>
		/// <param name="value">value in pixels</param>
		/// <returns>converted value in twips</returns>
		public static double TwipsFromPixels(int value)
		{
			// There is no rounding here. Since TwipsToPixels truncates, a round trip can lose up
			// to 14 twips; for example, 104 twips become 6 pixels and then 90 twips.
			return (value / Dpi) * TwipsPerInch;
		}


        #region Convert, type conversions

        public static int AsInt(double fval)
		{
			// Truncates toward zero rather than rounding, so 2.9 gives 2 and -2.9 gives -2. Values
			// outside the int range are not checked.
			return (int)fval;
		}

		#endregion

		#region Resources

		/// <summary>
		/// Returns a new brush, which the caller owns and must dispose. It returns null for an
		/// empty colour, a rectangle of 1 pixel or less in either direction, or an unhandled style,
		/// so callers must check for null. color1 is the start or centre colour and color2 the end
		/// or edge colour.
		/// </summary>
		public static Brush CreateGradientBrush(Color color1,
			Color color2, System.Drawing.Rectangle rect, ChartGradientStyle gradientType)
		{
			PointF p1 = Point.Empty;
			PointF p2 = Point.Empty;

			if (color1.IsEmpty || color2.IsEmpty || rect.Width <= 1 || rect.Height <= 1)
			{
                // Presently we should return null until the cause is found
                // of why the rect sometimes given with zero width.
                return null;
			}

			switch (gradientType)
			{
				// The four linear styles blend color1 into color2 between two edge points: left to
				// right, top to bottom, bottom-left to top-right, and top-left to bottom-right.
				case ChartGradientStyle.HorizontalCenter:
					p1.X = rect.Left;
					p1.Y = rect.Top;
					p2.X = rect.Right;
					p2.Y = rect.Top;
					return new LinearGradientBrush(p1, p2, color1, color2);
				case ChartGradientStyle.VerticalCenter:
					p1.X = rect.Left;
					p1.Y = rect.Top;
					p2.X = rect.Left;
					p2.Y = rect.Bottom;
					return new LinearGradientBrush(p1, p2, color1, color2);
				case ChartGradientStyle.ForwardDiagonal:
					p1.X = rect.Left;
					p1.Y = rect.Bottom;
					p2.X = rect.Right;
					p2.Y = rect.Top;
					return new LinearGradientBrush(p1, p2, color1, color2);
				case ChartGradientStyle.BackwardDiagonal:
					p1.X = rect.Left;
					p1.Y = rect.Top;
					p2.X = rect.Right;
					p2.Y = rect.Bottom;
					return new LinearGradientBrush(p1, p2, color1, color2);
				case ChartGradientStyle.ElipticGradient:
					int cx = (rect.Left + rect.Right) / 2;
					int cy = (rect.Top + rect.Bottom) / 2;
					GraphicsPath gp = new GraphicsPath();
					// The path ellipse keeps the rectangle's aspect ratio but is enlarged by about
					// √2, so all four corners fall inside it. For a 200×100 rectangle, wOh = 4, a
					// = 100 and b = 50, giving outerX = (int)√20000 + 1 = 142 and outerY =
					// (int)√5000 + 1 = 71.
					double wOh = ((double)rect.Width / (double)rect.Height);
					wOh *= wOh;	// want square
					
					double a = rect.Width / 2.0;
					double asq = a * a;

					double b = rect.Height / 2.0;
					double bsq = b * b;

					int outerX = (int)Math.Sqrt((asq + (bsq * wOh))) + 1;
					int outerY = (int)Math.Sqrt((asq / wOh + bsq)) + 1;
					gp.AddEllipse(cx - outerX, cy - outerY, outerX * 2, outerY * 2);

					PathGradientBrush retBrush = new PathGradientBrush(gp);
					retBrush.CenterPoint = new PointF(cx, cy);
					retBrush.CenterColor = color1;
					retBrush.SurroundColors = new Color[] { color2 };
					return retBrush;
				case ChartGradientStyle.RectangularCenter:
					// color1 sits at the centre and fades to color2 at the four corners.
					PathGradientBrush retBrush2 = new PathGradientBrush(new Point[] {
						new Point(rect.Left, rect.Top), 
						new Point(rect.Left, rect.Bottom),
						new Point(rect.Right, rect.Bottom), 
						new Point(rect.Right, rect.Top)});
					retBrush2.CenterPoint = new PointF((rect.Left + rect.Right) / 2f, (rect.Top + rect.Bottom) / 2f);
					retBrush2.CenterColor = color1;
					retBrush2.SurroundColors = new Color[] { color2, color2, color2, color2 };
					return retBrush2;
				case ChartGradientStyle.VerticalLeftRight:
					cy = (rect.Top + rect.Bottom) / 2;
					// The midpoints of the left and right edges also carry color1, so together
					// with the color1 centre they form a horizontal band through the middle that
					// fades to color2 at the corners.
					PathGradientBrush retBrush3 = new PathGradientBrush(new Point[] {
						new Point(rect.Left, rect.Top), 
						new Point(rect.Left, cy),
						new Point(rect.Left, rect.Bottom),
						new Point(rect.Right, rect.Bottom), 
						new Point(rect.Right, cy),
						new Point(rect.Right, rect.Top)});
					retBrush3.CenterColor = color1;
					retBrush3.SurroundColors = new Color[] { color2, color1, color2, color2, color1, color2 };
					return retBrush3;
				case ChartGradientStyle.HorizontalTopBottom:
					cx = (rect.Left + rect.Right) / 2;
					// The same idea turned on its side: the top and bottom midpoints carry color1,
					// giving a vertical band.
					PathGradientBrush retBrush4 = new PathGradientBrush(new Point[] {
						new Point(rect.Left, rect.Top), 
						new Point(rect.Left, rect.Bottom),
						new Point(cx, rect.Bottom), 
						new Point(rect.Right, rect.Bottom), 
						new Point(rect.Right, rect.Top),
						new Point(cx, rect.Top)});
					retBrush4.CenterColor = color1;
					retBrush4.SurroundColors = new Color[] { color2, color2, color1, color2, color2, color1 };
					return retBrush4;
				case ChartGradientStyle.ForwardDiagonalStartHigh:
					// Surround colours follow the order of the points, so the top-left and
					// bottom-right corners get color1 and the other two get color2.
					PathGradientBrush retBrush5 = new PathGradientBrush(new Point[] {
						new Point(rect.Left, rect.Top), 
						new Point(rect.Left, rect.Bottom),
						new Point(rect.Right, rect.Bottom), 
						new Point(rect.Right, rect.Top)});
					retBrush5.CenterColor = color1;
					retBrush5.SurroundColors = new Color[] { color1, color2, color1, color2 };
					return retBrush5;
				case ChartGradientStyle.BackwardDiagonalStartHigh:
					// Here the bottom-left and top-right corners get color1, and the top-left and
					// bottom-right corners get color2.
					PathGradientBrush retBrush6 = new PathGradientBrush(new Point[] {
					new Point(rect.Left, rect.Top), 
					new Point(rect.Left, rect.Bottom),
					new Point(rect.Right, rect.Bottom), 
					new Point(rect.Right, rect.Top)});
					retBrush6.CenterColor = color1;
					retBrush6.SurroundColors = new Color[] { color2, color1, color2, color1 };
					return retBrush6;
				default:
                    return null;
			}
		}

		#endregion

	}
}
