// Native members the report designer's paragraph editor (236/121, C1.Win.FlexReport.FlexDesigner) calls: the rich edit
// control's character format of the selection (EM_GETCHARFORMAT/EM_SETCHARFORMAT with CHARFORMAT2) and its selection.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int EM_SETSEL = 0x00B1;
        public const int EM_GETCHARFORMAT = 0x043A;
        public const int EM_SETCHARFORMAT = 0x0444;
        public const int SCF_SELECTION = 0x0001;
        public const int MK_SHIFT = 0x0004;

        public const uint CFM_BOLD = 0x00000001;
        public const uint CFM_ITALIC = 0x00000002;
        public const uint CFM_UNDERLINE = 0x00000004;
        public const uint CFM_STRIKEOUT = 0x00000008;
        public const uint CFM_FACE = 0x20000000;
        public const uint CFM_COLOR = 0x40000000;
        public const uint CFM_SIZE = 0x80000000;
        public const uint CFM_CHARSET = 0x08000000;
        public const uint CFM_BACKCOLOR = 0x04000000;

        public const uint CFE_BOLD = 0x00000001;
        public const uint CFE_ITALIC = 0x00000002;
        public const uint CFE_UNDERLINE = 0x00000004;
        public const uint CFE_STRIKEOUT = 0x00000008;
        public const uint CFE_AUTOCOLOR = 0x40000000;
        public const uint CFE_AUTOBACKCOLOR = 0x04000000;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct CHARFORMAT2
        {
            public int cbSize;
            public uint dwMask;
            public uint dwEffects;
            public int yHeight;
            public int yOffset;
            public uint crTextColor;
            public byte bCharSet;
            public byte bPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szFaceName;
            public short wWeight;
            public short sSpacing;
            public int crBackColor;
            public int lcid;
            public int dwReserved;
            public short sStyle;
            public short wKerning;
            public byte bUnderlineType;
            public byte bAnimation;
            public byte bRevAuthor;
            public byte bReserved1;
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessageSetCharFormat2(IntPtr hWnd, int msg, int wParam, ref CHARFORMAT2 lParam);
    }
}
