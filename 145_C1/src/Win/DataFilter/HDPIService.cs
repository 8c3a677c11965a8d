/*
 * Scales pixel values by the display DPI, read once in the static constructor from a display
 * information context as the mean of the horizontal and vertical DPI over 96.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.DataFilter
{
    internal static class HDPIService
    {
        static HDPIService()
        {
            _scaleFactor = 1;
            var dc = Win32.CreateIC("DISPLAY", System.IntPtr.Zero, System.IntPtr.Zero, System.IntPtr.Zero);
            var dpiX = Win32.GetDeviceCaps(dc, Win32.LOGPIXELSX);
            var dpiY = Win32.GetDeviceCaps(dc, Win32.LOGPIXELSY);
            Win32.DeleteDC(dc);
            // At 96 DPI on both axes the factor is 1; at 144 on both it is 1.5.
            _scaleFactor = (dpiX + dpiY)/(2.0f*96);
        }

        public static int Scale(int n)
        {
            // Factor 1.25 with n = 3 gives 3.75 + 0.4995, truncated to 4; n = -3 gives -4; n = 0
            // gives 0.
            return (int)(_scaleFactor*n +  (n>0 ? 0.4995f : -0.4995f));  // round half away from zero
        }

        public static Size ScaleSize(Size size)
        {
            return new Size(Scale(size.Width), Scale(size.Height));
        }

        private static readonly float _scaleFactor;
    }
}
