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
        SemiLight = 350,
        Normal = 400,
        Medium = 500,
        SemiBold = 600,
        DemiBold = 600,
        Bold = 700,
        ExtraBold = 800,
        Black = 900,
        ExtraBlack = 950,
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
    public partial class C1Image : IDisposable
    {
        private byte[] _data;
        private C1ImageFormat _format;
        private Image _image;

        public C1Image(Image image)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            // A bitmap is copied: callers dispose the bitmap they pass once the C1Image is made (StructureFilter.GetFragmentImage).
            _image = image is System.Drawing.Imaging.Metafile ? image : (Image)image.Clone();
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
            // The whole stream is the image: the Direct2D back end hands over the stream its encoder has just written.
            MemoryStream ms = new MemoryStream();
            if (stream.CanSeek)
                stream.Position = 0;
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
        private readonly bool? _underline;

        public C1HyperlinkAttrs(Color foreColor, Color backColor, bool? underline)
        {
            _foreColor = foreColor;
            _backColor = backColor;
            _underline = underline;
        }

        public Color ForeColor { get { return _foreColor; } }

        public Color BackColor { get { return _backColor; } }

        /// <summary>Whether the link's text is underlined (null: as the text's own font).</summary>
        public bool? Underline { get { return _underline; } }
    }
}

namespace C1.Win.Interop
{
    /// <summary>Colour tests called as extensions (line and text colours in the graphics).</summary>
    internal static class ColorExtensions
    {
        public static bool IsVisible(this Color color)
        {
            return C1Colors.IsVisible(color);
        }
    }
}
