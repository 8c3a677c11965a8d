/*
 * Holds the settings for a picture or text watermark that is drawn on report pages, and turns them
 * into one render fragment per page. Each effective property change resets the cached style and
 * tells the parent report that its definition changed. Rendering is a three-step pass:
 * BeforeRender creates a StyleCache and clears the cached image, Render is called for each page
 * and builds the shared style only once, and AfterRender drops both caches. Saving and loading go
 * through a static PropsTable that maps each property name to a write delegate and a read
 * delegate.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reflection;
using BELVIVAN.Report.Serialization;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Document;
using BELVIVAN.Core;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Report
{
    /// <summary>
    /// The Watermark class represents the watermark information of a report. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// By specifying more options through its properties, you can control how watermark is 
    /// rendered on the pages of the document. 
    /// </para>
    /// <para>
    /// You can choose watermark picture or text.
    /// </para>
    /// </remarks>
    public class Watermark : IC1Serializable
    {
        /// <summary>
        /// Default WatermarkVisibility value.
        /// </summary>
        const WatermarkVisibility c_DefVisibility = WatermarkVisibility.AllPages;
        /// <summary>
        /// Default PictureScale.
        /// </summary>
        const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;
        /// <summary>
        /// Default PictureAlign.
        /// </summary>
        const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.CenterMiddle;
        /// <summary>
        /// Default Align.
        /// </summary>
        const FieldAlignEnum c_DefAlign = FieldAlignEnum.CenterMiddle;
        /// <summary>
        /// Default ForeColor.
        /// </summary>
        const string c_DefForeColorStr = "Black";
        /// <summary>
        /// Default TextAngle.
        /// </summary>
        const float c_DefTextAngle = 0.0f;
        /// <summary>
        /// Default WordWrap.
        /// </summary>
        const bool c_DefWordWrap = true;
        /// <summary>
        /// Default LineSpacing.
        /// </summary>
        const double c_DefLineSpacing = 100;
        /// <summary>
        /// Default WritingMode.
        /// </summary>
        const WritingMode c_DefWritingMode = WritingMode.LeftToRight;
        /// <summary>
        /// Default TextFitMode.
        /// </summary>
        const TextFitMode c_DefTextFitMode = TextFitMode.NoFit;
        /// <summary>
        /// Default Opacity.
        /// </summary>
        const double c_DefOpacity = 1;
        /// <summary>
        /// Default fore Color.
        /// </summary>
        static readonly Color c_DefForeColor = ColorEx.Black;

        /// <summary>
        /// Owning report: it receives every change notification and supplies dictionary images, the
        /// render document's styles and the base path for pictures. OnPropertyChanged dereferences
        /// it, so a Watermark needs a non-null parent before any setter runs.
        /// </summary>
        FlexReport _parentReport;

        /// <summary>
        /// Null means there is no picture. When it holds an image, Render uses the picture and
        /// ignores _text.
        /// </summary>
        internal PictureHolder _picture;

        internal WatermarkVisibility _visibility = c_DefVisibility;
        internal PictureAlignEnum _pictureAlign = c_DefPictureAlign;
        internal PictureScaleEnum _pictureScale = c_DefPictureScale;

        /// <summary>
        /// Null or empty means there is no text watermark. Render tests this with
        /// string.IsNullOrEmpty.
        /// </summary>
        internal string _text;
        internal FieldAlignEnum _align = c_DefAlign;
        /// <summary>
        /// Set in the constructor rather than here because the default colour is a static readonly
        /// value, not a const.
        /// </summary>
        internal Color _foreColor;
        float _textAngle = c_DefTextAngle;
        FontHolder _font;
        double _lineSpacing = c_DefLineSpacing;
        WritingMode _writingMode = c_DefWritingMode;
        TextFitMode _textFitMode = c_DefTextFitMode;
        bool _wordWrap = c_DefWordWrap;
        double _opacity = c_DefOpacity;

        /// <summary>
        /// Dictionary image created for the first picture rendered in a pass. Later pages reuse its
        /// name, so the image is stored once. It is cleared by BeforeRender, by AfterRender and
        /// when Picture changes.
        /// </summary>
        internal DictionaryImage _cachedImage;
        /// <summary>
        /// Exists only between BeforeRender and AfterRender. Render dereferences it whenever it has
        /// a picture or text to draw, so calls that produce output must fall inside that window.
        /// </summary>
        internal StyleCache m_StyleCache;


        /// <summary>
        /// The font holder is created once and never replaced. Its PropertyChanged handler is
        /// attached here, so edits made directly on the holder also reset the style and notify the
        /// report.
        /// </summary>
        internal Watermark(FlexReport parentReport)
        {
            _parentReport = parentReport;
            _foreColor = c_DefForeColor;
            _font = new FontHolder(null);
            _font.PropertyChanged += new PropertyChangedEventHandler(FontChanged);
        }

        /// <summary>
        /// Runs for font changes from the holder's event and from the Font setter. It invalidates
        /// the cached style first, so the next Render rebuilds it with the new font.
        /// </summary>
        internal virtual void FontChanged(Object sender, PropertyChangedEventArgs e)
        {
            this.ResetStyle();
            OnPropertyChanged();
        }

        /// <summary>
        /// Every setter that changes a value ends here, so the parent report learns of each edit.
        /// </summary>
        private void OnPropertyChanged()
        {
            _parentReport.OnReportDefinitionChanged();
        }

        /// <summary>
        /// Applies Opacity to the colour's alpha channel only. Example: opacity 0.5 with alpha 255
        /// gives 127.5, and Math.Round, which rounds halves to even by default, gives 128. Only the
        /// text branch of Render calls this.
        /// </summary>
        Color GetOpacityColor(Color color)
        {
            // An opacity of exactly 1 returns the colour unchanged and skips the arithmetic.
            if (this.Opacity == 1)
            {
                return color;
            }
            double opacity = this.Opacity;
            return ColorEx.FromArgb((byte)(Math.Round(color.A * opacity)), color.R, color.G, color.B);
        }


        #region Render
        /// <summary>
        /// A fresh StyleCache built over the render document's child styles starts each pass.
        /// Clearing the image makes the first picture page fetch a new dictionary image for this
        /// pass.
        /// </summary>
        internal virtual void BeforeRender()
        {
            m_StyleCache = new StyleCache(_parentReport.RenderDocument.Style.Children);
            _cachedImage = null;
        }

        /// <summary>
        /// Releases the per-pass caches. Calling Render after this with content to draw would
        /// dereference a null cache.
        /// </summary>
        internal virtual void AfterRender()
        {
            m_StyleCache = null;
            _cachedImage = null;
        }

        /// <summary>
        /// Outside a render pass the cache is null and this does nothing. The next BeforeRender
        /// builds a new cache anyway, so the current properties are picked up then.
        /// </summary>
        internal virtual void ResetStyle()
        {
            if (m_StyleCache != null)
            {
                m_StyleCache.ResetStyle();
            }
        }

        /// <summary>
        /// Returns a fragment covering the page area inside the margins, or null when this page
        /// gets no watermark. PageIndex is zero-based. Example: with AllButFirstPage, page 0
        /// returns null; with FirstPage, page 2 returns null. prefix is passed to the report only
        /// when the dictionary image is first created in a pass.
        /// </summary>
        internal RenderFragment Render(C1Page page, string prefix)
        {
            if (Visibility == WatermarkVisibility.NoWatermarks)
            {
                return null;
            }
            if (Visibility == WatermarkVisibility.AllButFirstPage && page.PageIndex == 0)
            {
                return null;
            }
            if (Visibility == WatermarkVisibility.FirstPage && page.PageIndex > 0)
            {
                return null;
            }
            RenderObject outObj = null; //null: nothing to draw
            RenderFragment outFrag = null;

            // A picture wins over text. If a picture image is set and PictureScale is Hide, the
            // result is null and the text is not used as a fallback.
            if (_picture != null && _picture.Image != null)
            {
                // content is a picture, thus build a RenderImage
                if (PictureScale != PictureScaleEnum.Hide)
                {
                    // Only the first picture page in a pass creates the dictionary image and
                    // copies the picture's image into it. Every later page refers to the same
                    // entry by name.
                    if (_cachedImage == null)
                    {
                        _cachedImage = _parentReport.GetDictionaryImage(prefix);
                        _cachedImage.Image = new BELVIVAN.Document.C1Image(_picture.Image);
                    }
                    // The RenderImage refers to the image by its dictionary name rather than
                    // holding the image itself.
                    outObj = new RenderImage();
                    outFrag = new RenderImageFragment((RenderImage)outObj);
                    ((RenderImage)outObj).ImageName = _cachedImage.Name;
                    // StyleCache
                    if (m_StyleCache.Style == null)
                    {
                        // Built only while the cache has no style, so the first page's key serves
                        // every page until ResetStyle clears it. Equal keys let the cache reuse an
                        // existing style.
                        ImageStyleKey key = new ImageStyleKey();
                        key.PictureAlign = this.PictureAlign;
                        key.PictureScale = this.PictureScale;
                        m_StyleCache.BuildStyle(key);
                    }
                }
            }
            else if (!string.IsNullOrEmpty(_text))
            {
                // text watermark
                outObj = new RenderValue();
                // The text is placed as the value of a RenderValue, wrapped in a fragment the same
                // way as the image.
                outFrag = new RenderValueFragment((RenderValue)outObj);
                ((RenderValue)outObj).Value = _text;
                // StyleCache
                if (m_StyleCache.Style == null)
                {
                    // create a new key for this repository.
                    // if the key exists, the style will be cached by key in repository.
                    TextStyleKey key = new TextStyleKey();
                    // Splits the single FieldAlignEnum into separate horizontal and vertical
                    // alignments written into the key.
                    Utils.FieldAlignEnumToDocAlign(_align, null, out key.HorzAlign, out key.VertAlign);
                    // Opacity reaches text only through the alpha channel of the fore colour
                    // stored in the key.
                    key.ForeColor = this.GetOpacityColor(this.ForeColor);
                    key.Font = this.Font.Font;
                    key.TextAngle = this.TextAngle;
                    key.LineSpacing = this.LineSpacing;
                    key.WordWrap = this.WordWrap;
                    key.WritingMode = this.WritingMode;
                    key.TextFitMode = _textFitMode;
                    m_StyleCache.BuildStyle(key);
                }
            }
            //
            if (outFrag != null)
            {
                // Shared cached style becomes the parent of this page's object, so per-page
                // objects carry no style of their own.
                outObj.Style.Parents = m_StyleCache.Style;
                // Example: FullWidth 800 with left and right margins of 50 gives x = 50 and width
                // = 700; the height is worked out the same way from the top and bottom margins.
                outFrag.Bounds = new Rect(
                    page.Margins.Left,
                    page.Margins.Top,
                    page.FullWidth - page.Margins.Left - page.Margins.Right,
                    page.FullHeight - page.Margins.Top - page.Margins.Bottom);
            }
            // Null when the page is filtered out by Visibility, when there is neither picture nor
            // text, or when the picture is hidden.
            return outFrag;
        }

        #endregion Render

        #region style keys

        /// <summary>
        /// Style key for picture watermarks. Two keys are equal when both enums match, and
        /// BuildStyle turns the pair into a single ImageAlign on the style.
        /// </summary>
        class ImageStyleKey : StyleKeyBase
        {
            public PictureAlignEnum PictureAlign;
            public PictureScaleEnum PictureScale;

            public override void BuildStyle(BELVIVAN.Document.Style style)
            {
                ImageAlign imageAlign = Utils.PicturePropsToImageAlign(PictureScale, PictureAlign);
                style.ImageAlign = imageAlign;
            }

            public override bool Equals(object obj)
            {
                ImageStyleKey key = obj as ImageStyleKey;
                if (key == null)
                {
                    return false;
                }
                return this.PictureAlign == key.PictureAlign
                    && this.PictureScale == key.PictureScale;
            }

            public override int GetHashCode()
            {
                // XOR of the two enum values. Equal keys always hash equal; different pairs can
                // collide, which only costs an extra Equals call.
                return (int)this.PictureAlign ^ (int)this.PictureScale;
            }
        }

        /// <summary>
        /// Style key for text watermarks. It holds every text property that affects the style, and
        /// BuildStyle copies them onto the style, applying the font through the base helper.
        /// </summary>
        class TextStyleKey : StyleKeyBase
        {
            public AlignHorzEnum HorzAlign;
            public AlignVertEnum VertAlign;
            public float TextAngle;
            public double LineSpacing;
            public bool WordWrap;
            public WritingMode WritingMode;
            public TextFitMode TextFitMode;
            public Color ForeColor;
            public BELVIVAN.Document.Util.Font Font;

            public override void BuildStyle(BELVIVAN.Document.Style style)
            {
                style.TextAlignHorz = HorzAlign;
                style.TextAlignVert = VertAlign;
                style.WritingMode = WritingMode;
                style.WordWrap = WordWrap;
                // The style takes LineSpacing as a float, so the stored double is narrowed here.
                style.LineSpacing = (float)LineSpacing;
                style.TextAngle = TextAngle;
                style.TextFitMode = TextFitMode;
                style.ForeColor = ForeColor;
                StyleKeyBase.ApplyFont(Font, style);
            }

            public override bool Equals(object obj)
            {
                TextStyleKey key = obj as TextStyleKey;
                if (key == null)
                {
                    return false;
                }
                // Also requires base.Equals. The font is compared through object.Equals, and
                // colours through ColorEx.AreColorsEqual.
                return base.Equals(obj)
                    && this.HorzAlign == key.HorzAlign
                    && this.VertAlign == key.VertAlign
                    && this.TextAngle == key.TextAngle
                    && this.LineSpacing == key.LineSpacing
                    && this.WordWrap == key.WordWrap
                    && this.WritingMode == key.WritingMode
                    && this.TextFitMode == key.TextFitMode
                    && ColorEx.AreColorsEqual(this.ForeColor, key.ForeColor)
                    && ((object)this.Font).Equals(key.Font);
            }

            public override int GetHashCode()
            {
                // The casts truncate, so angles 45.2 and 45.7 hash alike. That is consistent
                // because Equals still compares the exact values.
                return base.GetHashCode()
                    ^ (int)this.HorzAlign
                    ^ (int)this.VertAlign
                    ^ (int)this.TextAngle
                    ^ (int)this.LineSpacing
                    ^ (this.WordWrap ? 1 : 0)
                    ^ (int)this.WritingMode
                    ^ (int)this.TextFitMode
                    ^ ColorEx.ToArgb(this.ForeColor)
                    ^ ((object)this.Font).GetHashCode();
            }
        }

        #endregion style keys

        /// <summary>
        /// Follows the ShouldSerializeX and ResetX naming pattern that System.ComponentModel finds
        /// by reflection for designers and property grids. It returns true only when a holder
        /// exists and reports something to save.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        bool ShouldSerializePicture()
        {
            return _picture != null && _picture.ShouldSerialize();
        }

        /// <summary>
        /// Reset counterpart for Picture. It clears the field directly without notifying the
        /// report.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        void ResetPicture()
        {
            _picture = null;
        }

        /// <summary>
        /// The font counts as changed whenever its holder says it should be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        /// <summary>
        /// Restores the font through the existing holder, so the holder's PropertyChanged
        /// subscription stays in place.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        void ResetFont()
        {
            _font.Reset();
        }

        #region IC1Serializable

        /// <summary>
        /// Returns false only when every property checked here equals its default and there is no
        /// picture to save, which lets a caller leave out the whole watermark.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            if ((_picture == null || !_picture.ShouldSerialize())
                && (_visibility == c_DefVisibility)
                && (_pictureScale == c_DefPictureScale)
                && (_pictureAlign == c_DefPictureAlign)
                && (string.IsNullOrEmpty(_text))
                && (_align == c_DefAlign)
                && (_foreColor == c_DefForeColor)
                && (_textAngle == c_DefTextAngle)
                && (!ShouldSerializeFont())
                && (_lineSpacing == c_DefLineSpacing)
                && (_writingMode == c_DefWritingMode)
                && (_textFitMode == c_DefTextFitMode)
                 && (_opacity == c_DefOpacity))
            {
                return false;
            }
            return true;
        }

        #region serialize-deserialize

        /// <summary>
        /// Maps each property name to a writer and a reader. Most writers pass the default value
        /// along with the current one, and the readers assign the value read straight to the field,
        /// bypassing the setters and their notifications.
        /// </summary>
        class PropsTable : C1PropsTable<Watermark>
        {
            public const string c_Visibility = "Visibility";
            public const string c_Picture = "Picture";
            public const string c_PictureScale = "PictureScale";
            public const string c_PictureAlign = "PictureAlign";
            public const string c_Text = "Text";
            public const string c_Align = "Align";
            public const string c_ForeColor = "ForeColor";
            public const string c_TextAngle = "TextAngle";
            public const string c_Font = "Font";
            public const string c_LineSpacing = "LineSpacing";
            public const string c_WritingMode = "WritingMode";
            public const string c_TextFitMode = "TextFitMode";
            public const string c_WordWrap = "WordWrap";
            public const string c_Opacity = "Opacity";

            public PropsTable()
            {
                RegisterProp(c_Visibility,
                    (w, o) => w.WriteEnum<WatermarkVisibility>(c_Visibility, o._visibility, WatermarkVisibility.AllPages),
                    (r, o) => o._visibility = r.ReadEnum<WatermarkVisibility>());

                // The writer skips a null picture. The reader always creates a new holder and
                // fills it from the stream.
                RegisterProp(c_Picture,
                    (w, o) =>
                    {
                        if (o._picture != null)
                        {
                            w.WriteObject(c_Picture, o._picture, false, false);
                        }
                    },
                    (r, o) =>
                    {
                        o._picture = new PictureHolder();
                        r.ReadObject(o._picture);
                    });

                RegisterProp(c_PictureAlign,
                    (w, o) => w.WriteEnum<PictureAlignEnum>(c_PictureAlign, o._pictureAlign, c_DefPictureAlign),
                    (r, o) => o._pictureAlign = r.ReadEnum<PictureAlignEnum>());

                RegisterProp(c_PictureScale,
                    (w, o) => w.WriteEnum<PictureScaleEnum>(c_PictureScale, o._pictureScale, c_DefPictureScale),
                    (r, o) => o._pictureScale = r.ReadEnum<PictureScaleEnum>());

                // Text is written only when it is neither null nor empty. If it is not in the
                // stream, its reader is not called and _text keeps its current value.
                RegisterProp(c_Text,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Text, o._text),
                    (r, o) => o._text = r.ReadString());

                RegisterProp(c_Align,
                    (w, o) => w.WriteEnum<FieldAlignEnum>(c_Align, o._align, c_DefAlign),
                    (r, o) => o._align = r.ReadEnum<FieldAlignEnum>());

                RegisterProp(c_ForeColor,
                    (w, o) => w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor),
                    (r, o) => o._foreColor = r.ReadColor());

                RegisterProp(c_TextAngle,
                    (w, o) => w.WriteFloat(c_TextAngle, o._textAngle, c_DefTextAngle),
                    (r, o) => o._textAngle = r.ReadFloat());

                RegisterProp(c_WordWrap, (w, o) => w.WriteBool(c_WordWrap, o._wordWrap, c_DefWordWrap),
                    (r, o) => o._wordWrap = r.ReadBool());

                // The font is read into the existing holder instead of being replaced, so the
                // handler attached in the constructor keeps working.
                RegisterProp(c_Font,
                    (w, o) => w.WriteFont(c_Font, o._font),
                    (r, o) => r.ReadFont(o._font));

                RegisterProp(c_LineSpacing,
                    (w, o) => w.WriteDouble(c_LineSpacing, o._lineSpacing, c_DefLineSpacing),
                    (r, o) => o._lineSpacing = r.ReadDouble());
                RegisterProp(c_WritingMode,
                    (w, o) => w.WriteEnum<WritingMode>(c_WritingMode, o._writingMode, c_DefWritingMode),
                    (r, o) => o._writingMode = r.ReadEnum<WritingMode>());
                RegisterProp(c_TextFitMode,
                    (w, o) => w.WriteEnum<TextFitMode>(c_TextFitMode, o._textFitMode, c_DefTextFitMode),
                    (r, o) => o._textFitMode = r.ReadEnum<TextFitMode>());

                RegisterProp(c_Opacity,
                   (w, o) => w.WriteDouble(c_Opacity, o._opacity, c_DefOpacity),
                   (r, o) => o._opacity = r.ReadDouble());
            }
        }

        /// <summary>
        /// A single table is shared by all instances and built once when the type is first used.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        /// <summary>
        /// Loading goes entirely through the table in Deserialize, so this per-property hook is
        /// empty.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            // do nothing
        }
        #endregion serialize-deserialize
        #endregion IC1Serializable
        #region object model
        /// <summary>
        /// Gets or sets the visibility of watermark.
        /// </summary>
		[DefaultValue(WatermarkVisibility.AllPages)]
        public WatermarkVisibility Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                // Returns early on an unchanged value so the report gets no spurious change
                // notification. Visibility is not part of any style key, so no style reset is
                // needed.
                if (_visibility == value)
                {
                    return;
                }
                _visibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PictureHolder"/> for the image displayed while rendering.
        /// </summary>
        public object Picture
        {
            get
            {
                return _picture;
            }
            // IsSameAs avoids a rebuild when the same picture is assigned again. FromObject wraps
            // the value using the report's actual base path. The cached dictionary image is
            // dropped so the next render creates one for the new picture.
            set
            {
                if (PictureHolder.IsSameAs(_picture, value))
                {
                    return;
                }
                _picture = PictureHolder.FromObject(value, FlexReport.GetActualBasePath(this._parentReport));
                _cachedImage = null;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets an enum value <see cref="PictureAlignEnum"/> that indicates
        /// the alignment of picture watermark.
        /// </summary>
        [DefaultValue(c_DefPictureAlign)]
        public PictureAlignEnum PictureAlign
		{
			get
			{
				return _pictureAlign;
			}
			set
			{
                // Alignment is part of ImageStyleKey, so a change must reset the style before the
                // next Render builds a key.
                if (_pictureAlign == value)
                {
                    return;
                }
				_pictureAlign = value;
                ResetStyle();
                OnPropertyChanged();
            }
		}

        /// <summary>
        /// Gets or sets an enum value <see cref="PictureScaleEnum"/> that indicates
        /// the scale mode of picture watermark.
        /// </summary>
        [DefaultValue(c_DefPictureScale)]
        public PictureScaleEnum PictureScale
		{
			get
			{
				return _pictureScale;
			}
			set
			{
                // Scale is part of ImageStyleKey as well. Setting it to Hide makes Render produce
                // nothing for a picture watermark.
                if (_pictureScale == value)
                {
                    return;
                }

				_pictureScale = value;
                ResetStyle();
                OnPropertyChanged();

            }
		}
		
		/// <summary>
		/// Gets or sets a string that specifies the text value of watermark.
		/// </summary>
		[DefaultValue((string)null)]
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                // The == operator on strings compares content, so assigning equal text does
                // nothing. Changing text between null and empty does notify, even though Render
                // treats both as no text.
                if (_text == value)
                {
                    return;
                }

                _text = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Reading order and individual character rotation for a section of the text.
        /// </summary>
        [
        DefaultValue(c_DefWritingMode)]
        public BELVIVAN.Document.WritingMode WritingMode
        {
            get { return _writingMode; }
            set
            {
                // Writing mode goes into TextStyleKey, so the cached style is reset here.
                if (this._writingMode == value)
                {
                    return;
                }

                _writingMode = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets an enum value <see cref="FieldAlignEnum"/> that determines how
		/// the watermark text is placed in its allocated space.
		/// </summary>
        [DefaultValue(c_DefAlign)]
        public FieldAlignEnum Align
		{
			get
			{
				return _align;
			}
			set
			{
                // The new alignment takes effect through TextStyleKey after the reset.
                if (_align == value)
                {
                    return;
                }
				_align = value;
                ResetStyle();
                OnPropertyChanged();
            }
		}

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Media.Color"/> for text watermark.
		/// The default is black.
		/// </summary>
        [DefaultValue(typeof(Color), c_DefForeColorStr)]
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                // The fore colour takes part in the text style after Opacity is applied to its
                // alpha channel.
                if (_foreColor == value)
                {
                    return;
                }

                _foreColor = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the rotation angle of text watermark, expressed in degrees.
		/// The default is 0.
		/// </summary>
        [DefaultValue(c_DefTextAngle)]
        public float TextAngle
        {
            get
            {
                return _textAngle;
            }
            set
            {
                // Exact float comparison: any difference, however small, counts as a change and
                // resets the style.
                if (_textAngle == value)
                {
                    return;
                }

                _textAngle = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text in this watermark can wrap to the 
		/// next line if it exceeds the width of watermark area. 
		/// </summary>
		/// <remarks>
		/// This property applies to text watermark.
		/// </remarks>
        [DefaultValue(c_DefWordWrap)]
        public bool WordWrap
        {
            get
            {
                return _wordWrap;
            }
            set
            {
                // Word wrap goes into TextStyleKey, so the cached text style is reset when it
                // changes.
                if (_wordWrap == value)
                {
                    return;
                }

                _wordWrap = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the visual appearance of text watermark.
        /// </summary>
        public FontHolder Font
        {
            get
            {
                return _font;
            }
            set
            {
                // Copies the value into the existing holder rather than replacing it, so the event
                // subscription survives. AssignFrom returning false means there was nothing to
                // change, and then no notification is raised.
                if (!_font.AssignFrom(value))
                {
                    return;
                }

                FontChanged(_font, new PropertyChangedEventArgs("Font"));
            }
        }

        /// <summary>
        /// Gets or sets the line space for text watermark. 
        /// Expressed in percent, with 100 being the default,
        /// ordinary line height.
        /// </summary>
        [DefaultValue(c_DefLineSpacing)]
        public double LineSpacing
        {
            get
            {
                return _lineSpacing;
            }
            set
            {
                // A percentage: 100 is normal line height, so 150 gives one and a half times that.
                // It is narrowed to float when the style is built.
                if (_lineSpacing == value)
                {
                    return;
                }

                _lineSpacing = value;
                ResetStyle();
                OnPropertyChanged();

            }
        }

        /// <summary>
        /// Gets or sets a enum value <see cref="TextFitMode"/> that adjusts the text size using a zoom operation. 
        /// </summary>
        [DefaultValue(c_DefTextFitMode)]
        public TextFitMode TextFitMode
        {
            get { return _textFitMode; }
            set
            {
                // The fit mode is copied into TextStyleKey from the field directly, then into the
                // style.
                if (_textFitMode == value)
                {
                    return;
                }

                _textFitMode = value;
                ResetStyle();
                OnPropertyChanged();

            }
        }

        /// <summary>
        /// Gets or sets the opacity value of watermark, between 0.0 and 1.0.
        /// </summary>
        [DefaultValue(c_DefOpacity)]
        public double Opacity
        {
            get { return _opacity; }
            set
            {
                // The equality check runs before the range check, so re-assigning the current
                // value never throws.
                if (_opacity == value)
                {
                    return;
                }

                // The allowed range is 0 to 1 inclusive. For example, 1.5 or -0.1 throws
                // ArgumentException, while 0 is accepted and makes text fully transparent.
                if (value < 0 || value > 1)
                {
                    throw new ArgumentException();
                }
                _opacity = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Sets all properties to the default values.
        /// </summary>
        public void Reset()
        {
            // Fields are written directly rather than through the setters, so the setters'
            // ResetStyle and OnPropertyChanged calls are not made here.
            _visibility = c_DefVisibility;
            _picture = null;
            _pictureAlign = c_DefPictureAlign;
            _pictureScale = c_DefPictureScale;
            _text = null;
            _align = c_DefAlign;
            _foreColor = c_DefForeColor;
            _textAngle = c_DefTextAngle;
            _font.Reset();
            _lineSpacing = c_DefLineSpacing;
            _writingMode = c_DefWritingMode;
            _textFitMode = c_DefTextFitMode;
            _wordWrap = c_DefWordWrap;
            _opacity = c_DefOpacity;
        }
        /// <summary>
        /// Copies the properties from another <see cref="Watermark"/>.
        /// </summary>
        /// <param name="source"></param>
        public void AssignFrom(Watermark source)
        {
            // Copies every field directly without the setters' notifications. The picture goes
            // through PictureHolder.Assign by reference, and the font is copied into this
            // instance's existing holder so its subscription is kept.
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
        #endregion object model

        // overrides
        /// <summary>
        /// Returns a string that represents the current watermark.
        /// </summary>
        public override string ToString()
        {
            // Shows the picture when it has something to save, otherwise non-empty text, and
            // otherwise the string from Strings.GetNoneInBrackets.
            if (_picture!=null && _picture.ShouldSerialize())
            {
                return _picture.ToString();
            }
            if (!string.IsNullOrEmpty(_text))
            {
                return _text;
            }
            return Strings.GetNoneInBrackets();
        }
    }
}
