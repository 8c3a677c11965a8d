// GDI members the theme designer's font list (074_GardeRel's FontListBox, which 080 reads too) draws its rows
// with: each font's name in its own face. On Mono, where gdi32 is absent, they do nothing and answer as GDI does
// when it fails (no font, no extent, nothing drawn), so the list keeps its rows and icons without the names.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int TRANSPARENT = 1;
        public const int DT_LEFT = 0x0;
        public const int DT_VCENTER = 0x4;
        public const int DT_SINGLELINE = 0x20;
        public const int DT_END_ELLIPSIS = 0x8000;

        public static int SetTextColor(IntPtr hdc, int color)
            => IsMono ? 0 : NativeSetTextColor(hdc, color);

        public static int SetBkMode(IntPtr hdc, int mode)
            => IsMono ? 0 : NativeSetBkMode(hdc, mode);

        public static IntPtr CreateFontIndirect(LOGFONT logFont)
            => IsMono ? IntPtr.Zero : NativeCreateFontIndirect(logFont);

        public static bool GetTextExtentPoint32(IntPtr hdc, string text, int length, ref Size size)
            => !IsMono && NativeGetTextExtentPoint32(hdc, text, length, ref size);

        public static int DrawText(IntPtr hdc, string text, int length, ref RECT rect, int format)
            => IsMono ? 0 : NativeDrawText(hdc, text, length, ref rect, format);

        public static bool GetTextMetrics(IntPtr hdc, ref TEXTMETRIC tm)
        {
            if (IsMono)
                return false;
            return NativeGetTextMetrics(hdc, out tm);
        }

        [DllImport("gdi32.dll", EntryPoint = "SetTextColor")]
        private static extern int NativeSetTextColor(IntPtr hdc, int color);

        [DllImport("gdi32.dll", EntryPoint = "SetBkMode")]
        private static extern int NativeSetBkMode(IntPtr hdc, int mode);

        [DllImport("gdi32.dll", EntryPoint = "CreateFontIndirect", CharSet = CharSet.Auto)]
        private static extern IntPtr NativeCreateFontIndirect([In] LOGFONT logFont);

        [DllImport("gdi32.dll", EntryPoint = "GetTextExtentPoint32W", CharSet = CharSet.Unicode)]
        private static extern bool NativeGetTextExtentPoint32(IntPtr hdc, string text, int length, ref Size size);

        [DllImport("user32.dll", EntryPoint = "DrawTextW", CharSet = CharSet.Unicode)]
        private static extern int NativeDrawText(IntPtr hdc, string text, int length, ref RECT rect, int format);
    }
}
