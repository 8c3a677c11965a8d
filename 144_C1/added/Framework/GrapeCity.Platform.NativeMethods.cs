// The native-methods classes of C1.Win.Input.GrapeCity.Platform (in no part): the user32, imm32,
// ole32 and msctf declarations the IME extender, the furigana source and the Japanese morphological
// analyser wrapper (IFELanguage) call, written from their callers (plain Win32/COM API). Mono has
// none of these libraries, and no job of this build reaches a call.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace C1.Win.Input.GrapeCity.Platform
{
    internal static class NativeMethods
    {
        /// <summary>IFELanguage request kinds.</summary>
        public enum FELANG_REQUEST
        {
            FELANG_REQ_CONV = 0x00010000,
            FELANG_REQ_RECONV = 0x00020000,
            FELANG_REQ_REV = 0x00030000,
        }

        /// <summary>IFELanguage conversion modes.</summary>
        [Flags]
        public enum FELANG_CMODE
        {
            FELANG_CMODE_MONORUBY = 0x00000002,
            FELANG_CMODE_NOPRUNING = 0x00000004,
            FELANG_CMODE_KATAKANAOUT = 0x00000008,
            FELANG_CMODE_HIRAGANAOUT = 0x00000000,
            FELANG_CMODE_HALFWIDTHOUT = 0x00000010,
            FELANG_CMODE_FULLWIDTHOUT = 0x00000020,
            FELANG_CMODE_MERGECAND = 0x00001000,
            FELANG_CMODE_BESTFIRST = 0x00004000,
        }

        /// <summary>Contexts a COM class may run in.</summary>
        [Flags]
        public enum CLSCTX
        {
            CLSCTX_INPROC_SERVER = 0x1,
            CLSCTX_LOCAL_SERVER = 0x4,
            CLSCTX_REMOTE_SERVER = 0x10,
            CLSCTX_SERVER = CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER,
        }

        /// <summary>Text Services Framework input scopes (IS_*).</summary>
        public enum InputScope
        {
            IS_DEFAULT = 0,
            IS_URL = 1,
            IS_EMAIL_SMTPEMAILADDRESS = 5,
            IS_NUMBER = 29,
            IS_TELEPHONE_FULLTELEPHONENUMBER = 32,
            IS_NUMBER_FULLWIDTH = 39,
            IS_ALPHANUMERIC_HALFWIDTH = 40,
            IS_ALPHANUMERIC_FULLWIDTH = 41,
            IS_HIRAGANA = 44,
            IS_KATAKANA_HALFWIDTH = 45,
            IS_KATAKANA_FULLWIDTH = 46,
            IS_HANJA = 47,
            IS_HANGUL_HALFWIDTH = 48,
            IS_HANGUL_FULLWIDTH = 49,
            IS_SEARCH = 50,
        }

        /// <summary>A result of IFELanguage.GetJMorphResult.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MORRSLT
        {
            public uint dwSize;
            public IntPtr pwchOutput;
            public ushort cchOutput;
            /// <summary>The reading (or composition) string.</summary>
            public IntPtr pUnionReadingString;
            public ushort pUnionReadingStringLength;
            public IntPtr pchInputPos;
            public IntPtr pchOutputIdxWDD;
            public IntPtr pchReadIdxWDD;
            public IntPtr paMonoRubyPos;
            public IntPtr pWDD;
            public int cWDD;
            public IntPtr pPrivate;
        }

        /// <summary>A word descriptor of a MORRSLT.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WDD
        {
            public ushort wDispPos;
            public ushort wReadPos;
            public ushort cchDisp;
            public ushort cchRead;
            public uint nReserve1;
            public ushort nPos;
            public ushort flags;
            public IntPtr pReserved;
        }
    }

    internal static class UnsafeNativeMethods
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        public static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetKeyboardLayout(int threadId);

        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("imm32.dll")]
        public static extern bool ImmIsIME(IntPtr hKL);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern int ImmGetDescription(IntPtr hKL, IntPtr description, int length);

        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern int ImmGetDescription(IntPtr hKL, StringBuilder description, int length);

        [DllImport("msctf.dll")]
        public static extern IntPtr SetInputScope(IntPtr hWnd, NativeMethods.InputScope inputScope);

        [DllImport("ole32.dll")]
        public static extern int CoInitialize(IntPtr reserved);

        [DllImport("ole32.dll")]
        public static extern void CoUninitialize();

        [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
        public static extern int CLSIDFromString(string progId, ref Guid clsid);

        [DllImport("ole32.dll")]
        public static extern int CoCreateInstance(Guid clsid, [MarshalAs(UnmanagedType.IUnknown)] object outer, NativeMethods.CLSCTX context, Guid iid, out IntPtr instance);
    }
}
