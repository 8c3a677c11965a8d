/*
 * Wraps an XDocument behind the serializer's document and node wrapper types. The constructor is
 * private, so the static factories are the only way in. Each factory that parses keeps whitespace
 * and records a base URI, and BaseURI reads it back.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace C1.Win.Document.Serialization
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class XDocumentWrapper : XmlDocumentWrapperBase
    {
        XDocument _doc;

        XDocumentWrapper(XDocument doc)
        {
            this._doc = doc;
        }

        public override string BaseURI
        {
            get { return _doc.BaseUri; }
        }

        public override XmlNodeWrapperBase Root
        {
            // Builds a new node wrapper on each access.
            get { return new XContainerWrapper(_doc); }
        }

        public static XDocumentWrapper FromBase64(string base64)
        {
            // The base64 text is decoded into memory first, and Convert.FromBase64String throws
            // FormatException if the text is not valid base64.
            using (var m = new MemoryStream(Convert.FromBase64String(base64)))
                return new XDocumentWrapper(XDocument.Load(m, LoadOptions.PreserveWhitespace | LoadOptions.SetBaseUri));
        }

        public static XDocumentWrapper FromString(string s)
        {
            return new XDocumentWrapper(XDocument.Parse(s, LoadOptions.PreserveWhitespace | LoadOptions.SetBaseUri));
        }

        public static XDocumentWrapper FromStream(Stream stream)
        {
            return new XDocumentWrapper(XDocument.Load(stream, LoadOptions.PreserveWhitespace | LoadOptions.SetBaseUri));
        }

        public static XDocumentWrapper FromFile(string fileName)
        {
            return new XDocumentWrapper(XDocument.Load(fileName, LoadOptions.PreserveWhitespace | LoadOptions.SetBaseUri));
        }

        /// <summary>
        /// Wraps the given document as is, without reparsing, so its original load options remain
        /// in effect.
        /// </summary>
        public static XDocumentWrapper FromXDocument(XDocument doc)
        {
            return new XDocumentWrapper(doc);
        }

        internal override XmlDocument Document
        {
            get
            {
                // Each access builds a fresh XmlDocument copy from a reader over the XDocument, so
                // edits to the result never reach the wrapped document.
                var result = new XmlDocument();

                using (var rdr = _doc.CreateReader())
                {
                    result.Load(rdr);
                }

                return result;
            }
        }
    }
}
