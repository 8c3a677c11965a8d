/*
 * Base for fonts whose codes are one byte long. The constructor resolves the descriptor, the
 * encoding, an optional ToUnicode CMap and a 256-entry width table indexed by code. It then calls
 * the Init hook, which subclasses use to supply widths when /Widths is missing. GetString maps
 * each byte through ToUnicode, then the encoding, then the raw code, and MeasureString sums widths
 * byte by byte.
 */
using C1.Pdf.Reader.Parser;
using System.Collections.Generic;
using System.Text;

namespace C1.Pdf.Reader.Font
{
    internal abstract class SimpleFont : FontBase
    {
        /// <summary>
        /// Holds 256 entries indexed by byte code and is never null once the constructor finishes;
        /// an entry is NaN where neither /Widths nor the descriptor's MissingWidth gives a value.
        /// </summary>
        public double[] Widths;
        public FontDescriptor Descriptor;
        public PredefinedEncoding Encoding;
        public AdobeCMap ToUnicode;

        public SimpleFont(PdfObject pdfObject)
            : base(pdfObject)
        {
            Descriptor = FontDescriptor.Create(pdfObject.Parser, pdfObject.GetValue("/FontDescriptor"));

            object encoding = pdfObject.GetValue("/Encoding");

            if (encoding != null)
            {
                var name = encoding as string;

                if (name != null)
                {
                    // Only /MacRomanEncoding and /WinAnsiEncoding are recognised by name; any
                    // other name leaves Encoding null.
                    Encoding = GetEncoding(name);
                }
                else
                {
                    var value = encoding as PdfObject;

                    if (value != null)
                    {
                        string baseEncodingName = value.GetString("/BaseEncoding");

                        if (!string.IsNullOrEmpty(baseEncodingName))
                        {
                            Encoding = GetEncoding(baseEncodingName);
                        }

                        // A dictionary without a recognised /BaseEncoding starts from
                        // StandardEncoding, so /Differences always has a base to override.
                        if (Encoding == null)
                        {
                            Encoding = StandardEncoding.Instance;
                        }

                        List<object> differences = value.GetList("/Differences");

                        if (differences != null && differences.Count > 0)
                        {
                            Encoding = new PredefinedWithDifferencesEncoding(Encoding, differences);
                        }
                    }
                }
            }

            var toUnicode = pdfObject.GetValue("/ToUnicode") as PdfObject;

            if (toUnicode != null)
            {
                ToUnicode = AdobeCMap.Create(toUnicode);
            }

            List<object> widthObjects = PdfObject.GetList("/Widths");

            if (widthObjects != null)
            {
                int firstChar = PdfObject.GetInt("/FirstChar");
                PdfObject.GetInt("/LastChar");

                Widths = CreateWidthsArray();

                for (int i = 0; i < widthObjects.Count; i++)
                {
                    // Entry i belongs to code FirstChar + i; for example, FirstChar 32 puts the
                    // first three widths at codes 32, 33 and 34. Long arithmetic keeps the sum
                    // from overflowing, and codes outside 0 to 255 are dropped.
                    long index = (long)i + firstChar;

                    if (index >= 0 && index < Widths.Length)
                    {
                        Widths[index] = Util.ParseDouble(widthObjects[i]);
                    }
                }
            }

            // Runs after /Widths is read, so a subclass sees Widths still null when the dictionary
            // had none.
            Init();

            if (Widths == null)
            {
                Widths = CreateWidthsArray();
            }
        }

        private PredefinedEncoding GetEncoding(string encodingName)
        {
            switch (encodingName)
            {
                case "/MacRomanEncoding":
                    return MacRomanEncoding.Instance;
                case "/WinAnsiEncoding":
                    return WinAnsiEncoding.Instance;
            }

            return null;
        }

        protected double[] CreateWidthsArray()
        {
            double missingWidth = double.NaN;

            if (Descriptor != null && Descriptor.MissingWidth.HasValue)
            {
                missingWidth = Descriptor.MissingWidth.Value;
            }

            double[] widths = new double[256];

            for (int i = 0; i < 256; i++)
            {
                widths[i] = missingWidth;
            }

            return widths;
        }

        protected virtual void Init()
        {
        }

        public override FontAttributes GetAttributes()
        {
            return GetFontAttributes(BaseFont, Descriptor);
        }

        public override string GetString(byte[] str)
        {
            var builder = new StringBuilder();

            for (int i = 0; i < str.Length; i++)
            {
                builder.Append(GetUnicode(str[i]));
            }

            return builder.ToString();
        }

        public virtual string GetUnicode(byte pdfCode)
        {
            string unicode;

            if (ToUnicode != null && ToUnicode.TryGetUnicode(pdfCode, out unicode))
            {
                return unicode;
            }

            if (Encoding != null && Encoding.TryGetUnicode(pdfCode, out unicode))
            {
                return unicode;
            }

            // As a last resort the byte itself becomes a UTF-16 code unit, so 0x41 gives "A".
            return new string((char)pdfCode, 1);
        }

        public override void MeasureString(byte[] str, out double width, out int charCount, out int spaceCount)
        {
            width = 0;
            charCount = 0;
            spaceCount = 0;

            if (str == null || str.Length == 0)
            {
                return;
            }

            charCount = str.Length;

            for (int i = 0; i < str.Length; i++)
            {
                // A NaN width for any code makes the whole total NaN. Spaces are counted by the
                // byte value 0x20, whatever the encoding maps that byte to.
                width += Widths[str[i]];

                if (str[i] == 0x20)
                {
                    spaceCount++;
                }
            }
        }
    }
}
