// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs): the conversion between the
// writer's text and its bytes. No part holds it.
using System.Text;

namespace C1.Util
{
    internal static class FontSubSet
    {
        /// <summary>
        /// The writer's single-byte encoding (Windows-1252): it maps every byte to a character and back.
        /// </summary>
        static readonly Encoding DefaultEncoding = Encoding.GetEncoding(1252);

        /// <summary>
        /// The bytes of text in the default single-byte encoding.
        /// </summary>
        internal static byte[] GetDefaultBytes(string text)
        {
            return DefaultEncoding.GetBytes(text);
        }

        /// <summary>
        /// The text of bytes in the default single-byte encoding.
        /// </summary>
        internal static string GetDefaultString(byte[] bytes)
        {
            return DefaultEncoding.GetString(bytes);
        }
    }
}
