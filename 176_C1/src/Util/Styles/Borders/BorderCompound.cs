/*
 * Stacks two borders into one. The outer border is painted on the full rectangle and the inner one
 * inside the outer's margins, so their insets add up. Before each Render, UpdateRadiuses copies
 * this object's corner radii and outer flag to both children. It also gives each child the other's
 * colour as its corner blend colour. Thickness is forwarded to both children, and AddOuter or
 * AddInner grow the stack by nesting further compounds.
 */
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	class BorderCompound : Border
	{
        protected internal Border m_Outer;
        protected internal Border m_Inner;
        /// <summary>
        /// Reported by Color. Render here draws only the children.
        /// </summary>
        protected internal Color m_Color = System.Drawing.SystemColors.Control;

		/// <summary>
		/// For subclasses that create m_Outer and m_Inner themselves.
		/// </summary>
		protected BorderCompound()
		{
		}

        private int _adjustColorByte(int b)
        { 
            if (b < 0)   return 0;
            if (b > 255) return 255;
            return b;
        }

        /// <summary>
        /// Shifts R, G and B by the same amount, clamping each to 0..255, and keeps alpha.
        /// </summary>
        private Color _adjustedColor(Color c, int adjustment)
        {
            return Color.FromArgb(c.A, 
                _adjustColorByte(c.R + adjustment),
                _adjustColorByte(c.G + adjustment),
                _adjustColorByte(c.B + adjustment));
        }

        /// <summary>
        /// An Empty colour falls back to system colours. Otherwise light and dark are the colour 96
        /// steps up and down: (100,150,200) gives (196,246,255) and (4,54,104).
        /// </summary>
        public void getLightAndDark(Color c, out Color light, out Color dark)
        {
            if (c.IsEmpty)
            {
                light = System.Drawing.SystemColors.ControlLightLight;
            }
            else
            {
                light = _adjustedColor(c, 96);
            }

            if (c.IsEmpty)
            {
                dark = System.Drawing.SystemColors.ControlDark;
            }
            else
            {
                dark = _adjustedColor(c, -96);
            }
        }

        /// <summary>
        /// Disposes only the two children; Border.Dispose is not called.
        /// </summary>
        public override void Dispose()
        {
            m_Outer.Dispose();
            m_Inner.Dispose();
        }

		public BorderCompound(Border outer, Border inner)
		{
			m_Outer = outer;
			m_Inner = inner;
		}

        /// <summary>
        /// The new border becomes outermost, wrapping the current outer stack.
        /// </summary>
        public virtual void AddOuter(Border b)
        {
            if(m_Outer == null)
            {
                m_Outer = b;
                return;
            }
            m_Outer = new BorderCompound(b, m_Outer);
        }

        /// <summary>
        /// The new border becomes innermost, nested inside the current inner stack.
        /// </summary>
        public virtual void AddInner(Border b)
        {
            if(m_Inner == null)
            {
                m_Inner = b;
                return;
            }
            m_Inner = new BorderCompound(m_Inner, b);
        }

        public override bool IsOpaque() 
        { 
            return m_Outer.IsOpaque() && m_Inner.IsOpaque(); 
        }

        public override System.Drawing.Printing.Margins GetInsets()
        {
            System.Drawing.Printing.Margins o = m_Outer.GetInsets(),
                i = m_Inner.GetInsets();
            return new System.Drawing.Printing.Margins(o.Left + i.Left, o.Right + i.Right, o.Top + i.Top, o.Bottom + i.Bottom);
        }

        public override Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public override int Thickness
        {
            get { return m_Outer.Thickness; }
            // Each child rescales its own insets to the new value.
            set 
            { 
                m_Outer.Thickness = value;
                m_Inner.Thickness = value;
            }
        }

        public override void Render(Graphics g, Rectangle r)
        {
            // The children read their own radius fields, so the radii must be copied down before
            // they draw.
            UpdateRadiuses();
            m_Outer.Render(g,r);
            // The inner border gets the outer border's margins only, with no corner allowance.
            m_Inner.Render(g, m_Outer.InnerRectInternal(r));
        }
        internal void UpdateRadiuses()
        {
            m_Outer.m_isOuter = m_isOuter;
            m_Inner.m_isOuter = m_isOuter;
            m_Outer.m_rad0 = m_rad0;
            m_Inner.m_rad0 = m_rad0;
            m_Outer.m_rad1 = m_rad1;
            m_Inner.m_rad1 = m_rad1;
            m_Outer.m_rad2 = m_rad2;
            m_Inner.m_rad2 = m_rad2;
            m_Outer.m_rad3 = m_rad3;
            m_Inner.m_rad3 = m_rad3;
            // Cross-links the colours so each child's corner gradient fades into the other child's
            // colour.
            m_Outer.m_color2 = m_Inner.Color;
            m_Inner.m_color2 = m_Outer.Color;
        }
	}
}
