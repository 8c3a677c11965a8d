/*
 * Holds one picture of an RTF document as a GcBitmap, together with its stored format, goal size
 * in points, crop margins and scale percentages, and moves it into and out of RTF pict groups.
 * Read walks the reader's elements, putting control words into locals and fields and hex text into
 * a buffer. Only when the enclosing group closes does it decode the hex into bytes, load the
 * bitmap and commit the goal width and height. On output, BeforeWrite fills any zero goal size
 * from the image size, capped by the document client area; Write then emits the alignment, the
 * pict group, WriteAttributes and the hex from WriteData. Sizes convert pixels to points through
 * the bitmap DPI, using 96 when the DPI is zero, and twips read from RTF are divided by 20.
 */
using System.Windows;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using GrapeCity.Documents.Imaging;
namespace BELVIVAN.Word.Objects
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal partial class RtfPicture : RtfFilledObject
    {
        /// <summary>
        /// A null image marks the picture as empty: IsEmpty is true, ImageFormat reports Unknown
        /// and ImageSize is Size.Empty.
        /// </summary>
        private GcBitmap _image;
        /// <summary>
        /// Format used to encode the bitmap when writing; it is set by the constructors or by Read
        /// and is reported only while an image exists.
        /// </summary>
        private ImageFormat _imgf;
        /// <summary>
        /// Goal width in points; zero means unset, and the Width getter then falls back to the
        /// natural image width.
        /// </summary>
        private float _width;
        private float _height;
        /// <summary>
        /// Crop margins in points, subtracted by RealWidth and RealHeight and always written as
        /// piccrop values.
        /// </summary>
        private float _clipLeft;
        private float _clipTop;
        private float _clipRight;
        private float _clipBottom;
        /// <summary>
        /// Scale percentages where 100 means unscaled; they are written only when they differ from
        /// 100 and the format is not Unknown.
        /// </summary>
        private int _horzScale;
        private int _vertScale;
        private string _title;
        /// <summary>
        /// When true, setting Width or Height while the other goal dimension is positive runs
        /// CorrectGoalSize.
        /// </summary>
        private bool _proportionalScale;
        private RtfHorizontalAlignment _align;

        /// <summary>
        /// The WPF bitmap is converted to a GcBitmap through PNG encoding in GetBitmap; imgf only
        /// records the format to use when writing.
        /// </summary>
        public RtfPicture(System.Windows.Media.Imaging.WriteableBitmap img, ImageFormat imgf = ImageFormat.Png) : this(null, img, imgf) { }
        public RtfPicture(RtfObject owner, System.Windows.Media.Imaging.WriteableBitmap img, ImageFormat imgf = ImageFormat.Png) : this(owner)
        {
            _imgf = imgf;
            // GetBitmap returns null for a null bitmap, which leaves this picture empty.
            _image = GetBitmap(img);
        }
        public RtfPicture(GrapeCity.Documents.Imaging.GcBitmap bmp) : this(null, bmp) { }
        public RtfPicture(RtfObject owner, GrapeCity.Documents.Imaging.GcBitmap bmp) : this(owner)
        {
            // A GcBitmap passed in directly is always tagged as Png.
            _imgf = ImageFormat.Png;
            _image = bmp;
        }
        /// <summary>
        /// Used by the reader; the image stays null until Read loads one.
        /// </summary>
        internal RtfPicture(RtfObject owner) : base(owner)
        {
            Init();
        }

        /// <summary>
        /// Shared by the constructor and Reset, so both leave alignment Undefined and both scales
        /// at 100.
        /// </summary>
        private void Init()
        {
            _align = RtfHorizontalAlignment.Undefined;
            _horzScale = 100;
            _vertScale = 100;
        }

        /// <summary>
        /// Gets dib object.
        /// </summary>
        public GrapeCity.Documents.Imaging.GcBitmap Image => _image;
        /// <summary>
        /// Gets or sets horizontal alignment.
        /// </summary>
        public RtfHorizontalAlignment Alignment
        {
            get
            {
                // Justify is stored but read back as Left, so Write emits no alignment word for
                // it.
                if (_align == RtfHorizontalAlignment.Justify)
                {
                    return RtfHorizontalAlignment.Left;
                }
                return _align;
            }
            set
            {
                // The setter also stores the value in Document.CurrentAlignment, so a Document
                // must be available when it is set.
                Document.CurrentAlignment = _align = value;
            }
        }
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                // A null title is reported as an empty string.
                if (_title == null)
                {
                    return string.Empty;
                }
                return _title;
            }
            set
            {
                _title = value;
            }
        }
        /// <summary>
        /// Gets or sets width of picture (in points).
        /// </summary>
        public float Width
        {
            get
            {
                // A zero goal width falls back to the natural width in points; for example, 960 px
                // at 96 dpi gives 720 pt.
                if (_width != 0)
                {
                    return _width;
                }
                // With no image, ImageSize is Size.Empty, whose Width in WPF is negative infinity,
                // and that value is returned here.
                return (float)ImageSize.Width;
            }
            set
            {
                _width = value;
                // The correction runs only when both sizes are known, so after setting Width and
                // then Height only the Height setter corrects; ProportionalScale must already be
                // true at that point.
                if (_height > 0 && _proportionalScale)
                {
                    CorrectGoalSize();
                }
            }
        }
        /// <summary>
        /// Gets or sets height of picture (in points).
        /// </summary>
        public float Height
        {
            get
            {
                if (_height != 0)
                {
                    return _height;
                }
                return (float)ImageSize.Height;
            }
            set
            {
                _height = value;
                if (_width > 0 && _proportionalScale)
                {
                    CorrectGoalSize();
                }
            }
        }
        /// <summary>
        /// Gets or sets whether the picture is proportional scale.
        /// </summary>
        public bool ProportionalScale
        {
            get
            {
                return _proportionalScale;
            }
            set
            {
                _proportionalScale = value;
            }
        }
        /// <summary>
        /// Gets real width of pictures taking into account the visible part (without cropping).
        /// </summary>
        internal float RealWidth => (((_width == 0) ? (float)ImageSize.Width : _width) - _clipLeft - _clipRight);
        /// <summary>
        /// Gets real height of pictures taking into account the visible part (without cropping).
        /// </summary>
        internal float RealHeight => (((_height == 0) ? (float)ImageSize.Height : _height) - _clipTop - _clipBottom);
        /// <summary>
        /// Gets left part of pictures which is not shown.
        /// </summary>
        /// <remarks>Measurement only points.</remarks>
        internal float ClipLeft
        {
            get
            {
                return _clipLeft;
            }
            set
            {
                _clipLeft = value;
            }
        }
        /// <summary>
        /// Gets upper part of pictures which is not shown.
        /// </summary>
        /// <remarks>Measurement only points.</remarks>
        internal float ClipTop
        {
            get
            {
                return _clipTop;
            }
            set
            {
                _clipTop = value;
            }
        }
        /// <summary>
        /// Gets right part of pictures which is not shown.
        /// </summary>
        /// <remarks>Measurement only points.</remarks>
        internal float ClipRight
        {
            get
            {
                return _clipRight;
            }
            set
            {
                _clipRight = value;
            }
        }
        /// <summary>
        /// Gets bottom part of pictures which is not shown.
        /// </summary>
        /// <remarks>Measurement only points.</remarks>
        internal float ClipBottom
        {
            get
            {
                return _clipBottom;
            }
            set
            {
                _clipBottom = value;
            }
        }
        /// <summary>
        /// Read does not set this, because picscalex is ignored, so it stays at 100 unless code
        /// assigns it.
        /// </summary>
        internal int HorizontalScale
        {
            get
            {
                return _horzScale;
            }
            set
            {
                _horzScale = value;
            }
        }
        internal int VerticalScale
        {
            get
            {
                return _vertScale;
            }
            set
            {
                _vertScale = value;
            }
        }
        /// <summary>
        /// Gets picture format.
        /// </summary>
        public ImageFormat ImageFormat
        {
            get
            {
                // Reports Unknown whenever there is no image, even if _imgf holds another value.
                if (_image != null)
                {
                    return _imgf;
                }

                return ImageFormat.Unknown;
            }
        }

        internal System.Windows.Size ImageSize
        {
            get
            {
                return (_image != null) ? GetImageSizeInPoints(_image) : System.Windows.Size.Empty;
            }
        }

        /// <summary>
        /// Reads until the group that was open at entry closes; depth is captured first so that the
        /// nested group end can be told apart from it.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            // Set by blipuid so that the next text element is skipped rather than taken as picture
            // data; it is cleared after any text element.
            bool hexChar = false;
            // The goal size is kept local and assigned only at the group end, after the load
            // attempt, whether or not that load succeeded.
            float width = 0;
            float height = 0;
            int depth = reader.Depth;

            // Text is gathered as picture data only after bmpblip, jpegblip or pngblip has set a
            // format; wmetafile sets it back to Unknown.
            ImageFormat imgf = ImageFormat.Unknown;

            System.Text.StringBuilder data = new System.Text.StringBuilder();

            while (reader.Read())
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.TextAttribute:
                        if (!hexChar && imgf != ImageFormat.Unknown)
                        {
                            // Empty text values add nothing to the hex buffer.
                            if (reader.Value != "") data.Append(reader.Value);
                        }
                        hexChar = false;
                        break;
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            // pict and emfblip are consumed with no effect; emfblip leaves the
                            // current format unchanged.
                            case "pict":
                            case "emfblip":
                                break;
                            case "brdrt":
                            case "brdrl":
                            case "brdrb":
                            case "brdrr":
                                // Border words are passed on to ReadBorder together with their
                                // control word name.
                                ReadBorder(reader, reader.Name);
                                break;
                            case "bmpblip":
                                imgf = ImageFormat.Bmp;
                                break;
                            case "jpegblip":
                                imgf = ImageFormat.Jpeg;
                                break;
                            case "pngblip":
                                imgf = ImageFormat.Png;
                                break;
                            case "blipuid":
                                hexChar = true; // need skip text (this is Word 2003)
                                break;
                            default:
                                // Any control word not listed here is handed to
                                // RtfInnerDocument.RtfFormat.
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement ne = (RtfNumberElement)reader.Element;
                        switch (reader.Name)
                        {
                            // picscalex and picscaley are consumed but not stored, so after a read
                            // both scales keep their defaults.
                            case "picscalex":
                                //Scales the width of the picture by the amount indicated.
                                //Only used for bitmapped pictures, since metafiles (which include Windows bitmaps such as .bmp, .pcx, and .tga files) can be scaled with the goal width and height.
                                break;
                            case "picscaley":
                                //Scales the height of the picture by the amount indicated.
                                break;
                            case "wmetafile":
                                // Any wmetafile parameter other than 8 throws
                                // NotSupportedException, which is not caught in this method and
                                // ends the read.
                                if (ne.Number != 8) throw new System.NotSupportedException("Not support not 8 bit metafiles.");
                                imgf = ImageFormat.Unknown;
                                break;
                            // picw and pich are ignored; the natural size comes from the loaded
                            // bitmap.
                            case "picw":
                                break;
                            case "pich":
                                break;
                            case "picwgoal":
                                // Twips to points: a picwgoal of 2880 gives 144 pt.
                                width = ne.Number / 20f;
                                break;
                            case "pichgoal":
                                height = ne.Number / 20f;
                                break;
                            case "piccropl":
                                // Crop values go straight into the properties while reading,
                                // unlike the goal size, which waits for the group end.
                                ClipLeft = ne.Number / 20f;
                                break;
                            case "piccropr":
                                ClipRight = ne.Number / 20f;
                                break;
                            case "piccropt":
                                ClipTop = ne.Number / 20f;
                                break;
                            case "piccropb":
                                ClipBottom = ne.Number / 20f;
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                        RtfGroupElement ge = (RtfGroupElement)reader.Element;
                        // The picture ends at a closed group whose depth has dropped below the
                        // depth recorded at entry.
                        if (depth > reader.Depth && ge.Closed)
                        {
                            try
                            {
                                // Two hex characters make one byte, and an odd last character is
                                // dropped; "A1B2C" gives the two bytes 0xA1 and 0xB2.
                                byte[] buffer = new byte[data.Length / 2];
                                for (int i = 0; i < buffer.Length; i++)
                                {
                                    // A character that is not hex makes Convert.ToByte throw, and
                                    // the catch below swallows it.
                                    buffer[i] = System.Convert.ToByte(data.ToString(i * 2, 2), 16);
                                }
                                using (MemoryStream memstream = new MemoryStream(buffer))
                                {
                                    // _image is replaced before loading, so a failed load leaves
                                    // this new bitmap in place instead of the earlier value.
                                    _image = new GcBitmap();
                                    // A picture of unknown format goes through System.Drawing and
                                    // is re-encoded as JPEG before loading; other formats load
                                    // directly and keep the format that was read.
                                    if (imgf == ImageFormat.Unknown)
                                    {
                                        System.Drawing.Image igm = System.Drawing.Image.FromStream(memstream);

                                        using (MemoryStream emfStream = new MemoryStream())
                                        {
                                            igm.Save(emfStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                            // The stream must be rewound after Save, or Load would
                                            // start reading at its end.
                                            emfStream.Seek(0, SeekOrigin.Begin);
                                            _image.Load(emfStream);
                                            _imgf = ImageFormat.Jpeg;
                                        }
                                    }
                                    else
                                    {
                                        _image.Load(memstream);
                                        _imgf = imgf;
                                    }
                                }
                            }
                            catch { }
                            // A size missing from the RTF stays zero here, so the Width and Height
                            // getters fall back to the image size.
                            _height = height;
                            _width = width;
                            return;
                        }
                        break;
                    case RtfElementType.NewLine:
                        // skip
                        break;
                    case RtfElementType.SpecificGroup:
                        // skip
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }
        /// <summary>
        /// Alignment is written before the pict group: qc for Center, qr for Right; Left and
        /// Undefined add nothing.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            switch (Alignment)
            {
                case RtfHorizontalAlignment.Center:
                    writer.WriteName("qc");
                    break;
                case RtfHorizontalAlignment.Right:
                    writer.WriteName("qr");
                    break;
                case RtfHorizontalAlignment.Justify:
                    writer.WriteName("qj");
                    break;
            }
            writer.WriteStartGroup();
            writer.WriteName("pict");

            // base.Write runs after the pict word, so whatever the base class writes lands inside
            // the picture group, ahead of the blip attributes.
            base.Write(writer);

            // The format is read once and passed to both calls so that the attributes and the
            // encoded data agree; it is Unknown when there is no image.
            ImageFormat imgf = ImageFormat;
            WriteAttributes(writer, imgf);

            WriteData(writer, imgf);

            writer.WriteEndGroup();
        }

        /// <summary>
        /// Requires a non-null _image, because GetImageSizeInPoints reads its DPI and pixel size.
        /// </summary>
        internal void WriteAttributes(RtfWriter writer, ImageFormat imgf)
        {
            System.Windows.Size imgSzPt = GetImageSizeInPoints(_image);
            float height = Height;
            float width = Width;
            // Jpeg writes jpegblip, Unknown writes wmetafile 8, Bmp writes bmpblip, and every
            // other format writes pngblip.
            if (imgf == ImageFormat.Jpeg)
            {
                writer.WriteName("jpegblip");
            }
            else if (imgf == ImageFormat.Unknown)
            {
                writer.WriteNumber("wmetafile", 8);
            }
            else if (imgf == ImageFormat.Bmp)
            {
                writer.WriteName("bmpblip");
            }
            else
            {
                writer.WriteName("pngblip");
            }

            // If either resolved size is zero, only the format word is written, with no size,
            // scale or crop.
            if (width == 0 || height == 0)
            {
                return;
            }

            if (imgf != ImageFormat.Unknown)
            {
                // picw and pich carry the natural size from GetImageSizeInPoints and are left out
                // for Unknown.
                writer.WriteNumber("picw", imgSzPt.Width);
                writer.WriteNumber("pich", imgSzPt.Height);
            }
            writer.WriteNumber("picwgoal", width);
            writer.WriteNumber("pichgoal", height);

            if (imgf != ImageFormat.Unknown)
            {
                if (HorizontalScale != 100) writer.WriteNumber("picscalex", HorizontalScale);
                if (VerticalScale != 100) writer.WriteNumber("picscaley", VerticalScale);
            }

            // Crop values are always written, zeros included.
            writer.WriteNumber("piccropl", ClipLeft);
            writer.WriteNumber("piccropr", ClipRight);
            writer.WriteNumber("piccropt", ClipTop);
            writer.WriteNumber("piccropb", ClipBottom);
        }

        /// <summary>
        /// Requires a non-null _image; an image with zero width or height writes no data at all.
        /// </summary>
        internal void WriteData(RtfWriter writer, ImageFormat imgf)
        {
            if (_image.PixelWidth == 0 || _image.PixelHeight == 0)
            {
                return;
            }
            byte[] buf;
            using (MemoryStream stream = new MemoryStream())
            {
                SaveImage(stream, _image, imgf);
                buf = stream.ToArray();
            }
            var strBuf = new System.Text.StringBuilder();
            for (int i = 0; i < buf.Length; i++)
            {
                // Each byte becomes two uppercase hex digits, such as 0x0A becoming "0A", which
                // matches the pairing that Read decodes.
                strBuf.Append(buf[i].ToString("X2"));
            }
            writer.WriteText(strBuf.ToString(), true, false);
        }

        internal override void Read(XmlReader reader)
        {
        }
        internal override void Write(XmlWriter writer)
        {
        }
        internal override void Read(TextReader reader)
        {
        }
        internal override void Write(TextWriter writer)
        {
        }
        /// <summary>
        /// Gets a value indicating whether the RTF object is empty.
        /// </summary>
        public override bool IsEmpty => (_image == null);

        /// <summary>
        /// Clears the image and restores alignment and scales; goal size, crop, title,
        /// ProportionalScale and format keep their values.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            Init();

            _image = null;
        }

        /// <summary>
        /// Only when a goal dimension is zero: each zero dimension takes the natural size capped by
        /// the client rectangle, and the ratio is then corrected whatever ProportionalScale holds.
        /// For example, an image of 1000×500 pt in a 500×700 client area gives 500×500, and
        /// CorrectGoalSize then makes it 500×250.
        /// </summary>
        internal override void BeforeWrite(ElbeLioDocument document)
        {
            if (_width == 0 || _height == 0)
            {
                if (_width == 0) _width = System.Math.Min(Width, (float)document.ClientRectangle.Width);
                if (_height == 0) _height = System.Math.Min(Height, (float)document.ClientRectangle.Height);

                CorrectGoalSize();
            }

            base.BeforeWrite(document);
        }


        /// <summary>
        /// Shrinks one goal dimension to keep the image's aspect ratio. It locks the width when the
        /// image is wider than the goal and its width ratio exceeds its height ratio; otherwise it
        /// locks the height when the image is taller than the goal. For example, a 400×800 image
        /// with a 300×300 goal fails the width test (1.33 &lt; 2.67) and gets width 300/800×400 =
        /// 150. An image that fits in both dimensions is left unchanged.
        /// </summary>
        private void CorrectGoalSize()
        {
            if (_image != null)
            {
                System.Windows.Size imgSzPt = GetImageSizeInPoints(_image);
                double imgWidth = imgSzPt.Width;
                double imgHeight = imgSzPt.Height;

                if (imgWidth > _width && imgWidth / _width > imgHeight / _height) // lock width
                {
                    _height = (float)(_width / imgWidth * imgHeight);
                }
                else
                    if (imgHeight > _height)
                {
                    _width = (float)(_height / imgHeight * imgWidth);
                }
            }
        }

        /// <summary>
        /// Null in, null out; otherwise the WPF bitmap is encoded as PNG into memory and loaded
        /// into a new GcBitmap.
        /// </summary>
        internal static GcBitmap GetBitmap(System.Windows.Media.Imaging.WriteableBitmap img)
        {
            if (img == null)
            {
                return null;
            }
            var retVal = new GcBitmap();
            var enc = new System.Windows.Media.Imaging.PngBitmapEncoder();
            using (var memStream = new MemoryStream())
            {
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(img));
                enc.Save(memStream);
                // Rewinding is needed so that Load reads the PNG from its first byte.
                memStream.Seek(0, SeekOrigin.Begin);
                retVal.Load(memStream);
            }
            return retVal;
        }
        /// <summary>
        /// This overload always assumes 96 dpi: 100 px gives 100×72/96 = 75 pt, rounded to four
        /// decimals.
        /// </summary>
        internal static System.Windows.Size GetImageSizeInPoints(System.Windows.Media.Imaging.WriteableBitmap img)
        {
            var hdpi = 96.0;
            var vdpi = 96.0;

            var width = System.Math.Round(img.PixelWidth * 72f / hdpi, 4);
            var height = System.Math.Round(img.PixelHeight * 72f / vdpi, 4);
            return new System.Windows.Size(width, height);
        }
        /// <summary>
        /// Uses the bitmap's own DPI, with 96 standing in for zero; 300 px at 150 dpi gives 144 pt.
        /// </summary>
        internal static System.Windows.Size GetImageSizeInPoints(GcBitmap bmp)
        {
            var hdpi = bmp.DpiX;
            var vdpi = bmp.DpiY;
            if (hdpi == 0)
            {
                hdpi = 96;
            }
            if (vdpi == 0)
            {
                vdpi = 96;
            }

            var width = (float)System.Math.Round(bmp.PixelWidth * 72f / hdpi, 4);
            var height = (float)System.Math.Round(bmp.PixelHeight * 72f / vdpi, 4);
            return new System.Windows.Size(width, height);
        }

        /// <summary>
        /// Maps Unknown to Png and returns every other format unchanged.
        /// </summary>
        internal static ImageFormat GetBaseImageFormat(ImageFormat format)
        {
            if (format == ImageFormat.Unknown)
            {
                return ImageFormat.Png;
            }
            return format;
        }

        /// <summary>
        /// Encodes with the same format choice as SaveImage, where Png and any unlisted format,
        /// Unknown included, produce PNG, and returns the bytes.
        /// </summary>
        internal static byte[] ImageToBuffer(GcBitmap img, ImageFormat imgFormat)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                switch (imgFormat)
                {
                    case ImageFormat.Bmp:
                        img.SaveAsBmp(stream);
                        break;
                    case ImageFormat.Gif:
                        img.SaveAsGif(stream);
                        break;
                    case ImageFormat.Jpeg:
                        img.SaveAsJpeg(stream);
                        break;
                    default:
                        img.SaveAsPng(stream);
                        break;
                }
                return stream.ToArray();
            }
        }
        
        /// <summary>
        /// Returns null when loading throws, instead of passing the exception on.
        /// </summary>
        internal static GcBitmap LoadImage(Stream stream, string fileName)
        {
            var retVal = new GcBitmap();
            try
            {
                retVal.Load(stream);
            }
            catch (System.Exception)
            {
                return null;
            }
            return retVal;
        }
        /// <summary>
        /// Png and any unlisted format, Unknown included, are saved as PNG; the stream is flushed
        /// and left open for the caller.
        /// </summary>
        internal static void SaveImage(Stream stream, GcBitmap img, ImageFormat imgf)
        {
            switch (imgf)
            {
                case ImageFormat.Bmp:
                    img.SaveAsBmp(stream);
                    break;
                case ImageFormat.Gif:
                    img.SaveAsGif(stream);
                    break;
                case ImageFormat.Jpeg:
                    img.SaveAsJpeg(stream);
                    break;
                default:
                    img.SaveAsPng(stream);
                    break;
            }
            stream.Flush();
        }
    }
}
