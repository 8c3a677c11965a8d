/*
 * Defines the font, pen and text-format values used when rendering RTF text, plus a font subset
 * read from zip archives embedded in the assembly. A Font comes from a name, size and style, from
 * a WPF TextBlock and Inline, or from font file data. In the TextBlock case, pixel sizes are
 * turned into points and weight, italics and decorations are folded into style flags. In the
 * file-data case, the parsed subset is registered with FontSubSet under a key of name, bold and
 * italic. Pen hands out one cached instance per colour through an implicit conversion.
 * StringFormat turns line spacing and direction flags into concrete numbers. XamlFontSubSet maps a
 * font to a built-in index, picks the matching embedded archive, caches the subset by key and
 * pulls named font tables out of the archive on demand.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Word
{
    internal class Font
    {
        private string _name;
        private double _size;
        /// <summary>
        /// Combination of style flags. The TextBlock constructor starts from the enum's default
        /// value and ORs flags in one by one.
        /// </summary>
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

        internal Font(System.Windows.Controls.TextBlock tb, System.Windows.Documents.Inline inline)
        {
            var scale = RtfElementRenderer.GetScaleTransform(tb);
            // WPF font sizes are in 1/96-inch units, so /96*72 gives points, which are then scaled
            // by the block's vertical scale. Example: FontSize 16 with scale.Y 1.5 gives 16/96*72
            // = 12 pt, times 1.5 = 18 pt.
            _size = inline.FontSize / 96 * 72 * scale.Y;
            _name = inline.FontFamily == null ? String.Empty : inline.FontFamily.Source;
            // Only Bold and ExtraBold set the bold flag; other heavy weights leave it clear.
            if (inline.FontWeight == FontWeights.Bold || inline.FontWeight == FontWeights.ExtraBold)
                _style |= RtfFontStyle.Bold;
            if (inline.FontStyle == FontStyles.Italic)
                _style |= RtfFontStyle.Italic;
            // Each decoration on the inline adds Strikeout if it sits at the strikethrough
            // location, and Underline for any other location, overline and baseline included.
            if (inline.TextDecorations != null)
                foreach (var decoration in inline.TextDecorations)
                    _style |= decoration.Location == TextDecorationLocation.Strikethrough ? RtfFontStyle.Strikeout : RtfFontStyle.Underline;
            // This compares references with the shared static collections, so a TextBlock holding
            // an equal but separate collection adds no flag.
            if (ReferenceEquals(tb.TextDecorations, System.Windows.TextDecorations.Underline))
                _style |= RtfFontStyle.Underline;
            else if (ReferenceEquals(tb.TextDecorations, System.Windows.TextDecorations.Strikethrough))
                _style |= RtfFontStyle.Strikeout;
        }

        public Font(RtfFontStyle style, double sizeInPoints, string path)
            : this(String.Empty, sizeInPoints, style)
        {
            // The chained constructor leaves the name empty; Init replaces it with the family name
            // parsed from the font file.
            Init(RawFontSubSet.GetFontSubSet(path));
        }

        public Font(RtfFontStyle style, double sizeInPoints, byte[] fontData)
            : this(String.Empty, sizeInPoints, style)
        {
            Init(RawFontSubSet.GetFontSubSet(fontData));
        }

        /// <summary>
        /// _style is already set by the chained constructor when this runs, so Bold and Italic are
        /// valid here. The name must be assigned before the key is built, and the subset is then
        /// registered so later lookups with the same name, bold and italic find it.
        /// </summary>
        private void Init(FontSubSet fss)
        {
            _name = fss.FontName;
            fss._fontKey = new FontKey(_name, Bold, Italic);
            FontSubSet.SetFontSubSet(fss);
        }

        // The Name property represents the font family name of this Font.
        public string Name
        {
            get { return _name; }
        }

        // The Size property represents the em-size, in points, of this Font object.
        public double Size
        {
            get { return _size; }
        }

        public System.Windows.Media.FontFamily FontFamily
        {
            // A new FontFamily object is built from Name on each read.
            get { return new System.Windows.Media.FontFamily(Name); }
        }

        public RtfFontStyle Style
        {
            get { return _style; }
        }

        // The Bold property specified font that have thickened strokes.
        public bool Bold
        {
            get { return ((_style & RtfFontStyle.Bold) != 0); }
        }

        // The Italic property specifies font lean to the right.
        public bool Italic
        {
            get { return ((_style & RtfFontStyle.Italic) != 0); }
        }

        // The Underline property specifies font  that are underlined.
        public bool Underline
        {
            get { return ((_style & RtfFontStyle.Underline) != 0); }
        }

        // The Strikeout property specifies font that have the strikeout.
        public bool Strikeout
        {
            get { return ((_style & RtfFontStyle.Strikeout) != 0); }
        }

        // The GdiVerticalFont property of a specified font has the vertical direction of the characters will be rotated clockwise through 90.
        // The GdiCharSet specifies the GDI character set value of the font.
        public bool GdiVerticalFont { get; set; }
        public byte GdiCharSet { get; set; }
    }

    /// <summary>
    /// Holds a colour, a width and dash settings. The colour-only constructor gives width 0.
    /// </summary>
    internal class Pen
    {
        public Pen(System.Windows.Media.Color color)
        {
            Color = color;
            Width = 0.0;
        }

        public Pen(System.Windows.Media.Color color, double width)
        {
            Color = color;
            Width = width;
        }

        public System.Windows.Media.Color Color { get; set; }
        public double Width { get; set; }
        public System.Windows.Media.PenLineCap StartCap { get; set; }
        public System.Windows.Media.PenLineJoin LineJoin { get; set; }
        public DashStyle DashStyle { get; set; }
        public double[] DashPattern { get; set; }
        public double DashOffset { get; set; }

        /// <summary>
        /// Static cache shared by every caller, holding one Pen per colour. Pens are mutable, so a
        /// change made to a cached pen shows up in every later conversion of that colour.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Windows.Media.Color, Pen> _pens =
            new System.Collections.Generic.Dictionary<System.Windows.Media.Color, Pen>();

        /// <summary>
        /// Lets a Color be used where a Pen is expected. The first conversion creates and stores a
        /// width-0 pen; later ones return that same instance.
        /// </summary>
        public static implicit operator Pen(System.Windows.Media.Color color)
        {
            Pen pen;
            if (!_pens.TryGetValue(color, out pen))
            {
                pen = new Pen(color);
                _pens[color] = pen;
            }
            return pen;
        }
    }

    /// <summary>
    /// Text format.
    /// </summary>
    internal class StringFormat
    {
        
        /// <summary>
        /// Shared instance returned by GenericDefault; callers that change it change it for
        /// everyone.
        /// </summary>
        private static StringFormat _default = new StringFormat();

        /// <summary>
        /// Only this constructor sets NoClip. The TextBlock constructor leaves FormatFlags at the
        /// enum's default.
        /// </summary>
        public StringFormat()
        {
            FormatFlags = StringFormatFlags.NoClip;
        }

        public StringFormat(System.Windows.Controls.TextBlock tb)
        {
            Alignment = tb.HorizontalAlignment;
            LineAlignment = tb.VerticalAlignment;
            // LineHeight of NaN means automatic, so it is stored as zero for GetLineSpacing.
            LineSpacing = double.IsNaN(tb.LineHeight) ? 0 : tb.LineHeight;
        }

        public static StringFormat GenericDefault
        {
            get { return _default; }
        }

        public System.Windows.HorizontalAlignment Alignment { get; set; }
        public System.Windows.VerticalAlignment LineAlignment { get; set; }
        public StringFormatFlags FormatFlags { get; set; }

        public double LineSpacing { get; set; }
        public double Angle { get; set; }

        /// <summary>
        /// Zero means automatic, giving 110% of the height; for height 20 that is 22. A negative
        /// value is a multiple of the height: -1.5 with height 20 gives 30. A positive value is
        /// used as the spacing itself.
        /// </summary>
        internal double GetLineSpacing(double height)
        {
            if (LineSpacing == 0)
                return height * 1.1;
            if (LineSpacing < 0)
                return -height * LineSpacing;
            return LineSpacing;
        }

        /// <summary>
        /// An explicit non-zero Angle wins. Otherwise the direction flags decide: neither gives 0,
        /// right-to-left alone 180, vertical alone 90, and both -90.
        /// </summary>
        internal double GetAngle()
        {
            if (Angle != 0)
                return Angle;
            bool vertical = ((FormatFlags & StringFormatFlags.DirectionVertical) != 0);
            bool rightToLeft = ((FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0);
            if (!vertical && !rightToLeft)
                return 0;
            if (!vertical && rightToLeft)
                return 180;
            if (vertical && !rightToLeft)
                return 90;
            return -90;
        }
    }

    internal class XamlFontSubSet : FontSubSet
    {
        private string _fontResource;

        /// <summary>
        /// Init runs first, and the key is then built from the base class's FontFamilyName,
        /// CoreFontBold and CoreFontItalic.
        /// </summary>
        protected XamlFontSubSet(string fontResource)
        {
            _fontResource = fontResource;
            Init();
            _fontKey = new FontKey(FontFamilyName, CoreFontBold, CoreFontItalic);
        }

        /// <summary>
        /// Returns the first manifest resource name ending with the given suffix, in enumeration
        /// order, or an empty string if none does.
        /// </summary>
        private static string GetFontResource(string type)
        {
            var assembly = Assembly.GetExecutingAssembly();
            string resourceName = string.Empty;
            foreach (string item in assembly.GetManifestResourceNames())
            {
                if (item.EndsWith(type))
                {
                    resourceName = item;
                    break;
                }
            }
            return resourceName;
        }

        public static FontSubSet GetFontSubSet(Font font)
        {
            // Index 13 maps to the wingdings archive, 12 to symbol, 8 to 11 to times, 4 to 7 to
            // arial and 0 to 3 to courier. Any other index, negative ones included, falls back to
            // times.
            int index = GetBuiltInIndex(font.Name, font.Bold, font.Italic, false, false, false);
            string path;
            if (index == 13)
                path = GetFontResource("wingdings.zip");
            else if (index == 12)
                path = GetFontResource("symbol.zip");
            else if (index >= 8 && index < 12)
                path = GetFontResource("times.zip");
            else if (index >= 4 && index < 8)
                path = GetFontResource("arial.zip");
            else if (index >= 0 && index < 4)
                path = GetFontResource("courier.zip");
            else
                path = GetFontResource("times.zip");
            // If no matching embedded archive exists, no subset is created and null is returned.
            if (string.IsNullOrEmpty(path))
                return null;
            // The cache key is the font's own name and style, not the archive. Two names that map
            // to the same archive each get their own subset.
            var key = new FontKey(font.Name, font.Bold, font.Italic);
            var fss = FontSubSet.GetFontSubSet(key);
            if (fss == null)
            {
                fss = new XamlFontSubSet(path);
                FontSubSet.SetFontSubSet(key, fss);
            }
            return fss;
        }

        /// <summary>
        /// Reopens the embedded archive on every call. If it has an entry with the given name, the
        /// whole uncompressed entry is copied into a MemoryStream, which stays usable after the
        /// archive is disposed. Returns null when there is no resource or no such entry.
        /// </summary>
        public override Stream GetFontTableStream(string name)
        {
            if (string.IsNullOrEmpty(_fontResource))
                return null;
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(_fontResource))
            {
                using (var zip = new C1.Zip.C1ZipFile(stream))
                {
                    if (zip.Entries.Contains(name))
                    {
                        var entry = zip.Entries[name];
                        var buffer = new byte[entry.SizeUncompressed];
                        using (var temp = entry.OpenReader())
                        {
                            int read = 0, n;
                            // Read may return fewer bytes than asked for, so the loop goes on
                            // until the buffer is full or the entry reports end of data.
                            while (read < buffer.Length && (n = temp.Read(buffer, read, buffer.Length - read)) > 0)
                                read += n;
                        }
                        return new MemoryStream(buffer);
                    }
                }
            }
            return null;
        }
    }
}
