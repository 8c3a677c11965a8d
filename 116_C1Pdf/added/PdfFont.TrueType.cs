// Written for the build from the EUDC font (src/PdfFontEUDC.cs, which derives from it) and the document's
// FontType: a TrueType font of the writer. It is written as a simple /TrueType font in WinAnsiEncoding (the text's
// bytes stay those of the standard fonts) with the widths of its codes and a font descriptor; when embedded, the
// font file of a subset of its glyphs (those of its codes) is its FontFile2. The font's data and metrics are read
// with the font subset classes (C1.Util.FontSubSet); the EUDC font measures its characters through GDI where GDI
// is at hand (SetCharWidths). No part holds the writer's font class.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using C1.Util;
using C1.Util.Win;

namespace C1.Pdf
{
    internal partial class PdfFont
    {
        /// <summary>The codes a TrueType font made from its font file writes: WinAnsiEncoding's, from the space to 255.</summary>
        const int FirstTrueTypeCode = 32, LastTrueTypeCode = 255;

        /// <summary>Whether the font is a TrueType font (else a standard font).</summary>
        readonly bool _trueType;

        /// <summary>The outline metrics GDI gives of the font (read by the EUDC font where GDI is at hand).</summary>
        internal Win32.OUTLINETEXTMETRIC _tm;

        /// <summary>The font's data (tables, glyphs, metrics); null when there is none to read.</summary>
        internal FontSubSet _fss;

        /// <summary>Whether a subset of the font's file is embedded.</summary>
        internal bool _embedded;

        /// <summary>The first code of <see cref="_charWidths"/>.</summary>
        int _firstChar;

        /// <summary>The widths of the font's codes from <see cref="_firstChar"/> on, in thousandths of the em.</summary>
        int[] _charWidths = new int[0];

        /// <summary>A TrueType font of a face name, embedded or not, over a font subset (each may be set later).</summary>
        internal PdfFont(string faceName, bool embedded, FontSubSet subSet)
        {
            _trueType = true;
            FaceName = faceName;
            _embedded = embedded;
            _fss = subSet;
        }

        /// <summary>
        /// The TrueType font of a font read from its font subset: its codes' widths from the subset's metrics, named by
        /// its PostScript name (with a subset tag when embedded; with the style the face lacks when not, for the viewer
        /// to make). Embedded only when the font's licence lets it be.
        /// </summary>
        internal static PdfFont FromFontSubSet(Font font, FontSubSet subSet, bool embed)
        {
            bool embedded = embed && subSet.CanEmbed;
            var result = new PdfFont(EncodeDBCS(subSet.PostScriptName ?? font.Name), embedded, subSet);
            result.Font = font;
            var widths = new int[LastTrueTypeCode - FirstTrueTypeCode + 1];
            for (int code = FirstTrueTypeCode; code <= LastTrueTypeCode; code++)
                widths[code - FirstTrueTypeCode] = subSet.GetMetrics(CodeToChar(code), false).Width;
            result.SetCharWidths(FirstTrueTypeCode, widths);
            if (embedded)
                result.FaceName = result.SubSetTag() + "+" + result.FaceName;
            else
            {
                bool bold = font.Bold && !subSet.CoreFontBold, italic = font.Italic && !subSet.CoreFontItalic;
                if (bold || italic)
                    result.FaceName += bold && italic ? ",BoldItalic" : bold ? ",Bold" : ",Italic";
            }
            return result;
        }

        /// <summary>Whether the font is a TrueType font rather than a standard one.</summary>
        internal bool IsTrueType
        {
            get { return _trueType; }
        }

        /// <summary>A GDI font handle of a font (the caller deletes it).</summary>
        internal static IntPtr CreateFontHandle(Font font)
        {
            return font.ToHfont();
        }

        /// <summary>Sets the widths of the codes from the first character of the GDI metrics (<see cref="_tm"/>) on.</summary>
        internal void SetCharWidths(int[] widths)
        {
            SetCharWidths(_tm.otmTextMetrics.tmFirstChar, widths);
        }

        /// <summary>Sets the widths (thousandths of the em) of the codes from <paramref name="firstChar"/> on.</summary>
        internal void SetCharWidths(int firstChar, int[] widths)
        {
            _firstChar = firstChar;
            _charWidths = widths ?? new int[0];
        }

