using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// a Border that is painted using a Pen instead of a Brush
	/// </summary>
	internal class BorderPen : Border
	{
		protected internal Pen m_Pen;

		/// <summary>
		/// constructor is protected so only derived classes can instantiate
		/// </summary>
		protected BorderPen()
		{
		}

		/// <summary>
		/// instance constructor
		/// </summary>
		/// <param name="pen"></param>
		public BorderPen(Pen pen)
		{
			// SetPen takes ownership: the pen is disposed along with this border or when it is
			// replaced.
			SetPen(pen);
		}

		/// <summary>
		/// deletes all GDI+ resources
		/// </summary>
		new public void Dispose()
		{
			base.Dispose();
			if (m_Pen != null)
			{
				m_Pen.Dispose();
				m_Pen = null;
			}
		}

		/// <summary>
		/// sets the pen and calculates other values accordingly
		/// </summary>
		/// <param name="pen"></param>
		protected void SetPen(Pen pen)
		{
			// Disposes any pen set before, so callers must not reuse a pen once it has been handed
			// over.
			if (m_Pen != null)
				m_Pen.Dispose();
			m_Pen = pen;
			int th = (int)m_Pen.Width;
			// Fractional pen widths are truncated, so a 2.7 pen reserves 2 pixels on each side.
			m_Insets = new Margins(th, th, th, th);
		}

		public override bool IsOpaque()
		{
			return false;
		}

		public override int Thickness
		{
			get
			{
				return (int)m_Pen.Width;
			}
			set
			{
				// Zero or negative thickness is raised to 1 so the pen and insets always stay at
				// least 1 pixel.
				if (value <= 0) { value = 1; }
				int v = value;
				m_Pen.Width = v;
				m_Insets = new Margins(v, v, v, v);
			}
		}


		public override Color Color
		{
			get
			{
				return m_Pen.Color;
			}
			set
			{
				m_Pen.Color = value;
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			// rounded border
			if (IsRounded)
			{
				GraphicsPath path = CreatePath(r);
				path.CloseFigure(); // important

				// Inset alignment keeps the rounded stroke inside the path; it is set back to
				// Center afterwards because rect borders below depend on centred strokes.
				m_Pen.Alignment = PenAlignment.Inset;

				using (new Smoother(g))
				{
					g.DrawPath(m_Pen, path);
				}

				// important
				m_Pen.Alignment = PenAlignment.Center;

				path.Dispose();
				return;
			}

			// rect border
			bool penThicknessIsOdd = (m_Insets.Left % 2 == 0) ? false : true;
			// A centred pen spills half its width each side, so the rectangle is pulled in by that
			// half; for thickness 3 that is 1 pixel.
			int halfPenThickness = intDiv(m_Insets.Left, 2);

			r.Inflate(-halfPenThickness, -halfPenThickness);

			// With odd widths the extra pixel falls right and bottom, so width and height are cut
			// by one to keep the stroke inside r.
			if (penThicknessIsOdd)
			{
				r.Height--;
				r.Width--;
			}

			// Nothing is drawn when the border is thicker than the area it frames.
			if (r.Width <= 0 || r.Height <= 0) { return; }

			g.DrawRectangle(m_Pen, r);
		}
	}

	/// <summary>
	///dashed pen border 
	/// </summary>
	internal class BorderDashed : BorderPen
	{
		public BorderDashed(Color color, int thickness)
		{
			Pen pen = new Pen(color, thickness);
			pen.DashStyle = DashStyle.Dot;
			SetPen(pen);
			m_BorderStyle = BorderStyleEnum.Dashed;
		}

		public BorderDashed(Color color, int thickness, System.Drawing.Drawing2D.DashStyle style)
		{
			Pen pen = new Pen(color, thickness);
			pen.DashStyle = style;
			SetPen(pen);
			m_BorderStyle = BorderStyleEnum.Dashed;
		}
	}

}
