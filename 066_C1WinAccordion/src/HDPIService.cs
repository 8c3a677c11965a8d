/*
 * Reads the display's horizontal and vertical logical DPI once, in the static constructor. It
 * scales integer pixel values by the sum of the two divided by 192.
 */
using System.Drawing;
using C1.Util.Win;

namespace C1.Win.Accordion
{
    internal static class HDPIService
    {
        private static readonly float _scaleFactor;

        static HDPIService()
        {
            _scaleFactor = 1f;
            var ptr = Win32.CreateIC("DISPLAY", System.IntPtr.Zero, System.IntPtr.Zero, System.IntPtr.Zero);
            var ppiX = Win32.GetDeviceCaps(ptr, (int)Win32.DeviceCap.LOGPIXELSX);
            var ppiY = Win32.GetDeviceCaps(ptr, (int)Win32.DeviceCap.LOGPIXELSY);
            Win32.DeleteDC(ptr);
            
            _scaleFactor = (ppiX + ppiY) / 192.0f;
        }

        public static int Scale(int n)
        {
            // With a factor of 1.5, Scale(9) gives (int)13.9995, which is 13. The 0.4995 offset
            // means exact halves round toward zero, and negative inputs mirror positive ones.
            return (int)(_scaleFactor * n + (n > 0 ? 0.4995f : -0.4995f));
        }

        public static Size ScaleSize(Size size)
        {
            return new Size(Scale(size.Width), Scale(size.Height));
        }
    }
}
