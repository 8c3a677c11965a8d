/*
 * A one-pixel border: light on the right and bottom in the outer part, dark on the left and top in
 * the inner part.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderInset : BorderCompound
	{
		public BorderInset()
		{
			m_Outer = new Border(SystemColors.ControlLightLight, 0, 1, 0, 1);
			m_Inner = new Border(SystemColors.ControlDark, 1, 0, 1, 0);
			m_borderType = BorderTypeEnum.Inset;
		}

	}
}
