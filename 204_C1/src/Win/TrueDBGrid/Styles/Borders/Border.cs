/*
 * A border is a brush plus a per-side thickness held as Margins insets. Render paints a strip
 * along each side, and InnerRect gives the area left inside those insets. Subclasses replace the
 * insets, the opacity test or the drawing to build compound, beveled and pen-drawn borders.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class Border
	{
		/// <summary>
		/// A null brush makes the border transparent: IsOpaque is false and Render draws nothing,
		/// but the insets still reserve space.
		/// </summary>
		protected Brush m_Brush = null;
		/// <summary>
		/// This class never assigns it. It keeps its default unless a subclass sets it.
		/// </summary>
		protected BorderTypeEnum m_borderType;
		protected Margins m_Insets = new Margins(0,0,0,0);

		public Border()
		{
		}

		public Border(Brush brush, int thickness) 
		{
			m_Brush = brush;
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		public Border(Brush brush, int left, int right, int top, int bottom) 
		{
			m_Brush = brush;
			m_Insets = new Margins(left, right, top, bottom);
		}

		public Border(Color color, int thickness) 
		{
			m_Brush = new SolidBrush(color);
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		public Border(Color color, int left, int right, int top, int bottom) 
		{
			m_Brush = new SolidBrush(color);
			m_Insets = new Margins(left, right, top, bottom);
		}

		public Rectangle InnerRect(Rectangle r) 
		{
			Margins m = GetInsets();
			return StyleContext.InnerRect(r, m);
		}

		public virtual bool IsOpaque() 
		{
			return m_Brush != null;
		}

		/// <summary>
		/// Returns a copy, so Render can clamp it and callers can edit it without changing the
		/// border.
		/// </summary>
		public virtual Margins GetInsets() 
		{
			return (Margins) m_Insets.Clone();
		}

		internal virtual void SetInsets(Margins m) 
		{
			m_Insets = (Margins) m.Clone();
		}

		public virtual void Render(Graphics g, Rectangle r) 
		{
			int width = r.Width;
			int height = r.Height;

			if (m_Brush == null || width <= 0 || height <= 0) 
				return;

			// Each side is clamped to the rectangle's size. For example, on a 10x4 rectangle with
			// thickness 5, top and bottom become 4 while left and right stay 5. The strips overlap
			// at the corners.
			Margins m = GetInsets();
			
			if (m.Left > width) m.Left = width;
			if (m.Right > width) m.Right = width;
			if (m.Top > height) m.Top = height;
			if (m.Bottom > height) m.Bottom = height;

			if (m.Left > 0)
				g.FillRectangle(m_Brush,r.X, r.Y, m.Left, r.Height);

			if (m.Top > 0)
				g.FillRectangle(m_Brush,r.X, r.Y, r.Width, m.Top);

			if (m.Right > 0)
				g.FillRectangle(m_Brush, r.X +r.Width - m.Right, r.Y, m.Right, r.Height);
			
			if (m.Bottom > 0)
				g.FillRectangle(m_Brush, r.X, r.Y + r.Height - m.Bottom, r.Width, m.Bottom);
		}

		public BorderTypeEnum BorderType
		{
			get
			{
				return m_borderType;
			}
		}

		/// <summary>
		/// Assumes the brush is a SolidBrush; a border built with another Brush type fails this
		/// cast.
		/// </summary>
		internal Color GetColor()
		{
			if( m_Brush == null )
				return Color.Empty;

			return ((SolidBrush)m_Brush).Color;
		}

		/// <summary>
		/// Always replaces the brush with a new solid one, which also makes a transparent border
		/// opaque.
		/// </summary>
		protected internal virtual void SetColor(Color color)
		{
			m_Brush = new SolidBrush(color);
		}
	} // class Border
} // namespace
