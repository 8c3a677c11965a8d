/*
 * Static helpers shared by the scalable controls: a hover test against the live cursor, rounding
 * scale functions for points and sizes, and a one-pixel rectangle outline.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.FenleVel
{
	internal static class ScalableControlsUtils
	{
		public static bool IsControlUnderMouse(Control control)
		{
			// Bounds are in the parent's coordinates, so a control with no parent cannot be mapped
			// to the screen and reports false.
			if (control.Parent == null)
			{
				return false;
			}
			Point mousePosition = Cursor.Position;
			return control.Parent.RectangleToScreen(control.Bounds).Contains(mousePosition);
		}

		public static Point ScalePoint(Point point, float zoomFactor)
		{
			// Math.Round rounds halves to even, so X 5 at zoom 0.5 gives 2.5, which becomes 2.
			return new Point((int)Math.Round(point.X * zoomFactor), (int)Math.Round(point.Y * zoomFactor));
		}

		public static Size ScaleSize(Size size, float zoomFactor)
		{
			return new Size((int)Math.Round(size.Width * zoomFactor), (int)Math.Round(size.Height * zoomFactor));
		}

		public static void DrawBorder(Graphics graphics, int x, int y, int width, int height, Color color)
		{
			using (Brush brush = new SolidBrush(color))
			{
				// Four one-pixel strips trace the inside edge. For example, x 0 with width 10 puts
				// the right strip at x 9, so the outline stays within width by height.
				graphics.FillRectangle(brush, x, y, 1, height);
				graphics.FillRectangle(brush, x, y, width, 1);
				graphics.FillRectangle(brush, x + width - 1, y, 1, height);
				graphics.FillRectangle(brush, x, y + height - 1, width, 1);
			}
		}
	}
}
