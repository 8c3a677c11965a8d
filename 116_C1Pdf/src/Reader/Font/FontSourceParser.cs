/*
 * Base for font parsers that wrap a byte array in a reader and provide glyph outlines and advance
 * widths.
 */
using C1.Pdf.Reader.Font.OpenType;
using C1.Pdf.Reader.Font.Shape;

namespace C1.Pdf.Reader.Font
{
    internal abstract class FontSourceParser
    {
        protected FontSourceReader _reader;  

        public abstract C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize);

        internal abstract double GetAdvancedWidth(ushort glyphIndex);

        /// <summary>
        /// Being private, it forces every subclass to supply font data.
        /// </summary>
        private FontSourceParser()
        {
        }

        public FontSourceParser(byte[] data)
        {
            _reader = new FontSourceReader(data);
        }
    }
}
