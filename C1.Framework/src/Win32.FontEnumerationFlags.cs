// The font enumeration constants the theme designer's font list (074/080's FontInfo) reads, next to the
// enumeration itself (Win32.FontEnumeration.cs); values as wingdi.h gives them.
namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const byte DEFAULT_CHARSET = 1;
        public const uint TRUETYPE_FONTTYPE = 0x004;
        public const uint NTM_ITALIC = 0x00000001;
        public const uint NTM_BOLD = 0x00000020;
    }
}
