using System;

namespace BELVIVAN.Document.Util
{
    /// <summary>
    /// The font a report object holds (FontHolder): a face name, a size in points, a style and a GDI character set.
    /// Immutable: a holder replaces its font to change it. Written from the report's callers (this edition's document
    /// engine, 075, keeps fonts as separate name/size/style properties of its styles and has no font class); the
    /// document-engine namespace is the one the callers name.
    /// </summary>
    public sealed class Font
    {
        /// <summary>GDI's DEFAULT_CHARSET, the character set of a font created without one.</summary>
        const byte c_DefaultCharSet = 1;

        public Font(string name, float size)
            : this(name, size, FontStyle.Regular, c_DefaultCharSet)
        {
        }

        public Font(string name, float size, FontStyle style)
            : this(name, size, style, c_DefaultCharSet)
        {
        }

        public Font(string name, float size, FontStyle style, byte gdiCharSet)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (size <= 0 || float.IsNaN(size) || float.IsInfinity(size))
                throw new ArgumentOutOfRangeException("size");
            Name = name;
            Size = size;
            Style = style;
            GdiCharSet = gdiCharSet;
        }

        /// <summary>The same face, size and character set as prototype, in another style.</summary>
        public Font(Font prototype, FontStyle style)
            : this(prototype.Name, prototype.Size, style, prototype.GdiCharSet)
        {
        }

        public string Name { get; private set; }

        /// <summary>The size in points.</summary>
        public float Size { get; private set; }

        public FontStyle Style { get; private set; }

        public byte GdiCharSet { get; private set; }

        public bool Bold { get { return (Style & FontStyle.Bold) != 0; } }

        public bool Italic { get { return (Style & FontStyle.Italic) != 0; } }

        public bool Underline { get { return (Style & FontStyle.Underline) != 0; } }

        public bool Strikeout { get { return (Style & FontStyle.Strikeout) != 0; } }

        /// <summary>A GDI+ font of the same face, size (points), style and character set; the caller disposes it.</summary>
        public System.Drawing.Font ToWinFont()
        {
            return new System.Drawing.Font(Name, Size, (System.Drawing.FontStyle)(int)Style, System.Drawing.GraphicsUnit.Point, GdiCharSet);
        }

        /// <summary>The GDI+ font of a report font (null stays null), as the document engine's chart style (075's, read
        /// from 095) keeps it: the chart field's style hands over its font so.</summary>
        public static implicit operator System.Drawing.Font(Font font)
        {
            return font == null ? null : font.ToWinFont();
        }

        /// <summary>Fonts are equal when face (case-insensitive), size, style and character set are.</summary>
        public override bool Equals(object obj)
        {
            var f = obj as Font;
            return f != null
                && string.Equals(Name, f.Name, StringComparison.OrdinalIgnoreCase)
                && Size == f.Size
                && Style == f.Style
                && GdiCharSet == f.GdiCharSet;
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name) ^ Size.GetHashCode() ^ ((int)Style << 24) ^ GdiCharSet;
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}pt, {2}", Name, Size, Style);
        }
    }
}
