using GrapeCity.Documents.Excel;
using C1.Blazor.Core;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Font handling utilitiy that uses strings instead of .NET Font classes.
    /// </summary>
    internal static class FontUtils
    {
        /// <summary>
        /// Apply font properties (family, style ...) to a <see cref="IFont"/>.
        /// </summary>
        /// <param name="fromFontFamily"></param>
        /// <param name="fromStyle">Italic and such.</param>
        /// <param name="fromWeight">Thin, bold and such.</param>
        /// <param name="fromSize">E.g., 12px</param>
        /// <param name="toFont"></param>
        public static void ApplyFontPropertiesRawToXL(string fromFontFamily, string fromStyle, string fromWeight, string fromSize, ref IFont toFont)
        {
            // Null or empty inputs leave the existing font property untouched, so callers can pass
            // only the values they have.
            if (!string.IsNullOrEmpty(fromFontFamily))
            {
                toFont.Name = fromFontFamily;
            }

            if (!string.IsNullOrEmpty(fromStyle))
            {
                // Any non-empty style other than "italic" (case-insensitive) turns italic off
                // rather than leaving it as it was.
                toFont.Italic = fromStyle.ToLower().Equals("italic");
            }

            if (!string.IsNullOrEmpty(fromWeight))
            {
                // Only the exact word "bold" sets bold; numeric weights such as "700" clear it
                // here, unlike SetRangeFont.
                toFont.Bold = fromWeight.ToLower().Equals("bold");
            }

            // Size is parsed with the current culture and must be a plain number; a value with a
            // unit such as "12px" fails to parse and the size is left unchanged. NaN and
            // infinities are rejected as well.
            if (!string.IsNullOrEmpty(fromSize) && double.TryParse(fromSize, out double fontSize) && DoubleEx.IsFinite(fontSize))
            {
                toFont.Size = fontSize;
            }
        }

        /// <summary>
        /// Set the font for a range
        /// </summary>
        /// <param name="range"></param>
        /// <param name="fontFamily"></param>
        /// <param name="fontStyle"></param>
        /// <param name="fontWeight"></param>
        /// <param name="fontSize"></param>
        public static void SetRangeFont(IRange range, string fontFamily, string fontStyle, string fontWeight, string fontSize)
        {
            // Same parsing rule as ApplyFontPropertiesRawToXL: only a bare finite number such as
            // "12" is applied.
            if (!string.IsNullOrEmpty(fontSize) && double.TryParse(fontSize, out double fontSizeVal) && DoubleEx.IsFinite(fontSizeVal))
            {
                range.Font.Size = fontSizeVal;
            }
            var font = range.Font;
            if (!string.IsNullOrEmpty(fontFamily))
            {
                range.Font.Name = fontFamily;
            }
            // Bold is only ever turned on here, never off, so a range that is already bold stays
            // bold. Names containing "bold", such as "semibold", count as bold.
            if (fontWeight?.ToLower().Contains("bold") == true)
            {
                font.Bold = true;
            }
            else
            {
                // Numeric CSS-style weights above 500 count as bold, so 600 is bold and 500 is
                // not. Null or unparsable weights change nothing.
                if (int.TryParse(fontWeight, out int weight) && weight > 500)
                    font.Bold = true;
            }
            // Unlike the other properties, italic is always assigned, so a null or non-italic
            // style clears italic on the range.
            font.Italic = fontStyle?.ToLower().Equals("italic") ?? false;
        }
    }
}
