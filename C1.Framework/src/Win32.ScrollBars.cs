// Native members the grid (028_C1, C1.Win.FlexGrid) calls. On Mono, where user32/gdi32 are absent,
// the window scroll bars are kept per window here (range, page, position) and shown in the window's
// frame by Win32.MonoScrollBars.cs; the other members the grid reaches answer from Windows Forms and
// System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const uint SB_HORZ = 0;
        public const uint SB_VERT = 1;
        public const uint SB_BOTH = 3;
        public const int SB_ENDSCROLL = 8;

        public const int GWL_STYLE = -16;
        public const int GWL_HWNDPARENT = -8;
        public const int WS_VSCROLL = 0x00200000;
        public const int WS_HSCROLL = 0x00100000;
        public const int WS_BORDER = 0x00800000;
        public const int WS_CLIPSIBLINGS = 0x04000000;
        public const int WS_CLIPCHILDREN = 0x02000000;
        public const int WS_EX_STATICEDGE = 0x00020000;
        public const int WS_EX_CLIENTEDGE = 0x00000200;

        public const int WM_PAINT = 0x000F;
        public const int WM_THEMECHANGED = 0x031A;
        public const int WM_NCCALCSIZE = 0x0083;
        public const int WM_NCHITTEST = 0x0084;
        public const int WM_GETDLGCODE = 0x0087;
        public const int WM_NCMOUSEMOVE = 0x00A0;
        public const int WM_NCLBUTTONDOWN = 0x00A1;
        public const int WM_CHAR = 0x0102;
        public const int WM_IME_STARTCOMPOSITION = 0x010D;
        public const int WM_MOUSEWHEEL = 0x020A;
        public const int WM_NCMOUSEHOVER = 0x02A0;
        public const int WM_NCMOUSELEAVE = 0x02A2;

        public const int DCX_CLIPSIBLINGS = 0x0010;
        public const int DCX_PARENTCLIP = 0x0020;
        public const int DCX_INTERSECTRGN = 0x0080;

        public partial struct RECT
        {
            public int Width => right - left;
            public int Height => bottom - top;
            public void Offset(int x, int y) { left += x; right += x; top += y; bottom += y; }
            public static implicit operator RECT(Rectangle r) => new RECT { left = r.Left, top = r.Top, right = r.Right, bottom = r.Bottom };
            public static explicit operator System.Drawing.Rectangle(RECT r) => System.Drawing.Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom);
        }

        public partial struct POINT
        {
            public POINT(int x, int y) { this.x = x; this.y = y; }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class LOGFONT
        {
            public int lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
            public byte lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct TEXTMETRIC
        {
            public int tmHeight, tmAscent, tmDescent, tmInternalLeading, tmExternalLeading, tmAveCharWidth, tmMaxCharWidth,
                tmWeight, tmOverhang, tmDigitizedAspectX, tmDigitizedAspectY;
            public char tmFirstChar, tmLastChar, tmDefaultChar, tmBreakChar;
            public byte tmItalic, tmUnderlined, tmStruckOut, tmPitchAndFamily, tmCharSet;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCROLLINFO
        {
            public int cbSize;
            public int fMask;
            public int nMin;
            public int nMax;
            public int nPage;
            public int nPos;
            public int nTrackPos;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct ABC { public int abcA; public int abcB; public int abcC; }

        public delegate bool EnumWindowProc(IntPtr hWnd, IntPtr parameter);

        #region scroll bars

        private const int SIF_RANGE = 0x1, SIF_PAGE = 0x2, SIF_POS = 0x4, SIF_DISABLENOSCROLL = 0x8, SIF_TRACKPOS = 0x10, SIF_ALL = 0x17;

        // Mono: the scroll bar values of each window and bar.
        private static readonly Dictionary<KeyValuePair<IntPtr, uint>, SCROLLINFO> s_monoScroll = new Dictionary<KeyValuePair<IntPtr, uint>, SCROLLINFO>();

        private static SCROLLINFO GetInfo(IntPtr hWnd, uint nBar)
        {
            SCROLLINFO si = new SCROLLINFO { cbSize = Marshal.SizeOf(typeof(SCROLLINFO)), fMask = SIF_ALL };
            if (!IsMono)
                NativeGetScrollInfo(hWnd, (int)nBar, ref si);
            else
                lock (s_monoScroll)
                    s_monoScroll.TryGetValue(new KeyValuePair<IntPtr, uint>(hWnd, nBar), out si);
            return si;
        }

        private static int SetInfo(IntPtr hWnd, uint nBar, SCROLLINFO si)
        {
            si.cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
            if (!IsMono)
                return NativeSetScrollInfo(hWnd, (int)nBar, ref si, true);
            SCROLLINFO old = GetInfo(hWnd, nBar);
            if ((si.fMask & SIF_RANGE) != 0) { old.nMin = si.nMin; old.nMax = si.nMax; }
            if ((si.fMask & SIF_PAGE) != 0) old.nPage = si.nPage;
            if ((si.fMask & SIF_POS) != 0) old.nPos = si.nPos;
            old.nPos = Math.Max(old.nMin, Math.Min(old.nPos, old.nMax - Math.Max(old.nPage - 1, 0)));
            old.nTrackPos = old.nPos;
            lock (s_monoScroll)
                s_monoScroll[new KeyValuePair<IntPtr, uint>(hWnd, nBar)] = old;
            MonoScrollInfoChanged(hWnd, nBar, (si.fMask & (SIF_RANGE | SIF_PAGE)) != 0 ? (si.fMask & SIF_DISABLENOSCROLL) != 0 : (bool?)null);
            return old.nPos;
        }

        /// <summary>The largest position of the bar (range less the page).</summary>
        public static int GetScrollRange(IntPtr hWnd, uint nBar)
        {
            SCROLLINFO si = GetInfo(hWnd, nBar);
            return Math.Max(0, si.nMax - si.nMin - Math.Max(si.nPage - 1, 0));
        }

        public static int GetScrollPos(IntPtr hWnd, uint nBar) => GetInfo(hWnd, nBar).nPos;

        public static int GetTrackPos(IntPtr hWnd, uint nBar) => GetInfo(hWnd, nBar).nTrackPos;

        public static SCROLLINFO GetScrollPositionMinimumMaximum(IntPtr hWnd, uint nBar) => GetInfo(hWnd, nBar);

        /// <summary>Sets the position and returns the previous one.</summary>
        public static int SetScrollPos(IntPtr hWnd, uint nBar, int pos)
        {
            int old = GetScrollPos(hWnd, nBar);
            SetInfo(hWnd, nBar, new SCROLLINFO { fMask = SIF_POS, nPos = pos });
            return old;
        }

        /// <summary>Sets the content size and page of the bar; a forced bar stays shown (disabled) without a range.</summary>
        public static int UpdateScrollSize(IntPtr hWnd, uint nBar, int size, int pageSize, bool forceScrollBars)
        {
            SCROLLINFO si = new SCROLLINFO { fMask = SIF_RANGE | SIF_PAGE | (forceScrollBars ? SIF_DISABLENOSCROLL : 0), nMin = 0, nMax = size, nPage = pageSize };
            return SetInfo(hWnd, nBar, si);
        }

        /// <summary>Whether the bar (0 horizontal, 1 vertical) is shown.</summary>
        public static bool GetScrollVisible(IntPtr hWnd, int nBar)
        {
            if (!IsMono)
                return (GetWindowLong(hWnd, GWL_STYLE) & (nBar == 0 ? WS_HSCROLL : WS_VSCROLL)) != 0;
            return MonoScrollBars.For(hWnd)?.IsShown((uint)nBar) ?? false;
        }

        /// <summary>Moves the window contents; on Mono, which moves no pixels, the whole window is repainted instead
        /// (the invalidation marks all of it dirty for a control that repaints only what a shift uncovered).</summary>
        public static bool ScrollWindow(IntPtr hWnd, ref RECT rect, int dx, int dy)
        {
            if (!IsMono)
                return NativeScrollWindow(hWnd, dx, dy, ref rect, ref rect);
            Control.FromHandle(hWnd)?.Invalidate();
            return true;
        }

        [DllImport("user32.dll", EntryPoint = "GetScrollInfo")] private static extern bool NativeGetScrollInfo(IntPtr hWnd, int nBar, ref SCROLLINFO si);
        [DllImport("user32.dll", EntryPoint = "SetScrollInfo")] private static extern int NativeSetScrollInfo(IntPtr hWnd, int nBar, ref SCROLLINFO si, bool redraw);
        [DllImport("user32.dll", EntryPoint = "ScrollWindow")] private static extern bool NativeScrollWindow(IntPtr hWnd, int dx, int dy, ref RECT rect, ref RECT clip);

        #endregion

        #region windows and input

        /// <summary>Recomputes the frame (border, scroll bars) after a style change.</summary>
        public static void FrameChanged(IntPtr hWnd)
        {
            SetWindowPos(hWnd, IntPtr.Zero, 0, 0, 0, 0, SWP_FRAMECHANGED | SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE);
        }

        /// <summary>Repaints the frame; on Mono the control (Mono draws no frame of its own for it).</summary>
        public static void RedrawWindowNonClientArea(IntPtr hWnd)
        {
            if (!IsMono)
                NativeRedrawWindow(hWnd, IntPtr.Zero, IntPtr.Zero, 0x0400 | 0x0001); // RDW_FRAME | RDW_INVALIDATE
            else
                Control.FromHandle(hWnd)?.Invalidate();
        }

        /// <summary>Sets a window value; on Mono the owner form (GWL_HWNDPARENT) only.</summary>
        public static IntPtr SetWindowLong(IntPtr hWnd, int index, IntPtr value)
        {
            if (!IsMono)
                return NativeSetWindowLong(hWnd, index, value);
            if (index == GWL_HWNDPARENT && Control.FromHandle(hWnd) is Form f)
                f.Owner = Control.FromHandle(value) as Form;
            return IntPtr.Zero;
        }

        public static int GET_X_LPARAM(IntPtr lParam) => (short)((long)lParam & 0xFFFF);
        public static int GET_Y_LPARAM(IntPtr lParam) => (short)(((long)lParam >> 16) & 0xFFFF);
        public static int GET_WHEEL_DELTA_WPARAM(IntPtr wParam) => (short)(((long)wParam >> 16) & 0xFFFF);
        public static IntPtr IntPtrFromPoint(Point pt) => (IntPtr)((pt.Y << 16) | (pt.X & 0xFFFF));

        /// <summary>The control that has the keyboard focus.</summary>
        public static Control GetFocusedControl() => Control.FromChildHandle(GetFocus());

        public static bool GetCapsLock() => Control.IsKeyLocked(Keys.CapsLock);

        /// <summary>Types the character into the focused window.</summary>
        public static void SendKeyAsInput(char key) => SendKeys.SendWait(key.ToString());

        /// <summary>Posts a character message; on Mono it is sent to the control's WndProc once queued events are handled.</summary>
        public static bool PostMessageW(Control c, int msg, char key)
        {
            if (!IsMono)
                return NativePostMessageW(c.Handle, msg, (IntPtr)key, IntPtr.Zero);
            c.BeginInvoke(new Action(() => SendMessage(c.Handle, msg, (IntPtr)key, IntPtr.Zero)));
            return true;
        }

        /// <summary>Calls the procedure for each child window; on Mono for each child control.</summary>
        public static bool EnumChildWindows(Control c, EnumWindowProc proc, IntPtr parameter)
        {
            if (!IsMono)
                return NativeEnumChildWindows(c.Handle, proc, parameter);
            foreach (Control child in c.Controls)
                if (child.IsHandleCreated && !proc(child.Handle, parameter))
                    break;
            return true;
        }

        /// <summary>Posts a mouse message at the client point; Mono posts no window messages.</summary>
        public static bool PostMessage(IntPtr hWnd, int msg, int wParam, Point pt)
            => !IsMono && PostMessage(hWnd, msg, (IntPtr)wParam, IntPtrFromPoint(pt));

        /// <summary>A message with a rectangle (EM_SETRECT...); Mono's text boxes keep their own layout.</summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref RECT lParam)
            => IsMono ? IntPtr.Zero : NativeSendMessageRect(hWnd, msg, wParam, ref lParam);

        public static float GetScreenScalingFactor(Control control)
        {
            using (Graphics g = control.CreateGraphics())
                return g.DpiX / 96f;
        }

        public static void DrawBorder3D(Graphics g, Rectangle rc, Border3DStyle style) => ControlPaint.DrawBorder3D(g, rc, style);

        [DllImport("user32.dll", EntryPoint = "SendMessage")] private static extern IntPtr NativeSendMessageRect(IntPtr hWnd, int msg, IntPtr wParam, ref RECT lParam);
        [DllImport("user32.dll", EntryPoint = "RedrawWindow")] private static extern bool NativeRedrawWindow(IntPtr hWnd, IntPtr rect, IntPtr rgn, int flags);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")] private static extern IntPtr NativeSetWindowLong(IntPtr hWnd, int index, IntPtr value);
        [DllImport("user32.dll", EntryPoint = "PostMessageW")] private static extern bool NativePostMessageW(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "EnumChildWindows")] private static extern bool NativeEnumChildWindows(IntPtr hWnd, EnumWindowProc proc, IntPtr parameter);

        #endregion

        #region metafiles

        /// <summary>The bytes of the enhanced metafile.</summary>
        public static byte[] GetMetafileData(Metafile mf)
        {
            if (IsMono)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    mf.Save(ms, ImageFormat.Emf);
                    return ms.ToArray();
                }
            }
            IntPtr h = mf.GetHenhmetafile();
            uint size = NativeGetEnhMetaFileBits(h, 0, null);
            byte[] buf = new byte[size];
            NativeGetEnhMetaFileBits(h, size, buf);
            NativeDeleteEnhMetaFile(h);
            return buf;
        }

        public static Image ReadMetafileFromMemory(byte[] buf) => new Metafile(new MemoryStream(buf));

        [DllImport("gdi32.dll", EntryPoint = "GetEnhMetaFileBits")] private static extern uint NativeGetEnhMetaFileBits(IntPtr h, uint size, byte[] buf);
        [DllImport("gdi32.dll", EntryPoint = "DeleteEnhMetaFile")] private static extern bool NativeDeleteEnhMetaFile(IntPtr h);

        #endregion

        #region text (search highlight)

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr CreateFont(int height, int width, int escapement, int orientation, int weight, byte italic, byte underline,
            byte strikeOut, byte charSet, byte outPrecision, byte clipPrecision, byte quality, byte pitchAndFamily, string faceName);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")] private static extern IntPtr NativeSelectObject(IntPtr hdc, IntPtr obj);
        // Mono: no GDI device contexts to select into; nothing was selected before.
        public static IntPtr SelectObject(IntPtr hdc, IntPtr obj) => IsMono ? IntPtr.Zero : NativeSelectObject(hdc, obj);
        [DllImport("gdi32.dll")] public static extern bool GetViewportOrgEx(IntPtr hdc, ref POINT pt);
        [DllImport("gdi32.dll")] public static extern bool LPtoDP(IntPtr hdc, [In, Out] POINT[] points, int count);
        [DllImport("gdi32.dll", EntryPoint = "GetTextMetricsW", CharSet = CharSet.Unicode)] private static extern bool NativeGetTextMetrics(IntPtr hdc, out TEXTMETRIC tm);
        [DllImport("gdi32.dll", EntryPoint = "GetCharABCWidthsW")] private static extern bool NativeGetCharABCWidths(IntPtr hdc, uint first, uint last, [Out] ABC[] abc);
        [DllImport("gdi32.dll", EntryPoint = "GetTextExtentExPointW", CharSet = CharSet.Unicode)]
        private static extern bool NativeGetTextExtentExPoint(IntPtr hdc, string text, int count, int maxExtent, IntPtr fit, [Out] int[] dx, out Size size);
        [DllImport("gdi32.dll", EntryPoint = "CreateSolidBrush")] private static extern IntPtr NativeCreateSolidBrush(int color);
        [DllImport("user32.dll", EntryPoint = "FillRect")] private static extern int NativeFillRect(IntPtr hdc, ref RECT rect, IntPtr hbr);

        public static TEXTMETRIC GetTextMetrics(IntPtr hdc)
        {
            NativeGetTextMetrics(hdc, out TEXTMETRIC tm);
            return tm;
        }

        /// <summary>The overhang past the advance (minus the C width) of each character from first to last.</summary>
        public static int[] GetCharABCWidths(IntPtr hdc, char first, char last)
        {
            ABC[] abc = new ABC[last - first + 1];
            NativeGetCharABCWidths(hdc, first, last, abc);
            int[] widths = new int[abc.Length];
            for (int i = 0; i < abc.Length; i++)
                widths[i] = Math.Max(0, -abc[i].abcC);
            return widths;
        }

        /// <summary>The width of each character of the text (from the extents up to each character).</summary>
        public static int[] GetTextExtentExPointWidths(IntPtr hdc, string text)
        {
            int[] dx = new int[text.Length];
            NativeGetTextExtentExPoint(hdc, text, text.Length, int.MaxValue, IntPtr.Zero, dx, out Size size);
            for (int i = dx.Length - 1; i > 0; i--)
                dx[i] -= dx[i - 1];
            return dx;
        }

        public static IntPtr CreateSolidBrush(Color color) => NativeCreateSolidBrush(ColorTranslator.ToWin32(color));

        public static int FillRect(IntPtr hdc, Rectangle rect, IntPtr hbr)
        {
            RECT r = (RECT)rect;
            return NativeFillRect(hdc, ref r, hbr);
        }

        #endregion
    }
}
