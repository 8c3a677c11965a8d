// Win32 members the PDF library's metafile converter (116_C1Pdf/src/PdfMetafileConverter.cs) and its writer
// (116_C1Pdf/added/C1PdfDocument.*.cs) call: a device-independent bitmap stretched onto a bitmap's DC, and the glyph indices of a
// font's characters. On Mono, where gdi32 is absent, nothing is drawn and no glyph index is found.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public static int SetStretchBltMode(IntPtr hdc, int mode) => IsMono ? 0 : NativeSetStretchBltMode(hdc, mode);

        public static int StretchDIBits(IntPtr hdc, int xDest, int yDest, int destWidth, int destHeight, int xSrc, int ySrc,
            int srcWidth, int srcHeight, IntPtr bits, IntPtr bitmapInfo, int usage, int rop)
            => IsMono ? 0 : NativeStretchDIBits(hdc, xDest, yDest, destWidth, destHeight, xSrc, ySrc, srcWidth, srcHeight, bits, bitmapInfo, usage, rop);

        /// <summary>The glyph indices of characters in the font selected into a DC (0xFFFF where a character has none).</summary>
        public static int GetGlyphIndices(IntPtr hdc, string text, ushort[] indices)
            => IsMono ? -1 : NativeGetGlyphIndices(hdc, text, text.Length, indices, 1);

        [DllImport("gdi32.dll", EntryPoint = "SetStretchBltMode")]
        private static extern int NativeSetStretchBltMode(IntPtr hdc, int mode);

        [DllImport("gdi32.dll", EntryPoint = "StretchDIBits")]
        private static extern int NativeStretchDIBits(IntPtr hdc, int xDest, int yDest, int destWidth, int destHeight, int xSrc, int ySrc,
            int srcWidth, int srcHeight, IntPtr bits, IntPtr bitmapInfo, int usage, int rop);

        [DllImport("gdi32.dll", EntryPoint = "GetGlyphIndicesW", CharSet = CharSet.Unicode)]
        private static extern int NativeGetGlyphIndices(IntPtr hdc, string text, int count, [Out] ushort[] indices, int flags);
    }
}
