namespace C1.Win.FlexGrid
{
	// Window-message and window-value numbers the grid's editors name without the Win32 prefix.
	internal static class Const
	{
		public const int GWL_HWNDPARENT = -8;
	}

	internal static class WM
	{
		public const int KEYDOWN = 0x0100;
	}
}
