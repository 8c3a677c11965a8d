// Win32 members the PDF library's EUDC font (116_C1Pdf/src/PdfFontEUDC.cs) calls: a TrueType font's outline metrics
// (its embedding rights) and its characters' advances. On Mono, where gdi32 is absent, neither is had (0 / false).
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct PANOSE
        {
            public byte bFamilyType, bSerifStyle, bWeight, bProportion, bContrast, bStrokeVariation, bArmStyle, bLetterform, bMidline, bXHeight;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct OUTLINETEXTMETRIC
        {
            public uint otmSize;
            public TEXTMETRIC otmTextMetrics;
            public byte otmFiller;
            public PANOSE otmPanoseNumber;
            public uint otmfsSelection;
            public uint otmfsType;
            public int otmsCharSlopeRise, otmsCharSlopeRun, otmItalicAngle;
            public uint otmEMSquare;
            public int otmAscent, otmDescent;
            public uint otmLineGap, otmsCapEmHeight, otmsXHeight;
            public RECT otmrcFontBox;
            public int otmMacAscent, otmMacDescent;
            public uint otmMacLineGap, otmusMinimumPPEM;
            public POINT otmptSubscriptSize, otmptSubscriptOffset, otmptSuperscriptSize, otmptSuperscriptOffset;
            public uint otmsStrikeoutSize;
            public int otmsStrikeoutPosition, otmsUnderscoreSize, otmsUnderscorePosition;
            public IntPtr otmpFamilyName, otmpFaceName, otmpStyleName, otmpFullName;
        }

        /// <summary>The outline metrics of the TrueType font selected into a DC; 0 when there are none.</summary>
        public static uint GetOutlineTextMetrics(IntPtr hdc, uint size, ref OUTLINETEXTMETRIC metrics)
            => IsMono ? 0 : NativeGetOutlineTextMetrics(hdc, size, ref metrics);

        /// <summary>The advances of the characters from <paramref name="first"/> to <paramref name="last"/> of the font selected into a DC.</summary>
        public static bool GetCharWidth32(IntPtr hdc, char first, char last, int[] widths)
            => !IsMono && NativeGetCharWidth32(hdc, first, last, widths);

        [DllImport("gdi32.dll", EntryPoint = "GetOutlineTextMetricsW", CharSet = CharSet.Unicode)]
        private static extern uint NativeGetOutlineTextMetrics(IntPtr hdc, uint size, ref OUTLINETEXTMETRIC metrics);

        [DllImport("gdi32.dll", EntryPoint = "GetCharWidth32W", CharSet = CharSet.Unicode)]
        private static extern bool NativeGetCharWidth32(IntPtr hdc, uint first, uint last, [Out] int[] widths);
    }
}
