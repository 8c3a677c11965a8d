// Native methods the input editors (part 144) call.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        /// <summary>The low 16 bits of a message parameter, unsigned.</summary>
        public static int LOWORDU(IntPtr value) => (int)((ulong)value.ToInt64() & 0xFFFF);

        /// <summary>Bits 16..31 of a message parameter, unsigned.</summary>
        public static int HIWORDU(IntPtr value) => (int)(((ulong)value.ToInt64() >> 16) & 0xFFFF);

        [DllImport("user32.dll", EntryPoint = "GetKeyState")]
        private static extern short GetKeyStateNative(int nVirtKey);

        /// <summary>The state of a key (sign bit set while it is down); on Mono, where user32 is absent, keys read as up.</summary>
        public static short GetKeyState(int nVirtKey) => IsMono ? (short)0 : GetKeyStateNative(nVirtKey);
    }
}

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        [DllImport("user32.dll", EntryPoint = "MessageBeep")]
        private static extern bool MessageBeepNative(int type);

        /// <summary>Plays the system beep; on Mono, where user32 is absent, through System.Media.</summary>
        public static bool MessageBeep(int type)
        {
            if (!IsMono)
                return MessageBeepNative(type);
            System.Media.SystemSounds.Beep.Play();
            return true;
        }
    }
}

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        [DllImport("user32.dll", EntryPoint = "HideCaret")]
        private static extern bool HideCaretNative(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ShowCaret")]
        private static extern bool ShowCaretNative(IntPtr hWnd);

        /// <summary>Hides the caret of a window; on Mono, where user32 is absent, the caret stays as Mono's text box draws it.</summary>
        public static bool HideCaret(IntPtr hWnd) => !IsMono && HideCaretNative(hWnd);

        /// <summary>Shows the caret of a window again; on Mono the caret stays as Mono's text box draws it.</summary>
        public static bool ShowCaret(IntPtr hWnd) => !IsMono && ShowCaretNative(hWnd);
    }
}
