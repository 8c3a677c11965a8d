// The Win32 calls, messages and structures of the toolkit's host window (DxHost, a WPF HwndHost), its touch
// processor and cursors, in no part: written from their callers as plain P/Invoke declarations.
using System;
using System.Runtime.InteropServices;
using C1.Util.DX;

namespace BELVIVAN.DxToolkit
{
    internal static class DxWin32
    {
        #region Messages

        internal const int WM_SETFOCUS = 0x0007;
        internal const int WM_KILLFOCUS = 0x0008;
        internal const int WM_PAINT = 0x000F;
        internal const int WM_ERASEBKGND = 0x0014;
        internal const int WM_SETCURSOR = 0x0020;
        internal const int WM_MOUSEMOVE = 0x0200;
        internal const int WM_LBUTTONDOWN = 0x0201;
        internal const int WM_LBUTTONUP = 0x0202;
        internal const int WM_LBUTTONDBLCLK = 0x0203;
        internal const int WM_RBUTTONDOWN = 0x0204;
        internal const int WM_RBUTTONUP = 0x0205;
        internal const int WM_RBUTTONDBLCLK = 0x0206;
        internal const int WM_MBUTTONDOWN = 0x0207;
        internal const int WM_MBUTTONUP = 0x0208;
        internal const int WM_MBUTTONDBLCLK = 0x0209;
        internal const int WM_MOUSEWHEEL = 0x020A;
        internal const int WM_CAPTURECHANGED = 0x0215;
        internal const int WM_MOUSEHOVER = 0x02A1;
        internal const int WM_MOUSELEAVE = 0x02A3;

        internal enum WMessages
        {
            WM_LBUTTONUP = DxWin32.WM_LBUTTONUP,
            WM_RBUTTONUP = DxWin32.WM_RBUTTONUP,
            WM_MBUTTONUP = DxWin32.WM_MBUTTONUP,
            WM_MOUSEWHEEL = DxWin32.WM_MOUSEWHEEL,
        }

        /// <summary>
        /// The MK_ flags of a mouse message's wParam.
        /// </summary>
        [Flags]
        internal enum MouseKeys
        {
            MK_LBUTTON = 0x0001,
            MK_RBUTTON = 0x0002,
            MK_SHIFT = 0x0004,
            MK_CONTROL = 0x0008,
            MK_MBUTTON = 0x0010,
        }

        internal enum SystemMetrics
        {
            SM_CXDOUBLECLK = 36,
            SM_CYDOUBLECLK = 37,
        }

        /// <summary>
        /// A window message as the host's window procedure receives it. Setting Result marks it handled, so the
        /// procedure returns the result instead of calling the default one.
        /// </summary>
        internal struct Message
        {
            private IntPtr _result;

            public IntPtr HWnd;
            public int Msg;
            public IntPtr WParam;
            public IntPtr LParam;
            public bool Handled;

            public IntPtr Result
            {
                get { return _result; }
                set
                {
                    _result = value;
                    Handled = true;
                }
            }

            public static Message Create(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
            {
                return new Message { HWnd = hWnd, Msg = msg, WParam = wParam, LParam = lParam };
            }
        }

        internal static int LOWORD(IntPtr value)
        {
            return (int)((long)value & 0xFFFF);
        }

        internal static int GET_X(IntPtr lParam)
        {
            return (short)((long)lParam & 0xFFFF);
        }

        internal static int GET_Y(IntPtr lParam)
        {
            return (short)(((long)lParam >> 16) & 0xFFFF);
        }

        internal static int GET_WHEEL_DELTA_WPARAM(IntPtr wParam)
        {
            return (short)(((long)wParam >> 16) & 0xFFFF);
        }

        [DllImport("user32.dll")]
        internal static extern IntPtr GetMessageExtraInfo();

        #endregion

        #region Window

        internal const int WS_CHILD = 0x40000000;
        internal const int WS_VISIBLE = 0x10000000;

        internal delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WNDCLASSEX
        {
            public int cbSize;
            public uint style;
            public WndProc lpfnWndProc;
            public int cbClsExtra;
            public int cbWndExtra;
            public IntPtr hInstance;
            public IntPtr hIcon;
            public IntPtr hCursor;
            public IntPtr hbrBackground;
            public string lpszMenuName;
            public string lpszClassName;
            public IntPtr hIconSm;
        }

