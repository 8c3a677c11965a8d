/*
 * Parses each glyph's charstring on demand and caches the resulting outlines by glyph index.
 * Parser must run first, because it reads the offsets, keeps the reader and sizes the cache that
 * the other methods rely on.
 */
using System;

namespace C1.Pdf.Reader.Font.OpenType {
    internal class CharStringIndex : Index {
        private Top top;
        private FontSourceReader reader = null;
        private GlyphOutlines[] glyphOutlines = null;

        public CharStringIndex(Top top, long startOffset) : base(startOffset) {
            this.top = top;
        }

        public GlyphOutlines GetGlyphOutlines(FontSourceReader reader, UInt16 glyphIndex) {
            if (glyphOutlines[glyphIndex] == null) {
                glyphOutlines[glyphIndex] = ReadGlyphOutlines(reader, glyphIndex);
            }
            return glyphOutlines[glyphIndex];
        }

        private GlyphOutlines ReadGlyphOutlines(FontSourceReader reader, UInt16 index) {
            // Moves the shared reader to this glyph's data, so the reader's previous position is
            // lost.
            reader.Offset = StartOffset + Offsets[index];
            CharString charString = new CharString(top, reader.GetByteArray(GetDataLength(index)));

            return charString.GlyphOutlines;
        }

        public override void Parser(FontSourceReader reader) {
            base.Parser(reader);

            this.reader = reader;
            glyphOutlines = new GlyphOutlines[Count];
        }

        /// <summary>
        /// Parses the glyph if needed. A stored width of 50 with nominalWidth 500 gives 550; with
        /// no stored width, defaultWidth is returned unchanged.
        /// </summary>
        public int GetAdvancedWidth(UInt16 glyphId, int defaultWidth, int nominalWidth) {
            GlyphOutlines glyphOutlines = GetGlyphOutlines(reader, glyphId);
            if (glyphOutlines.Width == null) {
                return defaultWidth;
            }
            return (int)glyphOutlines.Width + nominalWidth;
        }
    }
}
