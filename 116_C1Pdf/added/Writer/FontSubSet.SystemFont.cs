// Written for the build from the print library's callers (217's EmbeddedFontCollection and EmbeddedFont): the
// font subset of a System.Drawing font and the font file's data behind it. GDI gives the data (GetFontData); on Mono
// there is no gdi32, so only a subset registered for the font's name and style is found there.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Util
{
    internal abstract partial class FontSubSet
    {
        static readonly bool s_isMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// The subset of a font: the one registered for its name and style, else one over the font file's data
        /// (registered under that key); null when neither can be had.
        /// </summary>
        internal static FontSubSet GetFontSubSet(Font font)
        {
            if (font == null)
                throw new ArgumentNullException("font");
            FontKey key = new FontKey(font.Name, font.Bold, font.Italic);
            FontSubSet subSet = GetFontSubSet(key);
            if (subSet != null)
                return subSet;
            byte[] data = GetFontData(font);
            if (data == null)
                return null;
            subSet = RawFontSubSet.GetFontSubSet(data);
            SetFontSubSet(key, subSet);
            return subSet;
        }

        /// <summary>The whole font file of a font (a collection's file for a face of a collection), or null without GDI.</summary>
        internal static byte[] GetFontData(Font font)
        {
            if (s_isMono)
                return null;
            IntPtr dc = CreateCompatibleDC(IntPtr.Zero);
            IntPtr hfont = font.ToHfont();
            IntPtr old = SelectObject(dc, hfont);
            try
            {
                // The 'ttcf' table is the whole file of a font collection; table 0 the whole file of a single font.
                uint table = 0x66637474;
                uint size = GetFontData(dc, table, 0, null, 0);
                if (size == GDI_ERROR)
                {
                    table = 0;
                    size = GetFontData(dc, table, 0, null, 0);
                }
                if (size == GDI_ERROR || size == 0)
                    return null;
                byte[] data = new byte[size];
                return GetFontData(dc, table, 0, data, size) == size ? data : null;
            }
            finally
            {
                SelectObject(dc, old);
                DeleteObject(hfont);
                DeleteDC(dc);
            }
        }

        const uint GDI_ERROR = 0xFFFFFFFF;

        [DllImport("gdi32.dll")]
        static extern uint GetFontData(IntPtr hdc, uint table, uint offset, byte[] buffer, uint length);
        [DllImport("gdi32.dll")]
        static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("gdi32.dll")]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr obj);
        [DllImport("gdi32.dll")]
        static extern bool DeleteDC(IntPtr hdc);
    }
}
