/*
 * Uses each CID directly as the glyph index, cut to 16 bits, and always reports success.
 */
namespace C1.Pdf.Reader.Font
{
    internal class CIDFontType0 : CIDFontBase
    {
        public CIDFontType0(PdfObject pdfObject)
            :base(pdfObject)
        {

        }

        public override bool TryCIDToGID(uint cid, out ushort glyphId)
        {
            glyphId = (ushort)cid;
            return true;
        }
    }
}
