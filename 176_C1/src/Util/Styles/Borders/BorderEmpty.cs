/*
 * Reserves space like a border but draws nothing. Its style is Empty, which makes Render return at
 * once, and it holds no brush, so IsOpaque is false.
 */
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	class BorderEmpty : Border
	{
        private Color m_Color = Color.Black;

        private void _init(Color color, int left, int right, int top, int bottom)
        {
            // An Empty colour keeps the default black.
            if(color != System.Drawing.Color.Empty) m_Color = color;
            m_Insets = new System.Drawing.Printing.Margins(left, right, top, bottom); 
            m_BorderStyle = BorderStyleEnum.Empty;
        }

        public BorderEmpty(int thickness)
        {
            _init(Color.Empty, thickness, thickness, thickness, thickness);
            m_Thickness = thickness;
        }
		public BorderEmpty(int left, int right, int top, int bottom)
		{
			// Thickness stays at 1 here, so a later Thickness change scales each side from that
			// value.
			_init(Color.Empty, left, right, top, bottom);
		}
		public BorderEmpty(Color color, int thickness)
        {
			_init(color, thickness, thickness, thickness, thickness);
            m_Thickness = thickness;
        }
        public override Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
	}
}
