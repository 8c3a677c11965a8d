/*
 * Describes a page watermark or overlay for a C1FlexReport: either a picture or a text string with
 * font, color, alignment, angle and opacity settings, plus which pages it appears on. Property
 * setters skip unchanged values, clear the cached render style and tell the parent report that its
 * definition changed. During rendering the report must call BeforeRender first, then Render for
 * each page, then AfterRender. Render builds an image or text fragment that covers the page area
 * inside the margins, and it reuses one style and one dictionary image for the whole pass. A
 * static PropsTable maps each setting to a named writer and reader for IC1Serializable
 * persistence.
 */
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using C1.Win.Interop;
using System;
using System.Drawing;
using System.Reflection;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a watermark or overlay for <see cref="C1FlexReport"/> object.
    /// </summary>
    public class Watermark : IC1Serializable
    {
        #region Fields

        /// <summary>
        /// Default values shared by the property attributes, ShouldSerialize, the serialization
        /// writers and Reset.
        /// </summary>
        private const WatermarkVisibility c_DefVisibility       = WatermarkVisibility.AllPages;
        private const PictureScaleEnum c_DefPictureScale        = PictureScaleEnum.Clip;
        private const PictureAlignEnum c_DefPictureAlign        = PictureAlignEnum.CenterMiddle; 
        private const FieldAlignEnum c_DefAlign                 = FieldAlignEnum.CenterMiddle;
        /// <summary>
        /// A Color cannot be a compile-time constant, so the DefaultValue attribute on ForeColor
        /// uses this name string while c_DefForeColor holds the actual color.
        /// </summary>
        private const string c_DefForeColorStr                  = "Black";
        private static readonly Color c_DefForeColor            = C1Colors.Black;
        private const float c_DefTextAngle                      = 0;
        private const bool c_DefWordWrap                        = true;
        /// <summary>
        /// Line spacing is a percentage, so 100 means normal spacing.
        /// </summary>
        private const double c_DefLineSpacing                   = 100;
        private const WritingMode c_DefWritingMode              = WritingMode.Default;
        private const TextFitMode c_DefTextFitMode              = TextFitMode.None;
        private const double c_DefOpacity                       = 1.0;

        /// <summary>
        /// Internal fields can be read and written from elsewhere in the assembly, which bypasses
        /// the setters' style reset and change notification.
        /// </summary>
        internal WatermarkVisibility _visibility                = WatermarkVisibility.AllPages;
        /// <summary>
        /// Owning report; OnPropertyChanged, Render and the Picture setter dereference it, so it
        /// must be non-null.
        /// </summary>
        private C1FlexReport _parentReport;
        /// <summary>
        /// Null when no picture is set; Render then falls back to the text.
        /// </summary>
        internal PictureHolder _picture;
        internal PictureAlignEnum _pictureAlign                 = PictureAlignEnum.CenterMiddle;
        internal PictureScaleEnum _pictureScale;
        private string _text;
        internal FieldAlignEnum _align                          = FieldAlignEnum.CenterMiddle;
        internal Color _foreColor;
        private float _textAngle;
        private FontHolder _font;
        /// <summary>
        /// These three start at their defaults through initializers, while the constructor sets the
        /// fore color and the font holder.
        /// </summary>
        private double _lineSpacing                             = c_DefLineSpacing;
        private WritingMode _writingMode;
        private TextFitMode _textFitMode;
        private bool _wordWrap                                  = c_DefWordWrap;
        private double _opacity                                 = c_DefOpacity;

        /// <summary>
        /// Render-pass state: the dictionary image shared by every page's image fragment and the
        /// single cached style. Both are created during BeforeRender or Render and dropped by
        /// AfterRender.
        /// </summary>
        internal DictionaryImage _cachedImage;
        internal StyleCache m_StyleCache;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor of new instance.
        /// </summary>
        /// <param name="parentReport">Instance of <see cref="C1FlexReport"/> object to which this watermark belongs</param>
        internal Watermark(C1FlexReport parentReport)
        {
            // The font holder is created here and kept for the object's whole lifetime, and later
            // assignments copy into it, so this single subscription keeps reporting every font
            // change.
            _parentReport = parentReport;
            _foreColor = c_DefForeColor;
            _font = new FontHolder(null);
            _font.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(FontChanged);
        }

        /// <summary>
        /// Handles the font holder's PropertyChanged event and is also called directly by the Font
        /// setter; clearing the style makes the next Render rebuild the text style with the new
        /// font.
        /// </summary>
        internal virtual void FontChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Clear style cache since text properties have changed.
            ResetStyle();
            OnPropertyChanged(); //Called because _font is changed.
        }
        #endregion

        #region Private implementation

        /// <summary>
        /// Every setter funnels through here so the parent report learns that its definition
        /// changed.
        /// </summary>
        private void OnPropertyChanged()
        {
            _parentReport.OnReportDefinitionChanged();
        }

        /// <summary>
        /// Scales only the alpha channel by Opacity. Example: alpha 255 with Opacity 0.5 gives
        /// Math.Round(127.5), which is 128 under the default round-to-even rule, while red, green
        /// and blue stay unchanged. An Opacity of exactly 1 returns the color untouched.
        /// </summary>
        private Color GetOpacityColor(Color color)
        {
            if (Opacity == 1)
                return color;

            return C1Colors.FromArgb((byte)Math.Round(color.A * Opacity), color.R, color.G, color.B);
        }

        #endregion

        #region Internal part
        /// <summary>
        /// Must run before the first Render of a pass: it creates the style cache over the render
        /// document's child styles, which Render dereferences without a null check, and it drops
        /// any image left over from an earlier pass.
        /// </summary>
        internal virtual void BeforeRender()
        {
            m_StyleCache = new StyleCache(_parentReport.RenderDocument.Style.Children);
            _cachedImage = null;
        }

        /// <summary>
        /// Ends a pass by dropping the style cache and the image; the next pass needs a new
        /// BeforeRender before any Render call.
        /// </summary>
        internal virtual void AfterRender()
        {
            m_StyleCache = null;
            _cachedImage = null;
        }

        /// <summary>
        /// Clears only the cached style so that Render builds a new one; outside a render pass
        /// there is no cache and this does nothing.
        /// </summary>
        internal virtual void ResetStyle()
        {
            if (m_StyleCache != null)
                m_StyleCache.ResetStyle();
        }

        /// <summary>
        /// Returns the fragment to draw on the given page, or null when the watermark is hidden for
        /// that page or has nothing to show. A picture with a non-null image takes precedence over
        /// the text; if that picture's scale is Hide, nothing is drawn at all, even when Text is
        /// set. The style is built only on the first call after BeforeRender or ResetStyle and is
        /// then shared by every page.
        /// </summary>
        internal RenderFragment Render(C1Page page, string prefix)
        {
            // PageIndex is zero-based: AllButFirstPage skips index 0, and FirstPage draws only at
            // index 0.
            if (_visibility == WatermarkVisibility.None)
                return null;
            if (_visibility == WatermarkVisibility.AllButFirstPage && page.PageIndex == 0)
                return null;
            if (_visibility == WatermarkVisibility.FirstPage && page.PageIndex > 0)
                return null;

            RenderObject obj = null;
            RenderFragment frag = null;
            if (_picture != null && _picture.Image != null)
            {
                if (_pictureScale != PictureScaleEnum.Hide)
                {
                    // The image is registered with the report once per pass, and each later page's
                    // fragment refers to it by name, so the picture is stored once rather than
                    // once per page.
                    if (_cachedImage == null)
                    {
                        _cachedImage = _parentReport.GetDictionaryImage(prefix);
                        _cachedImage.Image = new C1Image(_picture.Image);
                    }
                    obj = new RenderImage();
                    frag = new RenderImageFragment((RenderImage)obj);
                    ((RenderImage)obj).ImageName = _cachedImage.Name;
                    // Only alignment and scale shape the image style; the key's BuildStyle maps
                    // them to a document ImageAlign.
                    if (m_StyleCache.Style == null)
                    {
                        ImageStyleKey stylekey = new ImageStyleKey();
                        stylekey.PictureAlign = PictureAlign;
                        stylekey.PictureScale = PictureScale;
                        m_StyleCache.BuildStyle(stylekey);
                    }
                }
            }
            else if(!string.IsNullOrEmpty(_text))
            {
                // Text is shown only when there is no usable picture and the string is non-empty.
                obj = new RenderValue();
                frag = new RenderValueFragment((RenderValue)obj);
                ((RenderValue)obj).Value = _text;
                // Opacity is folded into the fore color's alpha here, which is why it affects text
                // but not pictures.
                if (m_StyleCache.Style == null)
                {
                    TextStyleKey stylekey = new TextStyleKey();
                    // Splits the combined field alignment into separate horizontal and vertical
                    // document alignments.
                    Utils.FieldAlignEnumToDocAlign(_align, null, out stylekey.HorzAlign, out stylekey.VertAlign);
                    stylekey.ForeColor = GetOpacityColor(ForeColor);
                    stylekey.Font = Font.Font;
                    stylekey.TextAngle = TextAngle;
                    stylekey.LineSpacing = LineSpacing;
                    stylekey.WordWrap = WordWrap;
                    stylekey.WritingMode = WritingMode;
                    stylekey.TextFitMode = _textFitMode;
                    m_StyleCache.BuildStyle(stylekey);
                }
            }
            // Both branches set obj and frag together, so obj is non-null here.
            if (frag != null)
            {
                obj.Style.Parents = m_StyleCache.Style;
                // The fragment covers the page inside its margins. Example: FullWidth 850, Left
                // 100 and Right 50 give X = 100 and a width of 700; the height is computed the
                // same way from Top and Bottom.
                frag.Bounds = new Rect(page.Margins.Left, page.Margins.Top,
                    page.FullWidth - page.Margins.Left - page.Margins.Right,
                    page.FullHeight - page.Margins.Top - page.Margins.Bottom);
            }
            return frag;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The component model finds ShouldSerializePicture and ResetPicture by name through
        /// reflection for the Picture property, so these names must stay exactly as they are.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePicture()
        {
            // A holder that reports nothing to persist counts the same as having no picture.
            return _picture != null && _picture.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetPicture()
        {
            _picture = null;
        }

        /// <summary>
        /// Same name-based pattern for the Font property, which has no DefaultValue attribute
        /// because a FontHolder cannot be a constant.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetFont()
        {
            _font.Reset();
        }

        /// <summary>
        /// Returns true as soon as it finds a persistable picture, non-empty Text, or one of the
        /// listed settings that differs from its default.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            return (_picture != null && _picture.ShouldSerialize())
                || _visibility != c_DefVisibility
                || _pictureScale != c_DefPictureScale
                || _pictureAlign != c_DefPictureAlign
                || !String.IsNullOrEmpty(Text)
                || _align != c_DefAlign
                || _foreColor != c_DefForeColor
                || _textAngle != c_DefTextAngle
                || ShouldSerializeFont()
                || _lineSpacing != c_DefLineSpacing
                || _writingMode != c_DefWritingMode
                || _textFitMode != c_DefTextFitMode
                || _opacity != 1.0;
        }

        /// <summary>
        /// Both directions delegate to the shared property table, which holds one named writer and
        /// one reader per setting.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        /// <summary>
        /// Registers a writer delegate and a reader delegate under a property name for each
        /// persisted setting. Writers pass the default value as their last argument. Readers assign
        /// the fields directly, so loading bypasses the setters' change notifications, the style
        /// reset and the Opacity range check.
        /// </summary>
        private class PropsTable : C1PropsTable<Watermark>
        {
            #region Prop names
            public const string c_Visibility    = "Visibility";
            public const string c_Picture       = "Picture";
            public const string c_PictureScale  = "PictureScale";
            public const string c_PictureAlign  = "PictureAlign";
            public const string c_Text          = "Text";
            public const string c_Align         = "Align";
            public const string c_ForeColor     = "ForeColor";
            public const string c_TextAngle     = "TextAngle";
            public const string c_Font          = "Font";
            public const string c_LineSpacing   = "LineSpacing";
            public const string c_WritingMode   = "WritingMode";
            public const string c_TextFitMode   = "TextFitMode";
            public const string c_WordWrap      = "WordWrap";
            public const string c_Opacity       = "Opacity";
            #endregion

            public PropsTable()
            {
                RegisterProp(c_Visibility,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteEnum(c_Visibility, o._visibility, Watermark.c_DefVisibility);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._visibility = r.ReadEnum<WatermarkVisibility>();
                    });
                // Nothing is written when there is no picture; on reading, a fresh holder is
                // created and filled by the reader, replacing any previous one.
                RegisterProp(c_Picture,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        if (o._picture != null)
                            w.WriteObject(c_Picture, o._picture);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._picture = new PictureHolder();
                        r.ReadObject(o._picture);
                    });
                RegisterProp(c_PictureAlign,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteEnum(c_PictureAlign, o._pictureAlign, PictureAlignEnum.CenterMiddle);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._pictureAlign = r.ReadEnum<PictureAlignEnum>();
                    });
                RegisterProp(c_PictureScale,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteEnum(c_PictureScale, o._pictureScale, PictureScaleEnum.Clip);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._pictureScale = r.ReadEnum<PictureScaleEnum>();
                    });
                RegisterProp(c_Text,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        // Null and empty text are both left out of the output.
                        w.WriteIfNotNullOrEmpty(c_Text, o._text);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._text = r.ReadString();
                    });
                RegisterProp(c_Align,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteEnum(c_Align, o._align, FieldAlignEnum.CenterMiddle);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._align = r.ReadEnum<FieldAlignEnum>();
                    });
                // The color is written with c_DefForeColor as its default, the same value that
                // Reset restores.
                RegisterProp(c_ForeColor,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteColor(c_ForeColor, o._foreColor, Watermark.c_DefForeColor);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._foreColor = r.ReadColor();
                    });
                RegisterProp(c_TextAngle,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteFloat(c_TextAngle, o._textAngle, 0f);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._textAngle = r.ReadFloat();
                    });
                RegisterProp(c_WordWrap,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteBool(c_WordWrap, o._wordWrap, true);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._wordWrap = r.ReadBool();
                    });
                // The reader fills the existing holder instead of replacing it, so the
                // PropertyChanged subscription made in the constructor stays attached.
                RegisterProp(c_Font,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteFont(c_Font, o._font);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        r.ReadFont(o._font);
                    });
                RegisterProp(c_LineSpacing,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteDouble(c_LineSpacing, o._lineSpacing, Watermark.c_DefLineSpacing);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._lineSpacing = r.ReadDouble();
                    });
                RegisterProp(c_WritingMode,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteEnum(c_WritingMode, o._writingMode, Watermark.c_DefWritingMode);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._writingMode = r.ReadEnum<WritingMode>();
                    });
                RegisterProp(c_TextFitMode,
                    delegate(C1WriterBase w, Watermark o)
                    {
                        w.WriteEnum(c_TextFitMode, o._textFitMode, Watermark.c_DefTextFitMode);
                    },
                    delegate(C1ReaderBase r, Watermark o)
                    {
                        o._textFitMode = r.ReadEnum<TextFitMode>();
                    });
                RegisterProp(c_Opacity,
                    delegate (C1WriterBase w, Watermark o)
                    {
                        w.WriteDouble(c_Opacity, o._opacity, c_DefOpacity);
                    },
                    delegate (C1ReaderBase r, Watermark o)
                    {
                        o._opacity = r.ReadDouble();
                    });
            }
        }

        /// <summary>
        /// Built once and shared by every Watermark instance.
        /// </summary>
        private static readonly Watermark.PropsTable s_PropsTable = new PropsTable();

        #endregion

        #region Public overriden methods

        /// <summary>
        /// Gets the string representing this <see cref="Watermark"/>.
        /// </summary>
        /// <returns>A string representing this <see cref="Watermark"/>.</returns>
        public override string ToString()
        {
            // Describes the picture when one would be persisted, otherwise returns the text,
            // otherwise a bracketed none string from Strings.
            if (_picture != null && _picture.ShouldSerialize())
                return _picture.ToString();
            if (!String.IsNullOrEmpty(_text))
                return _text;

            return Strings.GetNoneInBrackets();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating on which pages this watermark or overlay is visible.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefVisibility)]
        [C1Category("Behavior")]
        [C1Description("Watermark.Visibility", "Specifies on which pages this watermark or overlay is visible.")]
        public WatermarkVisibility Visibility
        {
            get { return _visibility; }
            // Visibility is not part of any style key, so unlike the other setters this one leaves
            // the cached style alone.
            set
            {
                if (_visibility == value)
                    return;
                _visibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the picture shown by this watermark or overlay. If not empty, <see cref="Text"/> is ignored.
        /// </summary>
        [C1Category("Image")]
        [C1Description("Watermark.Picture", "The picture shown by this watermark or overlay. If not empty, Text is ignored.")]
        public object Picture
        {
            get { return _picture; }
            set
            {
                // The holder is rebuilt from the assigned object using the report's actual base
                // path. The cached image is dropped so the next Render registers the new picture.
                if (PictureHolder.IsSameAs(_picture, value))
                    return;
                _picture = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(_parentReport));
                _cachedImage = null;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the alignment of <see cref="Picture"/> within a page.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefPictureAlign)]
        [C1Category("Image")]
        [C1Description("Watermark.PictureAlign", "The alignment of Picture within a page.")]
        public PictureAlignEnum PictureAlign
        {
            get { return _pictureAlign; }
            set
            {
                if (_pictureAlign == value)
                    return;
                _pictureAlign = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies how <see cref="Picture"/> is scaled within a page.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefPictureScale)]
        [C1Category("Image")]
        [C1Description("Watermark.PictureScale", "Specifies how Picture is scaled within a page.")]
        public PictureScaleEnum PictureScale
        {
            get { return _pictureScale; }
            set
            {
                if (_pictureScale == value)
                    return;
                _pictureScale = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the text shown by this watermark or overlay. Ignored if <see cref="Picture"/> is specified.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [C1Category("Text")]
        [C1Description("Watermark.Text", "The text shown by this watermark or overlay. Ignored if Picture is specified.")]
        public string Text
        {
            get { return _text; }
            set
            {
                // String equality compares values, so assigning equal text does nothing. Null and
                // empty count as different values here, though Render treats both as no text.
                if (_text == value)
                    return;
                _text = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the text writing mode.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefWritingMode)]
        [C1Category("Text")]
        [C1Description("Watermark.WritingMode", "Specifies the text writing mode.")]
        public WritingMode WritingMode
        {
            get { return _writingMode; }
            set
            {
                if (_writingMode == value)
                    return;
                _writingMode = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value specifying the alignment of <see cref="Text"/> within a page.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefAlign)]
        [C1Category("Text")]
        [C1Description("Watermark.Align", "The alignment of Text within a page.")]
        public FieldAlignEnum Align
        {
            get { return _align; }
            set
            {
                if (_align == value)
                    return;
                _align = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), c_DefForeColorStr)]
        [C1Category("Text")]
        [C1Description("Watermark.ForeColor", "The text color.")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor == value)
                    return;
                _foreColor = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the text rotation angle, in degrees counterclockwise.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefTextAngle)]
        [C1Category("Text")]
        [C1Description("Watermark.TextAngle", "The text rotation angle, in degrees counterclockwise.")]
        public float TextAngle
        {
            get { return _textAngle; }
            set
            {
                // The comparison is exact, so any change in angle, however small, rebuilds the
                // style.
                if (_textAngle == value)
                    return;
                _textAngle = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether automatic word wrapping is on.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefWordWrap)]
        [C1Category("Text")]
        [C1Description("Watermark.WordWrap", "Indicates whether automatic word wrapping is on.")]
        public bool WordWrap
        {
            get { return _wordWrap; }
            set
            {
                if (_wordWrap == value)
                    return;
                _wordWrap = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the text font.
        /// </summary>
        [C1Category("Text")]
        [C1Description("Watermark.Font", "The text font.")]
        public FontHolder Font
        {
            get { return _font; }
            set
            {
                // The value is copied into the existing holder. When AssignFrom reports no change
                // nothing happens; otherwise FontChanged resets the style and notifies the report.
                if (!_font.AssignFrom(value))
                    return;
                FontChanged(_font, new System.ComponentModel.PropertyChangedEventArgs("Font"));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the text line spacing, in percent.
        /// The default (100) corresponds to normal line spacing.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefLineSpacing)]
        [C1Category("Text")]
        [C1Description("Watermark.LineSpacing", "The text line spacing, in percent. The default (100) corresponds to normal line spacing.")]
        public double LineSpacing
        {
            get { return _lineSpacing; }
            set
            {
                if (_lineSpacing == value)
                    return;
                _lineSpacing = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies how text fits in page bounds. If this is not None, WordWrap is ignored.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefTextFitMode)]
        [C1Category("Text")]
        [C1Description("Watermark.TextFitMode", "Specifies how text fits in page bounds. If this is not None, WordWrap is ignored.")]
        public C1.Win.Document.TextFitMode TextFitMode
        {
            get { return _textFitMode; }
            set
            {
                if (_textFitMode == value)
                    return;
                _textFitMode = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value specifying the opacity of this watermark or overlay, from 0 (transparent) to 1 (opaque).
        /// This property works only for text watermaks or overlays.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefOpacity)]
        [C1Category("Behavior")]
        [C1Description("Watermark.Opacity", "Specifies the opacity of this watermark or overlay, from 0 (transparent) to 1 (opaque). This property works only for text watermaks or overlays.")]
        public double Opacity
        {
            get { return _opacity; }
            set
            {
                // The equality check comes before validation, so assigning the current value never
                // throws; any other value below 0 or above 1 raises ArgumentException.
                if (_opacity == value)
                    return;
                if (value < 0 || value > 1)
                    throw new ArgumentException();
                _opacity = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        #endregion

        #region CopyFromAndReset methods

        /// <summary>
        /// Copies all properties from another Watermark to this Watermark.
        /// </summary>
        /// <param name="source">Source Watermark to copy properties from.</param>
        public void AssignFrom(Watermark source)
        {
            // Picture and font are copied into this object's own holders through their assign
            // helpers; every other field is set directly, without the setters' style reset or
            // change notification.
            _visibility = source._visibility;
            PictureHolder.Assign(ref _picture, source._picture);
            _pictureAlign = source._pictureAlign;
            _pictureScale = source._pictureScale;
            _text = source._text;
            _align = source._align;
            _foreColor = source._foreColor;
            _textAngle = source._textAngle;
            _font.AssignFrom(source._font);
            _lineSpacing = source._lineSpacing;
            _writingMode = source._writingMode;
            _textFitMode = source._textFitMode;
            _wordWrap = source._wordWrap;
            _opacity = source._opacity;
        }

        /// <summary>
        /// Resets this Watermark to its default value.
        /// </summary>
        public void Reset()
        {
            // Like AssignFrom, writes the fields directly rather than through the setters. It
            // drops the picture holder entirely and resets the font holder in place.
            _visibility     = WatermarkVisibility.AllPages;
            _picture        = null;
            _pictureAlign   = PictureAlignEnum.CenterMiddle;
            _pictureScale   = PictureScaleEnum.Clip;
            _text           = null;
            _align          = c_DefAlign;
            _foreColor      = c_DefForeColor;
            _textAngle      = c_DefTextAngle;
            _font.Reset();
            _lineSpacing    = c_DefLineSpacing;
            _writingMode    = c_DefWritingMode;
            _textFitMode    = c_DefTextFitMode;
            _wordWrap       = c_DefWordWrap;
            _opacity        = c_DefOpacity;
        }

        #endregion

        #region StyleKey

        /// <summary>
        /// Style key for picture watermarks; keys compare and hash by alignment and scale only.
        /// </summary>
        private class ImageStyleKey : StyleKeyBase
        {
            public PictureAlignEnum PictureAlign;
            public PictureScaleEnum PictureScale;

            public override void BuildStyle(Style style)
            {
                // Scale and alignment together determine a single ImageAlign for the document
                // style.
                ImageAlign align = C1.Win.FlexReport.Utils.PicturePropsToImageAlign(PictureScale, PictureAlign);
                style.ImageAlign = align;
            }

            public override bool Equals(object obj)
            {
                ImageStyleKey other = obj as ImageStyleKey;
                if (other == null)
                    return false;
                return PictureAlign == other.PictureAlign && PictureScale == other.PictureScale;
            }

            public override int GetHashCode()
            {
                // XOR of the two enum values; equal keys always hash the same, though different
                // pairs can collide.
                return (int)PictureAlign ^ (int)PictureScale;
            }
        }

        /// <summary>
        /// Style key for text watermarks, holding every setting that reaches the text style,
        /// including the opacity-adjusted fore color.
        /// </summary>
        private class TextStyleKey : StyleKeyBase
        {
            public AlignHorzEnum HorzAlign;
            public AlignVertEnum VertAlign;
            public float TextAngle;
            public double LineSpacing;
            public bool WordWrap;
            public WritingMode WritingMode;
            public TextFitMode TextFitMode;
            public Color ForeColor;
            public System.Drawing.Font Font;

            public override void BuildStyle(Style style)
            {
                style.TextAlignHorz     = HorzAlign;
                style.TextAlignVert     = VertAlign;
                style.WritingMode       = WritingMode;
                style.WordWrap          = WordWrap;
                // The document style takes line spacing as a float, so the double is narrowed
                // here.
                style.LineSpacing       = (float)LineSpacing;
                style.TextAngle         = TextAngle;
                style.TextFitMode       = TextFitMode;
                style.ForeColor         = ForeColor;
                // The font goes through the base class helper rather than a direct assignment.
                ApplyFont(Font, style);
            }

            /// <summary>
            /// Colors are compared with C1Colors.AreColorsEqual rather than ==. Font must be
            /// non-null here, since its Equals is called directly.
            /// </summary>
            public override bool Equals(object obj)
            {
                TextStyleKey other = obj as TextStyleKey;
                if (other == null)
                    return false;
                return base.Equals(obj) && HorzAlign == other.HorzAlign
                    && VertAlign == other.VertAlign
                    && TextAngle == other.TextAngle
                    && LineSpacing == other.LineSpacing
                    && WordWrap == other.WordWrap
                    && WritingMode == other.WritingMode
                    && TextFitMode == other.TextFitMode
                    && C1.Win.Interop.C1Colors.AreColorsEqual(ForeColor, other.ForeColor)
                    && Font.Equals(other.Font);
            }

            /// <summary>
            /// The float and double fields are truncated to int before mixing, so angles of 45.2
            /// and 45.7 both contribute 45; Equals still tells them apart.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode()
                    ^ (int)HorzAlign
                    ^ (int)VertAlign
                    ^ (int)TextAngle
                    ^ (int)LineSpacing
                    ^ (WordWrap ? 1 : 0)
                    ^ (int)WritingMode
                    ^ (int)TextFitMode
                    ^ ForeColor.ToArgb()
                    ^ Font.GetHashCode();
            }
        }

        #endregion
    }
}
