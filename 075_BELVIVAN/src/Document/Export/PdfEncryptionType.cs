/*
 * PDF encryption choices with explicit values, in which value 1 is never used.
 */
namespace BELVIVAN.Document.Export
{
    public enum PdfEncryptionType
    {
        NotPermit = 0,
        Standard40 = 2,
        Standard128 = 3,
        Aes128 = 4,
    }
}
