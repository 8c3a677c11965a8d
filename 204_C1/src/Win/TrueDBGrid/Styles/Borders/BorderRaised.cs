/*
 * A one-pixel border: dark on the right and bottom, light on the left and top.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderRaised : BorderCompound
	{
		public BorderRaised()
		{
			m_Outer = new Border(SystemColors.ControlDark, 0, 1, 0, 1);
			m_Inner = new Border(SystemColors.ControlLightLight, 1, 0, 1, 0);
			m_borderType = BorderTypeEnum.Raised;
		}
	}
}
