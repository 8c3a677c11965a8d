/*
 * Builds a two-tone bevel from one colour. A dark outer border covers the right and bottom and a
 * light inner border covers the left and top, the reverse of the inset bevel.
 */
using System.Drawing;


namespace C1.Util.Styles.Borders
{
	class BorderRaisedBevel : BorderCompound
	{
        public BorderRaisedBevel()
        {
			_init(Color.Empty, 1);
        }

        public BorderRaisedBevel(int thickness)
        {
			_init(Color.Empty, thickness);
        }

        public BorderRaisedBevel(Color color, int thickness)
        {
			_init(color, thickness);
        }

        private void _init(Color c, int thickness)
        {
            Color light, dark;
            getLightAndDark(c, out light, out dark);
            m_Color = c;
            m_beveled = true;
            m_Outer = new Border(dark, 0, 1, 0, 1);
            m_Inner = new Border(light, 1, 0, 1, 0);
            // Goes through BorderCompound.Thickness, which rescales both one-pixel children.
            base.Thickness = thickness;
            m_BorderStyle = BorderStyleEnum.RaisedBevel;
        }

        public override Color Color
        {
            get { return m_Color; }
            set 
            {
                // Derives new light and dark colours and recolours both children.
                Color light, dark;
                getLightAndDark(value, out light, out dark);
                m_Outer.Color = dark;
                m_Inner.Color = light;
                m_Color = value; 
            }
        }
	}
}
