/*
 * Holds a gauge image together with its display settings (logical size, aspect and size flags,
 * rotate/flip, hue/saturation/lightness shift and opacity) and builds a processed copy of it on
 * demand. Setters store a value, mark the cached copy dirty and ask the owner to redraw. The
 * `InnerImage` getter rebuilds the copy only when it is dirty: a metafile is first rendered to a
 * bitmap, then rotated or flipped, then filtered pixel by pixel. `Load` and `Save` move the same
 * settings to and from XML attributes. The cached copy is disposed only when this object created
 * it, so a caller's source image is never released here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Represents a gauge image options.
    /// </summary>
    public class C1GaugeCustomImage
    {
        #region ** fields

        /// <summary>
        /// Owner asked to redraw after changes; when null, changes are stored but no redraw or
        /// dirty marking happens.
        /// </summary>
        private IGaugeElementOwner _owner;
        /// <summary>
        /// NaN means no logical width is set, and the pixel width of the processed image is used
        /// instead.
        /// </summary>
        private double _width = double.NaN;
        private double _height = double.NaN;
        private double _hue;
        private double _saturation;
        private double _lightness;
        private double _opacity = 1.0;
        private string _commonImageName = string.Empty;
        private bool _keepAspectRatio = true;
        private C1GaugeRotateFlipType _rotateFlipType;

        /// <summary>
        /// Image as assigned by the caller; it is never disposed by this class.
        /// </summary>
        private Image _sourceImage;
        /// <summary>
        /// Cached result of `UpdateInnerImage`; it is either `_sourceImage` itself or a copy, as
        /// recorded in `_duplicated`.
        /// </summary>
        private Image _innerImage;

        private bool _keepSize;
        /// <summary>
        /// True only when `_innerImage` is a copy made by this object, so that releasing it may
        /// call `Dispose`.
        /// </summary>
        private bool _duplicated;
        /// <summary>
        /// Set when `_innerImage` must be rebuilt before its next use; it is cleared by
        /// `ReleaseInnerImage`.
        /// </summary>
        private bool _dirty;

        private const float n1d3 = 1f / 3;
        private const float n1d6 = 1f / 6;
        private const float n1d360 = 1f / 360;
        /// <summary>
        /// Multiplying (max + min) of two 0..255 channels by 1/510 gives HSL lightness in the range
        /// 0..1.
        /// </summary>
        private const float n1d510 = 1f / 510;
        private const float n2d3 = 2f / 3;

        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeCustomImage"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1GaugeCustomImage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeCustomImage"/> class.
        /// </summary>
        /// <param name="owner">Owner of image.</param>
        internal C1GaugeCustomImage(IGaugeElementOwner owner)
        {
            this._owner = owner;
        }

        internal void Dispose()
        {
            // Only the cached copy is released; the source image stays with whoever assigned it.
            this.ReleaseInnerImage();
        }

        // reads object content from XML element
        internal void Load(XmlNode node)
        {
            // The values go through the public setters, so the same range checks and clamping
            // apply to loaded data as to code.
            this.CommonImageName = XmlUtil.Read(node, "commonImageName", string.Empty);
            this.Width = XmlUtil.Read(node, "width", double.NaN);
            this.Height = XmlUtil.Read(node, "height", double.NaN);
            this.KeepAspectRatio = XmlUtil.Read(node, "keepAspectRatio", true);
            this.KeepSize = XmlUtil.Read(node, "keepSize", false);
            // The rotate/flip attribute holds the enum member name; an empty value means no
            // rotation, and an unknown name makes `Enum.Parse` throw.
            string s = XmlUtil.Read(node, "rotateFlipType", string.Empty);
            if (s.Length > 0)
            {
                this.RotateFlipType = (C1GaugeRotateFlipType)System.Enum.Parse(typeof(C1GaugeRotateFlipType), s);
            }
            else
            {
                this.RotateFlipType = C1GaugeRotateFlipType.RotateNoneFlipNone;
            }
            this.Hue = XmlUtil.Read(node, "hue", 0d);
            this.Saturation = XmlUtil.Read(node, "saturation", 0d);
            this.Lightness = XmlUtil.Read(node, "lightness", 0d);
            this.Opacity = XmlUtil.Read(node, "opacity", 1d);
            // The image is assigned last; assigning it marks the cache dirty, so the colour
            // settings read above are applied on the next rebuild even when no owner is set.
            this.Image = XmlUtil.ReadImage(node, "image");
        }

        // writes object content to XML element
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);

            XmlUtil.Write(writer, "commonImageName", this.CommonImageName, string.Empty);
            XmlUtil.Write(writer, "width", this.Width, double.NaN);
            XmlUtil.Write(writer, "height", this.Height, double.NaN);
            XmlUtil.Write(writer, "keepAspectRatio", this.KeepAspectRatio, true);
            XmlUtil.Write(writer, "keepSize", this.KeepSize, false);

            // The rotate/flip attribute is written only when it is not the default, matching the
            // empty-string fallback in `Load`.
            if (this.RotateFlipType != C1GaugeRotateFlipType.RotateNoneFlipNone)
            {
                writer.WriteAttributeString("rotateFlipType", this.RotateFlipType.ToString());
            }

            XmlUtil.Write(writer, "hue", this.Hue, 0d);
            XmlUtil.Write(writer, "saturation", this.Saturation, 0d);
            XmlUtil.Write(writer, "lightness", this.Lightness, 0d);
            XmlUtil.Write(writer, "opacity", this.Opacity, 1d);

            XmlUtil.WriteImage(writer, "image", this.Image);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Fields are copied directly, so no range checks run and no redraw is requested;
        /// `SetImage` shares the other object's source reference and marks the cache dirty for a
        /// rebuild with the copied settings.
        /// </summary>
        internal void CopySettingsFrom(C1GaugeCustomImage ci)
        {
            this._commonImageName = ci._commonImageName;
            this._width = ci._width;
            this._height = ci._height;
            this._keepAspectRatio = ci._keepAspectRatio;
            this._keepSize = ci._keepSize;
            this._rotateFlipType = ci._rotateFlipType;
            this._hue = ci._hue;
            this._saturation = ci._saturation;
            this._lightness = ci._lightness;
            this._opacity = ci._opacity;
            this.SetImage(ci._sourceImage);
        }

        #endregion

        #region ** public properties

        /// <summary>
        /// Gets or sets the name of a common image for the <see cref="C1GaugeCustomImage"/> object.
        /// </summary>
        /// <remarks>
        /// The newly created <see cref="C1GaugeCustomImage"/> object has this property set to <c>String.Empty</c>.
        /// </remarks>
        [Browsable(false)]
        [DefaultValue("")]
        public string CommonImageName
        {
            get
            {
                return this._commonImageName;
            }
            set
            {
                // Null is stored as an empty string, so the getter never returns null.
                if (value == null)
                    value = string.Empty;
                // Only a redraw is requested, not a rebuild, because the name does not take part
                // in building the processed image.
                if (this._commonImageName != value)
                {
                    this._commonImageName = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the logical width of the image.
        /// </summary>
        [C1Description("C1GaugeCustomImage.Width", "Logical value representing the width of the image.")]
        [DefaultValue(double.NaN)]
        public double Width
        {
            get
            {
                return this._width;
            }
            set
            {
                // Negative values are ignored, not clamped. Because NaN never equals NaN,
                // assigning NaN while the width is already NaN still counts as a change and
                // requests a redraw.
                if (this._width != value && (double.IsNaN(value) || value >= 0))
                {
                    this._width = value;
                    this.SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the logical height of the image.
        /// </summary>
        [C1Description("C1GaugeCustomImage.Height", "Logical value representing the height of the image.")]
        [DefaultValue(double.NaN)]
        public double Height
        {
            get
            {
                return this._height;
            }
            set
            {
                // Uses the same rule as `Width`: only NaN or non-negative values are accepted.
                if (this._height != value && (double.IsNaN(value) || value >= 0))
                {
                    this._height = value;
                    this.SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the source gauge image.
        /// </summary>
        [C1Description("C1GaugeCustomImage.Image", "The original image.")]
        [DefaultValue((Image)null)]
        public Image Image
        {
            get
            {
                return this._sourceImage;
            }
            set
            {
                // The comparison is by reference, so assigning the same instance again does not
                // rebuild the cache.
                if (this._sourceImage != value)
                {
                    this.SetImage(value);
                    // `Redraw` is used rather than `SetDirty` so that clearing the image to null
                    // still repaints the owner.
                    this.Redraw();
                }
            }
        }

        private void SetImage(Image image)
        {
            // The old cache is released first so that a copy made from the previous image is
            // disposed before the reference changes.
            this.ReleaseInnerImage();
            this._sourceImage = image;
            // A null image leaves the cache clean, because there is nothing to build.
            this._dirty = image != null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the image aspect ratio should be maintained.
        /// </summary>
        [C1Description("C1GaugeCustomImage.KeepAspectRatio", "Indicates whether the image aspect ratio should be maintained.")]
        [DefaultValue(true)]
        public bool KeepAspectRatio
        {
            get
            {
                return this._keepAspectRatio;
            }
            set
            {
                if (this._keepAspectRatio != value)
                {
                    this._keepAspectRatio = value;
                    this.SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the predefined size of the image should not changed when <see cref="C1GaugeStyle.CommonImageSize"/> is applied.
        /// </summary>
        [C1Description("C1GaugeCustomImage.KeepSize", "Indicates whether the predefined size of the image should not changed.")]
        [DefaultValue(false)]
        public bool KeepSize
        {
            get
            {
                return this._keepSize;
            }
            set
            {
                if (this._keepSize != value)
                {
                    this._keepSize = value;
                    this.SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the direction an image's rotation and the axis used to flip the image.
        /// </summary>
        [C1Description("C1GaugeCustomImage.RotateFlipType", "Specifies the direction of an image's rotation and the axis used to flip the image.")]
        [DefaultValue(C1GaugeRotateFlipType.RotateNoneFlipNone)]
        public C1GaugeRotateFlipType RotateFlipType
        {
            get
            {
                return this._rotateFlipType;
            }
            set
            {
                if (this._rotateFlipType != value)
                {
                    this._rotateFlipType = value;
                    this.SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value allowing to modify the image hue by the specified amount (between -180 and 180).
        /// </summary>
        [C1Description("C1GaugeCustomImage.Hue", "Allows to modify the image hue by the specified amount (between -180 and 180).")]
        [DefaultValue(0.0)]
        public double Hue
        {
            get
            {
                return this._hue;
            }
            set
            {
                // NaN is ignored. Other values are wrapped into the range (-180, 180]: 450 becomes
                // 90, 270 becomes -90, and -180 becomes 180, since C# `%` keeps the sign of the
                // dividend.
                if (!double.IsNaN(value))
                {
                    value %= 360;
                    if (value > 180)
                    {
                        value -= 360;
                    }
                    else if (value <= -180)
                    {
                        value += 360;
                    }
                    if (this._hue != value)
                    {
                        this._hue = value;
                        this.SetDirty();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value allowing to modify the image saturation by the specified amount (between -100 and 100).
        /// </summary>
        [C1Description("C1GaugeCustomImage.Saturation", "Allows to modify the image saturation by the specified amount (between -100 and 100).")]
        [DefaultValue(0.0)]
        public double Saturation
        {
            get
            {
                return this._saturation;
            }
            set
            {
                // Values are clamped to [-100, 100] instead of being rejected; NaN passes both
                // tests and is then refused by the check below.
                if (value < -100)
                    value = -100;
                if (value > 100)
                    value = 100;
                if (this._saturation != value && !double.IsNaN(value))
                {
                    this._saturation = value;
                    this.SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value allowing to modify the image lightness by the specified amount (between -100 and 100).
        /// </summary>
        [C1Description("C1GaugeCustomImage.Lightness", "Allows to modify the image lightness by the specified amount (between -100 and 100).")]
        [DefaultValue(0.0)]
        public double Lightness
        {
            get
            {
                return this._lightness;
            }
            set
            {
                // Uses the same clamp and NaN rule as `Saturation`.
                if (value < -100)
                    value = -100;
                if (value > 100)
                    value = 100;
                if (this._lightness != value && !double.IsNaN(value))
                {
                    this._lightness = value;
                    this.SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value specifying the opacity of the image between 0.0 (completely invisible) and 1.0 (opaque).
        /// </summary>
        [C1Description("C1GaugeCustomImage.Opacity", "Specifies the opacity of the image between 0.0 (completely invisible) and 1.0 (opaque).")]
        [TypeConverter(typeof(OpacityConverter))]
        [DefaultValue(1.0)]
        public double Opacity
        {
            get
            {
                return this._opacity;
            }
            set
            {
                // Values outside [0, 1], and NaN, are ignored rather than clamped.
                if (this._opacity != value && value >= 0 && value <= 1)
                {
                    this._opacity = value;
                    this.SetDirty();
                }
            }
        }

        #endregion

        #region ** internal properties

        internal Image InnerImage
        {
            get
            {
                // The rebuild is lazy: reading the property is what applies the pending settings.
                if (this._dirty)
                {
                    this.UpdateInnerImage();
                }
                return this._innerImage;
            }
        }

        internal IGaugeElementOwner OwnerInner
        {
            get
            {
                return this._owner;
            }
        }

        #endregion

        #region ** private members

        void Redraw()
        {
            if (this._owner != null)
            {
                this._owner.Redraw(true);
            }
        }

        void SetDirty()
        {
            // Nothing is marked while there is no source image, because `SetImage` marks the cache
            // dirty as soon as an image is assigned.
            if (this._owner != null && this._sourceImage != null)
            {
                this._dirty = true;
                this._owner.Redraw(true);
            }
        }

        /// <summary>
        /// Reports the display size: a logical width or height is scaled by `k`, and NaN falls back
        /// to the processed image's pixel size. For example, Width 50 with k 2 gives 100. A 90°
        /// rotation swaps the pixel fallback values. Returns false with zero sizes when there is no
        /// image.
        /// </summary>
        internal bool GetImageSize(double k, out double w, out double h)
        {
            // Reading `InnerImage` may trigger a rebuild, so the fallback size reflects the
            // current rotation.
            Image image = this.InnerImage;
            if (image == null)
            {
                w = 0;
                h = 0;
                return false;
            }
            w = double.IsNaN(this.Width) ? image.Width : this.Width * k;
            h = double.IsNaN(this.Height) ? image.Height : this.Height * k;
            return true;
        }

        void ReleaseInnerImage()
        {
            if (this._innerImage != null)
            {
                // The image is disposed only if it is our own copy; otherwise `_innerImage` is the
                // caller's source image.
                if (this._duplicated)
                {
                    this._innerImage.Dispose();
                    this._duplicated = false;
                }
                this._innerImage = null;
            }
            // `_dirty` is cleared even when there was no cache, which keeps `UpdateInnerImage`
            // from running again after an early return.
            this._dirty = false;
        }

        /// <summary>
        /// Renders a metafile into a bitmap of its header bounds, in the metafile's pixel format.
        /// On any failure the partly built bitmap is disposed, the metafile itself is handed back,
        /// and false is returned, so the caller continues with the vector image.
        /// </summary>
        bool MetafileToBitmap(Metafile data, out Image bmp)
        {
            Bitmap cbmp = null;
            try
            {
                MetafileHeader header = data.GetMetafileHeader();
                cbmp = new Bitmap(header.Bounds.Width, header.Bounds.Height, data.PixelFormat);
                using (Graphics g = Graphics.FromImage(cbmp))
                {
                    g.DrawImage(data, 0, 0, header.Bounds.Width, header.Bounds.Height);
                }
                bmp = cbmp;
            }
            catch
            {
                if (cbmp != null)
                {
                    cbmp.Dispose();
                }
                bmp = data;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the cached display image from the source image and the current settings.
        /// ReleaseInnerImage clears _dirty first, so the rebuild runs once even if it returns early.
        /// </summary>
        void UpdateInnerImage()
        {
            this.ReleaseInnerImage();
            if (this._sourceImage == null)
            {
                return;
            }
            bool metafile = false;
            Image image = this._sourceImage;
            // A metafile is rasterised first so that the bitmap filters below can work on it.
            Metafile m = image as Metafile;
            if (m != null && this.MetafileToBitmap(m, out image))
            {
                metafile = true;
            }
            // By default the cache points at the unmodified image, which is a shared reference and
            // not a copy.
            this._innerImage = image;
            // Zero is `RotateNoneFlipNone` in `System.Drawing.RotateFlipType`, so `rft != 0` below
            // means that some transform is needed.
            System.Drawing.RotateFlipType rft = 0;
            switch (this.RotateFlipType)
            {
                case C1GaugeRotateFlipType.Rotate180FlipNone:
                    rft = System.Drawing.RotateFlipType.Rotate180FlipNone;
                    break;
                case C1GaugeRotateFlipType.Rotate180FlipX:
                    rft = System.Drawing.RotateFlipType.Rotate180FlipX;
                    break;
                case C1GaugeRotateFlipType.Rotate180FlipXY:
                    // A 180° rotation followed by flipping both axes returns every pixel to its
                    // own place, so it maps to no transform.
                    rft = System.Drawing.RotateFlipType.RotateNoneFlipNone;
                    break;
                case C1GaugeRotateFlipType.Rotate180FlipY:
                    rft = System.Drawing.RotateFlipType.Rotate180FlipY;
                    break;
                case C1GaugeRotateFlipType.Rotate270FlipNone:
                    rft = System.Drawing.RotateFlipType.Rotate270FlipNone;
                    break;
                case C1GaugeRotateFlipType.Rotate270FlipX:
                    rft = System.Drawing.RotateFlipType.Rotate270FlipX;
                    break;
                case C1GaugeRotateFlipType.Rotate270FlipXY:
                    rft = System.Drawing.RotateFlipType.Rotate270FlipXY;
                    break;
                case C1GaugeRotateFlipType.Rotate270FlipY:
                    rft = System.Drawing.RotateFlipType.Rotate270FlipY;
                    break;
                case C1GaugeRotateFlipType.Rotate90FlipNone:
                    rft = System.Drawing.RotateFlipType.Rotate90FlipNone;
                    break;
                case C1GaugeRotateFlipType.Rotate90FlipX:
                    rft = System.Drawing.RotateFlipType.Rotate90FlipX;
                    break;
                case C1GaugeRotateFlipType.Rotate90FlipXY:
                    rft = System.Drawing.RotateFlipType.Rotate90FlipXY;
                    break;
                case C1GaugeRotateFlipType.Rotate90FlipY:
                    rft = System.Drawing.RotateFlipType.Rotate90FlipY;
                    break;
                case C1GaugeRotateFlipType.RotateNoneFlipNone:
                    rft = System.Drawing.RotateFlipType.RotateNoneFlipNone;
                    break;
                case C1GaugeRotateFlipType.RotateNoneFlipX:
                    rft = System.Drawing.RotateFlipType.RotateNoneFlipX;
                    break;
                case C1GaugeRotateFlipType.RotateNoneFlipXY:
                    rft = System.Drawing.RotateFlipType.RotateNoneFlipXY;
                    break;
                case C1GaugeRotateFlipType.RotateNoneFlipY:
                    rft = System.Drawing.RotateFlipType.RotateNoneFlipY;
                    break;
            }
            Bitmap b = image as Bitmap;
            if (b != null)
            {
                double hue = this.Hue;
                double saturation = this.Saturation;
                double lightness = this.Lightness;
                bool cm0 = hue == 0 && saturation == 0 && lightness == 0;
                double opacity = this.Opacity;
                // Fast path: with no colour change and full opacity, the bitmap is only copied
                // into premultiplied ARGB and rotated.
                if (cm0 && opacity == 1.0)
                {
                    this._innerImage = b.Clone(new Rectangle(0, 0, b.Width, b.Height), PixelFormat.Format32bppPArgb);
                    if (rft != 0)
                    {
                        this._innerImage.RotateFlip(rft);
                    }
                }
                else
                {
                    // The working copy uses straight (non-premultiplied) ARGB, so that the filters
                    // can change alpha or colour without undoing premultiplication.
                    b = b.Clone(new Rectangle(0, 0, b.Width, b.Height), PixelFormat.Format32bppArgb);
                    if (rft != 0)
                    {
                        b.RotateFlip(rft);
                    }
                    if (cm0)
                    {
                        // only opacity is changed
                        UpdateAlpha(b, (float)opacity);
                    }
                    else
                    {
                        // full HSL filter
                        UpdateHSL(b, (float)hue, (float)(saturation * 0.01), (float)(lightness * 0.01), (float)opacity);
                    }
                    // The filtered pixels are converted to premultiplied ARGB for the cache, and
                    // the intermediate working bitmap is disposed.
                    this._innerImage = b.Clone(new Rectangle(0, 0, b.Width, b.Height), PixelFormat.Format32bppPArgb);
                    b.Dispose();
                }
                this._duplicated = true;
            }
            else
            {
                // Images that are not bitmaps (for example a metafile that could not be
                // rasterised) only get rotation or flipping; the colour and opacity settings are
                // not applied to them.
                if (rft != 0)
                {
                    this._innerImage = (Image)image.Clone();
                    try
                    {
                        // A failure to rotate is swallowed, and the unrotated copy is kept.
                        this._innerImage.RotateFlip(rft);
                    }
                    catch
                    {
                    }
                    this._duplicated = true;
                }
            }
            // The bitmap rendered from a metafile was only an intermediate step once a copy
            // exists, so it is disposed here.
            if (this._duplicated & metafile)
            {
                image.Dispose();
            }
        }

        /// <summary>
        /// Scales only the alpha byte of each pixel, leaving colour unchanged, which is correct for
        /// the straight ARGB bitmap the caller passes. Rows are addressed through the stride. For
        /// example, alpha 255 at opacity 0.5 becomes (int)(127.5 + 0.5) = 128.
        /// </summary>
        static void UpdateAlpha(Bitmap bitmap, float opacity)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            var srcData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = srcData.Stride;
            IntPtr scan0 = srcData.Scan0;
            int length = stride * height;
            byte[] bits = new byte[length];
            System.Runtime.InteropServices.Marshal.Copy(scan0, bits, 0, length);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // In 32-bit ARGB each pixel takes 4 bytes stored as B, G, R, A in memory, so
                    // offset +3 is the alpha byte.
                    int i = y * stride + (x << 2) + 3;
                    bits[i] = (byte)(opacity * bits[i] + 0.5f);
                }
            }
            System.Runtime.InteropServices.Marshal.Copy(bits, 0, scan0, length);
            bitmap.UnlockBits(srcData);
        }

        /// <summary>
        /// Shifts hue by `hue` degrees, moves saturation and lightness toward 1 or 0 by the given
        /// fractions (-1..1), and scales alpha by `opacity`. Each pixel is converted from RGB to
        /// HSL, adjusted, and converted back.
        /// </summary>
        static void UpdateHSL(Bitmap bitmap, float hue, float saturation, float lightness, float opacity)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;

            var srcData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
            IntPtr scan0 = srcData.Scan0;
            // For 32-bit pixels a row is width × 4 bytes, so the locked data is copied as width ×
            // height ints, one 0xAARRGGBB pixel each.
            int length = width * height;
            int[] bits = new int[length];
            System.Runtime.InteropServices.Marshal.Copy(scan0, bits, 0, length);
            for (int i = 0; i < length; i++)
            {
                int p = bits[i];
                int r = ((int)p >> 16) & 0xff;
                int g = ((int)p >> 8) & 0xff;
                int b = (int)p & 0xff;
                // The value is shifted as unsigned so that a high alpha does not sign-extend into
                // a negative number.
                int a = (int)((uint)p >> 24);
                int min = r;
                if (g < min)
                    min = g;
                if (b < min)
                    min = b;
                // The hue base `n` and numerator `sum` follow the largest channel: red gives
                // 60·(g−b)/Δ, plus 360 when negative; green gives 120 + 60·(b−r)/Δ; blue gives 240
                // + 60·(r−g)/Δ. For example, (255, 0, 128) gives 360 − 60·128/255 ≈ 329.9.
                int max = r, n = 0, sum = g - b;
                if (sum < 0)
                    n = 360;
                if (g > max)
                {
                    max = g;
                    n = 120;
                    sum = b - r;
                }
                if (b > max)
                {
                    max = b;
                    n = 240;
                    sum = r - g;
                }
                float l, _l, _s, t1, t2, t3, t;
                _l = n1d510 * (max + min);
                // A channel spread of at most 1 is treated as grey, with saturation 0 and a hue of
                // 0.
                if (max - min <= 1)
                {
                    _s = 0;
                    l = 0;
                }
                else
                {
                    // Here `l` holds the hue in degrees, and `_l` and `_s` hold lightness and
                    // saturation in 0..1.
                    l = 60f * sum / (max - min) + n;
                    _s = max - min;
                    if (_l <= 0.5f)
                        _s /= max + min;
                    else
                        _s /= 2 * 255 - (max + min);
                }
                // The hue lies in [0, 360] and the shift in (-180, 180], so a single wrap by 360
                // brings the sum back into range.
                l = hue + l;
                if (l < 0)
                    l += 360;
                else if (l >= 360)
                    l -= 360;
                // A positive amount moves saturation proportionally toward 1, and a negative
                // amount scales it toward 0. For example, 0.4 with +0.5 gives 0.7, and 0.4 with
                // −0.5 gives 0.2. Lightness uses the same rule.
                if (saturation > 0)
                    _s = _s + (1 - _s) * saturation;
                else
                    _s = _s + _s * saturation;
                if (_s < 0)
                    _s = 0;
                else if (_s > 1)
                    _s = 1;
                if (lightness > 0)
                    _l = _l + (1 - _l) * lightness;
                else
                    _l = _l + _l * lightness;
                if (_l < 0)
                    _l = 0;
                else if (_l > 1)
                    _l = 1;
                // `t1` and `t2` are the upper and lower channel levels for this lightness and
                // saturation, and `t3` is the slope of the ramp between them over one sixth of the
                // hue circle.
                if (_l < 0.5f)
                    t1 = (_s + 1) * _l;
                else
                    t1 = _l + _s - _l * _s;
                t2 = _l + _l - t1;
                t3 = (t1 - t2) * 6;
                l *= n1d360;
                // Alpha is scaled by opacity, rounded, and placed back in the top byte.
                a = (int)(opacity * a + 0.5f) << 24;
                // Red samples the hue one third ahead, green samples it as is, and blue samples it
                // one third behind, each wrapped into [0, 1). For example, pure red shifted by 30°
                // gives hue 1/12: red falls at 5/12 and gets 255, green at 1/12 gets (0.5 × 255)
                // rounded to 128, and blue at 3/4 gets 0, giving orange.
                t = l + n1d3;
                if (t > 1)
                    t--;
                // Each channel follows the same piecewise curve: it rises over [0, 1/6), holds at
                // `t1` up to 1/2, falls until 2/3, and stays at `t2` after that.
                if (t < n1d6)
                    r = (int)((t3 * t + t2) * 255 + 0.5f);
                else if (t < 0.5f)
                    r = (int)(t1 * 255 + 0.5f);
                else if (t < n2d3)
                    r = (int)(((n2d3 - t) * t3 + t2) * 255 + 0.5f);
                else
                    r = (int)(t2 * 255 + 0.5f);
                r <<= 16;
                t = l;
                if (t < n1d6)
                    g = (int)((t3 * t + t2) * 255 + 0.5f);
                else if (t < 0.5f)
                    g = (int)(t1 * 255 + 0.5f);
                else if (t < n2d3)
                    g = (int)(((n2d3 - t) * t3 + t2) * 255 + 0.5f);
                else
                    g = (int)(t2 * 255 + 0.5f);
                g <<= 8;
                t = l - n1d3;
                if (t < 0)
                    t++;
                if (t < n1d6)
                    b = (int)((t3 * t + t2) * 255 + 0.5f);
                else if (t < 0.5f)
                    b = (int)(t1 * 255 + 0.5f);
                else if (t < n2d3)
                    b = (int)(((n2d3 - t) * t3 + t2) * 255 + 0.5f);
                else
                    b = (int)(t2 * 255 + 0.5f);
                // The channels were already shifted into place, so a bitwise OR rebuilds the ARGB
                // int that is written back.
                bits[i] = a | r | g | b;
            }
            System.Runtime.InteropServices.Marshal.Copy(bits, 0, scan0, length);
            bitmap.UnlockBits(srcData);
        }

        #endregion
    }
}
