/*
 * Provides GDI+ helpers for painting map visual items: nested layout rectangles,
 * alignment-to-StringFormat mapping with right-to-left mirroring, style transparency tests, and
 * pen and brush creation. BuildDrawingParams shrinks an item's bounds by its margin, then by half
 * of each border width, then by its padding. Brushes scale the alpha channel by an opacity factor
 * and map each GradientStyle to a solid, linear or path gradient brush. Each Pen, Brush and
 * StringFormat returned is newly created, so the caller must dispose it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.FlexMap;
using C1.Win.Interop;
using GdipDrawing2D = System.Drawing.Drawing2D;

#nullable enable

namespace C1.Win.Map.Rendering
{
	internal static class RenderingUtils
	{
		#region Drawing Helpers

		public static DrawingParams BuildDrawingParams(MapVisualItem item, RectangleF bounds, bool rightToLeft)
		{
			// get bounds of border
			RectangleF borderBounds = InnerRect(bounds, item.Margin, rightToLeft);

			// get content bounds (inside the border)
			Border brd = item.Style.Border;
			// Only half of each border width is removed, so a border drawn with BorderBounds as
			// its centre line covers the area up to the content. Example: a width of 100 with a
			// left border of 4 and a right border of 2 moves X by 2 and leaves 97.
			RectangleF r = InnerRect(borderBounds, brd.Left.Width / 2, brd.Top.Width / 2, brd.Right.Width / 2, brd.Bottom.Width / 2, rightToLeft);
			RectangleF contentBounds = InnerRect(r, item.Padding, rightToLeft);

			// return drawing parameters collection
			return new DrawingParams
			{
				Bounds = bounds,
				BorderBounds = borderBounds,
				ContentBounds = contentBounds,
			};
		}

		public static RectangleF InnerRect(RectangleF r, Padding m, bool rightToLeft)
		{
			// In right-to-left layout the right margin is applied at the left edge; the width
			// shrinks by both sides either way. Example: Left 5, Right 10, right-to-left moves X
			// by 10 and takes 15 off the width. No clamping is done, so large margins give a
			// negative width or height.
			r.X += rightToLeft ? m.Right : m.Left;
			r.Y += m.Top;
			r.Width -= m.Horizontal;
			r.Height -= m.Vertical;
			return r;
		}

		public static RectangleF InnerRect(RectangleF r, float pl, float pt, float pr, float pb,
			bool rightToLeft)
		{
			r.X += rightToLeft ? pr : pl;
			r.Y += pt;
			r.Width -= pl + pr;
			r.Height -= pt + pb;
			return r;
		}

		public static Rectangle GetBounds(IEnumerable<Rectangle> rects)
		{
			// Rectangle.Empty is the all-zero rectangle, and the IsEmpty check makes the first
			// input replace it instead of being joined with the origin. With no inputs the result
			// stays Empty. Example: (10,10,5,5) and (20,0,5,5) give (10,0,15,15).
			Rectangle result = Rectangle.Empty;
			foreach (var r in rects)
			{
				if (result.IsEmpty)
					result = r;
				else
					result = Rectangle.Union(result, r);
			}
			return result;
		}

		public static Rectangle RoundRect(C1.Win.Interop.Rect rect)
		{
			// Each edge is rounded on its own, so the width is Round(Right) minus Round(X) rather
			// than a rounded width. Example: X 1.4 and width 1.2 give left 1, right 3 and width 2.
			// Math.Round rounds midpoints to even.
			return Rectangle.FromLTRB(
				(int)Math.Round(rect.X),
				(int)Math.Round(rect.Y),
				(int)Math.Round(rect.Right),
				(int)Math.Round(rect.Bottom));
		}

		public static StringFormat GetStringFormat(Style style, bool rightToLeft)
		{
			// The method works on a clone, so the flag and alignment changes it makes apply only
			// to the returned object.
			var result = (StringFormat)StringFormat.GenericTypographic.Clone();
			// XOR toggles LineLimit relative to the typographic preset rather than setting it to a
			// fixed value.
			result.FormatFlags ^= StringFormatFlags.LineLimit;

			GetStringAlignment(style.Alignment, rightToLeft, out var halign, out var valign);
			result.Alignment = halign;
			result.LineAlignment = valign;

			return result;
		}

		public static StringFormat GetStringFormat(LabelPosition labelPosition, bool rightToLeft)
		{
			var result = (StringFormat)StringFormat.GenericTypographic.Clone();

			GetStringAlignment(labelPosition, rightToLeft, out var halign, out var valign);
			result.Alignment = halign;
			result.LineAlignment = valign;
			// Turns trimming off so that label text is not cut short or ended with an ellipsis.
			result.Trimming = StringTrimming.None;
			return result;
		}

		public static void GetStringAlignment(ContentAlignment align, bool rightToLeft, out StringAlignment halign, out StringAlignment valign)
		{
			// The Left and Right cases swap between Near and Far when rightToLeft is set, while
			// the Center cases stay the same. Example: MiddleLeft with rightToLeft gives Far and
			// Center. Any other value falls back to Near and Near with no mirroring.
			switch (align)
			{
				case ContentAlignment.BottomCenter:  halign = StringAlignment.Center; valign = StringAlignment.Far; return;
				case ContentAlignment.BottomLeft:    halign = rightToLeft ? StringAlignment.Far : StringAlignment.Near; valign = StringAlignment.Far; return;
				case ContentAlignment.BottomRight:   halign = rightToLeft ? StringAlignment.Near : StringAlignment.Far; valign = StringAlignment.Far; return;
				case ContentAlignment.MiddleCenter:  halign = StringAlignment.Center; valign = StringAlignment.Center; return;
				case ContentAlignment.MiddleLeft:    halign = rightToLeft ? StringAlignment.Far : StringAlignment.Near; valign = StringAlignment.Center; return;
				case ContentAlignment.MiddleRight:   halign = rightToLeft ? StringAlignment.Near : StringAlignment.Far; valign = StringAlignment.Center; return;
				case ContentAlignment.TopCenter:     halign = StringAlignment.Center; valign = StringAlignment.Near; return;
				case ContentAlignment.TopLeft:       halign = rightToLeft ? StringAlignment.Far : StringAlignment.Near; valign = StringAlignment.Near; return;
				case ContentAlignment.TopRight:      halign = rightToLeft ? StringAlignment.Near : StringAlignment.Far; valign = StringAlignment.Near; return;
				default:                             halign = StringAlignment.Near; valign = StringAlignment.Near; return;
			}
		}
		#endregion

		#region GetStringAlignment by labelPosition
		public static void GetStringAlignment(LabelPosition labelPosition, bool rightToLeft, out StringAlignment halign, out StringAlignment valign)
		{
			// Top and Bottom centre the text horizontally, and Left and Right centre it vertically
			// and mirror for right-to-left. Unlisted values are centred both ways.
			switch (labelPosition)
			{
				case LabelPosition.Bottom: halign = StringAlignment.Center; valign = StringAlignment.Far;  return;
				case LabelPosition.Center: halign = StringAlignment.Center; valign = StringAlignment.Center; return;
				case LabelPosition.Left: halign = rightToLeft ? StringAlignment.Far : StringAlignment.Near; valign = StringAlignment.Center; return;
				case LabelPosition.Right: halign = rightToLeft ? StringAlignment.Near : StringAlignment.Far; valign = StringAlignment.Center; return;
				case LabelPosition.Top: halign = StringAlignment.Center; valign = StringAlignment.Near; return;
				default: halign = StringAlignment.Center; valign = StringAlignment.Center; return;
			}
		}
		#endregion

		#region Style Helpers
		public static Color ApplyTransparency(Color color, double opacity)
		{
			// Only the alpha channel is scaled, and the cast to byte truncates. Example: alpha 255
			// at opacity 0.5 gives 127.5, stored as 127.
			return Color.FromArgb((byte)(color.A * opacity), color.R, color.G, color.B);
		}

		public static bool IsBackgroundTransparent(Style style)
		{
			// A background counts as transparent when BackColor is transparent and either there is
			// no gradient or BackColor2 is transparent too.
			return C1Colors.IsTransparent(style.BackColor) &&
				(style.GradientStyle == GradientStyle.None || C1Colors.IsTransparent(style.BackColor2));
		}

		public static bool HasBorder(Style style)
		{
			var brd = style.Border;
			// The style has a border when at least one of its four sides is visible.
			return !IsLineTransparent(brd.Left) || !IsLineTransparent(brd.Top) || !IsLineTransparent(brd.Right) || !IsLineTransparent(brd.Bottom);
		}

		public static bool IsLineTransparent(Line? line)
		{
			// A missing line, a transparent colour, or a width of zero or less all count as
			// invisible.
			if (line == null) return true;
			return C1Colors.IsTransparent(line.Color) || line.Width <= 0;
		}
		#endregion

		#region Drawing Primitives

		public static Pen CreatePen(Style style, double opacity)
		{
			return new Pen(ApplyTransparency(style.Stroke.Color, opacity), style.Stroke.Width)
			{
				DashStyle = (System.Drawing.Drawing2D.DashStyle)style.Stroke.Style
			};
		}

		public static Pen CreatePen(Line line)
		{
			return new Pen(line.Color, line.Width)
			{
				DashStyle = (System.Drawing.Drawing2D.DashStyle)line.Style
			};
		}

		public static Brush CreateBrush(Style style, RectangleF r, double opacity)
		{
			return CreateBrush(style, r, opacity, false);
		}

		public static Brush CreateBrush(Style style, RectangleF r, double opacity, bool darker)
		{
			Color col1 = ApplyTransparency(style.BackColor, opacity);
			Color col2 = ApplyTransparency(style.BackColor2, opacity);
			// Darkening runs after opacity is applied, on both gradient colours.
			if (darker)
			{
				col1 = ControlPaint.Dark(col1, 0.1f);
				col2 = ControlPaint.Dark(col2, 0.1f);
			}

			// The two points are used only by the four linear styles, which break out of the
			// switch. Every other case returns its own brush.
			var pt1 = C1.Win.Interop.Point.Empty;
			var pt2 = C1.Win.Interop.Point.Empty;
			GdipDrawing2D.PathGradientBrush? pgb = null;

			switch (style.GradientStyle)
			{
				case GradientStyle.Horizontal: // Left to Right
					pt1.X = r.Left;
					pt1.Y = r.Top;
					pt2.X = r.Right;
					pt2.Y = r.Top;
					break;

				case GradientStyle.Vertical: // Top to bottom
					pt1.X = r.Left;
					pt1.Y = r.Top;
					pt2.X = r.Left;
					pt2.Y = r.Bottom;
					break;

				case GradientStyle.Diagonal: // Left bottom to right top
					pt1.X = r.Left;
					pt1.Y = r.Bottom;
					pt2.X = r.Right;
					pt2.Y = r.Top;
					break;

				case GradientStyle.DiagonalBack: // Left top to right bottom
					pt1.X = r.Left;
					pt1.Y = r.Top;
					pt2.X = r.Right;
					pt2.Y = r.Bottom;
					break;

				case GradientStyle.Radial:
					var cx = (r.Left + r.Right) / 2f;
					var cy = (r.Top + r.Bottom) / 2f;
					var path = new GdipDrawing2D.GraphicsPath();

					// The ellipse keeps the rectangle's aspect ratio, and its semi-axes are the
					// half-sizes times √2, so it passes through the rectangle's corners. Example:
					// 100×50 gives maxX = (int)√5000 + 1 = 71 and maxY = (int)√1250 + 1 = 36, an
					// ellipse of 142×72.
					double rateXY2 = (double)r.Width / r.Height;
					rateXY2 *= rateXY2;
					double hw = r.Width / 2.0;
					double hw2 = hw * hw;
					double hh = r.Height / 2.0;
					double hh2 = hh * hh;
					int maxX = (int)Math.Sqrt(hw2 + rateXY2 * hh2) + 1;
					int maxY = (int)Math.Sqrt(hw2 / rateXY2 + hh2) + 1;

					path.AddEllipse(cx - maxX, cy - maxY, maxX * 2, maxY * 2);
					pgb = new GdipDrawing2D.PathGradientBrush(path);
					pgb.CenterPoint = new PointF(cx, cy);
					pgb.CenterColor = col1;
					pgb.SurroundColors = new[] { col2 };
					return pgb;

				case GradientStyle.FromCenter:
					// All four corners get BackColor2 and blend toward BackColor at the
					// rectangle's centre.
					pgb = new GdipDrawing2D.PathGradientBrush(new[] {
						new PointF(r.Left, r.Top),
						new PointF(r.Left, r.Bottom),
						new PointF(r.Right, r.Bottom),
						new PointF(r.Right, r.Top),
					});
					pgb.CenterPoint = new PointF((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
					pgb.CenterColor = col1;
					pgb.SurroundColors = new[] { col2, col2, col2, col2 };
					return pgb;

				case GradientStyle.VerticalCenter:
					var mh = (r.Top + r.Bottom) / 2f;
					// The midpoints of the left and right edges share the centre colour, so
					// BackColor runs along the middle row and fades to BackColor2 at the top and
					// bottom corners. CenterPoint is left at the brush default.
					pgb = new GdipDrawing2D.PathGradientBrush(new PointF[] {
						new PointF(r.Left, r.Top),
						new PointF(r.Left, mh),
						new PointF(r.Left, r.Bottom),
						new PointF(r.Right, r.Bottom),
						new PointF(r.Right, mh),
						new PointF(r.Right, r.Top),
					});
					pgb.CenterColor = col1;
					pgb.SurroundColors = new[] { col2, col1, col2, col2, col1, col2 };
					return pgb;

				case GradientStyle.HorizontalCenter:
					cx = (r.Left + r.Right) / 2;
					// The midpoints of the top and bottom edges share the centre colour, so
					// BackColor runs down the middle column and fades to BackColor2 at the left
					// and right corners.
					pgb = new GdipDrawing2D.PathGradientBrush(new PointF[] {
						new PointF(r.Left, r.Top),
						new PointF(r.Left, r.Bottom),
						new PointF(cx, r.Bottom),
						new PointF(r.Right, r.Bottom),
						new PointF(r.Right, r.Top),
						new PointF(cx, r.Top),
					});
					pgb.CenterColor = col1;
					pgb.SurroundColors = new[] { col2, col2, col1, col2, col2, col1 };
					return pgb;

				case GradientStyle.DiagonalCenter:
					// The points run top-left, bottom-left, bottom-right, top-right, so top-left
					// and bottom-right take BackColor and the other two corners take BackColor2.
					pgb = new GdipDrawing2D.PathGradientBrush(new[] {
						new PointF(r.Left, r.Top),
						new PointF(r.Left, r.Bottom),
						new PointF(r.Right, r.Bottom),
						new PointF(r.Right, r.Top),
					});
					pgb.CenterColor = col1;
					pgb.SurroundColors = new[] { col1, col2, col1, col2 };
					return pgb;
				case GradientStyle.DiagonalBackCenter:
					// Same corner order with the colours swapped, so BackColor lies on the
					// bottom-left to top-right diagonal.
					pgb = new GdipDrawing2D.PathGradientBrush(new[] {
						new PointF(r.Left, r.Top),
						new PointF(r.Left, r.Bottom),
						new PointF(r.Right, r.Bottom),
						new PointF(r.Right, r.Top),
					});
					pgb.CenterColor = col1;
					pgb.SurroundColors = new[] { col2, col1, col2, col1 };
					return pgb;
				default:
					// GradientStyle.None and any style not listed give a solid fill in the first
					// colour.
					return new SolidBrush(col1);
			}

			// Only the Horizontal, Vertical, Diagonal and DiagonalBack cases reach this point,
			// blending from pt1 to pt2.
			return new GdipDrawing2D.LinearGradientBrush(pt1.ToPointF(), pt2.ToPointF(), col1, col2);
		}
		#endregion
	}
}
