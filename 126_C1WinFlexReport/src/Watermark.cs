/*
 * Holds the settings of a report's watermark or overlay, which shows either a picture or text, and
 * turns them into one render fragment per page. Each public setter compares the new value with the
 * old one, stores it, asks the style cache to reset and then tells the parent report that its
 * definition changed. Rendering needs a fixed order of calls: BeforeRender creates the style cache
 * and clears the cached image, Render runs for each page and builds the shared style and
 * dictionary image on first use, and AfterRender drops both. A nested property table gives each
 * setting a named writer and reader for serialization. Two style key classes describe the image
 * style and the text style that the cache builds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using SmartAssembly.Attributes;
using DictionaryImage = C1.Win.C1Document.DictionaryImage;
using Image = System.Drawing.Image;

namespace C1.Win.FlexReport
{
  /// <summary>
  /// Represents a watermark or overlay.
  /// </summary>
  public class Watermark :
    IC1Serializable
  {
    #region Fields

    //--------------------------------------------------------------------------

    private static readonly Color c_DefForeColor = Interop.C1Colors.Black;

    /// <summary>
    /// These defaults are used by the field initializers and Reset, by the DefaultValue attributes
    /// on the properties, and by ShouldSerialize and the table writers, which compare the fields
    /// against them.
    /// </summary>
    private const WatermarkVisibility c_DefVisibility = WatermarkVisibility.AllPages;
    private const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;
    private const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.CenterMiddle;
    private const FieldAlignEnum c_DefAlign = FieldAlignEnum.CenterMiddle;
    /// <summary>
    /// Color cannot be a compile-time constant, so the ForeColor DefaultValue attribute takes this
    /// string with typeof(Color) and lets the component model convert it. It must name the same
    /// color as c_DefForeColor.
    /// </summary>
    private const string c_DefForeColorStr = "Black";
    private const float c_DefTextAngle = 0.0f;
    private const bool c_DefWordWrap = true;
    /// <summary>
    /// Line spacing is a percent of normal spacing, so 100 means single spacing and 150 would mean
    /// one and a half.
    /// </summary>
    private const double c_DefLineSpacing = 100.0;
    /// <summary>
    /// This is the zero value of WritingMode, whichever member that is.
    /// </summary>
    private const WritingMode c_DefWritingMode = default(WritingMode);
    private const TextFitMode c_DefTextFitMode = TextFitMode.None;
    private const double c_DefOpacity = 1.0;

    //--------------------------------------------------------------------------

    private C1FlexReport _parentReport;
    /// <summary>
    /// Render reads this page filter first, and Hide turns the watermark off on every page.
    /// </summary>
    internal WatermarkVisibility _visibility = c_DefVisibility;
    /// <summary>
    /// A picture takes precedence over text: when this holder has an image, Render never looks at
    /// _text.
    /// </summary>
    internal PictureHolder _picture;
    internal PictureAlignEnum _pictureAlign = c_DefPictureAlign;
    internal PictureScaleEnum _pictureScale;
    private string _text;
    internal FieldAlignEnum _align = c_DefAlign;
    /// <summary>
    /// The color is stored without opacity; Render applies Opacity only when it builds the text
    /// style key.
    /// </summary>
    internal Color _foreColor;
    private float _textAngle;
    private FontHolder _font;
    private double _lineSpacing = c_DefLineSpacing;
    private bool _wordWrap = c_DefWordWrap;
    private WritingMode _writingMode;
    private TextFitMode _textFitMode;
    private double _opacity = c_DefOpacity;
    /// <summary>
    /// The dictionary image is made from the picture on the first page of a render pass and reused
    /// by every later page of that pass. BeforeRender, AfterRender and the Picture setter clear it.
    /// </summary>
    internal DictionaryImage _cachedImage;
    /// <summary>
    /// The cache exists only between BeforeRender and AfterRender. Render dereferences it, so
    /// Render must only run inside that window, while ResetStyle checks for null and does nothing
    /// then.
    /// </summary>
    internal StyleCache m_StyleCache;

    //--------------------------------------------------------------------------

    #endregion Fields

    #region Ctors

    //--------------------------------------------------------------------------

    internal
    Watermark(C1FlexReport parentReport)
    {
      // The parent report receives every change notice and also supplies the render document, the
      // dictionary images and the base path. OnPropertyChanged and Render dereference it.
      _parentReport = parentReport;
      _foreColor = c_DefForeColor;
      _font = new FontHolder(null);
      // With this subscription, edits made directly on the font holder, and not only those made
      // through the Font setter, reset the style and notify the report.
      _font.PropertyChanged += FontChanged;
    }

    //--------------------------------------------------------------------------
    #endregion Ctors

    #region Internals

    //--------------------------------------------------------------------------

    internal
    virtual void
    FontChanged(object sender, PropertyChangedEventArgs e)
    {
      // The cached text style contains the font, so it is dropped before the change is reported.
      ResetStyle();
      OnPropertyChanged();
    }

    //--------------------------------------------------------------------------

    private void
    OnPropertyChanged()
    {
      // Every accepted change ends here, and the notice is passed to the parent report.
      _parentReport.OnReportDefinitionChanged();
    }

    //--------------------------------------------------------------------------

    private Color
    GetOpacityColor(Color color)
    {
      // At full opacity the color is returned untouched. Otherwise only alpha is scaled: alpha 255
      // at Opacity 0.5 gives 127.5, which Math.Round rounds to even as 128, while red, green and
      // blue stay as they are. Only the text path calls this, so pictures ignore Opacity.
      if (Opacity == 1.0) return color;
      return Interop.C1Colors.FromArgb((byte)Math.Round(color.A * Opacity), color.R, color.G, color.B);
    }

    //--------------------------------------------------------------------------

    internal
    virtual void
    BeforeRender()
    {
      // Each pass gets a new cache built over the child styles of the report's render document,
      // which replaces any cache from an earlier pass.
      m_StyleCache = new StyleCache(_parentReport.RenderDocument.Style.Children);
      // Clearing the image here makes the first page of this pass fetch a fresh dictionary image
      // from the report.
      _cachedImage = null;
    }

    //--------------------------------------------------------------------------

    internal
    virtual void
    AfterRender()
    {
      // Once the cache is dropped, later ResetStyle calls do nothing until the next BeforeRender.
      m_StyleCache = null;
      _cachedImage = null;
    }

    //--------------------------------------------------------------------------

    internal
    virtual void
    ResetStyle()
    {
      // Setters can run outside a render pass, when there is no cache to reset.
      if (m_StyleCache != null) m_StyleCache.ResetStyle();
    }

    //--------------------------------------------------------------------------

    internal
    RenderFragment
    Render(C1Page page, string prefix)
    {
      // PageIndex counts from zero, so index 0 is the first page: AllButFirstPage skips only that
      // page and FirstPage keeps only that page. AllPages passes all three checks.
      if (_visibility == WatermarkVisibility.Hide) return null;
      if (_visibility == WatermarkVisibility.AllButFirstPage && page.PageIndex == 0) return null;
      if (_visibility == WatermarkVisibility.FirstPage && page.PageIndex > 0) return null;

      RenderObject robj = null;
      RenderFragment rfrag = null;
      // The picture branch comes first, and the text branch sits under an else. A picture with
      // PictureScale set to Hide therefore yields no fragment at all and does not fall back to
      // text.
      if (_picture != null && _picture.Image != null)
      {
        if (_pictureScale != PictureScaleEnum.Hide)
        {
          // Only the first page of the pass asks the report for a dictionary image under the given
          // prefix and wraps the picture in it; later pages reuse its name.
          if (_cachedImage == null)
          {
            _cachedImage = _parentReport.GetDictionaryImage(prefix);
            _cachedImage.Image = new C1Image(_picture.Image);
          }
          robj = new RenderImage();
          rfrag = new RenderImageFragment((RenderImage)robj);
          ((RenderImage)robj).ImageName = _cachedImage.Name;
          // The style is built once per pass, and again after a setter asks the cache to reset,
          // from the current alignment and scale.
          if (m_StyleCache.Style == null)
          {
            var key = new ImageStyleKey();
            key.PictureAlign = PictureAlign;
            key.PictureScale = PictureScale;
            m_StyleCache.BuildStyle(key);
          }
        }
      }
      else if (!string.IsNullOrEmpty(_text))
      {
        // Text is rendered as a value object holding the raw string. When there is no picture and
        // the text is null or empty, both variables stay null and Render returns null.
        robj = new RenderValue();
        rfrag = new RenderValueFragment((RenderValue)robj);
        ((RenderValue)robj).Value = _text;
        if (m_StyleCache.Style == null)
        {
          // The key fields are gathered from the current settings each time the style has to be
          // rebuilt.
          var key = new TextStyleKey();
          // The single FieldAlignEnum value is split into a horizontal and a vertical alignment
          // for the style key.
          Utils.FieldAlignEnumToDocAlign(_align, null, out key.HorzAlign, out key.VertAlign);
          // Opacity is folded into the alpha of the text color here, because the style key has no
          // opacity field of its own.
          key.ForeColor = GetOpacityColor(ForeColor);
          key.Font = Font.Font;
          key.TextAngle = TextAngle;
          key.LineSpacing = LineSpacing;
          key.WordWrap = WordWrap;
          key.WritingMode = _writingMode;
          key.TextFitMode = _textFitMode;
          m_StyleCache.BuildStyle(key);
        }
      }
      // Both branches end with the same step: the object inherits the cached style, and the
      // fragment covers the page inside its margins.
      if (rfrag != null)
      {
        robj.Style.Parents = m_StyleCache.Style;
        // The bounds are the page size minus the margins: a full width of 8.5 with left and right
        // margins of 1 gives a width of 6.5 starting at x = 1.
        rfrag.Bounds = new Interop.Rect(page.Margins.Left, page.Margins.Top, page.FullWidth - page.Margins.Left - page.Margins.Right,
          page.FullHeight - page.Margins.Top - page.Margins.Bottom);
      }
      return rfrag;
    }

    //--------------------------------------------------------------------------

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private
    bool
    ShouldSerializePicture()
    {
      // By the component model's ShouldSerialize naming pattern, this tells designers whether
      // Picture differs from its default; a null holder counts as the default.
      return _picture != null && _picture.ShouldSerialize();
    }

    //--------------------------------------------------------------------------

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private
    void
    ResetPicture()
    {
      // This is the Reset method that pairs with Picture. It clears the field directly instead of
      // going through the Picture setter.
      _picture = null;
    }

    //--------------------------------------------------------------------------

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private
    bool
    ShouldSerializeFont()
    {
      // Font has no DefaultValue attribute, so this method and ResetFont take its place for
      // designers.
      return _font.ShouldSerialize();
    }

    //--------------------------------------------------------------------------

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private
    void
    ResetFont()
    {
      // The existing holder is reset in place rather than replaced, which keeps the
      // PropertyChanged subscription made in the constructor.
      _font.Reset();
    }

    //--------------------------------------------------------------------------

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    internal
    bool
    ShouldSerialize()
    {
      // Returns true as soon as any setting differs from its default, checking the picture first;
      // a watermark left entirely at its defaults returns false.
      if (_picture != null && _picture.ShouldSerialize()) return true;
      if (_visibility != c_DefVisibility) return true;
      if (_pictureScale != c_DefPictureScale) return true;
      if (_pictureAlign != c_DefPictureAlign) return true;
      // Text has no constant default, so any non-empty string counts as a change.
      if (!string.IsNullOrEmpty(_text)) return true;
      if (_align != c_DefAlign) return true;
      if (_foreColor != c_DefForeColor) return true;
      if (_textAngle != c_DefTextAngle) return true;
      if (ShouldSerializeFont()) return true;
      if (_lineSpacing != c_DefLineSpacing) return true;
      if (_writingMode != c_DefWritingMode) return true;
      if (_textFitMode != c_DefTextFitMode) return true;
      if (_opacity != c_DefOpacity) return true;
      return false;
    }

    //--------------------------------------------------------------------------
    #endregion Internals

    #region Public methods

    //--------------------------------------------------------------------------

    public override string
    ToString()
    {
      // Describes the watermark by what Render would show: the picture when it would be
      // serialized, otherwise the text, otherwise a bracketed "none" string.
      if (_picture != null && _picture.ShouldSerialize()) return _picture.ToString();
      if (!string.IsNullOrEmpty(_text)) return _text;
      return Strings.GetNoneInBrackets();
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// Copies all settings from another watermark.
    /// </summary>
    public void
    AssignFrom(Watermark source)
    {
      // Fields are copied one by one. The picture goes through PictureHolder.Assign with the field
      // passed by reference, and the font is copied into the existing holder, so this watermark
      // keeps its own font holder. No property setter runs here.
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

    //--------------------------------------------------------------------------

    /// <summary>
    /// Resets all settings to their default values.
    /// </summary>
    public void
    Reset()
    {
      // Restores each field to its constant: _text goes back to null and the font holder is reset
      // in place. As in AssignFrom, the fields are written without using the setters.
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

    //--------------------------------------------------------------------------
    #endregion Public methods

    #region Public properties

    //--------------------------------------------------------------------------

    [DefaultValue(c_DefVisibility)]
    [C1Category("Behavior")]
    [C1Description("Watermark.Visibility", "Specifies on which pages this watermark or overlay is visible.")]
    public WatermarkVisibility Visibility
    {
      get { return _visibility; }
      set
      {
        // Every setter starts with an equality check like this one, so assigning the current value
        // neither resets the style nor notifies the report.
        if (_visibility == value) return;
        _visibility = value;
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [C1Category("Image")]
    [C1Description("Watermark.Picture", "The picture shown by this watermark or overlay. If not empty, Text is ignored.")]
    public object Picture
    {
      get { return _picture; }
      set
      {
        // When IsSameAs reports an equivalent value, the setter stops here. Otherwise the new
        // holder is built with the report's actual base path, the cached image and the style are
        // dropped, and the report is told.
        if (PictureHolder.IsSameAs(_picture, value)) return;
        _picture = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(_parentReport));
        _cachedImage = null;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue(c_DefPictureAlign)]
    [C1Category("Image")]
    [C1Description("Watermark.PictureAlign", "The alignment of Picture within a page.")]
    public PictureAlignEnum PictureAlign
    {
      get { return _pictureAlign; }
      set
      {
        if (_pictureAlign == value) return;
        _pictureAlign = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue(c_DefPictureScale)]
    [C1Category("Image")]
    [C1Description("Watermark.PictureScale", "Specifies how Picture is scaled within a page.")]
    public PictureScaleEnum PictureScale
    {
      get { return _pictureScale; }
      set
      {
        if (_pictureScale == value) return;
        _pictureScale = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue((string)null)]
    [C1Category("Text")]
    [C1Description("Watermark.Text", "The text shown by this watermark or overlay. Ignored if Picture is specified.")]
    public string Text
    {
      get { return _text; }
      set
      {
        // Strings compare by value here, so assigning an equal string does nothing.
        if (_text == value) return;
        _text = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue(c_DefWritingMode)]
    [C1Category("Text")]
    [C1Description("Watermark.WritingMode", "Specifies the text writing mode.")]
    public WritingMode WritingMode
    {
      get { return _writingMode; }
      set
      {
        if (_writingMode == value) return;
        _writingMode = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue(c_DefAlign)]
    [C1Category("Text")]
    [C1Description("Watermark.Align", "The alignment of Text within a page.")]
    public FieldAlignEnum Align
    {
      get { return _align; }
      set
      {
        if (_align == value) return;
        _align = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue(typeof(Color), c_DefForeColorStr)]
    [C1Category("Text")]
    [C1Description("Watermark.ForeColor", "The text color.")]
    public Color ForeColor
    {
      get { return _foreColor; }
      set
      {
        if (_foreColor == value) return;
        _foreColor = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue(c_DefTextAngle)]
    [C1Category("Text")]
    [C1Description("Watermark.TextAngle", "The text rotation angle, in degrees counterclockwise.")]
    public float TextAngle
    {
      get { return _textAngle; }
      set
      {
        if (_textAngle == value) return;
        _textAngle = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue(c_DefWordWrap)]
    [C1Category("Text")]
    [C1Description("Watermark.WordWrap", "Indicates whether automatic word wrapping is on.")]
    public bool WordWrap
    {
      get { return _wordWrap; }
      set
      {
        if (_wordWrap == value) return;
        _wordWrap = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [C1Category("Text")]
    [C1Description("Watermark.Font", "The text font.")]
    public FontHolder Font
    {
      get { return _font; }
      set
      {
        // AssignFrom copies into the existing holder, and a false result ends the setter early.
        // Otherwise FontChanged is called directly with a "Font" property name, the same handler
        // the holder's own event calls.
        if (!_font.AssignFrom(value)) return;
        FontChanged(_font, new PropertyChangedEventArgs("Font"));
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue(c_DefLineSpacing)]
    [C1Category("Text")]
    [C1Description("Watermark.LineSpacing", "The text line spacing, in percent. The default (100) corresponds to normal line spacing.")]
    public double LineSpacing
    {
      get { return _lineSpacing; }
      set
      {
        // The value is stored as a double percent and is only narrowed to float when the text
        // style is built.
        if (_lineSpacing == value) return;
        _lineSpacing = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue(c_DefTextFitMode)]
    [C1Category("Text")]
    [C1Description("Watermark.TextFitMode", "Specifies how text fits in page bounds. If this is not None, WordWrap is ignored.")]
    public TextFitMode TextFitMode
    {
      get { return _textFitMode; }
      set
      {
        if (_textFitMode == value) return;
        _textFitMode = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------

    [DefaultValue(c_DefOpacity)]
    [C1Category("Behavior")]
    [C1Description("Watermark.Opacity", "Specifies the opacity of this watermark or overlay, from 0 (transparent) to 1 (opaque). This property works only for text watermaks or overlays.")]
    public double Opacity
    {
      get { return _opacity; }
      set
      {
        if (_opacity == value) return;
        // The accepted range is 0 to 1 inclusive: 0 and 1 pass, while 1.5 or -0.1 throws. The
        // range check comes after the equality test, so reassigning the current value returns
        // first.
        if (value < 0.0 || value > 1.0) throw new ArgumentException();
        _opacity = value;
        ResetStyle();
        OnPropertyChanged();
      }
    }

    //--------------------------------------------------------------------------
    #endregion Public properties

    #region Serialization

    //--------------------------------------------------------------------------

    class PropsTable : C1PropsTable<Watermark>
    {
      #region Prop name constants
      //------------------------------------------------------------------------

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

      //------------------------------------------------------------------------
      #endregion Prop name constants

      public
      PropsTable()
      {
        // Each setting is registered under its name with a writer and a reader. The writers pass
        // the field together with its default, and the readers store straight into the field
        // without going through the setters or raising change notices.
        RegisterProp(c_Visibility, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteEnum(c_Visibility, o._visibility, c_DefVisibility);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._visibility = r.ReadEnum<WatermarkVisibility>();
          });
        RegisterProp(c_Picture, delegate(C1WriterBase w, Watermark o)
        {
          // Picture is written only when a holder exists. Reading always creates a new holder and
          // fills it from the reader, which replaces any previous one.
          if (o._picture != null) w.WriteObject(c_Picture, o._picture);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._picture = new PictureHolder();
            r.ReadObject(o._picture, null);
          });
        RegisterProp(c_PictureAlign, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteEnum(c_PictureAlign, o._pictureAlign, c_DefPictureAlign);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._pictureAlign = r.ReadEnum<PictureAlignEnum>();
          });
        RegisterProp(c_PictureScale, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteEnum(c_PictureScale, o._pictureScale, c_DefPictureScale);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._pictureScale = r.ReadEnum<PictureScaleEnum>();
          });
        RegisterProp(c_Text, delegate(C1WriterBase w, Watermark o)
        {
          // Text is written through WriteIfNotNullOrEmpty and takes no default argument, since its
          // default is null.
          w.WriteIfNotNullOrEmpty(c_Text, o._text);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._text = r.ReadString();
          });
        RegisterProp(c_Align, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteEnum(c_Align, o._align, c_DefAlign);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._align = r.ReadEnum<FieldAlignEnum>();
          });
        RegisterProp(c_ForeColor, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._foreColor = r.ReadColor();
          });
        RegisterProp(c_TextAngle, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteFloat(c_TextAngle, o._textAngle, c_DefTextAngle);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._textAngle = r.ReadFloat();
          });
        RegisterProp(c_WordWrap, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteBool(c_WordWrap, o._wordWrap, c_DefWordWrap);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._wordWrap = r.ReadBool();
          });
        RegisterProp(c_Font, delegate(C1WriterBase w, Watermark o)
        {
          // The font is read back into the existing holder rather than a new one, so the
          // subscription made in the constructor survives loading.
          w.WriteFont(c_Font, o._font);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            r.ReadFont(o._font);
          });
        RegisterProp(c_LineSpacing, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteDouble(c_LineSpacing, o._lineSpacing, c_DefLineSpacing);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._lineSpacing = r.ReadDouble();
          });
        RegisterProp(c_WritingMode, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteEnum(c_WritingMode, o._writingMode, c_DefWritingMode);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._writingMode = r.ReadEnum<WritingMode>();
          });
        RegisterProp(c_TextFitMode, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteEnum(c_TextFitMode, o._textFitMode, c_DefTextFitMode);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._textFitMode = r.ReadEnum<TextFitMode>();
          });
        RegisterProp(c_Opacity, delegate(C1WriterBase w, Watermark o)
        {
          w.WriteDouble(c_Opacity, o._opacity, c_DefOpacity);
        },
          delegate(C1ReaderBase r, Watermark o)
          {
            o._opacity = r.ReadDouble();
          });
      }
    }
    /// <summary>
    /// A single table is shared by all watermarks and built once when the type is initialized;
    /// Serialize and Deserialize both go through it.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    //--------------------------------------------------------------------------

    void
    IC1Serializable.Serialize(C1WriterBase writer)
    {
      // Writing and reading are both driven by the names registered in PropsTable, so each setting
      // needs a writer and reader pair there as well as a field.
      s_PropsTable.Serialize(writer, this);
    }

    //--------------------------------------------------------------------------

    void
    IC1Serializable.Deserialize(C1ReaderBase reader)
    {
      s_PropsTable.Deserialize(reader, this);
    }

    //--------------------------------------------------------------------------

    void
    IC1Serializable.ReadProp(C1ReaderBase reader)
    {
    }

    //--------------------------------------------------------------------------
    #endregion Serialization

    #region Helper classes

    //--------------------------------------------------------------------------

    class ImageStyleKey : StyleKeyBase
    {
      /// <summary>
      /// This key describes the picture style; Equals treats two keys as equal exactly when both of
      /// these fields match.
      /// </summary>
      public PictureAlignEnum PictureAlign;
      public PictureScaleEnum PictureScale;

      #region Overrides
      //------------------------------------------------------------------------

      public override void
      BuildStyle(Style style)
      {
        // Scale and alignment are merged into one ImageAlign value, which is the only thing the
        // image style sets.
        ImageAlign imageAlign = Utils.PicturePropsToImageAlign(PictureScale, PictureAlign);
        style.ImageAlign = imageAlign;
      }

      //------------------------------------------------------------------------

      public override bool
      Equals(object obj)
      {
        var key2 = obj as ImageStyleKey;
        if (key2 == null) return false;
        return PictureAlign == key2.PictureAlign
          && PictureScale == key2.PictureScale;
      }

      //------------------------------------------------------------------------

      public override int
      GetHashCode()
      {
        // The hash is the XOR of the two enum values. Equal keys always hash alike; for example,
        // values 3 and 1 would give 2.
        return (int)PictureAlign ^ (int)PictureScale;
      }

      //------------------------------------------------------------------------
      #endregion Overrides
    }

    //--------------------------------------------------------------------------

    class TextStyleKey : StyleKeyBase
    {
      /// <summary>
      /// These fields hold everything that shapes the text style, and ForeColor already carries the
      /// opacity that Render applied.
      /// </summary>
      public AlignHorzEnum HorzAlign;
      public AlignVertEnum VertAlign;
      public float TextAngle;
      public double LineSpacing;
      public bool WordWrap;
      public WritingMode WritingMode;
      public TextFitMode TextFitMode;
      public Color ForeColor;
      public System.Drawing.Font Font;

      #region Overrides
      //------------------------------------------------------------------------

      public override void
      BuildStyle(Style style)
      {
        style.TextAlignHorz = HorzAlign;
        style.TextAlignVert = VertAlign;
        style.WritingMode = WritingMode;
        style.WordWrap = WordWrap;
        // LineSpacing is kept as a double in the key and narrowed to float for the style.
        style.LineSpacing = (float)LineSpacing;
        style.TextAngle = TextAngle;
        style.TextFitMode = TextFitMode;
        style.ForeColor = ForeColor;
        // Font properties are applied through the shared base helper rather than through a single
        // style field.
        StyleKeyBase.ApplyFont(Font, style);
      }

      //------------------------------------------------------------------------

      public override bool
      Equals(object obj)
      {
        var key2 = obj as TextStyleKey;
        if(key2 == null) return false;
        // The base comparison must also hold. Colors are compared through AreColorsEqual and fonts
        // through their own Equals, which is called on this key's Font, so that font must not be
        // null.
        return base.Equals(obj)
          && HorzAlign == key2.HorzAlign
          && VertAlign == key2.VertAlign
          && TextAngle == key2.TextAngle
          && LineSpacing == key2.LineSpacing
          && WordWrap == key2.WordWrap
          && WritingMode == key2.WritingMode
          && TextFitMode == key2.TextFitMode
          && Interop.C1Colors.AreColorsEqual(ForeColor, key2.ForeColor)
          && Font.Equals(key2.Font);
      }

      //------------------------------------------------------------------------

      public override int
      GetHashCode()
      {
        // Casting TextAngle and LineSpacing to int truncates them, so 45.7 becomes 45 and nearby
        // values share a hash; Equals still compares them exactly.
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

      //------------------------------------------------------------------------
      #endregion Overrides
    }

    //--------------------------------------------------------------------------
    #endregion Helper classes
  }
}
