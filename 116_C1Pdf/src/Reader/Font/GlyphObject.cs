using C1.Pdf.Reader.Font.OpenType;
using C1.Pdf.Reader.Font.Shape;

namespace C1.Pdf.Reader.Font
{
    /// <summary>
    /// used to cache Glyph and GlyphSegment
    /// </summary>
    internal class GlyphObject
    {
        /// <summary>
        /// the index of the glyph in the glaph table
        /// </summary>
        public ushort GlyphIndex { get; set; }

        /// <summary>
        /// the outline of the glyph
        /// </summary>
        public C1PathGeometry Outlines { get; set; }

        /// <summary>
        /// the FontSize 
        /// </summary>
        public double FontSize { get; set; }
    }
}
