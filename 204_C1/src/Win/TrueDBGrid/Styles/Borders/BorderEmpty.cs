/*
 * A border with no brush that only reserves space. Only the uniform-thickness constructor marks
 * its type as Flat.
 */
using System.Drawing.Printing;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderEmpty : Border
	{
		public BorderEmpty(int thickness)
		{
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
			m_borderType = BorderTypeEnum.Flat;
		}

		public BorderEmpty(int left, int right, int top, int bottom)
		{
			m_Insets = new Margins(left, right, top, bottom);
		}
	}
}
