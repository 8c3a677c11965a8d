// Written for the build from its caller (095's DXFontSubSet): the tables a font subset with its glyphs and
// character map reads. No part holds it.
namespace C1.Util
{
    internal static class FontBuilder
    {
        /// <summary>
        /// The TrueType tables of a font with its glyph outlines, hinting programs and character map.
        /// </summary>
        internal static readonly string[] s_tableNamesCMap = new string[]
        {
            "cmap", "cvt ", "fpgm", "glyf", "head", "hhea", "hmtx", "loca", "maxp", "name", "OS/2", "post", "prep"
        };
    }
}
