/*
 * Paints a gradient preview for ChartGradientStyle values and exposes CreateGradientBrush, which
 * builds a GDI+ brush from a style, two colors and a rectangle. PaintValue reads both colors from
 * the edited object, or uses black and white without a context. It fills the bounds with a solid
 * brush for None or an empty second color, otherwise with the gradient. Linear styles share one
 * LinearGradientBrush built from two points; the center styles build PathGradientBrushes over the
 * rectangle's outline.
 */
using System;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.Design
{
	/// <summary>
	/// ChartModel gradient kind custom editor.
	/// </summary>
	class ChartGradientStyleEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			// No preview when Instance is an array, as with a multi-selection in the property
			// grid.
			return !context.Instance.GetType().IsArray;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			Color color1 = Color.Black;
			Color color2 = Color.White;
			ChartGradientStyle gradtype = (ChartGradientStyle)e.Value;
			object fieldContainer = e.Context == null ? null : e.Context.Instance;
			if (fieldContainer != null)
			{
				PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(fieldContainer);
				// BackColor is preferred over Color1 and BackColor2 over Color2; the object is
				// expected to expose one property of each pair.
				PropertyDescriptor pd1 = pds["BackColor"] ?? pds["Color1"];
				PropertyDescriptor pd2 = pds["BackColor2"];
				if (pd2 == null)
					pd2 = pds["Color2"];
				color1 = (Color)pd1.GetValue(fieldContainer);
				color2 = (Color)pd2.GetValue(fieldContainer);
			}

			Brush brush;
			if (gradtype == ChartGradientStyle.None || color2.IsEmpty)
				brush = new SolidBrush(color1);
			else
				brush = CreateGradientBrush(color1, color2, e.Bounds, gradtype);

			// CreateGradientBrush returns null for an empty color, a rectangle one pixel or less
			// in either direction, or an unhandled style; then nothing is painted.
			if (brush == null)
				return;

			e.Graphics.FillRectangle(brush, e.Bounds);
			brush.Dispose();
		}

		static public Brush CreateGradientBrush(Color color1, Color color2, Rectangle r, ChartGradientStyle gradtype)
		{
			Point pt1 = Point.Empty, pt2 = Point.Empty;
			if (color1.IsEmpty || color2.IsEmpty || r.Width <= 1 || r.Height <= 1)
				return null;
			switch (gradtype)
			{
				// The four linear styles only set start and end points and fall through to the
				// LinearGradientBrush at the end: Horizontal runs left to right, Vertical top to
				// bottom, Diagonal bottom-left to top-right, DiagonalBack top-left to
				// bottom-right.
				case ChartGradientStyle.Horizontal:
					pt1.X = r.Left; pt1.Y = r.Top;
					pt2.X = r.Right; pt2.Y = r.Top;
					break;

				case ChartGradientStyle.Vertical:
					pt1.X = r.Left; pt1.Y = r.Top;
					pt2.X = r.Left; pt2.Y = r.Bottom;
					break;

				case ChartGradientStyle.Diagonal:
					pt1.X = r.Left; pt1.Y = r.Bottom;
					pt2.X = r.Right; pt2.Y = r.Top;
					break;

				case ChartGradientStyle.DiagonalBack:
					pt1.X = r.Left; pt1.Y = r.Top;
					pt2.X = r.Right; pt2.Y = r.Bottom;
					break;

				// Builds an ellipse with the rectangle's aspect ratio that encloses its corners,
				// so color1 at the center fades toward color2 around the edge. Halves use integer
				// division. For example, a 40x20 rectangle gives k = 4, hw2 = 400 and hh = 100, so
				// rx = sqrt(400 + 400) + 1 = 29 and ry = sqrt(100 + 100) + 1 = 15.
				case ChartGradientStyle.Radial:
					int cx = (r.Left + r.Right) / 2;
					int cy = (r.Top + r.Bottom) / 2;
					GraphicsPath path = new GraphicsPath();
					double k = ((double)r.Width / (double)r.Height);
					k *= k;
					double hw = r.Width / 2;
					double hw2 = hw * hw;
					double hh = r.Height / 2;
					hh *= hh;
					int rx = (int)Math.Sqrt(hw2 + k * hh) + 1;
					int ry = (int)Math.Sqrt(hw2 / k + hh) + 1;
					path.AddEllipse(cx - rx, cy - ry, rx * 2, ry * 2);
					PathGradientBrush brush = new PathGradientBrush(path);
					path.Dispose();
					brush.CenterPoint = new PointF(cx, cy);
					brush.CenterColor = color1;
					brush.SurroundColors = new Color[] { color2 };
					return brush;

				// Uses the four corners as the outline, with color1 at the center and color2 at
				// every corner.
				case ChartGradientStyle.FromCenter:
					return new PathGradientBrush(
						new Point[]
						{
							new Point(r.Left, r.Top),
							new Point(r.Left, r.Bottom),
							new Point(r.Right, r.Bottom),
							new Point(r.Right, r.Top)
						})
						{
							CenterPoint = new PointF((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2),
							CenterColor = color1,
							SurroundColors = new Color[] { color2, color2, color2, color2 },
						};

				// Color1 sits at the centers of the left and right edges and at the default
				// center, so the horizontal middle line stays color1 and fades to color2 at the
				// four corners.
				case ChartGradientStyle.VerticalCenter:
					int rh = (r.Top + r.Bottom) / 2;
					return new PathGradientBrush(
						new Point[]
						{
							new Point(r.Left, r.Top),
							new Point(r.Left, rh),
							new Point(r.Left, r.Bottom),
							new Point(r.Right, r.Bottom),
							new Point(r.Right, rh),
							new Point(r.Right, r.Top)
						})
						{
							CenterColor = color1,
							SurroundColors = new Color[] { color2, color1, color2, color2, color1, color2 },
						};

				// Color1 sits at the centers of the top and bottom edges, so the vertical middle
				// line stays color1 and fades to color2 toward the left and right corners.
				case ChartGradientStyle.HorizontalCenter:
					int rw = (r.Left + r.Right) / 2;
					return new PathGradientBrush(
						new Point[]
						{
							new Point(r.Left, r.Top),
							new Point(r.Left, r.Bottom),
							new Point(rw, r.Bottom),
							new Point(r.Right, r.Bottom),
							new Point(r.Right, r.Top),
							new Point(rw, r.Top)
						})
						{
							CenterColor = color1,
							SurroundColors = new Color[] { color2, color2, color1, color2, color2, color1 },
						};

				// Corners run top-left, bottom-left, bottom-right, top-right: color1 at top-left
				// and bottom-right keeps that diagonal color1, and the other two corners get
				// color2. DiagonalBackCenter below swaps the pairs.
				case ChartGradientStyle.DiagonalCenter:
					return new PathGradientBrush(
						new Point[]
						{
							new Point(r.Left, r.Top),
							new Point(r.Left, r.Bottom),
							new Point(r.Right, r.Bottom),
							new Point(r.Right, r.Top)
						})
						{
							CenterColor = color1,
							SurroundColors = new Color[] { color1, color2, color1, color2 },
						};

				case ChartGradientStyle.DiagonalBackCenter:
					return new PathGradientBrush(
						new Point[]
						{
							new Point(r.Left, r.Top),
							new Point(r.Left, r.Bottom),
							new Point(r.Right, r.Bottom),
							new Point(r.Right, r.Top)
						})
						{
							CenterColor = color1,
							SurroundColors = new Color[] { color2, color1, color2, color1 },
						};

				case ChartGradientStyle.None:
				default:
					return null;
			}
			// Reached only by the four linear styles, whose cases break out of the switch.
			return new LinearGradientBrush(pt1, pt2, color1, color2);
		}
	}
}
