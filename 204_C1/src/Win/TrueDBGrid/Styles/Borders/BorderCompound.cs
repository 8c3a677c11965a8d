/*
 * Two borders stacked: the outer one is drawn on the full rectangle and the inner one inside the
 * outer's InnerRect, so the insets add up. Both parts must be set before IsOpaque, GetInsets or
 * Render is called.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderCompound : Border
	{
		protected Border m_Outer;
		protected Border m_Inner;

		protected BorderCompound()
		{
		}

		public BorderCompound(Border outer, Border inner) 
		{
			m_Outer = outer;
			m_Inner = inner;
		}

		/// <summary>
		/// The existing outer border is wrapped, so b becomes the outermost layer.
		/// </summary>
		public void AddOuter(Border b)
		{
			if (m_Outer == null) 
				m_Outer = b;
			else
				m_Outer = new BorderCompound(b, m_Outer);
		}

		/// <summary>
		/// The existing inner border is wrapped, so b becomes the innermost layer.
		/// </summary>
		public void AddInner (Border b)
		{
			if (m_Inner == null) 
				m_Inner = b;
			else
				m_Inner = new BorderCompound(m_Inner,b);
		}

		public override bool IsOpaque() 
		{
			return m_Outer.IsOpaque() && m_Inner.IsOpaque();
		}

		public override Margins GetInsets() 
		{
			Margins o = m_Outer.GetInsets();
			Margins i = m_Inner.GetInsets();

			return new Margins(
				o.Left + i.Left, o.Right + i.Right,
				o.Top + i.Top, o.Bottom + i.Bottom);
		}
		/// <summary>
		/// Right and bottom go to the outer part and left and top to the inner part; the other
		/// sides keep their values. For example, parts (0,1,0,1) and (1,0,1,0) set to 2 all round
		/// become (0,2,0,2) and (2,0,2,0).
		/// </summary>
		internal override void SetInsets(Margins m) 
		{
			Margins o, i;
			
			o = m_Outer.GetInsets();
			i = m_Inner.GetInsets();

			o.Right = m.Right;
			o.Bottom = m.Bottom;
			i.Left = m.Left;
			i.Top = m.Top;

			m_Outer.SetInsets(o);
			m_Inner.SetInsets(i);
		}

		public override void Render(Graphics g, Rectangle r) 
		{
			m_Outer.Render(g, r);
			r = m_Outer.InnerRect(r);
			m_Inner.Render(g, r);
		}
	} // class BorderCompound
} // namespace
