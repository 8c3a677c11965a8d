// The toolkit's pointer-input, window and DPI calls, written from their callers. The calls go through the
// shared C1.Util.Win.Win32 (C1.Framework/src/Win32.Touch.cs), which takes a managed path on Mono where
// user32/uxtheme are absent; pointer (WM_POINTER) calls are reached only from messages Windows sends.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Win32 = C1.Util.Win.Win32;

namespace C1.Win.TouchToolKit
{
    internal static class NativeMethods
    {
        public const int WA_INACTIVE = 0;
        public const int WA_ACTIVE = 1;
        public const int WM_DESTROY = 0x0002;
        public const int WM_ACTIVATE = 0x0006;
        public const int WM_NCACTIVATE = 0x0086;
        public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        public enum ResizeEdge { WMSZ_LEFT = 1, WMSZ_RIGHT = 2, WMSZ_TOP = 3, WMSZ_TOPLEFT = 4, WMSZ_TOPRIGHT = 5, WMSZ_BOTTOM = 6, WMSZ_BOTTOMLEFT = 7, WMSZ_BOTTOMRIGHT = 8 }

        public enum PointerInputType : uint { None = 0, Pointer = 1, Touch = 2, Pen = 3, Mouse = 4, PT_POINTER = 1, PT_TOUCH = 2, PT_PEN = 3, PT_MOUSE = 4 }

        [Flags]
        public enum PointerFlags : uint
        {
            None = 0, New = 0x01, InRange = 0x02, InContact = 0x04, Primary = 0x2000, Confidence = 0x4000, Canceled = 0x8000, CaptureChanged = 0x200000,
            POINTER_FLAG_INRANGE = InRange, POINTER_FLAG_INCONTACT = InContact, POINTER_FLAG_PRIMARY = Primary,
            POINTER_FLAG_CONFIDENCE = Confidence, POINTER_FLAG_CANCELED = Canceled, POINTER_FLAG_CAPTURECHANGED = CaptureChanged
        }

        [Flags]
        public enum PenFlags : uint { PEN_FLAG_NONE = 0, PEN_FLAG_BARREL = 1, PEN_FLAG_INVERTED = 2, PEN_FLAG_ERASER = 4 }

        [StructLayout(LayoutKind.Sequential)]
        public struct NativePoint
        {
            public int X;
            public int Y;
            public int x { get { return X; } set { X = value; } }
            public int y { get { return Y; } set { Y = value; } }
        }

