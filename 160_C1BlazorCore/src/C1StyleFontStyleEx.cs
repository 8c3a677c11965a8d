/*
 * Converts font styles to and from lower-case text by enum name. ToString lowercases the member
 * name, and TryParse accepts any casing through Enum.TryParse, which also accepts numeric strings.
 */
using System;

namespace C1.Blazor.Core
{
    internal static class C1StyleFontStyleEx
    {
        public static string ToString(this C1StyleFontStyle? fontStyle)
        {
            if (fontStyle == null)
                return null;
            return ToString(fontStyle.Value);
        }

        public static string ToString(this C1StyleFontStyle fontStyle)
        {
            return fontStyle.ToString().ToLower();
        }

        public static bool TryParse(string text, out C1StyleFontStyle fontStyle)
        {
            return Enum.TryParse(text, true, out fontStyle);
        }

        /// <summary>
        /// Returns null instead of a default style when parsing fails.
        /// </summary>
        public static C1StyleFontStyle? Parse(string text)
        {
            if (TryParse(text, out var fontStyle))
            {
                return fontStyle;
            }
            return null;
        }
    }
}
