/*
 * Sys3D border in its Inset arrangement, one pixel thick unless a thickness is given.
 */
namespace C1.Util.Styles.Borders
{
	class BorderInset : BorderSys3D
	{
		public BorderInset()
        {
			_init(System.Drawing.Color.Empty, 1, false);
        }
		public BorderInset(System.Drawing.Color color, int thickness)
		{
			_init(color, thickness, false);
        }
	}
}
