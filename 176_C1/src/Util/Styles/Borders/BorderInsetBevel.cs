/*
 * Builds a two-tone bevel from one colour. A light outer border covers the right and bottom, and a
 * dark inner border covers the left and top.
 */
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	class BorderInsetBevel : BorderCompound
	{
        public BorderInsetBevel()
        {
			_init(Color.Empty, 1);
        }

        public BorderInsetBevel(int thickness)
        {
			_init(Color.Empty, thickness);
        }

        public BorderInsetBevel(Color color, int thickness)
        {
			_init(color, thickness);
        }

        private void _init(Color c, int thickness)
        {
            Color light, dark;
            getLightAndDark(c, out light, out dark);
            // Kept as given, even when Empty, while the children use the derived light and dark
            // colours.
            m_Color = c;
            m_beveled = true;
            m_Outer = new Border(light, 0, 1, 0, 1);
            m_Inner = new Border(dark, 1, 0, 1, 0);
            // Goes through BorderCompound.Thickness, which rescales both one-pixel children.
            base.Thickness = thickness;
            m_BorderStyle = BorderStyleEnum.InsetBevel;
        }

        public override Color Color
        {
            get { return m_Color; }
            set 
            {
                // Derives new light and dark colours and recolours both children.
                Color light, dark;
                getLightAndDark(value, out light, out dark);
                m_Outer.Color = light;
                m_Inner.Color = dark;
                m_Color = value; 
            }
        }
	}
}