        /// <summary>RECT: edges, so cx/cy are the width and height and setting them moves the right/bottom edge.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NativeRect
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
            public int Left { get { return left; } set { left = value; } }
            public int Top { get { return top; } set { top = value; } }
            public int Right { get { return right; } set { right = value; } }
            public int Bottom { get { return bottom; } set { bottom = value; } }
            public int cx { get { return right - left; } set { right = left + value; } }
            public int cy { get { return bottom - top; } set { bottom = top + value; } }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PointerInfo
        {
            public PointerInputType pointerType;
            public uint pointerId;
            public uint frameId;
            public PointerFlags pointerFlags;
            public IntPtr sourceDevice;
            public IntPtr hwndTarget;
            public NativePoint ptPixelLocation;
            public NativePoint ptHimetricLocation;
            public NativePoint ptPixelLocationRaw;
            public NativePoint ptHimetricLocationRaw;
            public uint dwTime;
            public uint historyCount;
            public int InputData;
            public uint dwKeyStates;
            public ulong PerformanceCount;
            public int ButtonChangeType;
            public PointerInputType PointerType => pointerType;
            public PointerFlags PointerFlags => pointerFlags;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PointerTouchInfo
        {
            public PointerInfo PointerInfo;
            public uint touchFlags;
            public uint touchMask;
            public NativeRect rcContact;
            public NativeRect rcContactRaw;
            public uint orientation;
            public uint pressure;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PointerPenInfo
        {
            public PointerInfo PointerInfo;
            public PenFlags penFlags;
            public uint penMask;
            public uint pressure;
            public uint rotation;
            public int tiltX;
            public int tiltY;
        }

        public static int LOWORD(int value) => value & 0xFFFF;
        public static int GetSignedLOWORD(int value) => (short)(value & 0xFFFF);
        public static int GetSignedHIWORD(int value) => (short)((value >> 16) & 0xFFFF);
        public static int GetXLParam(int lParam) => GetSignedLOWORD(lParam);
        public static int GetYLParam(int lParam) => GetSignedHIWORD(lParam);
        public static int GetPointerId(IntPtr wParam) => (int)(wParam.ToInt64() & 0xFFFF);
        public static int GetPointerIdWParam(IntPtr wParam) => GetPointerId(wParam);
        public static int GET_POINTERID_WPARAM(IntPtr wParam) => GetPointerId(wParam);
        public static bool IS_POINTER_INCONTACT_WPARAM(IntPtr wParam) => ((wParam.ToInt64() >> 16) & (uint)PointerFlags.InContact) != 0;
        public static bool IS_POINTER_INRANGE_WPARAM(IntPtr wParam) => ((wParam.ToInt64() >> 16) & (uint)PointerFlags.InRange) != 0;

        // Pointer input exists from Windows 8 on; elsewhere (and on Mono) the calls answer false with empty data.
        private static bool PointerInputAvailable => !Win32.IsMono && Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 2);

        public static bool GetPointerInfo(uint pointerId, out PointerInfo info)
        {
            info = default(PointerInfo);
            return PointerInputAvailable && NativeGetPointerInfo(pointerId, out info);
        }

        public static bool GetPointerTouchInfo(uint pointerId, out PointerTouchInfo info)
        {
            info = default(PointerTouchInfo);
            return PointerInputAvailable && NativeGetPointerTouchInfo(pointerId, out info);
        }

        public static bool GetPointerPenInfo(uint pointerId, out PointerPenInfo info)
        {
            info = default(PointerPenInfo);
            return PointerInputAvailable && NativeGetPointerPenInfo(pointerId, out info);
        }

        public static bool GetPointerType(uint pointerId, out PointerInputType type)
        {
            type = PointerInputType.None;
            return PointerInputAvailable && NativeGetPointerType(pointerId, out type);
        }

        public static bool BeginPanningFeedback(IntPtr hwnd) => !Win32.IsMono && Win32.BeginPanningFeedback(hwnd);
        public static bool UpdatePanningFeedback(IntPtr hwnd, int offsetX, int offsetY, bool inInertia) => !Win32.IsMono && Win32.UpdatePanningFeedback(hwnd, offsetX, offsetY, inInertia);
        public static bool EndPanningFeedback(IntPtr hwnd, bool animateBack) => !Win32.IsMono && Win32.EndPanningFeedback(hwnd, animateBack);

        public static bool ShowWindow(IntPtr hWnd, int nCmdShow) => Win32.ShowWindow(hWnd, nCmdShow);
        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam) => Win32.SendMessage(hWnd, msg, wParam, lParam);
        public static bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (!Win32.IsMono)
                return Win32.PostMessage(hWnd, msg, wParam, lParam);
            Control control = Control.FromHandle(hWnd);
            if (control == null || !control.IsHandleCreated)
                return false;
            control.BeginInvoke(new Action(() => Win32.SendMessage(hWnd, msg, wParam, lParam)));
            return true;
        }
        public static int GetSystemMetrics(int index) => Win32.GetSystemMetrics(index);
        public static int RegisterWindowMessage(string name) => Win32.RegisterWindowMessage(name);
        public static bool IsChild(IntPtr parent, IntPtr child) => Win32.IsChild(parent, child);

        public static bool InvalidateRect(IntPtr hWnd, IntPtr rect, bool erase)
        {
            if (!Win32.IsMono)
                return Win32.InvalidateRect(hWnd, rect, erase);
            Control control = Control.FromHandle(hWnd);
            control?.Invalidate();
            return control != null;
        }

        public static bool SetWindowPos(IntPtr hWnd, IntPtr insertAfter, int x, int y, int cx, int cy, int flags)
        {
            if (!Win32.IsMono)
                return NativeSetWindowPos(hWnd, insertAfter, x, y, cx, cy, flags);
            if (Control.FromHandle(hWnd) is Form form && insertAfter == HWND_TOPMOST)
                form.TopMost = true;
            return true;
        }

        public static bool SetCursorPos(int x, int y)
        {
            Cursor.Position = new Point(x, y);
            return true;
        }

