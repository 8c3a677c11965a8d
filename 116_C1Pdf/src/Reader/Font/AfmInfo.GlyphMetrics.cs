/*
 * Pairs a glyph name with an integer width, nested inside AfmInfo.
 */
namespace C1.Pdf.Reader.Font
{
    internal partial class AfmInfo
    {
        public class GlyphMetrics
        {
            public string GlyphName;
            public int Width;
        }
    }
}
