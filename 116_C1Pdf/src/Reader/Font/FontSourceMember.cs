/*
 * Base type for font structures that read themselves from a reader.
 */
namespace C1.Pdf.Reader.Font
{
    internal abstract class FontSourceMember
    {
        /// <summary>
        /// Reads starting at the reader's current offset.
        /// </summary>
        public abstract void Parser(FontSourceReader reader);

    }
}
