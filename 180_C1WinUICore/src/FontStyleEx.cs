/*
 * Exposes FontStyle.Normal and FontStyle.Italic through static read-only properties that return
 * the matching enum member.
 */
using Windows.UI.Text;

namespace C1.WinUI.Core
{
    internal class FontStyleEx
    {
        public static FontStyle Normal
        {
            get
            {
                return FontStyle.Normal;
            }
        }

        public static FontStyle Italic
        {
            get
            {
                return FontStyle.Italic;
            }
        }
    }
}
