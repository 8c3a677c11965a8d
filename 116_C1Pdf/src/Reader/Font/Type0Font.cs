/*
 * Handles composite fonts. The /Encoding CMap splits a string into codes of varying byte length
 * and turns each code into a CID, and the first descendant CID font supplies widths, vertical
 * metrics and glyph indexes. Text comes from /ToUnicode, or else from a predefined Adobe UCS2 CMap
 * chosen by character collection. The constructor throws PdfParserException when it cannot resolve
 * the descendant or the encoding, so every instance it builds has both.
 */
using C1.Pdf.Reader.Parser;
using System.Collections.Generic;
using System.Text;

namespace C1.Pdf.Reader.Font
{
    internal class Type0Font : FontBase
    {
        public CIDFontBase DescendantFont;
        public AdobeCMap Encoding;
        public AdobeCMap ToUnicode;

        public Type0Font(PdfObject pdfObject)
            : base(pdfObject)
        {
            List<object> descendantFontObjects = pdfObject.GetList("/DescendantFonts");

            if (descendantFontObjects != null)
            {
                // Only the first descendant is used, and it may be an indirect object or an inline
                // dictionary.
                PdfObject desendantFontObject = descendantFontObjects[0] as PdfObject;

                if (desendantFontObject == null)
                {
                    var dictionary = descendantFontObjects[0] as Dictionary<string, object>;

                    if (dictionary != null)
                    {
                        desendantFontObject = new PdfObject(PdfObject.Parser, -1, -1);
                        desendantFontObject.Content = dictionary;
                    }
                }

                if (desendantFontObject != null)
                {
                    // A subtype outside CreateFont's list throws NotSupportedException, and a
                    // simple-font subtype fails the cast.
                    DescendantFont = (CIDFontBase)FontBase.CreateFont(desendantFontObject);
                }
            }

            if (DescendantFont == null)
            {
                throw new PdfParserException(string.Format("Can not get descendant CID font for Type0 font [{0}].", BaseFont));
            }

            object encoding = pdfObject.GetValue("/Encoding");

            if (encoding != null)
            {
                var name = encoding as string;

                if (!string.IsNullOrEmpty(name))
                {
                    // A name resolves to a predefined CMap, while a stream is parsed as an
                    // embedded CMap.
                    Encoding = AdobeCMap.GetStandardCMap(name);
                }
                else
                {
                    var encodingDictionary = encoding as PdfObject;

                    if (encodingDictionary != null)
                    {
                        Encoding = AdobeCMap.Create(encodingDictionary);
                    }
                }
            }

            if (Encoding == null)
            {
                throw new PdfParserException(string.Format("Can not get /Encoding for Type0 font [{0}].", BaseFont));
            }

            var toUnicode = pdfObject.GetValue("/ToUnicode") as PdfObject;

            if (toUnicode != null)
            {
                ToUnicode = AdobeCMap.Create(toUnicode);
            }
        }

        public override FontAttributes GetAttributes()
        {
            // Attributes come from the descendant font.
            return DescendantFont.GetAttributes();
        }

        public override string GetString(byte[] str)
        {
            var builder = new StringBuilder();
            int position = 0;
            uint pdfCode;

            // A code with no Unicode value adds nothing, because appending a null string leaves
            // the builder unchanged.
            while (Encoding.ReadPdfCode(str, ref position, out pdfCode))
            {
                uint cid;

                Encoding.TryGetCID(pdfCode, out cid);

                builder.Append(GetUnicode(pdfCode, cid));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Tries ToUnicode on the raw code, then looks the CID up in a UCS2 CMap. For an Identity
        /// or non-predefined encoding the collection comes from the descendant: Adobe-Japan1 gives
        /// "/Adobe-Japan1-UCS2", and other collections return null. A predefined encoding uses its
        /// own CIDSystemInfo instead, so Adobe with GB1 gives "/Adobe-GB1-UCS2".
        /// </summary>
        public string GetUnicode(uint pdfCode, uint cid)
        {
            string unicode;

            if (ToUnicode != null && ToUnicode.TryGetUnicode(pdfCode, out unicode))
            {
                return unicode;
            }

            string encodingName;

            if (Encoding == null ||
                !Encoding.Standard ||
                Encoding.CMapName == "/Identity-H" ||
                Encoding.CMapName == "/Identity-V")
            {
                string registry = DescendantFont.CIDSystemInfo.Registry + "-" + DescendantFont.CIDSystemInfo.Ordering;

                switch (registry)
                {
                    case "Adobe-GB1":
                    case "Adobe-CNS1":
                    case "Adobe-Japan1":
                    case "Adobe-Korea1":
                        encodingName = "/" + registry + "-UCS2";
                        break;
                    default:
                        return null;
                }
            }
            else
            {
                if (Encoding.CIDSystemInfo == null ||
                    string.IsNullOrEmpty(Encoding.CIDSystemInfo.Registry) ||
                    string.IsNullOrEmpty(Encoding.CIDSystemInfo.Ordering))
                {
                    return null;
                }

                encodingName = string.Format("/{0}-{1}-UCS2", Encoding.CIDSystemInfo.Registry, Encoding.CIDSystemInfo.Ordering);
            }

            AdobeCMap map = AdobeCMap.GetStandardCMap(encodingName);

            if (map != null && map.TryGetUnicode(cid, out unicode))
            {
                return unicode;
            }

            return null;
        }

        /// <summary>
        /// Resolves one code. An unmapped code uses CID 0, and a CID with no width or no vertical
        /// metrics is retried with the code's notdef CID; if both lookups fail, the outputs hold
        /// whatever the failed lookups left.
        /// </summary>
        public void GetPdfCodeInfo(uint pdfCode, out uint cid, out double cidWidth, out CIDVerticalMetrics cidVerticalMetrics, out ushort glyphId)
        {
            if (!Encoding.TryGetCID(pdfCode, out cid))
            {
                cid = 0;
            }

            if (!DescendantFont.TryGetCIDWidth(cid, out cidWidth))
            {
                uint notDefCID;

                if (Encoding.TryGetNotDefCID(pdfCode, out notDefCID))
                {
                    DescendantFont.TryGetCIDWidth(notDefCID, out cidWidth);
                }
            }

            if (!DescendantFont.TryGetCIDVerticalMetrics(cid, out cidVerticalMetrics))
            {
                uint notDefCID;

                if (Encoding.TryGetNotDefCID(pdfCode, out notDefCID))
                {
                    DescendantFont.TryGetCIDVerticalMetrics(notDefCID, out cidVerticalMetrics);
                }
            }

            DescendantFont.TryCIDToGID(cid, out glyphId);
        }

        public override void MeasureString(byte[] str, out double width, out int charCount, out int spaceCount)
        {
            int position = 0;
            int lastPosition = 0;
            uint pdfCode;

            charCount = 0;
            spaceCount = 0;
            width = 0;

            while (Encoding.ReadPdfCode(str, ref position, out pdfCode))
            {
                uint cid;
                double cidWidth;
                CIDVerticalMetrics cidVerticalMetrics;
                ushort glyphId;

                GetPdfCodeInfo(pdfCode, out cid, out cidWidth, out cidVerticalMetrics, out glyphId);

                // Only a one-byte code 32 counts as a space.
                if (position - lastPosition == 1 && pdfCode == 0x20)
                {
                    spaceCount++;
                }

                width += cidWidth;
                charCount++;
                // The next code's byte length is its end position minus this one, for example 2
                // for a two-byte code.
                lastPosition = position;
            }
        }

        public override bool Vertical
        {
            get
            {
                return Encoding != null && Encoding.WMode == 1;
            }
        }
    }
}
