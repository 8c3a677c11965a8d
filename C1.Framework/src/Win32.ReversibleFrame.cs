using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    // The GDI calls the preview's thumbnail navigator (part 026) draws its reversible frame with.
    internal static partial class Win32
    {
        [DllImport("gdi32.dll", EntryPoint = "SetROP2")] private static extern int NativeSetROP2(IntPtr hdc, int mode);
        [DllImport("gdi32.dll", EntryPoint = "FillRgn")] private static extern bool NativeFillRgn(IntPtr hdc, IntPtr hrgn, IntPtr hbr);

        /// <summary>A color as a Win32 COLORREF (0x00BBGGRR).</summary>
        public static int ColorToWin32(Color color) => ColorTranslator.ToWin32(color);

        public static IntPtr CreateSolidBrush(int color) => IsMono ? IntPtr.Zero : NativeCreateSolidBrush(color);

        // Mono: no GDI device contexts; the mix mode stays as it was (returns the default R2_COPYPEN).
        public static int SetROP2(IntPtr hdc, int mode) => IsMono ? 13 : NativeSetROP2(hdc, mode);

        // Mono: nothing is filled.
        public static bool FillRgn(IntPtr hdc, IntPtr hrgn, IntPtr hbr) => !IsMono && NativeFillRgn(hdc, hrgn, hbr);

        // The preview pane's selection (inverted rectangles) and the preview control's double-buffered navigation pane.
        [DllImport("user32.dll", EntryPoint = "InvertRect")] private static extern bool NativeInvertRect(IntPtr hdc, ref RECT rect);

        // The preview's glyph manager posts itself a message (with an unsigned message number) to refresh its glyphs
        // once a component change is applied. Mono: nothing is posted.
        public static bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam) => !IsMono && PostMessage(hWnd, (int)msg, wParam, lParam);

        public const int GWL_EXSTYLE = -20;
        public const int WS_EX_COMPOSITED = 0x02000000;

        // Mono: no GDI device contexts; nothing is inverted.
        public static bool InvertRect(IntPtr hdc, ref RECT rect) => !IsMono && NativeInvertRect(hdc, ref rect);

        public partial struct RECT
        {
            /// <summary>Takes the edges of a rectangle.</summary>
            public void CopyFrom(Rectangle r)
            {
                left = r.Left;
                top = r.Top;
                right = r.Right;
                bottom = r.Bottom;
            }
        }
    }
}
