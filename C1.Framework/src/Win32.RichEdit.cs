// Native members the print library's rich text (217's src/FenleVel/C1RichText.cs) calls: the hidden rich edit window
// (its library, creation, styles), the text streamed in and out (EDITSTREAM, in the 64-bit layout too), the character
// and paragraph formats, the format range, and the OLE storage the OLE callback hands out. On Mono there is no user32,
// riched20 or ole32: no library loads and no window is created (so C1RichText's constructor fails with its message),
// and the messages answer zero.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int EM_GETAUTOURLDETECT = 0x0400 + 92;
        public const int EM_AUTOURLDETECT = 0x0400 + 91;
        public const int EM_EXLIMITTEXT = 0x0400 + 53;
        public const int EM_SETBKGNDCOLOR = 0x0400 + 67;
        public const int EM_SETOLECALLBACK = 0x0400 + 70;
        public const int EM_SETPARAFORMAT = 0x0400 + 71;
        public const int EM_SETTYPOGRAPHYOPTIONS = 0x0400 + 202;
        public const int EM_STREAMIN = 0x0400 + 73;
        public const int EM_STREAMOUT = 0x0400 + 74;

        public const int ES_MULTILINE = 0x0004;
        public const int ES_AUTOVSCROLL = 0x0040;
        public const int ES_NOHIDESEL = 0x0100;
        public const int ES_SAVESEL = 0x8000;

        public const uint SF_TEXT = 0x0001;
        public const uint SF_RTF = 0x0002;
        public const uint SF_RTFNOOBJS = 0x0003;
        public const uint SF_UNICODE = 0x0010;
        public const uint SFF_SELECTION = 0x8000;

        public const uint CFM_PROTECTED = 0x00000010;
        public const uint CFM_LINK = 0x00000020;
        public const uint CFM_OFFSET = 0x10000000;
        public const uint PFM_ALIGNMENT = 0x00000008;

        public const int STGM_DIRECT = 0x00000000;
        public const int STGM_READWRITE = 0x00000002;
        public const int STGM_SHARE_EXCLUSIVE = 0x00000010;
        public const int STGM_CREATE = 0x00001000;

        /// <summary>The rich edit control's character format (CHARFORMAT).</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct CHARFORMAT
        {
            public uint cbSize;
            public uint dwMask;
            public uint dwEffects;
            public int yHeight;
            public int yOffset;
            public uint crTextColor;
            public byte bCharSet;
            public byte bPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szFaceName;
        }

        /// <summary>The rich edit control's paragraph format (PARAFORMAT).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PARAFORMAT
        {
            public int cbSize;
            public uint dwMask;
            public short wNumbering;
            public short wReserved;
            public int dxStartIndent;
            public int dxRightIndent;
            public int dxOffset;
            public short wAlignment;
            public short cTabCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] rgxTabs;
        }

        /// <summary>Hands the control the next bytes to read (EM_STREAMIN) or takes the bytes it writes (EM_STREAMOUT).</summary>
        public delegate uint EditStreamCallbackProc(IntPtr dwCookie, IntPtr buf, Int32 cb, ref Int32 pcb);

        /// <summary>The stream of EM_STREAMIN/EM_STREAMOUT (a class, so the control's error comes back in it).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public class EDITSTREAM
        {
            public IntPtr dwCookie;
            public int dwError;
            public EditStreamCallbackProc callback;
        }

        /// <summary>EDITSTREAM in the 64-bit layout, packed by hand: cookie (8 bytes), error (4), callback (8).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public class EDITSTREAM64
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] contents = new byte[20];
        }

        public partial struct RECT
        {
            /// <summary>Sets the rectangle from this one's edges.</summary>
            public void AssignTo(ref System.Drawing.Rectangle r)
            {
                r = System.Drawing.Rectangle.FromLTRB(left, top, right, bottom);
            }
        }

        public static IntPtr LoadLibrary(string fileName) => IsMono ? IntPtr.Zero : NativeLoadLibrary(fileName);

        public static bool FreeLibrary(IntPtr module) => !IsMono && NativeFreeLibrary(module);

        public static int GetLastError() => Marshal.GetLastWin32Error();

        public static IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style, int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param)
            => IsMono ? IntPtr.Zero : CreateWindow(exStyle, className, windowName, style, x, y, width, height, parent, menu, instance, param);

        public static IntPtr SendMessageSetCharFormat(IntPtr hWnd, int msg, int wParam, ref CHARFORMAT lParam)
            => IsMono ? IntPtr.Zero : NativeSendMessageCharFormat(hWnd, msg, wParam, ref lParam);

        public static IntPtr SendMessageSetParaFormat(IntPtr hWnd, int msg, int wParam, ref PARAFORMAT lParam)
            => IsMono ? IntPtr.Zero : NativeSendMessageParaFormat(hWnd, msg, wParam, ref lParam);

        public static IntPtr SendMessageFormatRange(IntPtr hWnd, int msg, IntPtr wParam, ref FORMATRANGE lParam)
            => IsMono ? IntPtr.Zero : NativeSendMessageFormatRange(hWnd, msg, wParam, ref lParam);

        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, EDITSTREAM lParam)
            => IsMono ? IntPtr.Zero : NativeSendMessageEditStream(hWnd, msg, wParam, lParam);

        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, EDITSTREAM64 lParam)
            => IsMono ? IntPtr.Zero : NativeSendMessageEditStream64(hWnd, msg, wParam, lParam);

        /// <summary>A lock-bytes object on global memory (ole32); on Mono none is made (E_NOTIMPL).</summary>
        public static int CreateILockBytesOnHGlobal(IntPtr hGlobal, bool deleteOnRelease, ref IntPtr lockBytes)
            => IsMono ? unchecked((int)0x80004001) : NativeCreateILockBytesOnHGlobal(hGlobal, deleteOnRelease, out lockBytes);

        /// <summary>A compound-file storage on a lock-bytes object (ole32); on Mono none is made (E_NOTIMPL).</summary>
        public static int StgCreateDocfileOnILockBytes(IntPtr lockBytes, int mode, int reserved, ref IntPtr storage)
            => IsMono ? unchecked((int)0x80004001) : NativeStgCreateDocfileOnILockBytes(lockBytes, mode, reserved, out storage);

        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr NativeLoadLibrary(string fileName);
        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool NativeFreeLibrary(IntPtr module);
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr NativeSendMessageCharFormat(IntPtr hWnd, int msg, int wParam, ref CHARFORMAT lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessageParaFormat(IntPtr hWnd, int msg, int wParam, ref PARAFORMAT lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessageFormatRange(IntPtr hWnd, int msg, IntPtr wParam, ref FORMATRANGE lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessageEditStream(IntPtr hWnd, int msg, IntPtr wParam, [In, Out] EDITSTREAM lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessageEditStream64(IntPtr hWnd, int msg, IntPtr wParam, [In, Out] EDITSTREAM64 lParam);
        [DllImport("ole32.dll", EntryPoint = "CreateILockBytesOnHGlobal")]
        private static extern int NativeCreateILockBytesOnHGlobal(IntPtr hGlobal, bool deleteOnRelease, out IntPtr lockBytes);
        [DllImport("ole32.dll", EntryPoint = "StgCreateDocfileOnILockBytes")]
        private static extern int NativeStgCreateDocfileOnILockBytes(IntPtr lockBytes, int mode, int reserved, out IntPtr storage);
    }
}
