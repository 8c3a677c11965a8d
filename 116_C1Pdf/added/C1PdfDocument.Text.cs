// Written for the build from the calls of the metafile converter (src/PdfMetafileConverter.cs), which draws a
// metafile's text records with them: the font selected for a text (the writer has the standard PDF fonts only, so
// every character of a text is written in the one selected font: one block), text placed at a GDI reference point
// with an alignment, a rotation, the record's character advances and a width scale, the characters of a glyph-index
// text, and text drawn at a point with a format and a width scale.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using C1.Util.Win;

namespace C1.Pdf
{
    /// <summary>A run of a text written in one font (the index of the font in the document's fonts).</summary>
    internal class PdfTextBlock
    {
        internal PdfTextBlock(string text, int font)
        {
            Text = text;
            Font = font;
        }

        /// <summary>The characters of the run.</summary>
        internal string Text;

        /// <summary>The index of the run's font in the document's fonts.</summary>
        internal int Font;
    }

    internal partial class PdfFont
    {
        /// <summary>Whether the font writes its glyphs vertically (CJK vertical fonts; the standard fonts never do).</summary>
        internal bool _vertical;

        /// <summary>Whether text was written in the font.</summary>
        internal bool _used;
    }

    public abstract partial class C1PdfDocumentBase
    {
        /// <summary>
        /// Whether a text is all of CJK characters (ideographs, kana, hangul, CJK symbols and full-width forms), which
        /// a vertical font stands upright.
        /// </summary>
        internal static bool IsVerticalCJK(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            foreach (char ch in text)
            {
                bool cjk = (ch >= 0x3000 && ch <= 0x9FFF) || (ch >= 0xAC00 && ch <= 0xD7AF) || (ch >= 0xF900 && ch <= 0xFAFF) || (ch >= 0xFF00 && ch <= 0xFFEF);
                if (!cjk)
                    return false;
            }
            return true;
        }
    }

    public partial class C1PdfDocument
    {
        /// <summary>The index in the document's fonts of the font SetFont selected last.</summary>
        internal int _currentFont;

        /// <summary>Whether a metafile's text record is being drawn (its text is measured as GDI placed it).</summary>
        internal bool _oldTextMeasure;

        /// <summary>The horizontal scale of the text DrawLines writes, in percent.</summary>
        float _textScale = 100;

        /// <summary>The characters of the glyph indices of each font (by its name and style), read through GDI.</summary>
        static readonly Dictionary<string, Dictionary<ushort, char>> s_glyphCharacters = new Dictionary<string, Dictionary<ushort, char>>();

        /// <summary>The font SetFont selected last.</summary>
        internal PdfFont PdfFont
        {
            get { return _fonts[_currentFont]; }
        }

        /// <summary>Selects the font that a text is written in: the standard font of the font's kind.</summary>
        internal void SetFont(Font font, string text)
        {
            PdfFont pdfFont = GetFont(font);
            pdfFont._used = true;
            _currentFont = FontIndex(pdfFont);
        }

        /// <summary>
        /// The runs of a text by the font each is written in: the writer writes every character in the selected font,
        /// so the text is one run (none for an empty text).
        /// </summary>
        internal List<PdfTextBlock> GetFontBlocks(string text, bool vertical)
        {
            var blocks = new List<PdfTextBlock>();
            if (!string.IsNullOrEmpty(text))
                blocks.Add(new PdfTextBlock(text, _currentFont));
            return blocks;
        }

        /// <summary>
        /// The characters of a text of glyph indices (a record written with ETO_GLYPH_INDEX) in a font, found through
        /// GDI's glyph indices of the font's characters; an index no character has is left as it is (and so is every
        /// one where GDI is absent, on Mono).
        /// </summary>
        internal string GetTextForGlyphs(string text, Font font, int[] lpdx)
        {
            if (string.IsNullOrEmpty(text) || font == null)
                return text;
            Dictionary<ushort, char> characters = GetGlyphCharacters(font);
            var sb = new StringBuilder(text.Length);
            foreach (char glyph in text)
            {
                char ch;
                sb.Append(characters.TryGetValue(glyph, out ch) ? ch : glyph);
            }
            return sb.ToString();
        }

        static Dictionary<ushort, char> GetGlyphCharacters(Font font)
        {
            string key = font.Name + "|" + (int)font.Style;
            lock (s_glyphCharacters)
            {
                Dictionary<ushort, char> characters;
                if (s_glyphCharacters.TryGetValue(key, out characters))
                    return characters;
                characters = new Dictionary<ushort, char>();
                // Every character from the space up to the surrogates, asked at once.
                var all = new char[0xD800 - 0x20];
                for (int i = 0; i < all.Length; i++)
                    all[i] = (char)(0x20 + i);
                var indices = new ushort[all.Length];
                using (var bmp = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(bmp))
                using (var sized = new Font(font.FontFamily, 100, font.Style, GraphicsUnit.Pixel))
                {
                    IntPtr hdc = g.GetHdc();
                    IntPtr hFont = sized.ToHfont();
                    try
                    {
                        IntPtr old = Win32.SelectObject(hdc, hFont);
                        if (Win32.GetGlyphIndices(hdc, new string(all), indices) > 0)
                        {
                            for (int i = 0; i < all.Length; i++)
                            {
                                // The first character of a glyph wins (0 and 0xFFFF: no glyph).
                                if (indices[i] != 0 && indices[i] != 0xFFFF && !characters.ContainsKey(indices[i]))
                                    characters.Add(indices[i], all[i]);
                            }
                        }
                        Win32.SelectObject(hdc, old);
                    }
                    finally
                    {
                        Win32.DeleteObject(hFont);
                        g.ReleaseHdc(hdc);
                    }
                }
                s_glyphCharacters[key] = characters;
                return characters;
            }
        }

