// Native members the FlexViewer (065_C1, C1.Win.FlexViewer) calls: reading a locale's information string into a
// caller's buffer (its length in characters with the terminating null; with no buffer, the length needed).
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        [DllImport("kernel32.dll", EntryPoint = "GetLocaleInfoW", CharSet = CharSet.Unicode)]
        internal static extern unsafe int GetLocaleInfoUnsafe(uint Locale, uint LCType, char* lpLCData, int cchData);
    }
}