        /// <summary>
        /// A face name as a PDF name's characters: its bytes in the system's ANSI code page (double-byte for the East
        /// Asian ones), those that are no regular characters of a name written #xx.
        /// </summary>
        internal static string EncodeDBCS(string name)
        {
            Encoding encoding;
            try
            {
                encoding = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException)
            {
                encoding = Encoding.UTF8;
            }
            var sb = new StringBuilder();
            foreach (byte b in encoding.GetBytes(name ?? string.Empty))
            {
                if (b < 0x21 || b > 0x7E || "()<>[]{}/%#".IndexOf((char)b) >= 0)
                    sb.Append('#').Append(b.ToString("X2", CultureInfo.InvariantCulture));
                else
                    sb.Append((char)b);
            }
            return sb.ToString();
        }

        /// <summary>The character a code of the writer's single-byte encoding stands for.</summary>
        static char CodeToChar(int code)
        {
            return FontSubSet.GetDefaultString(new[] { (byte)code })[0];
        }

        /// <summary>The width of a code in thousandths of the em; 0 for a code the font has no width for.</summary>
        int CodeWidth(int code)
        {
            int index = code - _firstChar;
            return index >= 0 && index < _charWidths.Length ? _charWidths[index] : 0;
        }

        /// <summary>Width of the text in points at the given size, by the widths of its codes.</summary>
        float MeasureTrueTypeWidth(string text, float size)
        {
            int total = 0;
            foreach (byte code in TextToBytes(text))
                total += CodeWidth(code);
            return total * size / 1000f;
        }

        /// <summary>Height above the baseline in thousandths of the em: the font file's, else GDI's, else 80% of the em.</summary>
        int TrueTypeAscent
        {
            get { return _fss != null ? _fss.Ascender : _tm.otmEMSquare != 0 ? _tm.otmAscent : 800; }
        }

        /// <summary>Depth below the baseline (positive) in thousandths of the em: the font file's, else GDI's, else 20% of the em.</summary>
        int TrueTypeDescent
        {
            get { return _fss != null ? -_fss.Descender : _tm.otmEMSquare != 0 ? -_tm.otmDescent : 200; }
        }

        /// <summary>Six capitals that name the subset, made from the face name (so one face's subsets share them).</summary>
        string SubSetTag()
        {
            uint hash = 2166136261;
            foreach (char c in FaceName)
                hash = unchecked((hash ^ c) * 16777619);
            var tag = new char[6];
            for (int i = 0; i < tag.Length; i++, hash /= 26)
                tag[i] = (char)('A' + hash % 26);
            return new string(tag);
        }

