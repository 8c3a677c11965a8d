/*
 * Sys3D border in its Raised arrangement, one pixel thick by default.
 */
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	class BorderRaised : BorderSys3D
	{
		public BorderRaised()
		{
			_init(Color.Empty, 1, true);
		}

		public BorderRaised(Color color, int thickness)
		{
			_init(color, thickness, true);
		}
	}
}
