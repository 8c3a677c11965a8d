// Written for the build from the image writer's calls: the document's security settings. The writer
// does not encrypt (no part holds an encryption writer), so streams are stored as they are.
namespace C1.Pdf
{
    /// <summary>
    /// The security settings of a document.
    /// </summary>
    public partial class PdfSecurity
    {
        internal PdfSecurity()
        {
        }

        /// <summary>
        /// The length a stream's data takes in the file: the data's own length, as it is written unencrypted.
        /// </summary>
        internal int GetStreamLength(byte[] data)
        {
            return data.Length;
        }
    }
}