        /// <summary>
        /// Writes the font, its descriptor and, when embedded, its subset's font file (the glyphs of its codes).
        /// </summary>
        void WriteTrueType(C1PdfDocumentBase doc)
        {
            byte[] fontFile = null;
            if (_embedded && _fss != null)
            {
                var glyphs = new List<int>();
                for (int i = 0; i < _charWidths.Length; i++)
                {
                    int code = _firstChar + i;
                    if (code >= 0 && code <= 255)
                        glyphs.Add(_fss.GetMetrics(CodeToChar(code), false).Index);
                }
                fontFile = _fss.GetSubSetFontData(glyphs);
            }
            int descriptorID = doc.NewObjID();
            int fileID = fontFile != null ? doc.NewObjID() : 0;
            string baseFont = GetBaseFontName();

            doc.BeginObj(_objID);
            doc.BeginDict();
            doc.AddDictEntry("Type", "/Font");
            doc.AddDictEntry("Subtype", "/TrueType");
            doc.AddDictEntry("BaseFont", baseFont);
            doc.AddDictEntry("FirstChar", _firstChar);
            doc.AddDictEntry("LastChar", _firstChar + Math.Max(_charWidths.Length, 1) - 1);
            var widths = new StringBuilder("[");
            foreach (int width in _charWidths)
                widths.Append(width.ToString(CultureInfo.InvariantCulture)).Append(' ');
            doc.AddDictEntry("Widths", widths.ToString().TrimEnd() + "]");
            doc.AddDictEntry("Encoding", "/WinAnsiEncoding");
            doc.AddDictEntry("FontDescriptor", doc.FmtReference(descriptorID));
            doc.EndDict();
            doc.EndObj();

            // Flags: 1 fixed pitch, 32 non-symbolic (the standard Latin characters), 64 italic.
            int flags = 32;
            if (_fss != null && _fss.IsFixedPitch)
                flags |= 1;
            if (Font != null && Font.Italic)
                flags |= 64;
            int[] box = _fss != null ? _fss.FontBox : new[] { 0, -TrueTypeDescent, 1000, TrueTypeAscent };
            int weight = _fss != null ? _fss.WeightClass : Font != null && Font.Bold ? 700 : 400;
            doc.BeginObj(descriptorID);
            doc.BeginDict();
            doc.AddDictEntry("Type", "/FontDescriptor");
            doc.AddDictEntry("FontName", baseFont);
            doc.AddDictEntry("Flags", flags);
            doc.AddDictEntry("FontBBox", string.Format(CultureInfo.InvariantCulture, "[{0} {1} {2} {3}]", box[0], box[1], box[2], box[3]));
            doc.AddDictEntry("ItalicAngle", _fss != null ? _fss.ItalicAngle : 0.0);
            doc.AddDictEntry("Ascent", TrueTypeAscent);
            doc.AddDictEntry("Descent", -TrueTypeDescent);
            doc.AddDictEntry("CapHeight", _fss != null ? _fss.CapHeight : TrueTypeAscent);
            // TrueType fonts give no stem width: the usual estimate from the weight class.
            doc.AddDictEntry("StemV", 50 + (int)Math.Round(Math.Pow(weight / 65.0, 2)));
            if (fileID != 0)
                doc.AddDictEntry("FontFile2", doc.FmtReference(fileID));
            doc.EndDict();
            doc.EndObj();

            if (fileID != 0)
            {
                byte[] stored = C1PdfDocumentBase.CompressData(fontFile, doc.Compression);
                doc.BeginObj(fileID);
                doc.BeginDict();
                if (doc.IsCompressed)
                    doc.AddDictEntry("Filter", "/FlateDecode");
                doc.AddDictEntry("Length", stored.Length);
                doc.AddDictEntry("Length1", fontFile.Length);
                doc.EndDict();
                doc.WriteStream(fileID, stored);
                doc.EndObj();
            }
        }
    }

    public partial class C1PdfDocument
    {
        /// <summary>
        /// The TrueType font a font is written in: with a FontType of TrueType or Embedded, a font that no standard font
        /// stands for (see FontSubSet.GetBuiltInIndex; by the name it was asked by, as the system may have put another
        /// face in its place, as Mono does for Arial) is written as TrueType from its font file (GDI's data, else the
        /// installed file of its family and style), embedded with Embedded. Null for the standard fonts, and when the
        /// font file is not found (the standard font of its kind is written then).
        /// </summary>
        PdfFont GetTrueTypeFont(Font font)
        {
            string asked = string.IsNullOrEmpty(font.OriginalFontName) ? font.Name : font.OriginalFontName;
            if (FontType == PdfFontType.Standard || FontSubSet.GetBuiltInIndex(asked, font.Bold, font.Italic, false) >= 0)
                return null;
            bool embed = FontType == PdfFontType.Embedded;
            foreach (PdfFont pdfFont in _fonts)
            {
                if (pdfFont.IsTrueType && pdfFont.Font != null && pdfFont._fss != null && pdfFont.Font.Name == font.Name
                    && pdfFont.Font.Bold == font.Bold && pdfFont.Font.Italic == font.Italic && pdfFont._embedded == (embed && pdfFont._fss.CanEmbed))
                    return pdfFont;
            }
            FontSubSet subSet = FontSubSet.GetFontSubSet(font);
            if (subSet == null)
            {
                string path = string.IsNullOrEmpty(font.Name) ? null : C1.Util.DX.DirectWrite.InstalledFontFile.Find(font.Name, font.Bold, font.Italic)?.FilePath;
                if (path == null)
                    return null;
                try
                {
                    subSet = RawFontSubSet.GetFontSubSet(path);
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }
            if (subSet.IsInvalid)
                return null;
            PdfFont result = PdfFont.FromFontSubSet(font, subSet, embed);
            _fonts.Add(result);
            return result;
        }
    }
}
