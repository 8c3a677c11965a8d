/*
 * Maps glyph names to glyph ids for OpenType post tables: version 1 uses the standard Macintosh
 * glyph name set, and version 3, which has no names, always answers 0.
 */
namespace C1.Pdf.Reader.Font.OpenType
{
    internal class PostVersion1 : PostTable
    {
        public override void Parser(FontSourceReader reader)
        {
            base.Parser(reader);
        }

        public override ushort GetGlyphIdByName(string name)
        {
            if (macintoshStandardGlyphIds.TryGetValue(name, out ushort glyphId))
            {
                return glyphId;
            }
            // 0 is the .notdef glyph, returned for names outside the standard set.
            return 0;
        }
    }

    internal class PostVersion3 : PostTable
    {
        public override void Parser(FontSourceReader reader)
        {
            base.Parser(reader);
        }

        public override ushort GetGlyphIdByName(string name)
        {
            return 0;
        }
    }
}
