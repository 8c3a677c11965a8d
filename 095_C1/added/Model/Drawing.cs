// Images, font weights/stretches and hyperlink attributes of the document model, written
// from their callers (Style, the serializer, the graphics back ends, DictionaryImage).
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace C1.Win.Document
{
    /// <summary>The weight of a font (the DirectWrite scale).</summary>
    public enum C1FontWeight
    {
        Thin = 100,
        ExtraLight = 200,
        Light = 300,
        Normal = 400,
        Medium = 500,
        SemiBold = 600,
        Bold = 700,
        ExtraBold = 800,
        Black = 900,
    }

    /// <summary>The stretch of a font (the DirectWrite scale).</summary>
    public enum C1FontStretch
    {
        Undefined = 0,
        UltraCondensed = 1,
        ExtraCondensed = 2,
        Condensed = 3,
        SemiCondensed = 4,
        Normal = 5,
        SemiExpanded = 6,
        Expanded = 7,
        ExtraExpanded = 8,
        UltraExpanded = 9,
    }

    /// <summary>
    /// An image of the document: the encoded bytes (with their format) or a bitmap, decoded on demand.
    /// </summary>
    public class C1Image : IDisposable
    {
        private byte[] _data;
        private C1ImageFormat _format;
        private Image _image;

        public C1Image(Image image)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            _image = image;
            _format = image is System.Drawing.Imaging.Metafile ? C1ImageFormat.Emf : C1ImageFormat.Png;
        }

        public C1Image(byte[] data)
            : this(data, C1ImageFormat.Unknown)
        {
        }

        public C1Image(byte[] data, C1ImageFormat format)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            _data = data;
            _format = format;
        }

        public C1Image(Stream stream)
            : this(stream, C1ImageFormat.Unknown)
        {
        }

        public C1Image(Stream stream, C1ImageFormat format)
        {
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            _data = ms.ToArray();
            _format = format;
        }

        /// <summary>Gets the format of the encoded data.</summary>
        public C1ImageFormat Format
        {
            get { return _format; }
        }

        /// <summary>Whether the image has no pixels: no data, or data of zero length.</summary>
        public bool Empty
        {
            get { return _image == null && (_data == null || _data.Length == 0); }
        }

        /// <summary>Gets the image as a System.Drawing image, decoding the data at the first call.</summary>
        public Image Image
        {
            get
            {
                if (_image == null && _data != null)
                    _image = Image.FromStream(new MemoryStream(_data));
                return _image;
            }
        }

        /// <summary>Gets the encoded image (PNG for a bitmap given without data).</summary>
        public byte[] Data
        {
            get
            {
                if (_data == null && _image != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        _image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        _data = ms.ToArray();
                    }
                }
                return _data;
            }
        }

        /// <summary>Gets the size of the image in pixels.</summary>
        public Size PixelSize
        {
            get { return Image.Size; }
        }

        /// <summary>Gets the size of the image in inches, from its resolution.</summary>
        public SizeF SizeInInches
        {
            get
            {
                Image img = Image;
                float dpiX = img.HorizontalResolution > 0 ? img.HorizontalResolution : 96;
                float dpiY = img.VerticalResolution > 0 ? img.VerticalResolution : 96;
                return new SizeF(img.Width / dpiX, img.Height / dpiY);
            }
        }

        public void Dispose()
        {
            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
        }
    }

    /// <summary>
    /// How a hyperlink's text looks in one of its states (normal, visited, hovered, active).
    /// </summary>
    public class C1HyperlinkAttrs
    {
        /// <summary>The default look of a hovered (and normal) hyperlink: blue, underlined.</summary>
        public static readonly C1HyperlinkAttrs HoverDefault = new C1HyperlinkAttrs(Color.Blue, Color.Transparent, true);

        /// <summary>The default look of a visited hyperlink: purple, underlined.</summary>
        public static readonly C1HyperlinkAttrs VisitedDefault = new C1HyperlinkAttrs(Color.Purple, Color.Transparent, true);

        private readonly Color _foreColor;
        private readonly Color _backColor;
        private readonly bool _underline;

        public C1HyperlinkAttrs(Color foreColor, Color backColor, bool underline)
        {
            _foreColor = foreColor;
            _backColor = backColor;
            _underline = underline;
        }

        public Color ForeColor { get { return _foreColor; } }

        public Color BackColor { get { return _backColor; } }

        public bool Underline { get { return _underline; } }
    }
}

namespace C1.Win.Interop
{
    /// <summary>Colour comparisons of the maker's shared drawing code.</summary>
    internal static class C1Colors
    {
        /// <summary>Whether two colours have the same ARGB value (a named and an unnamed colour of one value are equal).</summary>
        public static bool AreColorsEqual(Color c1, Color c2)
        {
            return c1.ToArgb() == c2.ToArgb();
        }

        /// <summary>The colour of a packed ARGB value (the chart engine's colours).</summary>
        public static Color FromArgb(int argb)
        {
            return Color.FromArgb(argb);
        }

        /// <summary>The packed ARGB value of a colour.</summary>
        public static int ToArgb(Color color)
        {
            return color.ToArgb();
        }

        /// <summary>The packed ARGB value of the given components.</summary>
        public static int ToArgb(int a, int r, int g, int b)
        {
            return Color.FromArgb(a, r, g, b).ToArgb();
        }

        public static readonly Color Transparent = Color.Transparent;
        public static readonly Color Black = Color.Black;
        public static readonly Color White = Color.White;
        public static readonly Color Red = Color.Red;

        /// <summary>Whether anything of the colour shows: its alpha is not zero.</summary>
        public static bool IsVisible(Color color)
        {
            return color.A != 0;
        }

        /// <summary>Whether nothing of the colour shows: its alpha is zero (Color.Empty included).</summary>
        public static bool IsTransparent(Color color)
        {
            return color.A == 0;
        }

        /// <summary>The colour as text: its name when it is a known colour, else "#AARRGGBB".</summary>
        public static string ColorToString(Color color)
        {
            if (color.IsKnownColor)
                return color.Name;
            return "#" + color.ToArgb().ToString("X8", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Reads what <see cref="ColorToString"/> writes ("#AARRGGBB", "#RRGGBB" or a colour name).</summary>
        public static bool TryColorFromString(string s, ref Color color)
        {
            if (string.IsNullOrEmpty(s))
                return false;
            s = s.Trim();
            if (s[0] == '#')
            {
                uint argb;
                string hex = s.Substring(1);
                if ((hex.Length != 6 && hex.Length != 8) ||
                    !uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out argb))
                    return false;
                if (hex.Length == 6)
                    argb |= 0xFF000000;
                color = Color.FromArgb(unchecked((int)argb));
                return true;
            }
            Color named = Color.FromName(s);
            if (!named.IsKnownColor)
                return false;
            color = named;
            return true;
        }
    }

    /// <summary>Colour tests called as extensions (line and text colours in the graphics).</summary>
    internal static class ColorExtensions
    {
        public static bool IsVisible(this Color color)
        {
            return C1Colors.IsVisible(color);
        }
    }
}
