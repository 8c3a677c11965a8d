// The system metric at a given DPI, which the newer ribbon's (120) form DPI helper reads (Windows 10 1607 and later);
// on Mono (no user32) the metric as GetSystemMetrics answers it.
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public static int GetSystemMetricsForDpi(int index, uint dpi) => IsMono ? GetSystemMetrics(index) : NativeGetSystemMetricsForDpi(index, dpi);

        [DllImport("user32.dll", EntryPoint = "GetSystemMetricsForDpi")] private static extern int NativeGetSystemMetricsForDpi(int index, uint dpi);
    }
}
