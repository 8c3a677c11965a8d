// Stand-in for the maker's drawing library: the members of a font and a CFF table that the document engine's HTML
// export (095's C1HtmlGraphics, writing glyph runs of rendered PDF pages as text) reads. A stand-in font is known by
// its family name: its full name is the family name with its style, it carries no font data, and the style and the
// family class are what its maker sets.
namespace GrapeCity.Documents.Text
{
    /// <summary>The OS/2 family class of a font.</summary>
    public enum FontFamilyClass
    {
        NoClassification = 0,
        OldstyleSerifs = 1,
        TransitionalSerifs = 2,
        ModernSerifs = 3,
        ClarendonSerifs = 4,
        SlabSerifs = 5,
        FreeformSerifs = 7,
        SansSerif = 8,
        Ornamentals = 9,
        Scripts = 10,
        Symbolic = 12,
    }

    public partial class Font
    {
        /// <summary>The family name (the name table's family).</summary>
        public string FontFamilyName
        {
            get { return FamilyName; }
        }

        /// <summary>The full name: the family name, followed by its style when it has one.</summary>
        public string FullFontName
        {
            get
            {
                if (FamilyName == null)
                    return null;
                string style = (FontBold ? "Bold" : string.Empty) + (FontItalic ? "Italic" : FontOblique ? "Oblique" : string.Empty);
                return style.Length == 0 ? FamilyName : FamilyName + " " + style;
            }
        }

        /// <summary>The font file's data; a stand-in font has none.</summary>
        public byte[] FontData
        {
            get { return null; }
        }

        public bool FontBold { get; set; }

        public bool FontItalic { get; set; }

        public bool FontOblique { get; set; }

        public FontFamilyClass FamilyClass { get; set; }
    }

    public partial class CffTable
    {
        /// <summary>The font's PostScript name: the family name without spaces.</summary>
        public string FontName
        {
            get { return FamilyName == null ? string.Empty : FamilyName.Replace(" ", string.Empty); }
        }

        /// <summary>The italic angle of the font in degrees, counter-clockwise from the vertical.</summary>
        public float ItalicAngle { get; set; }
    }
}
