// The native-methods classes of C1.Framework.Platform (in no part): the user32, gdi32, imm32 and
// kernel32 declarations, structures and constants the GDI wrappers, the window subclassing, the
// system error exception and the IME layer call, written from their callers (plain Win32 API).
// Mono has none of these libraries: a call that runs there throws DllNotFoundException, and no
// job of this build reaches one.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Framework.Platform
{
    /// <summary>Native structures and callbacks.</summary>
    internal static class NativeMethods
    {
        public delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SIZE
        {
            public int cx;
            public int cy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public RECT(Rectangle r)
            {
                Left = r.Left;
                Top = r.Top;
                Right = r.Right;
                Bottom = r.Bottom;
            }

            public int Width => Right - Left;

            public int Height => Bottom - Top;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct XFORM
        {
            public float eM11;
            public float eM12;
            public float eM21;
            public float eM22;
            public float eDx;
            public float eDy;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LOGFONT
        {
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            public int lfWeight;
            public byte lfItalic;
            public byte lfUnderline;
            public byte lfStrikeOut;
            public byte lfCharSet;
            public byte lfOutPrecision;
            public byte lfClipPrecision;
            public byte lfQuality;
            public byte lfPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct LOGBRUSH
        {
            public BrushStyle Style;
            public int Color;
            public IntPtr Hatch;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAP
        {
            public int bmType;
            public int bmWidth;
            public int bmHeight;
            public int bmWidthBytes;
            public ushort bmPlanes;
            public ushort bmBitsPixel;
            public IntPtr bmBits;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public struct TEXTMETRIC
        {
            public int Height;
            public int Ascent;
            public int Descent;
            public int InternalLeading;
            public int ExternalLeading;
            public int AveCharWidth;
            public int MaxCharWidth;
            public int Weight;
            public int Overhang;
            public int DigitizedAspectX;
            public int DigitizedAspectY;
            public char FirstChar;
            public char LastChar;
            public char DefaultChar;
            public char BreakChar;
            public byte Italic;
            public byte Underlined;
            public byte StruckOut;
            public byte PitchAndFamily;
            public byte CharSet;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RGNDATAHEADER
        {
            public uint Size;
            public uint Type;
            public uint Count;
            public uint RgnSize;
            public RECT Bound;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct COMPOSITIONFORM
        {
            public int Style;
            public POINT CurrentPosition;
            public RECT Area;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CANDIDATEFORM
        {
            public int Index;
            public int Style;
            public POINT CurrentPosition;
            public RECT Area;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECONVERTSTRING
        {
            public int dwSize;
            public int dwVersion;
            public int dwStrLen;
            public int dwStrOffset;
            public int dwCompStrLen;
            public int dwCompStrOffset;
            public int dwTargetStrLen;
            public int dwTargetStrOffset;
        }
    }

    /// <summary>GetWindowLong indexes.</summary>
    internal static class GWL
    {
        public const int WNDPROC = -4;
    }

    /// <summary>Window message numbers.</summary>
    internal static class WindowMessages
    {
        public const int WM_NCDESTROY = 0x0082;
    }

    /// <summary>Native functions and their constants.</summary>
    internal static class UnsafeNativeMethods
    {
        #region gdi32

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr ho);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int SaveDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool RestoreDC(IntPtr hdc, int nSavedDC);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int index);

        [DllImport("gdi32.dll")]
        public static extern int GetBkMode(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int SetBkMode(IntPtr hdc, int mode);

        [DllImport("gdi32.dll")]
        public static extern int GetBkColor(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int SetBkColor(IntPtr hdc, int color);

        [DllImport("gdi32.dll")]
        public static extern int GetTextColor(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int SetTextColor(IntPtr hdc, int color);

        [DllImport("gdi32.dll")]
        public static extern int SetArcDirection(IntPtr hdc, int dir);

        [DllImport("gdi32.dll")]
        public static extern int GetMapMode(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int SetMapMode(IntPtr hdc, int mode);

        [DllImport("gdi32.dll")]
        public static extern int GetGraphicsMode(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int SetGraphicsMode(IntPtr hdc, int mode);

        [DllImport("gdi32.dll")]
        public static extern bool GetWindowOrgEx(IntPtr hdc, out NativeMethods.POINT point);

        [DllImport("gdi32.dll")]
        public static extern bool SetWindowOrgEx(IntPtr hdc, int x, int y, IntPtr oldPoint);

        [DllImport("gdi32.dll")]
        public static extern bool GetViewportOrgEx(IntPtr hdc, out NativeMethods.POINT point);

        [DllImport("gdi32.dll")]
        public static extern bool SetViewportOrgEx(IntPtr hdc, int x, int y, IntPtr oldPoint);

        [DllImport("gdi32.dll")]
        public static extern bool GetWindowExtEx(IntPtr hdc, out NativeMethods.SIZE size);

        [DllImport("gdi32.dll")]
        public static extern bool SetWindowExtEx(IntPtr hdc, int x, int y, IntPtr oldSize);

        [DllImport("gdi32.dll")]
        public static extern bool GetViewportExtEx(IntPtr hdc, out NativeMethods.SIZE size);

        [DllImport("gdi32.dll")]
        public static extern bool SetViewportExtEx(IntPtr hdc, int x, int y, IntPtr oldSize);

        [DllImport("gdi32.dll")]
        public static extern bool GetWorldTransform(IntPtr hdc, ref NativeMethods.XFORM xform);

        [DllImport("gdi32.dll")]
        public static extern bool SetWorldTransform(IntPtr hdc, ref NativeMethods.XFORM xform);

        [DllImport("gdi32.dll")]
        public static extern int GetClipRgn(IntPtr hdc, IntPtr hrgn);

        [DllImport("gdi32.dll")]
        public static extern int GetClipBox(IntPtr hdc, ref NativeMethods.RECT rect);

        [DllImport("gdi32.dll")]
        public static extern int ExtSelectClipRgn(IntPtr hdc, IntPtr hrgn, int mode);

        [DllImport("gdi32.dll")]
        public static extern int OffsetClipRgn(IntPtr hdc, int x, int y);

        [DllImport("gdi32.dll")]
        public static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr oldPoint);

        [DllImport("gdi32.dll")]
        public static extern bool LineTo(IntPtr hdc, int x, int y);

        [DllImport("gdi32.dll")]
        public static extern bool Polyline(IntPtr hdc, NativeMethods.POINT[] points, int count);

        [DllImport("gdi32.dll")]
        public static extern bool PolyBezier(IntPtr hdc, NativeMethods.POINT[] points, int count);

        [DllImport("gdi32.dll")]
        public static extern bool AngleArc(IntPtr hdc, int x, int y, uint radius, float startAngle, float sweepAngle);

        [DllImport("gdi32.dll")]
        public static extern bool Rectangle(IntPtr hdc, int left, int top, int right, int bottom);

        [DllImport("gdi32.dll")]
        public static extern bool Ellipse(IntPtr hdc, int left, int top, int right, int bottom);

        [DllImport("gdi32.dll")]
        public static extern bool Polygon(IntPtr hdc, NativeMethods.POINT[] points, int count);

        [DllImport("gdi32.dll")]
        public static extern bool Pie(IntPtr hdc, int left, int top, int right, int bottom, int xr1, int yr1, int xr2, int yr2);

        [DllImport("gdi32.dll")]
        public static extern bool FillRgn(IntPtr hdc, IntPtr hrgn, IntPtr hbr);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdc, int x, int y, int cx, int cy, IntPtr hdcSrc, int x1, int y1, int rop);

        [DllImport("gdi32.dll")]
        public static extern bool StretchBlt(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest, IntPtr hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, int rop);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreatePen(int style, int width, int color);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateSolidBrush(int color);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateBrushIndirect(ref NativeMethods.LOGBRUSH logBrush);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateHatchBrush(int style, int color);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateBitmap(int width, int height, int planes, int bitCount, byte[] bits);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int width, int height);

        [DllImport("gdi32.dll")]
        public static extern int GetBitmapBits(IntPtr hbmp, int count, byte[] bits);

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetObject(IntPtr h, int size, ref NativeMethods.LOGFONT logFont);

        [DllImport("gdi32.dll")]
        public static extern int GetObject(IntPtr h, int size, ref NativeMethods.BITMAP bitmap);

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateFontIndirect(ref NativeMethods.LOGFONT logFont);

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        public static extern bool GetTextMetrics(IntPtr hdc, ref NativeMethods.TEXTMETRIC metric);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int width, int height);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateEllipticRgnIndirect(ref NativeMethods.RECT rect);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreatePolygonRgn(NativeMethods.POINT[] points, int count, int fillMode);

        [DllImport("gdi32.dll", EntryPoint = "ExtCreateRegion")]
        private static extern IntPtr ExtCreateRegionNative(IntPtr xform, int count, IntPtr data);

        /// <summary>Makes a region from region data; a zero transform keeps the data as it is.</summary>
        public static IntPtr ExtCreateRegion(int xform, int count, IntPtr data)
        {
            return ExtCreateRegionNative(new IntPtr(xform), count, data);
        }

        [DllImport("gdi32.dll")]
        public static extern int GetRegionData(IntPtr hrgn, int count, byte[] data);

        [DllImport("gdi32.dll")]
        public static extern int GetRgnBox(IntPtr hrgn, ref NativeMethods.RECT rect);

        [DllImport("gdi32.dll")]
        public static extern int CombineRgn(IntPtr dest, IntPtr src1, IntPtr src2, int mode);

        [DllImport("gdi32.dll")]
        public static extern bool PtInRegion(IntPtr hrgn, int x, int y);

        [DllImport("gdi32.dll")]
        public static extern bool RectInRegion(IntPtr hrgn, ref NativeMethods.RECT rect);

        [DllImport("gdi32.dll")]
        public static extern int OffsetRgn(IntPtr hrgn, int x, int y);

        [DllImport("gdi32.dll")]
        public static extern bool EqualRgn(IntPtr hrgn1, IntPtr hrgn2);

        #endregion

        #region user32

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

        [DllImport("user32.dll")]
        public static extern int FillRect(IntPtr hdc, ref NativeMethods.RECT rect, IntPtr hbr);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int DrawText(IntPtr hdc, string text, int count, ref NativeMethods.RECT rect, int format);

        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        public static extern int GetKeyboardLayout(int threadId);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, int lParam);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLongPtr64(HandleRef hWnd, int index);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern IntPtr GetWindowLong32(HandleRef hWnd, int index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(HandleRef hWnd, int index, HandleRef value);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern IntPtr SetWindowLong32(HandleRef hWnd, int index, HandleRef value);

        public static IntPtr GetWindowLong(HandleRef hWnd, int index)
        {
            return IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, index) : GetWindowLong32(hWnd, index);
        }

        public static IntPtr SetWindowLong(HandleRef hWnd, int index, HandleRef value)
        {
            return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, index, value) : SetWindowLong32(hWnd, index, value);
        }

        [DllImport("user32.dll")]
        public static extern IntPtr CallWindowProc(IntPtr previous, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        #endregion

        #region kernel32

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int FormatMessage(int flags, IntPtr source, int messageId, int languageId, ref IntPtr buffer, int size, IntPtr arguments);

        [DllImport("kernel32.dll")]
        public static extern IntPtr LocalFree(IntPtr hMem);

        #endregion

        #region imm32

        public const int WM_IME_STARTCOMPOSITION = 0x010D;
        public const int WM_IME_ENDCOMPOSITION = 0x010E;
        public const int WM_IME_COMPOSITION = 0x010F;
        public const int WM_IME_COMPOSITIONFULL = 0x0284;

        public const int GCS_COMPREADSTR = 0x0001;
        public const int GCS_COMPREADATTR = 0x0002;
        public const int GCS_COMPREADCLAUSE = 0x0004;
        public const int GCS_COMPSTR = 0x0008;
        public const int GCS_COMPATTR = 0x0010;
        public const int GCS_COMPCLAUSE = 0x0020;
        public const int GCS_CURSORPOS = 0x0080;
        public const int GCS_DELTASTART = 0x0100;
        public const int GCS_RESULTREADSTR = 0x0200;
        public const int GCS_RESULTREADCLAUSE = 0x0400;
        public const int GCS_RESULTSTR = 0x0800;
        public const int GCS_RESULTCLAUSE = 0x1000;

        public const int ATTR_INPUT = 0x00;
        public const int ATTR_TARGET_CONVERTED = 0x01;
        public const int ATTR_CONVERTED = 0x02;
        public const int ATTR_TARGET_NOTCONVERTED = 0x03;
        public const int ATTR_INPUT_ERROR = 0x04;
        public const int ATTR_FIXEDCONVERTED = 0x05;

        public const int CFS_DEFAULT = 0x0000;
        public const int CFS_RECT = 0x0001;
        public const int CFS_POINT = 0x0002;
        public const int CFS_CANDIDATEPOS = 0x0040;

        public const int NI_OPENCANDIDATE = 0x0010;
        public const int NI_CLOSECANDIDATE = 0x0011;
        public const int NI_SELECTCANDIDATESTR = 0x0012;
        public const int NI_COMPOSITIONSTR = 0x0015;
        public const int NI_SETCANDIDATE_PAGESTART = 0x0016;
        public const int NI_SETCANDIDATE_PAGESIZE = 0x0017;

        public const int CPS_COMPLETE = 0x0001;
        public const int CPS_CONVERT = 0x0002;
        public const int CPS_REVERT = 0x0003;
        public const int CPS_CANCEL = 0x0004;

        public const int SCS_SETSTR = 0x0009;
        public const int SCS_SETRECONVERTSTRING = 0x00010000;
        public const int SCS_QUERYRECONVERTSTRING = 0x00020000;

        public const int IMR_COMPOSITIONWINDOW = 0x0001;
        public const int IMR_CONFIRMRECONVERTSTRING = 0x0005;

        public const int GCL_CONVERSION = 0x0001;
        public const int GCL_REVERSECONVERSION = 0x0002;

        public const int IGP_SENTENCE = 0x0008;

        public const int IME_CAND_UNKNOWN = 0x0000;
        public const int IME_CAND_READ = 0x0001;
        public const int IME_CAND_CODE = 0x0002;
        public const int IME_CAND_MEANING = 0x0003;
        public const int IME_CAND_RADICAL = 0x0004;
        public const int IME_CAND_STROKE = 0x0005;

        [DllImport("imm32.dll")]
        public static extern IntPtr ImmCreateContext();

        [DllImport("imm32.dll")]
        public static extern bool ImmDestroyContext(IntPtr hIMC);

        [DllImport("imm32.dll")]
        public static extern IntPtr ImmAssociateContext(IntPtr hWnd, IntPtr hIMC);

        [DllImport("imm32.dll")]
        public static extern IntPtr ImmGetContext(IntPtr hWnd);

        [DllImport("imm32.dll")]
        public static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr hIMC);

        [DllImport("imm32.dll")]
        public static extern IntPtr ImmGetDefaultIMEWnd(IntPtr hWnd);

        [DllImport("imm32.dll")]
        public static extern bool ImmGetOpenStatus(IntPtr hIMC);

        [DllImport("imm32.dll")]
        public static extern bool ImmSetOpenStatus(IntPtr hIMC, bool open);

        [DllImport("imm32.dll")]
        public static extern bool ImmGetConversionStatus(IntPtr hIMC, ref int conversion, ref int sentence);

        [DllImport("imm32.dll")]
        public static extern bool ImmSetConversionStatus(IntPtr hIMC, int conversion, int sentence);

        [DllImport("imm32.dll")]
        public static extern bool ImmGetStatusWindowPos(IntPtr hIMC, ref NativeMethods.POINT point);

        [DllImport("imm32.dll")]
        public static extern bool ImmSetStatusWindowPos(IntPtr hIMC, ref NativeMethods.POINT point);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern int ImmGetCompositionString(IntPtr hIMC, int index, string buffer, int length);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern int ImmGetCompositionString(IntPtr hIMC, int index, IntPtr buffer, int length);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern bool ImmSetCompositionString(IntPtr hIMC, int index, string composition, int compositionLength, string reading, int readingLength);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern bool ImmSetCompositionString(IntPtr hIMC, int index, IntPtr composition, int compositionLength, IntPtr reading, int readingLength);

        [DllImport("imm32.dll")]
        public static extern bool ImmGetCompositionWindow(IntPtr hIMC, ref NativeMethods.COMPOSITIONFORM form);

        [DllImport("imm32.dll")]
        public static extern bool ImmSetCompositionWindow(IntPtr hIMC, ref NativeMethods.COMPOSITIONFORM form);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern bool ImmGetCompositionFont(IntPtr hIMC, ref NativeMethods.LOGFONT logFont);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern bool ImmSetCompositionFont(IntPtr hIMC, ref NativeMethods.LOGFONT logFont);

        [DllImport("imm32.dll")]
        public static extern bool ImmGetCandidateWindow(IntPtr hIMC, int index, ref NativeMethods.CANDIDATEFORM form);

        [DllImport("imm32.dll")]
        public static extern bool ImmSetCandidateWindow(IntPtr hIMC, ref NativeMethods.CANDIDATEFORM form);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern int ImmGetCandidateListCount(IntPtr hIMC, IntPtr listCount);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern int ImmGetCandidateList(IntPtr hIMC, int index, IntPtr candidateList, int length);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern int ImmGetConversionList(int hKL, IntPtr hIMC, string source, IntPtr destination, int length, int flag);

        [DllImport("imm32.dll")]
        public static extern bool ImmNotifyIME(IntPtr hIMC, int action, int index, int value);

        [DllImport("imm32.dll")]
        public static extern bool ImmSimulateHotKey(IntPtr hWnd, int hotKey);

        [DllImport("imm32.dll")]
        public static extern int ImmGetProperty(IntPtr hKL, int index);

        #endregion
    }
}