        // Synthesized mouse clicks go to the system's input queue; Mono has none to feed.
        public static void MouseLeftDown() { if (!Win32.IsMono) Win32.SetMouseLBtnDown(); }
        public static void MouseLeftUp() { if (!Win32.IsMono) Win32.SetMouseLBtnUp(); }
        public static void MouseRightDown() { if (!Win32.IsMono) Win32.SetMouseRBtnDown(); }
        public static void MouseRightUp() { if (!Win32.IsMono) Win32.SetMouseRBtnUp(); }

        public static bool GetWindowRect(IntPtr hWnd, out NativeRect rect)
        {
            rect = default(NativeRect);
            Control control = Control.FromHandle(hWnd);
            if (Win32.IsMono || control != null)
            {
                if (control == null)
                    return false;
                Rectangle r = control.Parent == null ? control.Bounds : control.RectangleToScreen(new Rectangle(Point.Empty, control.Size));
                rect.left = r.Left; rect.top = r.Top; rect.right = r.Right; rect.bottom = r.Bottom;
                return true;
            }
            return NativeGetWindowRect(hWnd, out rect);
        }

        public static bool ScreenToClient(IntPtr hWnd, ref NativePoint point)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null && !Win32.IsMono)
                return NativeScreenToClient(hWnd, ref point);
            if (control == null)
                return false;
            Point p = control.PointToClient(new Point(point.X, point.Y));
            point.X = p.X; point.Y = p.Y;
            return true;
        }

        /// <summary>The client origin of the window, in screen coordinates.</summary>
        public static bool ClientToScreen(IntPtr hWnd, out NativePoint point)
        {
            point = default(NativePoint);
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return !Win32.IsMono && NativeClientToScreen(hWnd, ref point);
            Point p = control.PointToScreen(Point.Empty);
            point.X = p.X; point.Y = p.Y;
            return true;
        }

        /// <summary>A pointer message's lParam (screen pixels) in the control's client coordinates.</summary>
        public static Point ScreenToClient(Control control, IntPtr lParam) => Win32.GetPointerLocation(control, lParam);

        /// <summary>A screen rectangle in physical pixels, in the control's client coordinates (screen when null).</summary>
        public static Rectangle ScreenToClient(Control control, Rectangle rect)
        {
            Rectangle r = Win32.GetRectByDPI(control, rect);
            return control == null ? r : control.RectangleToClient(r);
        }

        /// <summary>A screen point in physical pixels, in the control's client coordinates (screen when null).</summary>
        public static Point ConvertPoint(Control control, Point screenPoint)
        {
            Point p = Win32.GetPointByDPI(control, screenPoint);
            return control == null ? p : control.PointToClient(p);
        }

        public static PointF GetScale(Control control) => Win32.GetDPIScale(control);
        public static PointF GetScaling(Control control) => Win32.GetDPIScale(control);

        /// <summary>Physical pixels per logical pixel of the control's screen (1 where Windows does not scale).</summary>
        public static PointF GetDpiScaleFactor(Control control) => Win32.GetDPIScale(control);

        [DllImport("user32.dll", EntryPoint = "GetPointerInfo")] private static extern bool NativeGetPointerInfo(uint pointerId, out PointerInfo info);
        [DllImport("user32.dll", EntryPoint = "GetPointerTouchInfo")] private static extern bool NativeGetPointerTouchInfo(uint pointerId, out PointerTouchInfo info);
        [DllImport("user32.dll", EntryPoint = "GetPointerPenInfo")] private static extern bool NativeGetPointerPenInfo(uint pointerId, out PointerPenInfo info);
        [DllImport("user32.dll", EntryPoint = "GetPointerType")] private static extern bool NativeGetPointerType(uint pointerId, out PointerInputType type);
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")] private static extern bool NativeSetWindowPos(IntPtr hWnd, IntPtr insertAfter, int x, int y, int cx, int cy, int flags);
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")] private static extern bool NativeGetWindowRect(IntPtr hWnd, out NativeRect rect);
        [DllImport("user32.dll", EntryPoint = "ScreenToClient")] private static extern bool NativeScreenToClient(IntPtr hWnd, ref NativePoint point);
        [DllImport("user32.dll", EntryPoint = "ClientToScreen")] private static extern bool NativeClientToScreen(IntPtr hWnd, ref NativePoint point);
    }
}
