// The window border size at a DPI, for the grid's column picker (028), which fits its list inside its border.
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Util
{
    internal static partial class DpiHelper
    {
        /// <summary>The system's window border size (in the screen's DPI) scaled to <paramref name="dpi"/>.</summary>
        public static Size GetBorderSize(int dpi)
        {
            Size border = SystemInformation.BorderSize;
            int systemDpi = SystemDpi;
            if (dpi == systemDpi || systemDpi <= 0)
                return border;
            return new Size((int)System.Math.Round(border.Width * (double)dpi / systemDpi), (int)System.Math.Round(border.Height * (double)dpi / systemDpi));
        }
    }
}