        /// <summary>
        /// Writes text runs at a GDI reference point: the point is the text's left, centre or right end by
        /// <paramref name="align"/>, at the text's top, or with <paramref name="baseline"/> at its baseline; the text
        /// turns <paramref name="angle"/> degrees counter-clockwise about the point. With <paramref name="advances"/>,
        /// each character starts where the advances before it put it (in points); the width scale stretches the
        /// characters (1: as they are).
        /// </summary>
        internal void TextOut(List<PdfTextBlock> blocks, Brush brush, PointF pt, StringAlignment align, bool clipped, bool baseline, float angle, float[] advances, float widthCoeff)
        {
            if (blocks == null || blocks.Count == 0)
                return;
            float scale = widthCoeff > 0 ? widthCoeff : 1;
            // The width of the whole text, for the alignment.
            float width = 0;
            int charIndex = 0;
            foreach (PdfTextBlock block in blocks)
            {
                PdfFont font = _fonts[block.Font];
                float size = font.Font.SizeInPoints;
                for (int i = 0; i < block.Text.Length; i++, charIndex++)
                    width += advances != null && charIndex < advances.Length ? advances[charIndex] : font.MeasureWidth(block.Text[i].ToString(), size) * scale;
            }
            float offset = align == StringAlignment.Center ? -width / 2 : align == StringAlignment.Far ? -width : 0;
            PdfFont first = _fonts[blocks[0].Font];
            float rise = baseline ? 0 : first.Ascent * first.Font.SizeInPoints / 1000f;

            PointF origin = ConvertCoordinates(pt);
            double radians = angle * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            BeginDraw();
            WriteColor(BrushColor(brush), false);
            // The text space: turned about the reference point, the baseline below it unless the point is on it.
            Write("BT\r\n{0} {1} {2} {3} {4} {5} Tm\r\n", FmtDouble(cos), FmtDouble(sin), FmtDouble(-sin), FmtDouble(cos), FmtDouble(origin.X), FmtDouble(origin.Y));
            Write("{0} {1} Td\r\n", FmtDouble(offset), FmtDouble(-rise));
            if (scale != 1)
                Write("{0} Tz\r\n", FmtDouble(scale * 100));
            charIndex = 0;
            foreach (PdfTextBlock block in blocks)
            {
                PdfFont font = _fonts[block.Font];
                font._used = true;
                float size = font.Font.SizeInPoints;
                Write("/F{0} {1} Tf\r\n", block.Font, FmtDouble(size));
                var array = new StringBuilder("[");
                for (int i = 0; i < block.Text.Length; i++, charIndex++)
                {
                    string ch = block.Text[i].ToString();
                    array.Append(FmtString(font.TextToBytes(ch)));
                    if (advances != null && charIndex < advances.Length)
                    {
                        // TJ moves back by its number in thousandths of the (scaled) font size: the natural advance less the record's.
                        float natural = font.MeasureWidth(ch, size) * scale;
                        float adjust = (natural - advances[charIndex]) * 1000 / (size * scale);
                        if (Math.Abs(adjust) > 0.01f)
                            array.Append(' ').Append(FmtDouble(adjust)).Append(' ');
                    }
                }
                array.Append("] TJ\r\n");
                Write(array.ToString());
            }
            Write("ET\r\n");
            EndDraw();
        }

        /// <summary>
        /// Draws text with its top-left corner at a point (aligned by the format about it), its characters stretched
        /// by a width scale (1: as they are).
        /// </summary>
        public void DrawString(string text, Font font, Brush brush, PointF point, StringFormat sf, float widthCoeff)
        {
            float scale = widthCoeff > 0 ? widthCoeff : 1;
            _textScale = scale * 100;
            try
            {
                PdfFont pdfFont = GetFont(font);
                float size = font.SizeInPoints;
                List<string> lines = BreakLines(text, pdfFont, size, 0);
                float width = 0;
                foreach (string line in lines)
                    width = Math.Max(width, pdfFont.MeasureWidth(line, size) * scale);
                float height = lines.Count * size * LineSpacing;
                StringAlignment align = sf != null ? sf.Alignment : StringAlignment.Near;
                StringAlignment lineAlign = sf != null ? sf.LineAlignment : StringAlignment.Near;
                // The point is the corner, the middle or the far end of the text's box, by the format.
                float x = align == StringAlignment.Center ? point.X - width / 2 : align == StringAlignment.Far ? point.X - width : point.X;
                float y = lineAlign == StringAlignment.Center ? point.Y - height / 2 : lineAlign == StringAlignment.Far ? point.Y - height : point.Y;
                DrawLines(lines, font, brush, new RectangleF(x, y, width, height), align, StringAlignment.Near);
            }
            finally
            {
                _textScale = 100;
            }
        }
    }
}
