/*
 * Draws a single rectangle outline with a pen. Each inset equals the pen width truncated to an
 * integer, and the border never reports itself opaque.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderPen : Border
	{
		protected Pen m_Pen = null;
		
		protected BorderPen()
		{
		}

		public BorderPen(Pen pen) 
		{
			SetPen(pen);
		}

		protected void SetPen(Pen pen) 
		{
			m_Pen = pen;
			int w = (int) m_Pen.Width;
			m_Insets = new Margins(w, w, w, w);
		}

		public override bool IsOpaque() 
		{
			return false;
		}

		/// <summary>
		/// The stroke is centred on the path, so the rectangle shrinks by half the width. Odd
		/// widths lose one more pixel in width and height. For example, width 3 insets by 1 on each
		/// side and then trims 1 from the right and bottom.
		/// </summary>
		public override void Render(Graphics g, Rectangle r) 
		{
			bool fixit = (m_Insets.Left % 2) != 0;
			int delta = m_Insets.Left/2;
			r.Inflate(-delta, -delta);
			if (fixit) 
			{
				r.Height--;
				r.Width--;
			}
			if (r.Width <= 0 || r.Height <= 0)
				return;

			g.DrawRectangle(m_Pen, r);
		}
	} // class BorderPen

} // namespace
