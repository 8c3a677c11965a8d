/*
 * An inset ring outside a raised ring, each one pixel per side.
 */
using System.Drawing.Printing;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderGroove : BorderCompound
	{
		public BorderGroove()
		{
			m_Outer = new BorderInset();
			m_Inner = new BorderRaised();
			m_borderType = BorderTypeEnum.Groove;
		}

	}
}
