// Members of the WPF edition's ColorEx that 037's report engine calls (the script's colour values, the legacy reader's
// packed RGB, the default hyperlink colour) and no other part holds; the WinForms report reads the same from
// infra/C1.Win.Interop's C1Colors.
using System.Windows.Media;

namespace BELVIVAN.Core
{
    internal static partial class ColorEx
    {
        public static readonly Color Blue = Colors.Blue;

        /// <summary>The opaque colour of a packed 0xRRGGBB value (a higher byte is ignored).</summary>
        public static Color FromRgb(int rgb)
        {
            return Color.FromArgb(255, (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        }

        /// <summary>The opaque colour of an OLE (COLORREF, 0x00BBGGRR) value.</summary>
        public static Color FromOle(int ole)
        {
            return Color.FromArgb(255, (byte)ole, (byte)(ole >> 8), (byte)(ole >> 16));
        }

        /// <summary>The colour of an OLE value whose top byte holds the alpha (0xAABBGGRR).</summary>
        public static Color FromOleAlpha(int ole)
        {
            return Color.FromArgb((byte)(ole >> 24), (byte)ole, (byte)(ole >> 8), (byte)(ole >> 16));
        }
    }
}
