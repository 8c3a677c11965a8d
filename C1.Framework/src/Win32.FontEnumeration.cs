// Native font enumeration the font picker (166_C1, C1.Win.Input.Pickers) calls. On Mono, where gdi32
// is absent, the installed families are read from System.Drawing and handed to the callback the same way.
// Also Control.LogicalToDeviceUnits, which Mono's Windows Forms lacks: there the value is scaled to the screen's DPI.
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        /// <summary>The control's <c>LogicalToDeviceUnits</c>: a 96-DPI size in the pixels of the control's screen.</summary>
        public static int LogicalToDeviceUnits(Control control, int value)
            => IsMono ? (int)Math.Round(value * C1.Framework.Element.ScreenDpi / 96.0) : NativeLogicalToDeviceUnits(control, value);

        // Kept out of line, so Mono never compiles the call it lacks.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int NativeLogicalToDeviceUnits(Control control, int value) => control.LogicalToDeviceUnits(value);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LOGFONTW
        {
            public int lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
            public byte lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ENUMLOGFONTEX
        {
            public LOGFONTW elfLogFont;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string elfFullName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string elfStyle;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string elfScript;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NEWTEXTMETRIC
        {
            public int tmHeight, tmAscent, tmDescent, tmInternalLeading, tmExternalLeading, tmAveCharWidth, tmMaxCharWidth,
                tmWeight, tmOverhang, tmDigitizedAspectX, tmDigitizedAspectY;
            public char tmFirstChar, tmLastChar, tmDefaultChar, tmBreakChar;
            public byte tmItalic, tmUnderlined, tmStruckOut, tmPitchAndFamily, tmCharSet;
            public uint ntmFlags;
            public uint ntmSizeEM, ntmCellHeight, ntmAvgWidth;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FONTSIGNATURE
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public uint[] fsUsb;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)] public uint[] fsCsb;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NEWTEXTMETRICEX
        {
            public NEWTEXTMETRIC ntmTm;
            public FONTSIGNATURE ntmFontSig;
        }

        public delegate int EnumFontExDelegate(ref ENUMLOGFONTEX lpelfe, ref NEWTEXTMETRICEX lpntme, uint fontType, int lParam);

        [DllImport("gdi32.dll", EntryPoint = "EnumFontFamiliesExW", CharSet = CharSet.Unicode)]
        private static extern int NativeEnumFontFamiliesEx(IntPtr hdc, [In] LOGFONT lpLogfont, EnumFontExDelegate lpEnumFontFamExProc, IntPtr lParam, uint dwFlags);

        public static int EnumFontFamiliesEx(IntPtr hdc, LOGFONT lpLogfont, EnumFontExDelegate lpEnumFontFamExProc, IntPtr lParam, uint dwFlags)
        {
            if (!IsMono)
                return NativeEnumFontFamiliesEx(hdc, lpLogfont, lpEnumFontFamExProc, lParam, dwFlags);
            // Managed path: every installed family is reported once as a TrueType face (font type 4)
            // with the metrics System.Drawing gives for it.
            int result = 1;
            using (var fonts = new InstalledFontCollection())
            {
                foreach (FontFamily family in fonts.Families)
                {
                    var elf = new ENUMLOGFONTEX { elfFullName = family.Name, elfStyle = "", elfScript = "" };
                    elf.elfLogFont.lfFaceName = family.Name;
                    elf.elfLogFont.lfCharSet = 1;
                    var ntm = new NEWTEXTMETRICEX();
                    FontStyle style = family.IsStyleAvailable(FontStyle.Regular) ? FontStyle.Regular : FontStyle.Bold;
                    int em = family.GetEmHeight(style), spacing = family.GetLineSpacing(style);
                    int cell = family.GetCellAscent(style) + family.GetCellDescent(style);
                    ntm.ntmTm.ntmSizeEM = (uint)em;
                    ntm.ntmTm.tmHeight = cell;
                    ntm.ntmTm.tmInternalLeading = 0;
                    ntm.ntmTm.tmExternalLeading = Math.Max(0, spacing - cell);
                    result = lpEnumFontFamExProc(ref elf, ref ntm, 4u, lParam.ToInt32());
                    if (result == 0)
                        break;
                }
            }
            return result;
        }
    }
}
