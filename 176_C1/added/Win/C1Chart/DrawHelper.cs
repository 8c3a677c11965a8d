// DrawHelper: keeps the chart's picture while the user drags a zoom rectangle so Interaction can
// restore the parts it shaded; used by Interaction and held by no file. Written from its calls.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Win.C1Chart
{
	internal class DrawHelper : IDisposable
	{
		Image _image;

		internal DrawHelper(C1Chart chart)
		{
			_image = chart.GetImage();
		}

		internal void RestoreImage(Graphics g, Region region)
		{
			Region old = g.Clip;
			g.Clip = region;
			g.DrawImageUnscaled(_image, 0, 0);
			g.Clip = old;
		}

		public void Dispose()
		{
			if (_image != null)
				_image.Dispose();
			_image = null;
		}

		[DllImport("gdi32.dll")]
		static extern int GetDeviceCaps(IntPtr hdc, int index);

		/// <summary>Physical over logical screen height: the display scaling a DPI-unaware process sees; 1 where it cannot be read.</summary>
		internal static float GetScreenScalingFactor()
		{
			try
			{
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					IntPtr hdc = g.GetHdc();
					try
					{
						int logical = GetDeviceCaps(hdc, 10);   // VERTRES
						int physical = GetDeviceCaps(hdc, 117); // DESKTOPVERTRES
						return logical > 0 && physical > 0 ? (float)physical / logical : 1f;
					}
					finally
					{
						g.ReleaseHdc(hdc);
					}
				}
			}
			catch (Exception)
			{
				return 1f;
			}
		}
	}
}
