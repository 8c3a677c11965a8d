// Written for the build: the reader decrypted stream data only; the PDF format encrypts the strings
// of an object with the same per-object key as its streams, so they are decrypted here as the object loads.
using System.Collections.Generic;
using System.Linq;

namespace C1.Pdf.Reader
{
    internal partial class PdfParser
    {
        /// <summary>
        /// Decrypts the strings of a freshly read object. The encryption dictionary, cross-reference
        /// streams and objects of object streams (the stream itself was decrypted) are left as they are.
        /// </summary>
        internal object DecryptStrings(PdfObject owner, object content)
        {
            if (_encrypt == null || _encrypt == owner || userPassword == null || owner.ContentNotEncrypted || owner.Decrypted)
            {
                return content;
            }
            var dict = content as Dictionary<string, object>;
            object type;
            if (dict != null && dict.TryGetValue("/Type", out type) && type as string == "/XRef")
            {
                return content;
            }
            return DecryptStrings(content, owner.ID, owner.Generation);
        }

        private object DecryptStrings(object value, int id, int generation)
        {
            var bytes = value as byte[];
            if (bytes != null)
            {
                return bytes.Length == 0 ? bytes : Decrypt(bytes, id, generation, false);
            }
            var dict = value as Dictionary<string, object>;
            if (dict != null)
            {
                foreach (string key in dict.Keys.ToList())
                {
                    dict[key] = DecryptStrings(dict[key], id, generation);
                }
            }
            var list = value as List<object>;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i] = DecryptStrings(list[i], id, generation);
                }
            }
            return value;
        }
    }
}
