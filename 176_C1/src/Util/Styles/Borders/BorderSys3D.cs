/*
 * Two-tone border painted with fixed system colours. The outer part covers the right and bottom
 * and the inner part covers the left and top. The isRaised flag decides which of the two gets the
 * dark colour.
 */
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	class BorderSys3D : BorderCompound
	{
        private int my_thickness = 1;
        internal void _init(Color c, int thickness, bool isRaised)
        {
            Color l = SystemColors.ControlLightLight;
            Color d= SystemColors.ControlDarkDark;

            // The given colour is only stored and reported; it does not tint the children.
            m_Color = c;
            m_beveled = false;

            if(isRaised)
            {
                m_Outer = new Border(d, 0, 1, 0, 1);
                m_Inner = new Border(l, 1, 0, 1, 0);
                m_BorderStyle = BorderStyleEnum.Raised;
            }
            else
            {
                m_Inner = new Border(d, 1, 0, 1, 0);
                m_Outer = new Border(l, 0, 1, 0, 1);
                m_BorderStyle = BorderStyleEnum.Inset;
            }
			base.Thickness = thickness;
            my_thickness = thickness;
        }

        public override Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public override int Thickness
        {
            get { return my_thickness; }
            // Clamps the value to at least 1 and keeps its own copy, then the base setter rescales
            // both children.
            set { 
                if(value <= 0) value = 1;
                my_thickness = value;
                base.Thickness = value;
            }
        }

    }
}
