/*
 * A solid border with per-side thickness. Color.Empty falls back to the system ControlDark color.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderFlat : Border
	{
		public BorderFlat(Color color, int left, int right , int top, int bottom) 
			: base(color, left, right, top, bottom)
		{
			m_borderType = BorderTypeEnum.Flat;
			if (color == Color.Empty)
				m_Brush = new SolidBrush(SystemColors.ControlDark);
		}
	}
}
