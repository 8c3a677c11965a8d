// The rich text's members the report engine (090, RtfField and the RTF bricks) calls: whether a text is RTF, the
// RTF back, formatting of the selection (colour, font, paragraph alignment). (Its measure result, MeasureInfo, is
// declared beside DrawOrMeasure in GdiSupport.cs.)
using System;
using System.Drawing;
using System.Windows.Forms;
using Rect = C1.Win.Interop.Rect;

namespace C1.Win.Document.Util
{
    internal partial class C1RichText
    {
        /// <summary>The horizontal alignment of paragraphs.</summary>
        public enum ParagraphAlignment
        {
            Left,
            Right,
            Center,
            Justify,
        }

        /// <summary>Whether the text is an RTF document (it starts with "{\rtf").</summary>
        public static bool ValidRtf(string text)
        {
            return text != null && text.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal);
        }

        /// <summary>The RTF of the text, with the formatting applied to it.</summary>
        public string GetRtf()
        {
            return _richTextBox.Rtf;
        }

        /// <summary>Selects length characters from start; a negative length selects to the end.</summary>
        public void SetSelection(int start, int length)
        {
            if (length < 0)
                length = Math.Max(0, _richTextBox.TextLength - start);
            _richTextBox.Select(start, length);
        }

        public void SetForeColor(Color color)
        {
            _richTextBox.SelectionColor = color;
        }

        public void SetFont(Font font)
        {
            _richTextBox.SelectionFont = font;
        }

        /// <summary>
        /// Aligns the selected paragraphs. The rich text box aligns left, right or centred only, so justified
        /// paragraphs are left aligned.
        /// </summary>
        public void SetParagraphAlignment(ParagraphAlignment alignment)
        {
            switch (alignment)
            {
                case ParagraphAlignment.Right:
                    _richTextBox.SelectionAlignment = HorizontalAlignment.Right;
                    break;
                case ParagraphAlignment.Center:
                    _richTextBox.SelectionAlignment = HorizontalAlignment.Center;
                    break;
                default:
                    _richTextBox.SelectionAlignment = HorizontalAlignment.Left;
                    break;
            }
        }
    }
}
