/*
 * Computes one display scale factor when the type is initialized, from the average of the screen's
 * horizontal and vertical DPI divided by 96, and scales integers, sizes and thicknesses by it.
 */
using System;
using System.Drawing;
using C1.Util.Win;

namespace C1.Win.ExpressionEditor.Util
{
	internal static class HighDpiHelper
	{
		static HighDpiHelper()
		{
			var hdc = Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			var dpix = Win32.GetDeviceCaps(hdc, 88); // LOGPIXELSX
			var dpiy = Win32.GetDeviceCaps(hdc, 90); // LOGPIXELSY
			Win32.DeleteDC(hdc);

			// For example, 144 DPI on both axes gives 288 / 192 = 1.5; the static constructor runs
			// after the 1.0f initializer, so this value replaces it.
			ScaleFactor = (float)(dpix + dpiy) / (2 * 96);
		}

		public static float ScaleFactor { get; private set; } = 1.0f;

		internal static int Scale(int n)
		{
			// Adds 0.4995 away from zero and then truncates: at a factor of 1.5, 5 becomes 7.9995
			// and so 7, so exact halves round toward zero.
			return (int)((ScaleFactor * n) + (n > 0 ? 0.4995f : -0.4995f));
		}

		internal static int Scale(float n)
		{
			return (int)((ScaleFactor * n) + (n > 0 ? 0.4995f : -0.4995f));
		}

		internal static Size Scale(int w, int h)
		{
			return new Size(Scale(w), Scale(h));
		}

		internal static Size Scale(Size size)
		{
			return Scale(size.Width, size.Height);
		}

		internal static C1.Framework.Thickness Scale(int left, int top, int right, int bottom)
		{
			return new C1.Framework.Thickness(Scale(left), Scale(top), Scale(right), Scale(bottom));
		}

		internal static C1.Framework.Thickness Scale(C1.Framework.Thickness padding)
		{
			return Scale(padding.Left, padding.Top, padding.Right, padding.Bottom);
		}

		internal static Size GetSize(int size)
		{
			size = Scale(size);
			return new Size(size, size);
		}
	}
}
