/*
 * Handles TrueType simple fonts, whose widths come only from /Widths or the missing-width default.
 * GetGlyphId maps a one-byte code to a glyph index in the cmap subtables of the embedded font
 * program, and works only when the descriptor's parser is an OpenTypeSourceParser. For
 * non-symbolic fonts it first tries lookups driven by the encoding. It then tries the Windows
 * encoding 0 and Macintosh encoding 0 subtables with the raw code, and finally any subtable.
 */
using C1.Pdf.Reader.Font.OpenType;
using C1.Pdf.Reader.Parser;
using System.Collections.Generic;

namespace C1.Pdf.Reader.Font
{
    internal class TrueTypeFont : SimpleFont
    {
        /// <summary>
        /// Glyph names whose Mac Roman code is taken from this table in preference to
        /// MacRomanEncoding's own name table.
        /// </summary>
        private static readonly Dictionary<string, byte> s_MacOSRomanEncoding = new Dictionary<string, byte>();

        static TrueTypeFont()
        {
            s_MacOSRomanEncoding.Add("notequal", 0xad);
            s_MacOSRomanEncoding.Add("infinity", 0xb0);
            s_MacOSRomanEncoding.Add("lessequal", 0xb2);
            s_MacOSRomanEncoding.Add("greaterequal", 0xb3);
            s_MacOSRomanEncoding.Add("partialdiff", 0xb6);
            s_MacOSRomanEncoding.Add("summation", 0xb7);
            s_MacOSRomanEncoding.Add("product", 0xb8);
            s_MacOSRomanEncoding.Add("pi", 0xb9);
            s_MacOSRomanEncoding.Add("Omega", 0xbd);
            s_MacOSRomanEncoding.Add("approxequal", 0xc5);
            s_MacOSRomanEncoding.Add("Delta", 0xc6);
            s_MacOSRomanEncoding.Add("lozenge", 0xd7);
            s_MacOSRomanEncoding.Add("Euro", 0xdb);
            s_MacOSRomanEncoding.Add("apple", 0xf0);
        }

        public TrueTypeFont(PdfObject pdfObject)
            : base(pdfObject)
        {
        }

        /// <summary>
        /// There is no other fallback here: a missing /Widths just gets the default array.
        /// </summary>
        protected override void Init()
        {
            if (Widths != null)
            {
                return;
            }

            Widths = CreateWidthsArray();
            return;
        }

        // from Skia
        public short GetGlyphId(byte c)
        {
            // Glyph 0 is returned when nothing maps, including when the descriptor's parser is not
            // an OpenTypeSourceParser.
            var source = Descriptor.Parser as OpenTypeSourceParser;

            if (source == null)
            {
                return 0;
            }

            CMapTable cmaps = source.Cmap;

            // Non-symbolic fonts with an encoding map codes through Unicode to the Windows Unicode
            // cmap, tried first, or through their glyph names to the Mac Roman one.
            if (Encoding != null && (Descriptor.Flags & FontDescriptorFlags.Symbolic) == 0)
            {
                CMap cmap = cmaps.GetCMap(PlatformID.Windows, 1);

                if (cmap != null)
                {
                    string unicode;

                    // Once the Windows Unicode subtable exists its answer is final: a code with no
                    // Unicode value, or with one longer than a single char, gives glyph 0 without
                    // the Mac subtable being tried.
                    if (Encoding.TryGetUnicode(c, out unicode) && unicode.Length == 1)
                    {
                        return (short)cmap.GetGlyphId(unicode[0]);
                    }
                    else
                    {
                        return 0;
                    }
                }

                cmap = cmaps.GetCMap(PlatformID.Macintosh, 0);

                if (cmap != null)
                {
                    // Glyph names are looked up by raw code. A null name skips the table.
                    string glyphName = Encoding.CodeToGlyphName[c];
                    byte b;
                    ushort unicode;

                    if (glyphName != null && s_MacOSRomanEncoding.TryGetValue(glyphName, out b))
                    {
                        unicode = b;
                    }
                    else
                    {
                        // The cmap is keyed by Mac Roman codes: the glyph name gives the code.
                        if (glyphName != null && MacRomanEncoding.Instance.GlyphNameToCode.TryGetValue(glyphName, out b))
                        {
                            unicode = b;
                        }
                        else
                        {
                            return 0;
                        }
                    }

                    // The ushort result of GetGlyphId is cast to short, so indexes above 32767
                    // come back negative.
                    return (short)cmap.GetGlyphId(unicode);
                }
            }

            CMap cmapMicrosoft = cmaps.GetCMap(PlatformID.Windows, 0);

            if (cmapMicrosoft != null)
            {
                // The code is placed in the high-byte range of the subtable: with FirstCode
                // 0xF020, code 0x41 looks up 0xF041, and with FirstCode 0x0020 it looks up 0x0041.
                ushort u = (ushort)((cmapMicrosoft.FirstCode & 0xff00) | c);

                return (short)cmapMicrosoft.GetGlyphId(u);
            }

            CMap cmapMacintosh = cmaps.GetCMap(PlatformID.Macintosh, 0);

            if (cmapMacintosh != null)
            {
                return (short)cmapMacintosh.GetGlyphId(c);
            }

            // #177467. Handle encoding values not in the list.
            for (int i = 0; i < cmaps.Encodings.Length; i++)
            {
                // Tries every encoding record in order and returns the first nonzero glyph.
                Encoding encoding = cmaps.Encodings[i];
                CMap cmap = cmaps.GetCMap(encoding.PlatformID, encoding.EncodingID);

                if (cmap != null)
                {
                    ushort glyphId = cmap.GetGlyphId(c);

                    if (glyphId != 0)
                    {
                        return (short)glyphId;
                    }
                }
            }

            return 0;
        }
    }
}
