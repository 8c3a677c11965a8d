namespace C1.Pdf.Reader.Font
{
    internal class AfmInfo
    {
        public class GlyphMetrics
        {
            public string GlyphName;
            public int Width;
        }
    }
}
