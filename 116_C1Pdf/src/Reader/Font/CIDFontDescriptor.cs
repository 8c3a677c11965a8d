/*
 * Builds the font descriptor of a CID font from either a PdfObject or a bare dictionary, which is
 * wrapped in a new PdfObject numbered -1, -1; any other value, null included, gives a null
 * descriptor.
 */
using System.Collections.Generic;

namespace C1.Pdf.Reader.Font
{
    internal class CIDFontDescriptor : FontDescriptor
    {
        protected CIDFontDescriptor(PdfObject pdfObject)
            :base(pdfObject)
        {          
        }

        public static new CIDFontDescriptor Create(PdfParser parser, object obj)
        {
            PdfObject pdfObject = obj as PdfObject;
            if(pdfObject != null)
                return new CIDFontDescriptor(pdfObject);

            Dictionary<string, object> dict = obj as Dictionary<string, object>;
            if(dict != null)
                return new CIDFontDescriptor(new PdfObject(parser, -1, -1) {Content = dict});

            return null;
        }
    }
}
