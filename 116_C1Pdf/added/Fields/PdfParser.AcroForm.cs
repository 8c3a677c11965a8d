// Written for the build: the form dictionary the reader finds in the catalog (PdfParser keeps it in
// _acroform), for the programs that read a file's form fields back.
namespace C1.Pdf.Reader
{
    internal partial class PdfParser
    {
        /// <summary>
        /// The catalog's /AcroForm dictionary; null when the file has no form.
        /// </summary>
        internal PdfObject AcroForm
        {
            get { return _acroform; }
        }
    }
}
