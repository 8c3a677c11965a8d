/*
 * A raised ring outside an inset ring, each one pixel per side.
 */
using System.Drawing.Printing;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderFillet : BorderCompound
	{
		public BorderFillet()
		{
			
			m_Outer = new BorderRaised();
			m_Inner = new BorderInset(); 
			m_borderType = BorderTypeEnum.Fillet;
		}
	}
}
