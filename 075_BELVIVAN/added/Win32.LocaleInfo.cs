// The native call the WPF report engine (037, Layout.cs) names on the document engine's Win32 class: a locale's
// information by locale name (its default paper size, its country abbreviation). Passed on to C1.Framework's
// C1.Util.Win.Win32 (0, no answer, where the Windows API is not there).
using System.Text;

namespace BELVIVAN.Document.Util.Win
{
    internal static class Win32
    {
        internal static int GetLocaleInfoEx(string lpLocaleName, uint LCType, StringBuilder lpLCData, int cchData)
        {
            return C1.Util.Win.Win32.GetLocaleInfoEx(lpLocaleName, LCType, lpLCData, cchData);
        }
    }
}
