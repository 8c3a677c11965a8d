// FontHolder's SetFont by parts (ParagraphField.SetFont and its paragraphs' fonts, the web editor's font
// commands), written from its callers: a null part keeps the current one; the size is the new size when absSize is
// set, else an amount added to the current size (a step up or down).
using System.Drawing;

namespace C1.Win.FlexReport
{
    public partial class FontHolder
    {
        internal void SetFont(string name, float? size, bool absSize, bool? bold, bool? italic, bool? underline, bool? strikeout, byte? gdiCharSet)
        {
            Font f = Font;
            FontStyle style = f.Style;
            if (bold.HasValue)
                style = bold.Value ? style | FontStyle.Bold : style & ~FontStyle.Bold;
            if (italic.HasValue)
                style = italic.Value ? style | FontStyle.Italic : style & ~FontStyle.Italic;
            if (underline.HasValue)
                style = underline.Value ? style | FontStyle.Underline : style & ~FontStyle.Underline;
            if (strikeout.HasValue)
                style = strikeout.Value ? style | FontStyle.Strikeout : style & ~FontStyle.Strikeout;
            float newSize = f.Size;
            if (size.HasValue)
                newSize = absSize ? size.Value : f.Size + size.Value;
            if (newSize <= 0)
                newSize = f.Size;
            SetFont(new Font(name ?? f.Name, newSize, style, GraphicsUnit.Point, gdiCharSet ?? f.GdiCharSet), "Font");
        }
    }
}
