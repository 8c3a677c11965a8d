/*
 * Handles Type 1 simple fonts. When /Widths is missing, each code's width comes from AFM metrics
 * looked up by the base font name and the glyph names of the encoding.
 */
using C1.Pdf.Reader.Parser;

namespace C1.Pdf.Reader.Font
{
    internal class Type1Font : SimpleFont
    {
        public Type1Font(PdfObject pdfObject)
            : base(pdfObject)
        {
        }

        protected override void Init()
        {
            if (Widths != null)
            {
                return;
            }

            if (Encoding == null)
            {
                Encoding = StandardEncoding.Instance;
            }

            // Drops the leading slash, so "/Helvetica" looks up "Helvetica"; without metrics, the
            // default widths from the base class apply.
            AfmInfo afmInfo = AfmInfo.Get(BaseFont.Substring(1));

            if (afmInfo == null)
            {
                return;
            }

            Widths = CreateWidthsArray();

            PredefinedEncoding encoding = Encoding;

            for (int i = 0; i < 256; i++)
            {
                string glyphName = encoding.CodeToGlyphName[i];

                AfmInfo.GlyphMetrics glyphMetrics = afmInfo.GetGlyphMetrics(glyphName);

                if (glyphMetrics != null)
                {
                    Widths[i] = glyphMetrics.Width;
                }
            }
        }
    }
}
