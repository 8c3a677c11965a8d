using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.FlexGrid.Util.BaseControls
{
	// The frame painting WM_NCPAINT uses: the themed (XP) border over the system frame, and the
	// release of the frame's device context.
	public abstract partial class ScrollableControl
	{
		/// <summary>Pixels per inch of the screen the grid draws on (Control.DeviceDpi is not on every runtime).</summary>
		[System.ComponentModel.Browsable(false)]
		public new int DeviceDpi => C1.Framework.Element.ScreenDpi;

		private void DrawFlatNCBorder(IntPtr hdc)
		{
			if (hdc == IntPtr.Zero)
				return;
			using (Graphics g = Graphics.FromHdc(hdc))
				XpTheme.DrawBorder(g, new Rectangle(0, 0, Width, Height), Enabled);
		}

		private void ReleaseHdc(ref Message m, IntPtr hdc)
		{
			if (hdc != IntPtr.Zero)
				Win32.ReleaseDC(m.HWnd, hdc);
		}
	}
}
