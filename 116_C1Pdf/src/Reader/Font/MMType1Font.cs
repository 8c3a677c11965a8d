/*
 * Handles /MMType1 fonts wholly through SimpleFont and adds no behaviour of its own.
 */
using C1.Pdf.Reader.Parser;

namespace C1.Pdf.Reader.Font
{
    internal class MMType1Font : SimpleFont
    {
        public MMType1Font(PdfObject pdfObject)
            : base(pdfObject)
        {
        }
    }
}
