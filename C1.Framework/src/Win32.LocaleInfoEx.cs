// Native members the report engine (090_C1WinFlexReport, C1.Win.FlexReport) calls: a locale's information by locale
// name (its default paper size, its country abbreviation). Where the Windows API is not there (Mono on Linux) the
// answer is "nothing" (0), which the report's page layout takes as an unknown locale.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        [DllImport("kernel32.dll", EntryPoint = "GetLocaleInfoEx", CharSet = CharSet.Unicode)]
        private static extern int NativeGetLocaleInfoEx(string lpLocaleName, uint LCType, StringBuilder lpLCData, int cchData);

        /// <summary>GetLocaleInfoEx: the number of characters written to the buffer, or 0 when there is no answer.</summary>
        internal static int GetLocaleInfoEx(string lpLocaleName, uint LCType, StringBuilder lpLCData, int cchData)
        {
            try
            {
                return NativeGetLocaleInfoEx(lpLocaleName, LCType, lpLCData, cchData);
            }
            catch (DllNotFoundException)
            {
                return 0;
            }
            catch (EntryPointNotFoundException)
            {
                return 0;
            }
        }
    }
}
