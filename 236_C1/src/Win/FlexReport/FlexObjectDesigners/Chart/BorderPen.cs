/*
 * Draws a border as one outline stroked with a GDI+ Pen, whose width also sets the border's
 * thickness and equal insets on all four sides. Dashed borders are the same outline drawn with a
 * dash pattern.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	/// <summary>
	/// Border implemented with Pen object
	/// </summary>
	internal class BorderPen : Border
	{
		private Pen _pen;

		protected BorderPen()
		{}


		public BorderPen(Pen pen)
		{
			SetPen(pen);
		}

		new public void Dispose()
		{
			base.Dispose();
			if (_pen != null)
			{
				_pen.Dispose();
				_pen = null;
			}
		}

		/// <summary>
		/// Takes ownership of the pen: any previous pen is disposed, and the insets follow the new
		/// pen's width truncated to an integer.
		/// </summary>
		protected  void SetPen(Pen pen)
		{
			if (_pen != null)
				_pen.Dispose();
			_pen = pen;
			int thickness = (int) _pen.Width;
			Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		public override bool IsOpaque()
		{ return false; }

		public override int Thickness
		{
			get
			{ 
				return (int) _pen.Width;
			}
			set
			{
				// Zero or negative thickness is clamped to 1.
				if (value <= 0) 
				{
					value = 1;
				}
				int thickness = value;
				_pen.Width = (float)thickness;
				Insets = new Margins(thickness, thickness, thickness, thickness);
			}
		}

		public override Color Color
		{
			get { return _pen.Color; }
			set { _pen.Color = value; }
		}

		public override void Render(Graphics g, Rectangle r)
		{
			if (IsRounded)
			{
				GraphicsPath path = CreatePath(r);
				path.CloseFigure();

				// Inset alignment keeps the rounded stroke inside the path; it is reset to Center
				// afterwards because the rectangle branch uses the same pen.
				_pen.Alignment = PenAlignment.Inset;

				using (new Smoother(g))
				{
					g.DrawPath(_pen, path);
				}
				_pen.Alignment = PenAlignment.Center;
				path.Dispose();
				return;
			}

			// A pen centred on the edge would spill half its width outside, so the rectangle is
			// pulled in by half the inset; a 2-pixel pen turns 0,0,100,50 into 1,1,98,48.
			bool oddOffset = Insets.Left % 2 != 0;
			int off = IntDiv(Insets.Left, 2);
			r.Inflate(-off, -off);
			if (oddOffset)
			{
				r.Height -= 1;
				r.Width  -= 1;
			}
			if (r.Width <= 0 || r.Height <= 0) return ;
			g.DrawRectangle(_pen, r);
		}
	}

	internal class BorderDashed : BorderPen
	{
		public BorderDashed(Color color, int thickness)
		{
			Pen pen = new Pen(color, thickness);
			pen.DashStyle = DashStyle.Dot;
			SetPen(pen);
			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Dashed;
		}

		public BorderDashed(Color color, int thickness, DashStyle style)
		{
			Pen pen = new Pen(color, thickness);
			pen.DashStyle = style;
			SetPen(pen);
			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Dashed;
		}
	}
}
