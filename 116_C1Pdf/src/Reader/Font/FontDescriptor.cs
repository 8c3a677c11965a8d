/*
 * Holds the metrics and style values of a PDF font descriptor, read eagerly in the constructor,
 * and locates the embedded font program lazily. EmbeddedDataFormat, EmbeddedData and Parser share
 * one lazy step. Whichever of them is read first runs ParseEmbeddedData, which sets all three
 * backing fields together, and later reads return those fields without touching the streams again.
 * Create accepts either a PdfObject or an inline dictionary, and wraps a dictionary in a new
 * PdfObject.
 */
using C1.Pdf.Reader.Font.OpenType;
using C1.Pdf.Reader.Parser;
using C1.Win.Interop;
using System;
using System.Collections.Generic;

namespace C1.Pdf.Reader.Font
{
    internal class FontDescriptor
    {
        public PdfObject PdfObject;
        public string FontName;
        public string FontFamily;
        public PdfFontStretch? FontStretch;
        public PdfFontWeight? FontWeight;
        public FontDescriptorFlags Flags;
        public Rect? FontBBox;
        public double ItalicAngle;
        public double? Ascent;
        public double? Descent;
        public double? Leading;
        public double? CapHeight;
        public double? XHeight;
        public double? MissingWidth;

        /// <summary>
        /// Null until the embedded data has been examined; it also serves as the flag that the
        /// other two fields are ready.
        /// </summary>
        private EmbeddedDataFormat? _embeddedDataFormat;
        private byte[] _embeddedData;
        private FontSourceParser _parser;
        public string CharSet;

        protected FontDescriptor(PdfObject pdfObject)
        {
            PdfObject = pdfObject;
            FontName = pdfObject.GetString("/FontName");
            FontFamily = pdfObject.GetString("/FontFamily");

            // Any value that Enum.TryParse rejects leaves FontStretch null; Enum.TryParse also
            // accepts numeric strings.
            string value = pdfObject.GetString("/FontStretch");

            if (string.IsNullOrEmpty(value))
            {
                FontStretch = null;
            }
            else
            {
                PdfFontStretch stretch;

                if (Enum.TryParse<PdfFontStretch>(value, out stretch))
                {
                    FontStretch = stretch;
                }
                else
                {
                    FontStretch = null;
                }
            }

            int weight;

            if (pdfObject.TryGetInt("/FontWeight", out weight))
            {   
                // The integer is cast without a range check, so a value such as 450 becomes a
                // PdfFontWeight that has no named member.
                FontWeight = (PdfFontWeight)weight;
            }
            else
            {
                FontWeight = null;
            }

            // Bit flags; TrueTypeFont tests the Symbolic bit to choose its cmap path.
            Flags = (FontDescriptorFlags)pdfObject.GetInt("/Flags");
            FontBBox = pdfObject.TryGetRect("/FontBBox");
            // GetFontAttributes counts any nonzero angle as italic.
            ItalicAngle = pdfObject.GetDouble("/ItalicAngle");
            Ascent = pdfObject.TryGetDouble("/Ascent");
            Descent = pdfObject.TryGetDouble("/Descent");
            Leading = pdfObject.TryGetDouble("/Leading");
            CapHeight = pdfObject.TryGetDouble("/CapHeight");
            XHeight = pdfObject.TryGetDouble("/XHeight");
            MissingWidth = pdfObject.TryGetDouble("/MissingWidth");
            CharSet = pdfObject.GetString("/CharSet");
        }

        /// <summary>
        /// Tries /FontFile, /FontFile2 and /FontFile3 in that order and takes the first non-empty
        /// stream. /FontFile data gets no parser, /FontFile2 is read as OpenType, and /FontFile3 is
        /// handled according to its /Subtype. If none of them has data, the format becomes None and
        /// both data and parser are null.
        /// </summary>
        private void ParseEmbeddedData()
        {
            _embeddedData = PdfObject.GetData("/FontFile");

            if (_embeddedData != null && _embeddedData.Length > 0)
            {
                _embeddedDataFormat = EmbeddedDataFormat.Type1;
                _parser = null;
                return;
            }

            _embeddedData = PdfObject.GetData("/FontFile2");

            if (_embeddedData != null && _embeddedData.Length > 0)
            {
                _embeddedDataFormat = EmbeddedDataFormat.TrueType;
                _parser = new OpenTypeSourceParser(_embeddedData);
                return;
            }

            PdfObject fontFile3 = PdfObject.GetPdfObject("/FontFile3");

            if (fontFile3 != null)
            {
                _embeddedData = fontFile3.GetStreamData();

                if (_embeddedData != null && _embeddedData.Length > 0)
                {
                    switch (fontFile3.GetString("/Subtype"))
                    {
                        case "/Type1C":
                            _embeddedDataFormat = EmbeddedDataFormat.CFF;
                            _parser = new CFFTypeSourceParser(_embeddedData);
                            break;
                        case "/CIDFontType0C":
                            _embeddedDataFormat = EmbeddedDataFormat.CFF;
                            _parser = new CFFTypeSourceParser(_embeddedData);
                            break;
                        case "/OpenType":
                            _embeddedDataFormat = EmbeddedDataFormat.OpenType;
                            _parser = new OpenTypeSourceParser(_embeddedData);
                            break;
                        default:
                            // For an unrecognised /FontFile3 subtype the data is kept, but no
                            // parser is created.
                            _embeddedDataFormat = EmbeddedDataFormat.Unknown;
                            _parser = null;
                            break;
                    }

                    return;
                }
            }

            _embeddedDataFormat = EmbeddedDataFormat.None;
            _embeddedData = null;
            _parser = null;
        }

        /// <summary>
        /// Italic always has a value here, so a descriptor stops FontBase.GetFontAttributes from
        /// reading italic out of the base font name; FamilyName, Weight and Stretch can still be
        /// null.
        /// </summary>
        public FontAttributes GetFontAttributes()
        {
            return new FontAttributes()
            {
                FamilyName = FontFamily,
                Italic = ItalicAngle != 0,
                Weight = FontWeight,
                Stretch = FontStretch
            };
        }

        public EmbeddedDataFormat EmbeddedDataFormat
        {
            get
            {
                if (!_embeddedDataFormat.HasValue)
                {
                    ParseEmbeddedData();
                }

                return _embeddedDataFormat.Value;
            }
        }

        public byte[] EmbeddedData
        {
            get
            {
                if (!_embeddedDataFormat.HasValue)
                {
                    ParseEmbeddedData();
                }

                return _embeddedData;
            }
        }

        public FontSourceParser Parser
        {
            get
            {
                if (!_embeddedDataFormat.HasValue)
                {
                    ParseEmbeddedData();
                }

                return _parser;
            }
        }

        /// <summary>
        /// Returns null for any other kind of value, including null.
        /// </summary>
        public static FontDescriptor Create(PdfParser parser, object obj)
        {
            var value = obj as PdfObject;

            if (value != null)
            {
                return new FontDescriptor(value);
            }

            var dictionary = obj as Dictionary<string, object>;

            if (dictionary != null)
            {
                return new FontDescriptor(new PdfObject(parser, -1, -1)
                {
                    Content = dictionary
                });
            }

            return null;
        }
    }
}
