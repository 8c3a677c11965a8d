/*
 * Declares per-encoding tables that map character codes to glyph names and Unicode strings, and
 * glyph names back to byte codes.
 */
using System.Collections.Generic;
namespace C1.Pdf.Reader.Font
{
    internal abstract partial class PredefinedEncoding
    {
        /// <summary>
        /// Static, so every encoding shares this single glyph-name-to-character table.
        /// </summary>
        private static readonly Dictionary<string, char> s_GlyphNameToUnicode;
        public string[] CodeToGlyphName;
        public Dictionary<string, byte> GlyphNameToCode;
        public string[] CodeToUnicode;
    }
}
