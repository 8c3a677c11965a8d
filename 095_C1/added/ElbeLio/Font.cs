// The Word model's font in the WinForms edition (075's Font.cs is the WPF edition's: it is read from WPF text blocks
// and names a WPF font family). It holds what the model's files call (name, size in points, RtfFontStyle, the GDI
// character set and vertical flag, fonts loaded from a file or its bytes) and converts to and from GDI+'s Font, so the
// edition's callers that give or take a System.Drawing.Font (095's RtfFilter, the formatter) keep its name, size and
// style.
using System;
using System.IO;
using C1.Util;

namespace C1.ElbeLio
{
    internal class Font
    {
        private string _name;
        private double _size;
        private RtfFontStyle _style;

        public Font(string name, double sizeInPoints, RtfFontStyle style)
        {
            _name = name;
            _size = sizeInPoints;
            _style = style;
        }

        public Font(string name, double sizeInPoints)
            : this(name, sizeInPoints, RtfFontStyle.Regular)
        {
        }

        /// <summary>A copy of a font in another style.</summary>
        public Font(Font font, RtfFontStyle style)
            : this(font.Name, font.Size, style)
        {
            GdiCharSet = font.GdiCharSet;
            GdiVerticalFont = font.GdiVerticalFont;
        }

        /// <summary>A font loaded from a font file; its name is the file's family name.</summary>
        public Font(RtfFontStyle style, double sizeInPoints, string path)
            : this(style, sizeInPoints, File.ReadAllBytes(path))
        {
        }

        /// <summary>A font loaded from the bytes of a font file; its name is the font's family name.</summary>
        public Font(RtfFontStyle style, double sizeInPoints, byte[] fontData)
            : this(String.Empty, sizeInPoints, style)
        {
            var fss = RawFontSubSet.GetFontSubSet(fontData);
            _name = fss.FontName;
            fss.FontKey = new FontKey(_name, Bold, Italic);
            FontSubSet.SetFontSubSet(fss);
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>The GDI+ family of the font's name (the installed family GDI+ takes for it).</summary>
        public System.Drawing.FontFamily FontFamily
        {
            get { return ((System.Drawing.Font)this).FontFamily; }
        }

        /// <summary>The em-size in points.</summary>
        public double Size
        {
            get { return _size; }
        }

        public RtfFontStyle Style
        {
            get { return _style; }
        }

        public bool Bold
        {
            get { return (_style & RtfFontStyle.Bold) != 0; }
        }

        public bool Italic
        {
            get { return (_style & RtfFontStyle.Italic) != 0; }
        }

        public bool Underline
        {
            get { return (_style & RtfFontStyle.Underline) != 0; }
        }

        public bool Strikeout
        {
            get { return (_style & RtfFontStyle.Strikeout) != 0; }
        }

        public bool GdiVerticalFont { get; set; }

        public byte GdiCharSet { get; set; }

        public Font Clone()
        {
            return new Font(this, _style);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Font;
            return other != null && other._size == _size && other._style == _style && other.GdiCharSet == GdiCharSet
                && other.GdiVerticalFont == GdiVerticalFont && string.Equals(other._name, _name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(_name ?? string.Empty) ^ _size.GetHashCode() ^ (int)_style;
        }

        // RtfFontStyle and GDI+'s FontStyle give the same flags the same numbers.
        public static implicit operator Font(System.Drawing.Font font)
        {
            if (font == null)
                return null;
            // The document engine's fonts are made in world units, their size being the style's size in points.
            var result = new Font(font.Name, font.Unit == System.Drawing.GraphicsUnit.World ? font.Size : font.SizeInPoints, (RtfFontStyle)font.Style);
            result.GdiCharSet = font.GdiCharSet;
            result.GdiVerticalFont = font.GdiVerticalFont;
            return result;
        }

        public static implicit operator System.Drawing.Font(Font font)
        {
            if (font == null)
                return null;
            return new System.Drawing.Font(font.Name, (float)font.Size, (System.Drawing.FontStyle)font.Style,
                System.Drawing.GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
        }
    }

    /// <summary>
    /// The subsets of the fonts the WPF edition carries as resources; this edition carries none, so a font's subset is
    /// the one registered for its name and style (a font loaded from a file or bytes), or none.
    /// </summary>
    internal class XamlFontSubSet
    {
        public static FontSubSet GetFontSubSet(Font font)
        {
            return FontSubSet.GetFontSubSet(font.Name, font.Bold, font.Italic);
        }
    }
}
