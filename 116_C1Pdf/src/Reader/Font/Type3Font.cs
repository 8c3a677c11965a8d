/*
 * Handles Type 3 simple fonts and also keeps their /FontBBox, falling back to a default Rect when
 * it is absent.
 */
using C1.Pdf.Reader.Parser;
using C1.Win.Interop;

namespace C1.Pdf.Reader.Font
{
    internal class Type3Font : SimpleFont
    {
        public Rect FontBBox;

        public Type3Font(PdfObject pdfObject)
            : base(pdfObject)
        {
            if (!pdfObject.TryGetRect("/FontBBox", out FontBBox))
            {
                FontBBox = default(Rect);
            }
        }
    }
}
