// Win32 members the print library's metafile hyperlink helpers (217's src/FenleVel/C1DocumentSource.cs) call: a GDI
// comment record written into a metafile device context, GDI text output and the text colour, and the EMR_EXTTEXTOUTW
// record read back from a metafile (the bounds of the text drawn). On Mono, where gdi32 is absent, nothing is written
// or drawn and the calls answer as GDI does when it fails.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        /// <summary>The EMRTEXT part of a text record: where the text is and how it is stored in the record.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EMRTEXT
        {
            public POINT ptlReference;
            public uint nChars;
            public uint offString;
            public uint fOptions;
            public RECT rcl;
            public uint offDx;
        }

        /// <summary>An EMR_EXTTEXTOUTW record's data after its record type and size (as a metafile enumeration hands it).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EMREXTTEXTOUTW
        {
            public RECT rclBounds;
            public uint iGraphicsMode;
            public float exScale;
            public float eyScale;
            public EMRTEXT emrtext;
        }

        public static bool GdiComment(IntPtr hdc, uint size, IntPtr data)
            => !IsMono && NativeGdiComment(hdc, size, data);

        public static int GetTextColor(IntPtr hdc)
            => IsMono ? 0 : NativeGetTextColor(hdc);

        public static bool ExtTextOut(IntPtr hdc, int x, int y, int options, RECT[] rect, string text, int count, int[] dx)
            => !IsMono && NativeExtTextOut(hdc, x, y, options, rect, text, count, dx);

        [DllImport("gdi32.dll", EntryPoint = "GdiComment")]
        private static extern bool NativeGdiComment(IntPtr hdc, uint size, IntPtr data);

        [DllImport("gdi32.dll", EntryPoint = "GetTextColor")]
        private static extern int NativeGetTextColor(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "ExtTextOutW", CharSet = CharSet.Unicode)]
        private static extern bool NativeExtTextOut(IntPtr hdc, int x, int y, int options, RECT[] rect, string text, int count, int[] dx);
    }
}
