/*
 * Holds the fill settings of one gauge element and turns them into a System.Drawing brush on
 * demand. Each setter stores a local value and asks the owner to redraw. While CreateBrush runs,
 * _cf holds the named common filling, and every getter except CommonFillingName reads from it
 * instead of the local fields. Load and Save round-trip the settings as XML attributes using
 * matching defaults, and CopySettingsFrom copies raw fields with no redraw. Gradient brushes are
 * delegated to the owner's Gradient object, which receives the two colors resolved here after
 * swapping, opacity and the empty-color fallback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using C1.Win.Gauge.Localization;
using C1.Framework;

namespace C1.Win.Gauge
{
    ///<summary>
    /// Settings for filling area of a C1GaugeBase element.
    ///</summary>
    public class C1GaugeFilling
    {
	    /// <summary>
	    /// Receives Redraw calls and supplies the gauge, the container and the gradient settings;
	    /// it is null when the public parameterless constructor is used, and then setters only
	    /// store values.
	    /// </summary>
	    IGaugeBrushOwner _owner;
	    string _commonFillingName = string.Empty;
	    C1GaugeBrushType _brushType = C1GaugeBrushType.SolidColor;
	    Color _color = Color.Empty;
	    double _opacity = 1.0;
	    Color _color2 = Color.Empty;
	    double _opacity2 = 1.0;
	    bool _swapColors;
	    C1GaugeHatchStyle _hatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
	    Image _textureImage;
	    /// <summary>
	    /// Left uninitialized, so it starts at WrapMode.Tile, the enum's zero value, which matches
	    /// the declared DefaultValue and the value Load uses when the attribute is missing.
	    /// </summary>
	    System.Drawing.Drawing2D.WrapMode _wrapMode;
	    /// <summary>
	    /// Set only for the duration of CreateBrush; while it is non-null the property getters
	    /// return the common filling's values, and the local fields stay untouched so they reappear
	    /// afterwards.
	    /// </summary>
	    CommonFilling _cf;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeFilling"/> class.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1GaugeFilling()
        {
        }

        /// <summary>
        /// Constructor used by gauge elements; the owner is the object that Redraw and the brush
        /// methods talk to.
        /// </summary>
        internal C1GaugeFilling(IGaugeBrushOwner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Every attribute is assigned through its property, so a missing attribute resets that
        /// property to its default rather than keeping the current value, and each change raises
        /// Redraw; Enum.Parse throws on an unrecognized name.
        /// </summary>
        internal void Load(XmlNode node)
        {
            CommonFillingName = XmlUtil.Read(node, "commonFillingName", string.Empty);

            string s = XmlUtil.Read(node, "brushType", string.Empty);
            if (s.Length > 0)
                BrushType = (C1GaugeBrushType)Enum.Parse(typeof(C1GaugeBrushType), s);
            else
                BrushType = C1GaugeBrushType.SolidColor;

            s = XmlUtil.Read(node, "color", string.Empty);
            if (s.Length > 0)
                Color = GaugeUtil.ParseColor(s);
            else
                ResetColor();

            // The setter's 0..1 check still applies: a stored opacity of 1.5 is dropped, and
            // Opacity keeps the value it held before Load.
            Opacity = XmlUtil.Read(node, "opacity", 1.0);

            s = XmlUtil.Read(node, "color2", string.Empty);
            if (s.Length > 0)
                Color2 = GaugeUtil.ParseColor(s);
            else
                ResetColor2();

            Opacity2 = XmlUtil.Read(node, "opacity2", 1.0);

            SwapColors = XmlUtil.Read(node, "swapColors", false);

            s = XmlUtil.Read(node, "hatchStyle", string.Empty);
            if (s.Length > 0)
                HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), s);
            else
                HatchStyle = C1GaugeHatchStyle.BackwardDiagonal;

            s = XmlUtil.Read(node, "wrapMode", string.Empty);
            if (s.Length > 0)
                WrapMode = (System.Drawing.Drawing2D.WrapMode)Enum.Parse(typeof(System.Drawing.Drawing2D.WrapMode), s);
            else
                WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;

            TextureImage = XmlUtil.ReadImage(node, "textureImage");
        }

        /// <summary>
        /// Writes one element named by the caller; brush type, colors, hatch style and wrap mode
        /// are written only when they differ from the defaults Load substitutes for missing
        /// attributes. The getters run with _cf null here, so the element's own settings are saved,
        /// not a common filling's.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.Write(writer, "commonFillingName", CommonFillingName, string.Empty);
            if (BrushType != C1GaugeBrushType.SolidColor)
                writer.WriteAttributeString("brushType", BrushType.ToString());
            if (ShouldSerializeColor())
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            XmlUtil.Write(writer, "opacity", Opacity, 1.0);
            if (ShouldSerializeColor2())
                writer.WriteAttributeString("color2", GaugeUtil.FormatColor(Color2));
            XmlUtil.Write(writer, "opacity2", Opacity2, 1.0);
            XmlUtil.Write(writer, "swapColors", SwapColors, false);
            if (HatchStyle != C1GaugeHatchStyle.BackwardDiagonal)
                writer.WriteAttributeString("hatchStyle", HatchStyle.ToString());
            if (WrapMode != System.Drawing.Drawing2D.WrapMode.Tile)
                writer.WriteAttributeString("wrapMode", WrapMode.ToString());
            XmlUtil.WriteImage(writer, "textureImage", TextureImage);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Copies raw fields and bypasses the setters, so no Redraw is raised and no range checks
        /// run; the owner is not copied, and the texture Image is shared by reference with the
        /// source.
        /// </summary>
        internal void CopySettingsFrom(C1GaugeFilling filling)
        {
            _commonFillingName = filling._commonFillingName;
            _brushType = filling._brushType;
            _color = filling._color;
            _opacity = filling._opacity;
            _color2 = filling._color2;
            _opacity2 = filling._opacity2;
            _swapColors = filling._swapColors;
            _hatchStyle = filling._hatchStyle;
            _wrapMode = filling._wrapMode;
            _textureImage = filling._textureImage;
        }

        /// <summary>
        /// Gets and sets the name of the <see cref="CommonFilling"/> associated with this element.
        /// </summary>
        /// <remarks>
        /// To be able to use Common Filling, first you need to create one (using C1GaugeContainer's <see cref="C1GaugeContainer.CommonFillings">CommonFillings</see>),
        /// then assign its <see cref="CommonFilling.Name">Name</see> to the CommonFillingName of the gauge element.
        /// If the gauge element belongs to a gauge then the Common Filling will be searched in both
        /// the parent gauge and C1GaugeContainer, otherwise it is taken from C1GaugeContainer.
        /// </remarks>
        [Browsable(false)]
        [DefaultValue("")]
        public string CommonFillingName
        {
            get { return _commonFillingName; }
            set
            {
                // Null is normalized to empty so that GetCommonFilling can test Length, and both
                // values mean that no common filling is used.
                if (value == null)
                    value = string.Empty;
                if (_commonFillingName != value)
                {
                    _commonFillingName = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the type of brush that is used to fill the element.
        /// </summary>
        [C1Description("C1GaugeFilling.BrushType", "Specifies the type of brush that is used to fill the element.")]
        [DefaultValue(C1GaugeBrushType.SolidColor)]
        public C1GaugeBrushType BrushType
        {
            // The setter below writes only the local field, even while _cf is set, so an
            // assignment never changes the shared CommonFilling.
            get { return _cf == null ? _brushType : _cf.BrushType; }
            set
            {
                if (_brushType != value)
                {
                    _brushType = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the Color used to fill the element.
        /// </summary>
        [C1Description("C1GaugeFilling.Color", "Specifies the Color used to fill the element.")]
        public Color Color
        {
            get { return _cf == null ? _color : _cf.Color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Color has no DefaultValue attribute because Color.Empty means "use the container back
        /// color" (see InnerGetColor), so designer serialization and reset are decided by this
        /// method pair.
        /// </summary>
        protected bool ShouldSerializeColor()
        {
            return Color != Color.Empty;
        }
        protected void ResetColor()
        {
            Color = Color.Empty;
        }

        /// <summary>
        /// Specifies the opacity of the first color between 0.0 (completely transparent) and 1.0 (opaque).
        /// </summary>
        /// <remarks>
        /// The property is used together with <see cref="Color"/>(resulting in a combined color).
        /// </remarks>
        [C1Description("C1GaugeFilling.Opacity", "Specifies the opacity of the first color between 0.0 (completely transparent) and 1.0 (opaque).")]
        [TypeConverter(typeof(OpacityConverter))]
        [DefaultValue(1.0)]
        public double Opacity
        {
            get { return _cf == null ? _opacity : _cf.Opacity; }
            set
            {
                // Values outside 0.0..1.0 are silently ignored rather than clamped or rejected
                // with an exception; NaN fails both comparisons and is ignored too.
                if (_opacity != value && value >= 0.0 && value <= 1.0)
                {
                    _opacity = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the second <see cref="Color"/> that can be used in a gradient or hatch brush.
        /// </summary>
        [C1Description("C1GaugeFilling.Color2", "Specifies the second Color that can be used in a gradient or hatch brush.")]
        public Color Color2
        {
            get { return _cf == null ? _color2 : _cf.Color2; }
            set
            {
                if (_color2 != value)
                {
                    _color2 = value;
                    Redraw();
                }
            }
        }
        protected bool ShouldSerializeColor2()
        {
            return Color2 != Color.Empty;
        }
        protected void ResetColor2()
        {
            Color2 = Color.Empty;
        }

        /// <summary>
        /// Specifies the opacity of the second color between 0.0 (completely transparent) and 1.0 (opaque).
        /// </summary>
        /// <remarks>
        /// The property is used together with <see cref="Color2"/>(resulting in a combined color).
        /// </remarks>
        [C1Description("C1GaugeFilling.Opacity2", "Specifies the opacity of the second color between 0.0 (completely transparent) and 1.0 (opaque).")]
        [TypeConverter(typeof(OpacityConverter))]
        [DefaultValue(1.0)]
        public double Opacity2
        {
            get { return _cf == null ? _opacity2 : _cf.Opacity2; }
            set
            {
                if (_opacity2 != value && value >= 0.0 && value <= 1.0)
                {
                    _opacity2 = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Indicates if the <see cref="Color"/>  should be used instead of <see cref="Color2"/> and vice versa.
        /// </summary>
        [C1Description("C1GaugeFilling.SwapColors", "Indicates if the Color should be used instead of Color2 and vice versa.")]
        [DefaultValue(false)]
        public bool SwapColors
        {
            get { return _cf == null ? _swapColors : _cf.SwapColors; }
            set
            {
                if (_swapColors != value)
                {
                    _swapColors = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the style of a hatch brush. 
        /// </summary>
        [C1Description("C1GaugeFilling.HatchStyle", "Specifies the style of a hatch brush.")]
        [DefaultValue(C1GaugeHatchStyle.BackwardDiagonal)]
        public C1GaugeHatchStyle HatchStyle
        {
            get { return _cf == null ? _hatchStyle : _cf.HatchStyle; }
            set
            {
                if (_hatchStyle != value)
                {
                    _hatchStyle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// The <see cref="Image"/> in texture brush.
        /// </summary>
        [C1Description("C1GaugeFilling.TextureImage", "The Image in texture brush.")]
        [DefaultValue(null)]
        public Image TextureImage
        {
            get { return _cf == null ? _textureImage : _cf.TextureImage; }
            set
            {
                // Compared by reference, so assigning a different Image object with identical
                // pixels still counts as a change and redraws.
                if (!object.ReferenceEquals(_textureImage, value))
                {
                    _textureImage = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the wrap mode for the texture brush.
        /// </summary>
        [C1Description("C1GaugeFilling.WrapMode", "Specifies the wrap mode for the texture brush.")]
        [DefaultValue(System.Drawing.Drawing2D.WrapMode.Tile)]
        public System.Drawing.Drawing2D.WrapMode WrapMode
        {
            get { return _cf == null ? _wrapMode : _cf.WrapMode; }
            set
            {
                if (_wrapMode != value)
                {
                    _wrapMode = value;
                    Redraw();
                }
            }
        }

        internal IGaugeElementOwner OwnerInner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Without an owner a property change is only stored and nothing is repainted.
        /// </summary>
        void Redraw()
        {
            if (_owner != null)
                _owner.Redraw(true);
        }

        /// <summary>
        /// Builds a new brush from the effective settings. SolidColor gives a solid brush, and
        /// Gradient delegates to the owner's gradient unless the rectangle is null or 1 unit or
        /// less in either dimension, in which case it falls back to a solid brush of the first
        /// color. Hatch mixes both colors, and Texture returns null when no image is set.
        /// </summary>
        internal System.Drawing.Brush CreateBrush(RectangleD rect)
        {
            System.Drawing.Brush ret = null;
            // Assigned before the switch because BrushType, HatchStyle, TextureImage, WrapMode and
            // the color getters all consult _cf; the finally block clears it even if a brush
            // constructor throws, so later getter calls see local values again.
            _cf = GetCommonFilling();
            try
            {
                switch (BrushType)
                {
                    case C1GaugeBrushType.SolidColor:
                        ret = new System.Drawing.SolidBrush(GetColor());
                        break;
                    case C1GaugeBrushType.Gradient:
                        if (rect != null && rect.Width > 1 && rect.Height > 1)
                            ret = _owner.Gradient.CreateBrush(rect, GetColor(), GetColor2());
                        else
                            ret = new System.Drawing.SolidBrush(GetColor());
                        break;
                    case C1GaugeBrushType.Hatch:
                        // The cast maps each C1GaugeHatchStyle to the System.Drawing HatchStyle
                        // with the same underlying number.
                        ret = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)HatchStyle, GetColor(), GetColor2());
                        break;
                    case C1GaugeBrushType.Texture:
                        if (TextureImage != null)
                            ret = new System.Drawing.TextureBrush(TextureImage, WrapMode);
                        break;
                }
            }
            finally
            {
                _cf = null;
            }
            return ret;
        }

        /// <summary>
        /// Works like the overload above, except that the caller's ARGB value replaces the first
        /// color: without SwapColors it is used as is, ignoring Color and Opacity, and with
        /// SwapColors it becomes the second color. There is no Texture case, so for that brush type
        /// the result is null.
        /// </summary>
        internal System.Drawing.Brush CreateBrush(RectangleD rect, int baseColor)
        {
            System.Drawing.Brush ret = null;
            _cf = GetCommonFilling();
            try
            {
                switch (BrushType)
                {
                    case C1GaugeBrushType.SolidColor:
                        ret = new System.Drawing.SolidBrush(GetColor(baseColor));
                        break;
                    case C1GaugeBrushType.Gradient:
                        if (rect != null && rect.Width > 1 && rect.Height > 1)
                            ret = _owner.Gradient.CreateBrush(rect, GetColor(baseColor), GetColor2(baseColor));
                        else
                            ret = new System.Drawing.SolidBrush(GetColor(baseColor));
                        break;
                    case C1GaugeBrushType.Hatch:
                        ret = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)HatchStyle, GetColor(baseColor), GetColor2(baseColor));
                        break;
                }
            }
            finally
            {
                _cf = null;
            }
            return ret;
        }

        /// <summary>
        /// Applies SwapColors: the first brush color comes from Color2 when swapped and from Color
        /// otherwise.
        /// </summary>
        Color GetColor()
        {
            if (!SwapColors)
                return InnerGetColor();
            else
                return InnerGetColor2();
        }

        /// <summary>
        /// Example: baseColor with ARGB 0xFF0000FF and SwapColors false returns opaque blue
        /// unchanged; with SwapColors true the first color is InnerGetColor2's result, and the blue
        /// moves to GetColor2(int).
        /// </summary>
        Color GetColor(int baseColor)
        {
            if (!SwapColors)
                return Color.FromArgb(baseColor);
            else
                return InnerGetColor2();
        }

        Color GetColor2()
        {
            if (!SwapColors)
                return InnerGetColor2();
            else
                return InnerGetColor();
        }

        Color GetColor2(int baseColor)
        {
            if (!SwapColors)
                return InnerGetColor2();
            else
                return Color.FromArgb(baseColor);
        }

        /// <summary>
        /// An empty Color falls back to the container's BackColor. When Opacity is below 1 it
        /// replaces the alpha channel outright rather than multiplying it. Example: Opacity 0.5
        /// gives (int)(127.5 + 0.5) = 128 as alpha, and Opacity 0 gives alpha 0, fully transparent.
        /// </summary>
        Color InnerGetColor()
        {
            Color c = Color;
            if (c == Color.Empty)
                c = _owner.GaugeContainer.BackColor;
            if (Opacity < 1)
                c = Color.FromArgb((int)(Opacity * 255 + 0.5), c);
            return c;
        }

        /// <summary>
        /// Same rules as InnerGetColor, applied to Color2 and Opacity2.
        /// </summary>
        Color InnerGetColor2()
        {
            Color c = Color2;
            if (c == Color.Empty)
                c = _owner.GaugeContainer.BackColor;
            if (Opacity2 < 1)
                c = Color.FromArgb((int)(Opacity2 * 255 + 0.5), c);
            return c;
        }

        /// <summary>
        /// Returns null when the name is empty. Otherwise the gauge's CommonFillings is searched
        /// first, and the container's only if that lookup yields null, so a gauge-level entry
        /// shadows a container entry with the same name.
        /// </summary>
        CommonFilling GetCommonFilling()
        {
            CommonFilling ret = null;
            string name = CommonFillingName;
            if (name.Length > 0)
            {
                C1GaugeBase gauge = _owner.Gauge;
                if (gauge != null)
                    ret = gauge.CommonFillings[name];
                if (ret == null)
                    ret = _owner.GaugeContainer.CommonFillings[name];
            }
            return ret;
        }
    }
}
