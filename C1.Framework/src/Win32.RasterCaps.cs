// The GetDeviceCaps index of the raster capabilities, as the int 217's full print document passes it
// when it checks that a printer can serve as the measurement device (with RC_BITBLT, Win32.Printing.cs).
namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int RASTERCAPS = (int)DeviceRasterCapabilities.RASTERCAPS;
    }
}
