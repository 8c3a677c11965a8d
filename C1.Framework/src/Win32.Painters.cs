// Win32 and visual-styles members the print library's control painters and line drawing call (217's
// src/FenleVel/PainterBase*.cs, StandardPainter.cs, WinXpPainter.cs, the Scalable* controls, LineDef.cs), with the
// part and state numbers of the visual-styles classes XPTheme (217's src/Util/Win/XPTheme.cs) draws by: frame
// controls, edges, system colours, geometric pens, stock objects, paths, metafile playback, the edit control's
// password character. On Mono, where gdi32/user32 are absent, the drawing calls draw nothing and answer 0 (or a null
// handle); nothing of the library's jobs reaches them there.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    /// <summary>States of the visual-styles BUTTON class's push button part.</summary>
    internal enum PUSHBUTTON { PBS_NORMAL = 1, PBS_HOT = 2, PBS_PRESSED = 3, PBS_DISABLED = 4, PBS_DEFAULTED = 5 }

    /// <summary>States of the visual-styles BUTTON class's radio button part.</summary>
    internal enum RADIOBUTTON
    {
        RBS_UNCHECKEDNORMAL = 1, RBS_UNCHECKEDHOT = 2, RBS_UNCHECKEDPRESSED = 3, RBS_UNCHECKEDDISABLED = 4,
        RBS_CHECKEDNORMAL = 5, RBS_CHECKEDHOT = 6, RBS_CHECKEDPRESSED = 7, RBS_CHECKEDDISABLED = 8,
    }

    /// <summary>States of the visual-styles BUTTON class's check box part.</summary>
    internal enum CHECKBOX
    {
        CBS_UNCHECKEDNORMAL = 1, CBS_UNCHECKEDHOT = 2, CBS_UNCHECKEDPRESSED = 3, CBS_UNCHECKEDDISABLED = 4,
        CBS_CHECKEDNORMAL = 5, CBS_CHECKEDHOT = 6, CBS_CHECKEDPRESSED = 7, CBS_CHECKEDDISABLED = 8,
        CBS_MIXEDNORMAL = 9, CBS_MIXEDHOT = 10, CBS_MIXEDPRESSED = 11, CBS_MIXEDDISABLED = 12,
    }

    /// <summary>States of the visual-styles EDIT class's text part.</summary>
    internal enum EDITTEXT { ETS_NORMAL = 1, ETS_HOT = 2, ETS_SELECTED = 3, ETS_DISABLED = 4, ETS_FOCUSED = 5, ETS_READONLY = 6 }

    /// <summary>States of the visual-styles COMBOBOX class's drop-down button.</summary>
    internal enum COMBOBOX { CBXS_NORMAL = 1, CBXS_HOT = 2, CBXS_PRESSED = 3, CBXS_DISABLED = 4 }

    /// <summary>Visual-styles class names (XPTheme opens theme data by the member's name).</summary>
    internal enum CLASSES { BUTTON, COMBOBOX, EDIT, TOOLBAR }

    internal static partial class Win32
    {
        // visual-styles parts
        public const int BP_PUSHBUTTON = 1;
        public const int BP_RADIOBUTTON = 2;
        public const int BP_CHECKBOX = 3;
        public const int EP_EDITTEXT = 1;
        public const int ETS_NORMAL = 1;

        // DrawFrameControl
        public const uint DFC_SCROLL = 3;
        public const uint DFC_BUTTON = 4;
        public const uint DFCS_SCROLLCOMBOBOX = 0x0005;
        public const uint DFCS_BUTTONCHECK = 0x0000;
        public const uint DFCS_BUTTONRADIO = 0x0004;
        public const uint DFCS_BUTTON3STATE = 0x0008;
        public const uint DFCS_INACTIVE = 0x0100;
        public const uint DFCS_PUSHED = 0x0200;
        public const uint DFCS_CHECKED = 0x0400;
        public const uint DFCS_HOT = 0x1000;
        public const uint DFCS_FLAT = 0x4000;

        // DrawEdge
        public const uint BDR_SUNKENOUTER = 0x0002;
        public const uint BDR_SUNKENINNER = 0x0008;
        public const uint BF_RECT = 0x000F;
        public const uint BF_ADJUST = 0x2000;

        // system colours
        public const int COLOR_BTNTEXT = 18;
        public const int COLOR_3DDKSHADOW = 21;
        public const int COLOR_3DLIGHT = 22;

        // DrawText (the rest are in Win32.FontListDrawing.cs)
        public const int DT_TOP = 0x0;
        public const int DT_CENTER = 0x1;
        public const int DT_RIGHT = 0x2;
        public const int DT_BOTTOM = 0x8;
        public const int DT_WORDBREAK = 0x10;
        public const int DT_NOPREFIX = 0x800;

        // pens and stock objects
        public const int PS_SOLID = 0;
        public const int PS_DASH = 1;
        public const int PS_DOT = 2;
        public const int PS_DASHDOT = 3;
        public const int PS_DASHDOTDOT = 4;
        public const int PS_USERSTYLE = 7;
        public const int PS_ENDCAP_FLAT = 0x200;
        public const int NULL_BRUSH = 5;

        public const int EM_SETPASSWORDCHAR = 0xCC;
        public const int WS_EX_TRANSPARENT = 0x20;

        public partial struct RECT
        {
            /// <summary>Grows the rectangle by <paramref name="dx"/> on the left and right and <paramref name="dy"/> on the
            /// top and bottom (shrinks it for negative values).</summary>
            public void Inflate(int dx, int dy)
            {
                left -= dx;
                right += dx;
                top -= dy;
                bottom += dy;
            }
        }

        /// <summary>A GDI brush's description (ExtCreatePen's brush).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LOGBRUSH
        {
            public uint lbStyle;
            public int lbColor;
            public IntPtr lbHatch;
        }

        public static bool DrawFrameControl(IntPtr hdc, ref RECT rect, uint type, uint state)
            => !IsMono && NativeDrawFrameControl(hdc, ref rect, type, state);

        public static bool DrawEdge(IntPtr hdc, ref RECT rect, uint edge, uint flags)
            => !IsMono && NativeDrawEdge(hdc, ref rect, edge, flags);

        public static IntPtr ExtCreatePen(int style, int width, ref LOGBRUSH brush, int styleCount, int[] styles)
            => IsMono ? IntPtr.Zero : NativeExtCreatePen(style, width, ref brush, styleCount, styles);

        public static IntPtr ExtCreatePen(int style, int width, ref LOGBRUSH brush, int styleCount, IntPtr styles)
            => IsMono ? IntPtr.Zero : NativeExtCreatePen(style, width, ref brush, styleCount, styles);

        public static IntPtr GetStockObject(int index) => IsMono ? IntPtr.Zero : NativeGetStockObject(index);

        public static bool StrokePath(IntPtr hdc) => !IsMono && NativeStrokePath(hdc);

        /// <summary>Moves the current position to (x, y).</summary>
        public static bool MoveTo(IntPtr hdc, int x, int y)
        {
            POINT previous = new POINT();
            return MoveToEx(hdc, x, y, ref previous);
        }

        public static bool PlayEnhMetaFile(IntPtr hdc, IntPtr hemf, ref RECT rect)
            => !IsMono && NativePlayEnhMetaFile(hdc, hemf, ref rect);

        [DllImport("user32.dll", EntryPoint = "DrawFrameControl")] private static extern bool NativeDrawFrameControl(IntPtr hdc, ref RECT rect, uint type, uint state);
        [DllImport("user32.dll", EntryPoint = "DrawEdge")] private static extern bool NativeDrawEdge(IntPtr hdc, ref RECT rect, uint edge, uint flags);
        [DllImport("gdi32.dll", EntryPoint = "ExtCreatePen")] private static extern IntPtr NativeExtCreatePen(int style, int width, ref LOGBRUSH brush, int styleCount, int[] styles);
        [DllImport("gdi32.dll", EntryPoint = "ExtCreatePen")] private static extern IntPtr NativeExtCreatePen(int style, int width, ref LOGBRUSH brush, int styleCount, IntPtr styles);
        [DllImport("gdi32.dll", EntryPoint = "GetStockObject")] private static extern IntPtr NativeGetStockObject(int index);
        [DllImport("gdi32.dll", EntryPoint = "StrokePath")] private static extern bool NativeStrokePath(IntPtr hdc);
        [DllImport("gdi32.dll", EntryPoint = "PlayEnhMetaFile")] private static extern bool NativePlayEnhMetaFile(IntPtr hdc, IntPtr hemf, ref RECT rect);
    }
}
