// Win32 constants the theme designer of the C1.Win.Themes edition (074_GardeRel) uses beside
// 080's members (Win32.GardeRel.cs).
namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int HWND_MESSAGE = -3;
        public const int WM_DRAWCLIPBOARD = 0x0308;
    }
}
