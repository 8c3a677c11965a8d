/*
 * Each side is drawn as a four-point polygon. The outer edge spans the full side, and the inner
 * edge is pulled in by the neighbouring sides' insets. As a result, adjacent sides meet on a
 * diagonal instead of overlapping in the corners. Insets are clamped to the rectangle as in the
 * base border.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderBevel : Border
	{
		public BorderBevel(Color color, int thickness)
			: base(color, thickness)
		{

		}

		public BorderBevel(Color color, int left, int right, int top, int bottom)
			: base(color, left, right, top, bottom)
		{
	
		}
		public override void Render(Graphics g, Rectangle r) 
		{
			// The same four points are rewritten for each side before each fill.
			Point[] pts = { new Point(), new Point(), new Point(), new Point()};
			int insetSize = 0;

			int width = r.Width;
			int height = r.Height;

			if (m_Brush == null || width <= 0 || height <= 0) 
				return;

			Margins m = GetInsets();
			
			if (m.Left > width) m.Left = width;
			if (m.Right > width) m.Right = width;
			if (m.Top > height) m.Top = height;
			if (m.Bottom > height) m.Bottom = height;

			// A neighbour with zero inset is replaced by this side's own inset. For example,
			// Left=3, Top=0, Bottom=2 on a rectangle at (0,0) sized 20x10 gives the points (0,0),
			// (3,3), (3,8), (0,10).
			if (m.Left > 0) 
			{
				insetSize = m.Left;
				pts[0].X = r.Left;
				pts[0].Y = r.Top;
				pts[1].X = pts[0].X + insetSize;
				pts[1].Y = pts[0].Y + (m.Top > 0 ? m.Top : insetSize);
				pts[2].X = pts[1].X;
				pts[2].Y = r.Bottom - (m.Bottom > 0? m.Bottom : insetSize);
				pts[3].X = pts[0].X;
				pts[3].Y = r.Bottom;

				g.FillPolygon(m_Brush, pts);
			}

			if (m.Top > 0) 
			{
				insetSize = m.Top;
				pts[0].X = r.Left;
				pts[0].Y = r.Top;
				pts[1].X = pts[0].X + (m.Left > 0 ? m.Left : insetSize);
				pts[1].Y = pts[0].Y + insetSize;
				pts[2].X = r.Right - (m.Right > 0 ? m.Right : insetSize);
				pts[2].Y = pts[1].Y;
				pts[3].X = r.Right;
				pts[3].Y = pts[0].Y;

				g.FillPolygon(m_Brush, pts);
			}


			// Mirrors the left side: the inner edge lies insetSize pixels left of the right edge.
			if (m.Right > 0) 
			{
				insetSize = m.Right;
				pts[0].X = r.Right;
				pts[0].Y = r.Top;
				pts[1].X = pts[0].X - insetSize;
				pts[1].Y = pts[0].Y + (m.Top > 0 ? m.Top : insetSize);
				pts[2].X = pts[1].X;
				pts[2].Y = r.Bottom - (m.Bottom > 0 ? m.Bottom : insetSize);
				pts[3].X = pts[0].X;
				pts[3].Y = r.Bottom;

				g.FillPolygon(m_Brush, pts);
			}

			if (m.Bottom > 0) 
			{
				insetSize = m.Bottom;
				pts[0].X = r.Left;
				pts[0].Y = r.Bottom;
				pts[1].X = pts[0].X + (m.Left > 0 ? m.Left : insetSize);
				pts[1].Y = pts[0].Y - insetSize;
				pts[2].X = r.Right - (m.Right > 0 ? m.Right : insetSize);
				pts[2].Y = pts[1].Y;
				pts[3].X = r.Right;
				pts[3].Y = pts[0].Y;

				g.FillPolygon(m_Brush, pts);
			}
		} // Border bevel Render
	} // Border bevel
} // namespace