        [DllImport("user32.dll", EntryPoint = "DefWindowProcW")]
        private static extern IntPtr DefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The default window procedure, held here so the delegate a registered class points to lives on.
        /// </summary>
        internal static readonly WndProc DefaultWindowProc = DefWindowProc;

        [DllImport("user32.dll", EntryPoint = "RegisterClassExW", CharSet = CharSet.Unicode)]
        internal static extern ushort RegisterClassEx(ref WNDCLASSEX wndClass);

        [DllImport("user32.dll", EntryPoint = "CreateWindowExW", CharSet = CharSet.Unicode)]
        internal static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style,
            int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        [DllImport("user32.dll")]
        internal static extern bool DestroyWindow(IntPtr hWnd);

        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", CharSet = CharSet.Unicode)]
        internal static extern IntPtr GetModuleHandle(string moduleName);

        [DllImport("user32.dll")]
        internal static extern int GetSystemMetrics(int index);

        [DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled")]
        private static extern int DwmIsCompositionEnabled(out bool enabled);

        internal static bool DwmIsCompositionEnabled()
        {
            bool enabled;
            return DwmIsCompositionEnabled(out enabled) == 0 && enabled;
        }

        #endregion

        #region Mouse and cursor

        [DllImport("user32.dll")]
        internal static extern IntPtr SetCapture(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern bool ReleaseCapture();

        [StructLayout(LayoutKind.Sequential)]
        internal struct TRACKMOUSEEVENT
        {
            private const int TME_LEAVE = 0x00000002;

            public int cbSize;
            public int dwFlags;
            public IntPtr hwndTrack;
            public int dwHoverTime;

            /// <summary>
            /// Asks for WM_MOUSELEAVE when the mouse leaves the window.
            /// </summary>
            public static TRACKMOUSEEVENT CreateInitializedLeave(IntPtr hWnd)
            {
                var trackEvent = new TRACKMOUSEEVENT { dwFlags = TME_LEAVE, hwndTrack = hWnd };
                trackEvent.cbSize = Marshal.SizeOf(trackEvent);
                return trackEvent;
            }
        }

        [DllImport("user32.dll")]
        internal static extern bool TrackMouseEvent(ref TRACKMOUSEEVENT trackEvent);

        [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
        private static extern bool GetCursorPos(out Point2L point);

        internal static Point2L GetCursorPosition()
        {
            Point2L point;
            GetCursorPos(out point);
            return point;
        }

        [DllImport("user32.dll", EntryPoint = "ScreenToClient")]
        internal static extern bool PointToClient(IntPtr hWnd, ref Point2L point);

        [DllImport("user32.dll", EntryPoint = "ClientToScreen")]
        internal static extern bool PointToScreen(IntPtr hWnd, ref Point2L point);

        [StructLayout(LayoutKind.Sequential)]
        private struct CURSORINFO
        {
            public int cbSize;
            public int flags;
            public IntPtr hCursor;
            public Point2L ptScreenPos;
        }

        private const int CURSOR_SHOWING = 0x00000001;

        [DllImport("user32.dll")]
        private static extern bool GetCursorInfo(ref CURSORINFO info);

        /// <summary>
        /// True when the system cursor is shown (not hidden, nor suppressed by touch input).
        /// </summary>
        internal static bool IsCursorVisible()
        {
            var cursorInfo = new CURSORINFO();
            cursorInfo.cbSize = Marshal.SizeOf(cursorInfo);
            return GetCursorInfo(ref cursorInfo) && (cursorInfo.flags & CURSOR_SHOWING) != 0;
        }

        [DllImport("user32.dll")]
        internal static extern int ShowCursor(bool show);

        internal const int IDC_ARROW = 32512;
        internal const int IDC_IBEAM = 32513;
        internal const int IDC_WAIT = 32514;
        internal const int IDC_CROSS = 32515;
        internal const int IDC_UPARROW = 32516;
        internal const int IDC_SIZENWSE = 32642;
        internal const int IDC_SIZENESW = 32643;
        internal const int IDC_SIZEWE = 32644;
        internal const int IDC_SIZENS = 32645;
        internal const int IDC_SIZEALL = 32646;
        internal const int IDC_NO = 32648;
        internal const int IDC_HAND = 32649;
        internal const int IDC_APPSTARTING = 32650;
        internal const int IDC_HELP = 32651;

        [DllImport("user32.dll", EntryPoint = "LoadCursorW")]
        internal static extern IntPtr LoadCursor(IntPtr instance, int cursorName);

        /// <summary>
        /// The OLE picture (IPicture); only the members up to its size are declared, in their vtable order.
        /// </summary>
        [ComImport, Guid("7BF80980-BF32-101A-8BBB-00AA00300CAB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IPicture
        {
            IntPtr Handle { get; }
            IntPtr hPal { get; }
            short Type { get; }
            int Width { get; }
            int Height { get; }
        }

        [ComImport, Guid("00000109-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IPersistStream
        {
            void GetClassID(out Guid classID);
            [PreserveSig] int IsDirty();
            void Load(IntPtr stream);
        }

        [DllImport("oleaut32.dll", PreserveSig = false)]
        internal static extern IPicture OleCreatePictureIndirect(IntPtr pictDesc, ref Guid iid, bool own);

        private const int IMAGE_CURSOR = 2;
        private const int HIMETRIC_PER_INCH = 2540;

        [DllImport("user32.dll")]
        private static extern IntPtr CopyImage(IntPtr image, int type, int width, int height, int flags);

        /// <summary>
        /// A cursor of the picture's cursor, sized for the display density (dpiK times its size at 96 dpi).
        /// </summary>
        internal static IntPtr PictureToCursor(IPicture picture, float dpiK)
        {
            int width = (int)Math.Round(picture.Width * 96.0 / HIMETRIC_PER_INCH * dpiK);
            int height = (int)Math.Round(picture.Height * 96.0 / HIMETRIC_PER_INCH * dpiK);
            return CopyImage(picture.Handle, IMAGE_CURSOR, width, height, 0);
        }

        #endregion

        #region Touch and pointers

        [StructLayout(LayoutKind.Sequential)]
        internal struct TOUCHINPUT
        {
            public int X;
            public int Y;
            public IntPtr hSource;
            public int dwID;
            public int dwFlags;
            public int dwMask;
            public int dwTime;
            public IntPtr dwExtraInfo;
            public int cxContact;
            public int cyContact;
        }

        internal static readonly int TouchInputSize = Marshal.SizeOf(typeof(TOUCHINPUT));

        [DllImport("user32.dll")]
        internal static extern bool RegisterTouchWindow(IntPtr hWnd, int flags);

        [DllImport("user32.dll")]
        internal static extern bool GetTouchInputInfo(IntPtr touchInput, int count, [Out] TOUCHINPUT[] inputs, int size);

        [DllImport("user32.dll")]
        internal static extern void CloseTouchInputHandle(IntPtr touchInput);

        internal enum POINTER_INPUT_TYPE
        {
            POINTER = 1,
            TOUCH = 2,
            PEN = 3,
            MOUSE = 4,
            TOUCHPAD = 5,
        }

        [Flags]
        internal enum POINTER_FLAGS
        {
            NONE = 0x00000000,
            NEW = 0x00000001,
            INRANGE = 0x00000002,
            INCONTACT = 0x00000004,
            PRIMARY = 0x00002000,
            CONFIDENCE = 0x00004000,
            CANCELED = 0x00008000,
            DOWN = 0x00010000,
            UPDATE = 0x00020000,
            UP = 0x00040000,
            CAPTURECHANGED = 0x00200000,
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct POINTER_INFO
        {
            public POINTER_INPUT_TYPE pointerType;
            public int PointerID;
            public int FrameID;
            public POINTER_FLAGS PointerFlags;
            public IntPtr SourceDevice;
            public IntPtr HwndTarget;
            public Point2L PtPixelLocation;
            public Point2L PtHimetricLocation;
            public Point2L PtPixelLocationRaw;
            public Point2L PtHimetricLocationRaw;
            public int Time;
            public int HistoryCount;
            public int InputData;
            public int KeyStates;
            public long PerformanceCount;
            public int ButtonChangeType;
        }

        [DllImport("user32.dll")]
        internal static extern bool GetPointerFrameInfo(int pointerID, ref int pointerCount, IntPtr pointerInfo);

        [DllImport("user32.dll")]
        internal static extern bool GetPointerFrameInfo(int pointerID, ref int pointerCount, [Out] POINTER_INFO[] pointerInfo);

        [DllImport("user32.dll")]
        internal static extern bool SkipPointerFrameMessages(int pointerID);

        #endregion
    }
}
