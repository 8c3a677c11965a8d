// GDI font installing members the print library's embedded fonts (217's src/FenleVel/FontProcessing/FontInstalling.cs)
// call: a font from memory, private to the process, or from a file. On Mono there is no gdi32: nothing is installed
// (the handle is zero, no font is added) and removing does nothing.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public static IntPtr AddFontMemResourceEx(IntPtr fontData, int length, IntPtr reserved, ref int fontsAdded)
        {
            if (IsMono)
            {
                fontsAdded = 0;
                return IntPtr.Zero;
            }
            return NativeAddFontMemResourceEx(fontData, (uint)length, reserved, ref fontsAdded);
        }

        public static bool RemoveFontMemResourceEx(IntPtr handle) => !IsMono && NativeRemoveFontMemResourceEx(handle);

        public static int AddFontResource(string fileName) => IsMono ? 0 : NativeAddFontResource(fileName);

        public static bool RemoveFontResource(string fileName) => !IsMono && NativeRemoveFontResource(fileName);

        [DllImport("gdi32.dll", EntryPoint = "AddFontMemResourceEx")]
        private static extern IntPtr NativeAddFontMemResourceEx(IntPtr fontData, uint length, IntPtr reserved, ref int fontsAdded);
        [DllImport("gdi32.dll", EntryPoint = "RemoveFontMemResourceEx")]
        private static extern bool NativeRemoveFontMemResourceEx(IntPtr handle);
        [DllImport("gdi32.dll", EntryPoint = "AddFontResource", CharSet = CharSet.Auto)]
        private static extern int NativeAddFontResource(string fileName);
        [DllImport("gdi32.dll", EntryPoint = "RemoveFontResource", CharSet = CharSet.Auto)]
        private static extern bool NativeRemoveFontResource(string fileName);
    }
}
