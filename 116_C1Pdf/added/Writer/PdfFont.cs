// Written for the build: the fonts the document engine draws text with. Each System.Drawing font is
// written as the standard (base-14) PDF font of its kind, in WinAnsiEncoding, measured with the
// reader's Adobe font metrics, unless the document's FontType asks for TrueType fonts
// (added/PdfFont.TrueType.cs). No part holds the engine's font class.
using System;
using System.Drawing;
using C1.Pdf.Reader.Font;

namespace C1.Pdf
{
    internal partial class PdfFont
    {
        internal int _objID;
        AfmInfo _metrics;

        internal PdfFont(Font font)
        {
            Font = font;
            FaceName = GetBaseFontName(font);
            _metrics = AfmInfo.Get(FaceName);
        }

        internal Font Font { get; set; }

        /// <summary>
        /// The standard font's PostScript name, e.g. Helvetica-Bold (a TrueType font's with its subset tag, or the
        /// style its face lacks).
        /// </summary>
        internal string FaceName { get; set; }

        /// <summary>
        /// Serif families map to Times, fixed-pitch ones to Courier, Symbol to Symbol, the others to Helvetica.
        /// </summary>
        internal static string GetBaseFontName(Font font)
        {
            string name = font.Name.ToLowerInvariant();
            bool bold = font.Bold, italic = font.Italic;
            if (name.Contains("symbol"))
                return "Symbol";
            if (name.Contains("courier") || name.Contains("mono") || name.Contains("consol") || name.Contains("console"))
                return "Courier" + (bold ? (italic ? "-BoldOblique" : "-Bold") : (italic ? "-Oblique" : ""));
            if (name.Contains("times") || name.Contains("roman") || name.Contains("georgia") || name.Contains("garamond")
                || (name.Contains("serif") && !name.Contains("sans")))
                return bold ? (italic ? "Times-BoldItalic" : "Times-Bold") : (italic ? "Times-Italic" : "Times-Roman");
            return "Helvetica" + (bold ? (italic ? "-BoldOblique" : "-Bold") : (italic ? "-Oblique" : ""));
        }

        /// <summary>
        /// The name the form's resources (/DR) give the font, and that the fields' /DA names.
        /// </summary>
        internal virtual string GetBaseFontName()
        {
            return "/" + FaceName;
        }

        /// <summary>
        /// Ascent plus descent, in thousandths of the font size.
        /// </summary>
        internal int Height
        {
            get { return Ascent + Descent; }
        }

        /// <summary>
        /// The space between lines beyond the height, in thousandths of the font size: lines are
        /// C1PdfDocument.LineSpacing times the size apart.
        /// </summary>
        internal int ExternalLeading
        {
            get { return (int)Math.Round(1000 * C1PdfDocument.LineSpacing) - Height; }
        }

        /// <summary>
        /// Height above the baseline, in thousandths of the font size.
        /// </summary>
        internal int Ascent
        {
            get { return _trueType ? TrueTypeAscent : FaceName.StartsWith("Times") ? 683 : FaceName.StartsWith("Courier") ? 629 : 718; }
        }

        /// <summary>
        /// Depth below the baseline, in thousandths of the font size (positive).
        /// </summary>
        internal int Descent
        {
            get { return _trueType ? TrueTypeDescent : FaceName.StartsWith("Times") ? 217 : FaceName.StartsWith("Courier") ? 157 : 207; }
        }

        /// <summary>
        /// The text's bytes in the font's encoding; characters the encoding lacks become '?'.
        /// </summary>
        internal byte[] TextToBytes(string text)
        {
            return C1PdfDocumentBase.AnsiEncoding.GetBytes(text);
        }

        /// <summary>
        /// Width of the text in points at the given size.
        /// </summary>
        internal float MeasureWidth(string text, float size)
        {
            if (_trueType)
                return MeasureTrueTypeWidth(text, size);
            int total = 0;
            foreach (byte code in TextToBytes(text))
            {
                string glyph = WinAnsiEncoding.Instance.CodeToGlyphName[code];
                AfmInfo.GlyphMetrics m = glyph != null && _metrics != null ? _metrics.GetGlyphMetrics(glyph) : null;
                total += m != null ? m.Width : 500;
            }
            return total * size / 1000f;
        }

        internal void Write(C1PdfDocumentBase doc)
        {
            if (_trueType)
            {
                WriteTrueType(doc);
                return;
            }
            // The number was reserved before the streams that name the font were written.
            doc.BeginObj(_objID);
            doc.BeginDict();
            doc.AddDictEntry("Type", "/Font");
            doc.AddDictEntry("Subtype", "/Type1");
            doc.AddDictEntry("BaseFont", "/" + FaceName);
            // Symbol has its own built-in encoding.
            if (FaceName != "Symbol")
                doc.AddDictEntry("Encoding", "/WinAnsiEncoding");
            doc.EndDict();
            doc.EndObj();
        }
    }
}
