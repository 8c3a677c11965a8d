// Win32 members the touch toolkit (234_C1WinTouchToolKit) calls as User32.X / Gdi32.X. Pointer (WM_POINTER),
// magnifier and keyboard-window calls are reached only from messages Windows sends and Mono's Windows Forms
// does not; the members the zoom path reaches take a managed path on Mono, where user32/gdi32 are absent.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int WM_MOUSEMOVE = 0x0200;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;
        public const int WM_POINTERUP = 0x0247;
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_CLOSE = 0xF060;
        public const int LVM_GETCOLUMNWIDTH = 0x101D;
        public const int LVM_SETCOLUMNWIDTH = 0x101E;
        public const int LVM_SETICONSPACING = 0x1035;
        public const int WS_CHILD = 0x40000000;
        public const int WS_VISIBLE = 0x10000000;
        public const int MS_SHOWMAGNIFIEDCURSOR = 0x0001;
        public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        public enum Msgs { WM_SIZING = 0x0214, WM_WINDOWPOSCHANGING = 0x0046, WM_MOUSEACTIVATE = 0x0021, WM_PRINT = 0x0317, /* the input panel's (173) */ WM_CONTEXTMENU = 0x007B, WM_CUT = 0x0300, WM_COPY = 0x0301, WM_PASTE = 0x0302, WM_CLEAR = 0x0303, /* the ribbon's (202) */ WM_NCACTIVATE = 0x0086 }
        public enum WinMessages { WM_ACTIVATE = 0x0006, WM_DESTROY = 0x0002, WM_NCACTIVATE = 0x0086, WM_LBUTTONDOWN = 0x0201 }
        public enum SystemMetric { SM_MAXIMUMTOUCHES = 95 }
        public enum WindowLongFlags { GWL_WNDPROC = -4 }
        public enum RegionMode { RGN_COPY = 5 }
        public enum ShowWindowCommand { SW_SHOWNOACTIVATE = 4 }
        [Flags] public enum PrintFlags { PRF_NONCLIENT = 0x02, PRF_CLIENT = 0x04, PRF_ERASEBKGND = 0x08, PRF_CHILDREN = 0x10, PRF_OWNED = 0x20 }
        public enum SizingFlags { WMSZ_LEFT = 1, WMSZ_RIGHT = 2, WMSZ_TOP = 3, WMSZ_BOTTOM = 6 }
        public enum MouseActivateFlags { MA_NOACTIVATE = 3 }
        public enum MA { MA_NOACTIVATE = 3 }
        public enum POINTER_INPUT_TYPE { PT_NONE = 0, PT_POINTER = 1, PT_TOUCH = 2, PT_PEN = 3, PT_MOUSE = 4 }
        public enum PointerType { Pointer = 1, Touch = 2, Pen = 3, Mouse = 4 }
        [Flags] public enum PointerFlags : uint { None = 0, POINTER_FLAG_INRANGE = 0x02, POINTER_FLAG_INCONTACT = 0x04, POINTER_FLAG_PRIMARY = 0x2000, POINTER_FLAG_CONFIDENCE = 0x4000, POINTER_FLAG_CAPTURECHANGED = 0x200000 }
        [Flags] public enum PEN_FLAGS : uint { PEN_FLAG_NONE = 0, PEN_FLAG_BARREL = 1, PEN_FLAG_INVERTED = 2, PEN_FLAG_ERASER = 4 }

        [StructLayout(LayoutKind.Sequential)]
        public partial struct POINT { public int x; public int y; }

        [StructLayout(LayoutKind.Sequential)]
        public struct tagRECT { public int left; public int top; public int right; public int bottom; }

        [StructLayout(LayoutKind.Sequential)]
        public struct tagWINDOWPOS { public IntPtr hwnd; public IntPtr hwndInsertAfter; public int x; public int y; public int cx; public int cy; public uint flags; }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINTER_INFO
        {
            public POINTER_INPUT_TYPE pointerType;
            public uint pointerId;
            public uint frameId;
            public PointerFlags pointerFlags;
            public IntPtr sourceDevice;
            public IntPtr hwndTarget;
            public POINT ptPixelLocation;
            public POINT ptHimetricLocation;
            public POINT ptPixelLocationRaw;
            public POINT ptHimetricLocationRaw;
            public uint dwTime;
            public uint historyCount;
            public int InputData;
            public uint dwKeyStates;
            public ulong PerformanceCount;
            public int ButtonChangeType;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINTER_TOUCH_INFO
        {
            public POINTER_INFO pointerInfo;
            public uint touchFlags;
            public uint touchMask;
            public tagRECT rcContact;
            public tagRECT rcContactRaw;
            public uint orientation;
            public uint pressure;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINTER_PEN_INFO
        {
            public POINTER_INFO pointerInfo;
            public PEN_FLAGS penFlags;
            public uint penMask;
            public uint pressure;
            public uint rotation;
            public int tiltX;
            public int tiltY;
        }

        #region word and DPI helpers

        public static int LoWord(int value) => (short)(value & 0xFFFF);
        public static int HiWord(int value) => (short)((value >> 16) & 0xFFFF);
        public static int GetPointerID(IntPtr wParam) => (int)(wParam.ToInt64() & 0xFFFF);
        public static bool IS_POINTER_INCONTACT_WPARAM(IntPtr wParam) => ((wParam.ToInt64() >> 16) & (uint)PointerFlags.POINTER_FLAG_INCONTACT) != 0;
        public static bool IS_POINTER_INRANGE_WPARAM(IntPtr wParam) => ((wParam.ToInt64() >> 16) & (uint)PointerFlags.POINTER_FLAG_INRANGE) != 0;

        /// <summary>Physical pixels per logical pixel of the screen (above 1 where Windows scales a DPI-unaware window); 1 on Mono.</summary>
        public static PointF GetDPIScale(Control control)
        {
            if (IsMono)
                return new PointF(1, 1);
            IntPtr hdc = NativeGetDC(IntPtr.Zero);
            try
            {
                return new PointF((float)GetDeviceCaps(hdc, 118) / GetDeviceCaps(hdc, 8), (float)GetDeviceCaps(hdc, 117) / GetDeviceCaps(hdc, 10)); // DESKTOPHORZRES/HORZRES, DESKTOPVERTRES/VERTRES
            }
            finally
            {
                NativeReleaseDC(IntPtr.Zero, hdc);
            }
        }

        public static Point GetPointByDPI(Control control, Point point)
        {
            PointF s = GetDPIScale(control);
            return new Point((int)(point.X / s.X), (int)(point.Y / s.Y));
        }

        public static Rectangle GetRectByDPI(Control control, Rectangle rect)
        {
            PointF s = GetDPIScale(control);
            return new Rectangle((int)(rect.X / s.X), (int)(rect.Y / s.Y), (int)(rect.Width / s.X), (int)(rect.Height / s.Y));
        }

        /// <summary>The screen position of a pointer message's lParam, in the control's client coordinates.</summary>
        public static Point GetPointerLocation(Control control, IntPtr lParam)
        {
            int l = (int)lParam.ToInt64();
            Point p = GetPointByDPI(control, new Point(LoWord(l), HiWord(l)));
            return control == null ? p : control.PointToClient(p);
        }

        #endregion

        #region windows, focus and messages (managed on Mono)

        public static IntPtr GetFocus()
        {
            if (!IsMono)
                return NativeGetFocus();
            Form form = Form.ActiveForm;
            Control c = form;
            while (c is ContainerControl cc && cc.ActiveControl != null)
                c = cc.ActiveControl;
            return c != null && c.IsHandleCreated ? c.Handle : IntPtr.Zero;
        }

        public static IntPtr SetFocus(IntPtr hWnd)
        {
            if (!IsMono)
                return NativeSetFocus(hWnd);
            IntPtr old = GetFocus();
            Control.FromHandle(hWnd)?.Focus();
            return old;
        }

        public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
        {
            if (!IsMono)
                return NativeShowWindow(hWnd, nCmdShow);
            Control c;
            try { c = Control.FromHandle(hWnd); }
            catch (InvalidCastException) { c = null; } // Mono: the handle of a bare NativeWindow (not a control)
            if (c == null)
                return false;
            bool was = c.Visible;
            // SW_SHOWNOACTIVATE (4), SW_SHOWNA (8): Mono gives a form that shows the focus (its first control or
            // itself) unless it cannot take it, so such a form shows disabled and the focused control keeps the keys.
            bool keepFocus = (nCmdShow == 4 || nCmdShow == 8) && c is Form && c.Enabled;
            if (keepFocus)
                c.Enabled = false;
            c.Visible = nCmdShow != 0; // SW_HIDE is 0
            if (keepFocus)
                c.Enabled = true;
            // Shown as WM_SHOWWINDOW shows it: a control whose handle was made while hidden gets its children's too.
            if (c.Visible)
                c.CreateControl();
            return was;
        }

        /// <summary>Mono: the message goes to the control's window procedure.</summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (!IsMono)
                return NativeSendMessage(hWnd, msg, wParam, lParam);
            Control c = Control.FromHandle(hWnd);
            if (c == null)
                return IntPtr.Zero;
            if (msg == (int)Msgs.WM_PRINT)
                return MonoPrint(c, wParam);
            Message m = Message.Create(hWnd, msg, wParam, lParam);
            typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { m });
            return m.Result;
        }

        public static IntPtr GetForegroundWindow()
        {
            if (!IsMono)
                return NativeGetForegroundWindow();
            Form f = Form.ActiveForm;
            return f != null ? f.Handle : IntPtr.Zero;
        }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            if (!IsMono)
                return NativeSetForegroundWindow(hWnd);
            Form f = Control.FromHandle(hWnd) as Form;
            f?.Activate();
            return f != null;
        }

        public static int GetSystemMetrics(int index) => IsMono ? (index == 0 ? Screen.PrimaryScreen.Bounds.Width : index == 1 ? Screen.PrimaryScreen.Bounds.Height : 0) : NativeGetSystemMetrics(index);
        public static int GetSystemMetrics(SystemMetric metric) => GetSystemMetrics((int)metric);

        public static bool IsChild(IntPtr hWndParent, IntPtr hWnd)
        {
            if (!IsMono)
                return NativeIsChild(hWndParent, hWnd);
            for (Control c = Control.FromHandle(hWnd)?.Parent; c != null; c = c.Parent)
                if (c.Handle == hWndParent)
                    return true;
            return false;
        }

        private static int s_monoMessage = 0xC000;
        public static int RegisterWindowMessage(string name) => IsMono ? System.Threading.Interlocked.Increment(ref s_monoMessage) : NativeRegisterWindowMessage(name);

        [DllImport("user32.dll", EntryPoint = "GetFocus")] private static extern IntPtr NativeGetFocus();
        [DllImport("user32.dll", EntryPoint = "SetFocus")] private static extern IntPtr NativeSetFocus(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "ShowWindow")] private static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)] private static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")] private static extern IntPtr NativeGetForegroundWindow();
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")] private static extern bool NativeSetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "GetSystemMetrics")] private static extern int NativeGetSystemMetrics(int index);
        [DllImport("user32.dll", EntryPoint = "IsChild")] private static extern bool NativeIsChild(IntPtr hWndParent, IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Auto)] private static extern int NativeRegisterWindowMessage(string name);
        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")] private static extern int NativeGetDeviceCaps(IntPtr hdc, int index);

        #endregion

        #region Windows-only: pointer input, magnifier, keyboard window, panning feedback, printing, window hooks

        [DllImport("user32.dll")] public static extern bool GetPointerInfo(uint pointerId, out POINTER_INFO info);
        [DllImport("user32.dll")] public static extern bool GetPointerTouchInfo(uint pointerId, out POINTER_TOUCH_INFO info);
        [DllImport("user32.dll")] public static extern bool GetPointerPenInfo(uint pointerId, out POINTER_PEN_INFO info);
        [DllImport("user32.dll")] public static extern bool GetPointerType(uint pointerId, out PointerType type);
        [DllImport("uxtheme.dll")] public static extern bool BeginPanningFeedback(IntPtr hwnd);
        [DllImport("uxtheme.dll")] public static extern bool UpdatePanningFeedback(IntPtr hwnd, int lTotalOverpanOffsetX, int lTotalOverpanOffsetY, bool fInInertia);
        [DllImport("uxtheme.dll")] public static extern bool EndPanningFeedback(IntPtr hwnd, bool fAnimateBack);
        [DllImport("user32.dll", EntryPoint = "GetParent")] private static extern IntPtr NativeGetParent(IntPtr hWnd);
        // Mono has no user32: the parent of a control's window is its parent control's.
        public static IntPtr GetParent(IntPtr hWnd)
        {
            if (!IsMono)
                return NativeGetParent(hWnd);
            System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle(hWnd);
            return control != null && control.Parent != null ? control.Parent.Handle : IntPtr.Zero;
        }
        [DllImport("user32.dll")] public static extern bool CloseWindow(IntPtr hWnd);
        [DllImport("user32.dll")] public static extern bool SetCursorPos(int x, int y);
        [DllImport("user32.dll")] public static extern bool ScreenToClient(IntPtr hWnd, ref POINT point);
        [DllImport("user32.dll")] public static extern bool ClientToScreen(IntPtr hWnd, ref POINT point);
        [DllImport("user32.dll")] public static extern bool GetWindowRect(IntPtr hWnd, out tagRECT rect);
        [DllImport("user32.dll")] public static extern bool GetClientRect(IntPtr hWnd, ref tagRECT rect);
        [DllImport("user32.dll", CharSet = CharSet.Auto)] public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        public static IntPtr SendMessageTimeout(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, int flags, int timeout, ref object result)
        {
            IntPtr r = IntPtr.Zero;
            IntPtr ret = NativeSendMessageTimeout(hWnd, msg, wParam, lParam, flags, timeout, ref r);
            result = r;
            return ret;
        }
        [DllImport("user32.dll", EntryPoint = "SendMessageTimeout", CharSet = CharSet.Auto)] private static extern IntPtr NativeSendMessageTimeout(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, int flags, int timeout, ref IntPtr result);
        [DllImport("user32.dll", CharSet = CharSet.Auto)] public static extern IntPtr FindWindow(string className, string windowName);
        [DllImport("user32.dll")] public static extern bool IsWindowEnabled(IntPtr hWnd);
        [DllImport("user32.dll")] public static extern bool IsWindowVisible(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "CreateWindowEx", CharSet = CharSet.Auto)] public static extern IntPtr CreateWindow(int exStyle, string className, string windowName, int style, int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);
        [DllImport("user32.dll")] public static extern bool DestroyWindow(IntPtr hWnd);
        [DllImport("user32.dll")] public static extern int SetWindowRgn(HandleRef hWnd, HandleRef hRgn, bool redraw);
        [DllImport("user32.dll")] public static extern bool InvalidateRect(IntPtr hWnd, IntPtr rect, bool erase);
        [DllImport("user32.dll", CharSet = CharSet.Auto)] public static extern IntPtr GetWindowLong(HandleRef hWnd, WindowLongFlags index);
        [DllImport("user32.dll")] private static extern void mouse_event(int flags, int dx, int dy, int data, IntPtr extraInfo);
        public static void SetMouseLBtnDown() => mouse_event(0x0002, 0, 0, 0, IntPtr.Zero);
        public static void SetMouseLBtnUp() => mouse_event(0x0004, 0, 0, 0, IntPtr.Zero);
        public static void SetMouseRBtnDown() => mouse_event(0x0008, 0, 0, 0, IntPtr.Zero);
        public static void SetMouseRBtnUp() => mouse_event(0x0010, 0, 0, 0, IntPtr.Zero);

        [DllImport("gdi32.dll")] public static extern bool BitBlt(IntPtr hdc, int x, int y, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, int rop);

        #endregion

        #region printing a control into a device context (WM_PRINT, window origin, clip regions)

        // Mono: a DC handed out by Graphics.GetHdc has no GDI behind it. Its window origin and clip
        // (device coordinates) are kept here while a print runs, and WM_PRINT paints the control
        // through a Graphics made from the DC.
        private class MonoDC { public Point Origin; public Region Clip; public int Depth; }
        private static readonly Dictionary<IntPtr, MonoDC> s_monoPrintDCs = new Dictionary<IntPtr, MonoDC>();
        private static readonly Dictionary<IntPtr, Region> s_monoRegions = new Dictionary<IntPtr, Region>();
        private static int s_monoRegionId;

        private static MonoDC MonoState(IntPtr hdc)
        {
            MonoDC dc;
            if (!s_monoPrintDCs.TryGetValue(hdc, out dc))
                s_monoPrintDCs[hdc] = dc = new MonoDC();
            return dc;
        }

        private static IntPtr MonoPrint(Control c, IntPtr hdc)
        {
            MonoDC dc = MonoState(hdc);
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                if (dc.Clip != null)
                    g.SetClip(dc.Clip, CombineMode.Replace);
                g.TranslateTransform(-dc.Origin.X, -dc.Origin.Y);
                Paint(c, g);
            }
            return IntPtr.Zero;
        }

        private static readonly MethodInfo s_invokePaint = typeof(Control).GetMethod("InvokePaint", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly MethodInfo s_invokePaintBackground = typeof(Control).GetMethod("InvokePaintBackground", BindingFlags.NonPublic | BindingFlags.Instance);

        // The control's own background and paint; PRF_CHILDREN is asked for controls without children only.
        private static void Paint(Control c, Graphics g)
        {
            var e = new PaintEventArgs(g, c.ClientRectangle);
            s_invokePaintBackground.Invoke(c, new object[] { c, e });
            s_invokePaint.Invoke(c, new object[] { c, e });
        }

        public static int IntersectClipRect(IntPtr hdc, int left, int top, int right, int bottom)
        {
            if (!IsMono)
                return NativeIntersectClipRect(hdc, left, top, right, bottom);
            MonoDC dc = MonoState(hdc);
            var rect = System.Drawing.Rectangle.FromLTRB(left - dc.Origin.X, top - dc.Origin.Y, right - dc.Origin.X, bottom - dc.Origin.Y);
            if (dc.Clip == null)
                dc.Clip = new Region(rect);
            else
                dc.Clip.Intersect(rect);
            return 2; // SIMPLEREGION
        }

        public static bool GetWindowOrgEx(IntPtr hdc, ref POINT point)
        {
            if (!IsMono)
                return NativeGetWindowOrgEx(hdc, ref point);
            Point origin = MonoState(hdc).Origin;
            point.x = origin.X;
            point.y = origin.Y;
            return true;
        }

        public static bool SetWindowOrgEx(IntPtr hdc, int x, int y, IntPtr point)
        {
            if (!IsMono)
                return NativeSetWindowOrgEx(hdc, x, y, point);
            MonoState(hdc).Origin = new Point(x, y);
            return true;
        }

        public static IntPtr CreateRectRgn(int left, int top, int right, int bottom)
        {
            if (!IsMono)
                return NativeCreateRectRgn(left, top, right, bottom);
            IntPtr h = new IntPtr(System.Threading.Interlocked.Increment(ref s_monoRegionId));
            s_monoRegions[h] = new Region(System.Drawing.Rectangle.FromLTRB(left, top, right, bottom));
            return h;
        }

        public static bool DeleteObject(IntPtr obj)
        {
            if (!IsMono)
                return NativeDeleteObject(obj);
            Region r;
            if (!s_monoRegions.TryGetValue(obj, out r))
                return false;
            s_monoRegions.Remove(obj);
            r.Dispose();
            return true;
        }

        /// <summary>Copies the DC's clip into region: 1 when it has one, 0 when it has none.</summary>
        public static int GetClipRgn(IntPtr hdc, IntPtr region)
        {
            if (!IsMono)
                return NativeGetClipRgn(hdc, region);
            // Each print level starts by saving the clip and ends by selecting one (ExtSelectClipRgn).
            MonoDC dc = MonoState(hdc);
            dc.Depth++;
            Region r;
            if (dc.Clip == null || !s_monoRegions.TryGetValue(region, out r))
                return 0;
            r.MakeEmpty();
            r.Union(dc.Clip);
            return 1;
        }

        public static int ExtSelectClipRgn(IntPtr hdc, IntPtr region, int mode)
        {
            if (!IsMono)
                return NativeExtSelectClipRgn(hdc, region, mode);
            MonoDC dc = MonoState(hdc);
            Region r;
            dc.Clip?.Dispose();
            dc.Clip = s_monoRegions.TryGetValue(region, out r) ? r.Clone() : null; // RGN_COPY; no region selects none
            // The outermost level done: the DC goes back to its caller, who releases it.
            if (--dc.Depth <= 0)
            {
                dc.Clip?.Dispose();
                s_monoPrintDCs.Remove(hdc);
            }
            return 2;
        }

        [DllImport("gdi32.dll", EntryPoint = "IntersectClipRect")] private static extern int NativeIntersectClipRect(IntPtr hdc, int left, int top, int right, int bottom);
        [DllImport("gdi32.dll", EntryPoint = "GetWindowOrgEx")] private static extern bool NativeGetWindowOrgEx(IntPtr hdc, ref POINT point);
        [DllImport("gdi32.dll", EntryPoint = "SetWindowOrgEx")] private static extern bool NativeSetWindowOrgEx(IntPtr hdc, int x, int y, IntPtr point);
        [DllImport("gdi32.dll", EntryPoint = "CreateRectRgn")] private static extern IntPtr NativeCreateRectRgn(int left, int top, int right, int bottom);
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")] private static extern bool NativeDeleteObject(IntPtr obj);
        [DllImport("gdi32.dll", EntryPoint = "GetClipRgn")] private static extern int NativeGetClipRgn(IntPtr hdc, IntPtr region);
        [DllImport("gdi32.dll", EntryPoint = "ExtSelectClipRgn")] private static extern int NativeExtSelectClipRgn(IntPtr hdc, IntPtr region, int mode);

        #endregion
    }
}
