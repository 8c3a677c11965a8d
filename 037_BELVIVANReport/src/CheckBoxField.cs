/*
 * Works out a report check box field's state from a script value, measures it, and builds its
 * render bricks: a container brick with a text brick and a check-mark brick. CheckState turns
 * Value into checked, unchecked or indeterminate. That state chooses a font symbol or an image,
 * and GetCheckMarkSize measures the choice. GetBounds splits the content rectangle between mark
 * and text using CheckAlign, spacing and right-to-left. Style caches and resolved images are
 * created in BeforeRender, filled lazily while bricks are built, and cleared in AfterRender, so
 * brick building must happen between those two calls.
 */
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using BELVIVAN.Report.Rendering;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;



namespace BELVIVAN.Report
{
  /// <summary>
  /// Represents the field for displaying the check marks.
  /// </summary>
  public class CheckBoxField : TextFieldBase
  {
    #region ** fields

    /// <summary>
    /// One shared serialization table for every instance; GetPropsTable hands it out, and the
    /// nested PropsTable class lists the properties it reads and writes.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    /// <summary>
    /// Internal default spacing between a checkmark and text.
    /// </summary>
    internal const double c_Spacing = 36;

    /// <summary>
    /// Symbol strings for the built-in text styles. GetCheckMarkSymbol picks one by check state,
    /// and they are drawn and measured in the CheckMark font.
    /// </summary>
    private const string CHKSTR_CHECKED = "\uF0FE";
    private const string CHKSTR_CROSSED = "\uF0FD";
    private const string CHKSTR_UNCHECKED = "\uF0A8";
    private const string CHKSTR_RADIOON = "\uF0A4";
    private const string CHKSTR_RADIOOFF = "\uF0A1";

    #region ** state constants

    /// <summary>
    /// Integer check states returned by CheckState and passed to the symbol, size and image
    /// lookups; indeterminate is only produced when ThreeState is true.
    /// </summary>
    internal const int CHECKSTATE_INDETERMINATE = -1;
    internal const int CHECKSTATE_UNCHECKED = 0;
    internal const int CHECKSTATE_CHECKED = 1;
    /// <summary>
    /// Defaults that the DefaultValue attributes and the serializer compare against; values equal
    /// to them are not written out.
    /// </summary>
    private const string c_DefForeColorStr = "Black";
    private const bool c_DefThreeState = false;
    private const PictureAlignEnum c_DefCheckAlign = PictureAlignEnum.LeftMiddle;
    #endregion

    // Standards images
    private static ResImage s_CheckedStandardPicture = GetStandardCheckMarkImage("CheckBoxChecked.png");

    /// <summary>
    /// Built once per type from embedded resources and shared by all instances; used when the check
    /// mark style is Standard.
    /// </summary>
    private static ResImage s_UncheckedStandardPicture = GetStandardCheckMarkImage("CheckBoxUnchecked.png");

    private static ResImage s_IndeterminateStandardPicture = GetStandardCheckMarkImage("CheckBoxIndeterminate.png");

    // Properties
    private ScriptObjectValue _value;
    /// <summary>
    /// Backing fields for the public properties; AssignFrom and PropsTable read and write them
    /// directly, without raising change notifications.
    /// </summary>
    private bool _threeState;
    private ScriptStringValue _text;
    private CheckMark _checkMark;
    private PictureAlignEnum _checkAlign;



    #region ** style

    /// <summary>
    /// Per-render style caches, created in BeforeRender and set to null in AfterRender, so they are
    /// null outside a render. The check-mark cache serves whichever of the image or text key the
    /// current CheckMark style builds.
    /// </summary>
    private Rendering.StyleCache m_StyleCacheCheckMark;
    private Rendering.StyleCache m_StyleCacheText;
    #endregion

    #region ** images

    /// <summary>
    /// Images resolved for each state during a render. GetCheckMarkImage fills them on first use;
    /// AfterRender and the Reset*Image methods clear them so the next lookup resolves again.
    /// </summary>
    private ResImage _checkedImage;
    private ResImage _uncheckedImage;
    private ResImage _indeterminateImage;
    #endregion
    #endregion


    #region ** ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckBoxField"/> class.
    /// </summary>
    public CheckBoxField()
    {
      // The script values get this field as Owner, and CheckMark is built with a reference to it.
      _value = new ScriptObjectValue { Owner = this };
      _threeState = c_DefThreeState;

      _text = new ScriptStringValue { Owner = this };
      _checkMark = new CheckMark(this);
      _checkAlign = c_DefCheckAlign;
    }

    #endregion


    #region ** static methods

    /// <summary>
    /// Loads an embedded image and records its size and resource name. The name also serves as its
    /// key in the render document dictionary.
    /// </summary>
    private static ResImage GetStandardCheckMarkImage(string resourceName)
    {
      // The loaded resource image is disposed when the block exits; the ResImage keeps the C1Image
      // built from it and the size measured while it was open.
      using ( var image = Utils.GetImageEmbeddedResource(resourceName) )
      {
        return new ResImage { Image = new C1Image(image), Size = Utils.GetImageSize(image), ImageName = resourceName };
      }
    }

    #endregion


    #region ** object model


    /// <summary>
    /// Gets or sets the value of field. This value determines the state of the check mark.
    /// </summary>
    public ScriptObjectValue Value
    {
      get { return _value; }
      set
      {
        // SetProp returns true only when the stored value changed, so assigning an equal value
        // raises no notification.
        if ( _value.SetProp(value) )
          OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the text of field. This value will appear next to the check mark 
    /// and field label, if they are defined.
    /// </summary>
    [System.ComponentModel.DefaultValue(null)]
    public ScriptStringValue Text
    {
      get { return _text; }
      set
      {
        if ( _text.SetProp(value) )
          OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the check box field can display three check states.
    /// </summary>
    [System.ComponentModel.DefaultValue(c_DefThreeState)]
    public bool ThreeState
    {
      get { return _threeState; }
      set
      {
        // Setting the same value returns early with no notification.
        if ( _threeState == value )
          return;
        _threeState = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets the checkmark settings.
    /// </summary>
    public CheckMark CheckMark
    {
      get { return _checkMark; }
    }

    /// <summary>
    /// Gets or sets the alignment of the text for the check mark image or symbol.
    /// </summary>
    [System.ComponentModel.DefaultValue(c_DefCheckAlign)]
    public PictureAlignEnum CheckAlign
    {
      get { return _checkAlign; }
      set
      {
        if ( _checkAlign == value )
          return;
        _checkAlign = value;
        // Alignment goes into the check-mark style keys, so the cached styles are dropped before
        // listeners are told of the change.
        ResetStyle();
        OnPropertyChanged();
      }
    }

    [Obfuscation(Exclude = true)]
    private bool ShouldSerializeValue()
    {
      // Paired with ResetValue. The serializer in PropsTable writes Value only when this returns
      // true.
      return _value.ShouldSerialize(null);
    }

    [Obfuscation(Exclude = true)]
    private void ResetValue()
    {
      _value.Clear();
    }

    [Obfuscation(Exclude = true)]
    private bool ShouldSerializeText()
    {
      // Empty string is passed as the default, so empty text is not serialized.
      return _text.ShouldSerialize(string.Empty);
    }

    [Obfuscation(Exclude = true)]
    public void ResetText()
    {
      _text.Clear();
    }

    [Obfuscation(Exclude = true)]
    private bool ShouldSerializeCheckMark()
    {
      // CheckMark is serialized only when its own ShouldSerialize reports non-default settings.
      return _checkMark.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    public void ResetCheckMark()
    {
      _checkMark.Reset();
    }
    #endregion

    #region ** internals

    /// <summary>
    /// Gives the base serializer this type's table, which adds the CheckBoxField properties.
    /// </summary>
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    /// <summary>
    /// Gets a value indicating the current state of a check box field.
    /// </summary>
    internal int CheckState
    {
      get
      {
        // Any value the script context converts to a number is checked unless it is exactly zero:
        // 1 or -2.5 give checked, 0 gives unchecked. A value that does not convert gives
        // indeterminate with ThreeState, and unchecked without it.
        var checkState = CHECKSTATE_UNCHECKED;
        double doubleValue;
        if ( !ParentReport.ScriptContext.TryToDbl(Value.Value, false, out doubleValue) )
          checkState = _threeState ? CHECKSTATE_INDETERMINATE : CHECKSTATE_UNCHECKED;
        else
          checkState = (doubleValue == 0) ? CHECKSTATE_UNCHECKED : CHECKSTATE_CHECKED;
        return checkState;
      }
    }

    private void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
    {
      // Fits content into an optional width and height. A null dimension is measured from the
      // content, and a given one is returned unchanged as the result.
      var checkMarkSize = Document.Utils.ZeroSize;
      var textSize = Document.Utils.ZeroSize;
      var measurementContext = ParentReport.MeasureContext;
      // First measures the mark with the given width and height, so a given dimension is taken as
      // the mark's size in that direction.
      GetCheckMarkSize(measurementContext, CheckState, width, height, ParentReport.RenderDocument.Dictionary, ref checkMarkSize);
      var textWidth = width;
      // Center alignments stack text above or below the mark, so the text keeps the full width;
      // only side alignments shrink it.
      if ( width != null && _checkAlign != PictureAlignEnum.CenterTop && _checkAlign != PictureAlignEnum.CenterMiddle && _checkAlign != PictureAlignEnum.CenterBottom )
      {
        // Side alignments render the text beside the mark, so it wraps in the remaining width.
        var markSize = Document.Utils.ZeroSize;
        GetCheckMarkSize(measurementContext, CheckState, null, null, ParentReport.RenderDocument.Dictionary, ref markSize);
        // Example: width 1000 and mark width 200 leave 1000 - 200 - 36 = 764 for the text. A mark
        // of 1200 is capped at 1000, giving -36, which Math.Max turns into 0.
        textWidth = Math.Max(0, width.Value - Math.Min(markSize.Width, width.Value) - c_Spacing);
      }
      GetTextSize(measurementContext, textWidth, height, ref textSize, TextAngle, LineSpacing);
      var contentSize = Document.Utils.ZeroSize;
      // Side alignments add the widths plus spacing and take the taller part. CenterTop and
      // CenterBottom stack heights plus spacing. CenterMiddle overlays both and takes the larger
      // of each dimension. Any other value leaves contentSize at zero.
      switch ( _checkAlign )
      {
        case PictureAlignEnum.LeftTop:
        case PictureAlignEnum.RightTop:
        case PictureAlignEnum.LeftBottom:
        case PictureAlignEnum.RightBottom:
        case PictureAlignEnum.LeftMiddle:
        case PictureAlignEnum.RightMiddle:
          contentSize.Width = checkMarkSize.Width + textSize.Width + c_Spacing;
          contentSize.Height = Math.Max(checkMarkSize.Height, textSize.Height);
          break;
        case PictureAlignEnum.CenterTop:
        case PictureAlignEnum.CenterBottom:
          contentSize.Width = Math.Max(checkMarkSize.Width, textSize.Width);
          contentSize.Height = checkMarkSize.Height + textSize.Height + c_Spacing;
          break;
        case PictureAlignEnum.CenterMiddle:
          contentSize.Width = Math.Max(checkMarkSize.Width, textSize.Width);
          contentSize.Height = Math.Max(checkMarkSize.Height, textSize.Height);
          break;
      }
      // A given width or height always wins over the measured content, so the auto-size callers
      // only take the dimension they did not pass.
      autoWidth = (width != null) ? width.Value : contentSize.Width;
      autoHeight = (height != null) ? height.Value : contentSize.Height;
    }

    private void GetTextSize(BELVIVAN.Document.Util.IC1TextMeasurementContext textMeasurementContext, string text, FontHolder font, double? width, double? height, ref Size size,
      float textAngle, double lineSpacing)
    {
      // The measurement context's shared text layout is cleared and fully reconfigured on each
      // call, so settings from earlier measurements do not carry over.
      var textLayout = textMeasurementContext.TextLayout;
      textLayout.Clear();
      // Document units become pixels for the layout limits; null leaves that direction unbounded.
      textLayout.MaxWidth = (width != null) ? textMeasurementContext.ToPixelsX(width.Value, UnitTypeEnum.Document) : (double?)null;
      textLayout.MaxHeight = (height != null) ? textMeasurementContext.ToPixelsY(height.Value, UnitTypeEnum.Document) : (double?)null;
      textLayout.GdiCompatible = false;
      textLayout.WordWrap = WordWrap;
      textLayout.RightToLeft = ActualRightToLeft;
      textLayout.NewParagraph = true;
      textLayout.JustifyLastLine = false;
      textLayout.LinesAlign = AlignVertEnum.Top;
      // LineSpacing is a percentage: 100 becomes 1.0 and 150 becomes 1.5.
      textLayout.LineSpacing = lineSpacing / 100;
      textLayout.TextAlign = AlignHorzEnum.Left;
      textLayout.TextAngle = textAngle;
      textLayout.TextIndent = 0;
      textLayout.WritingMode = WritingMode;
      textLayout.AddText(text, GetMeasurementTextFormat(font));
      textLayout.MeasureAutoSize();
      // As in GetContentAutoSize, a given dimension is returned as is; only null dimensions come
      // from the layout, converted back from pixels to document units.
      size.Width = (width != null) ? width.Value : textMeasurementContext.FromPixelsX(textLayout.Width, UnitTypeEnum.Document);
      size.Height = (height != null) ? height.Value : textMeasurementContext.FromPixelsY(textLayout.Height, UnitTypeEnum.Document);
    }

    /// <summary>
    /// Measures the field's own Text in the field Font with the caller's angle and line spacing.
    /// </summary>
    private void GetTextSize(IC1TextMeasurementContext textMeasurementContext, double? width, double? height, ref Size size, float textAngle, double lineSpacing)
    {
      GetTextSize(textMeasurementContext, Text.Value, Font, width, height, ref size, textAngle, lineSpacing);
    }

    /// <summary>
    /// Symbol-style marks are measured as text in the CheckMark font, always unrotated and at 100%
    /// line spacing, whatever the field's text settings are.
    /// </summary>
    private void GetCheckMarkSymbolSize(IC1TextMeasurementContext measurementContext, int checkState, double? width, double? height, ref Size size)
    {
      var checkMarkSymbol = GetCheckMarkSymbol(checkState);
      GetTextSize(measurementContext, checkMarkSymbol, _checkMark.Font, width, height, ref size, 0, 100);
    }

    /// <summary>
    /// Image-style marks use the natural size of the resolved image, or zero when no image
    /// resolves. Given width or height values override it.
    /// </summary>
    private void GetCheckMarkImageSize(int checkState, double? width, double? height, BELVIVAN.Document.Dictionary dictionary, ref Size size)
    {
      ResImage resImage = GetCheckMarkImage(checkState, dictionary);
      Size imageSize = Document.Utils.ZeroSize;
      if ( resImage != null )
        imageSize = resImage.Size;
      size.Width = (width != null) ? width.Value : imageSize.Width;
      size.Height = (height != null) ? height.Value : imageSize.Height;
    }

    /// <summary>
    /// Builds the image child brick. Its render object and fragment are attached to the owner
    /// brick's tree here, so the caller only adds it to the owner's Children.
    /// </summary>
    private ImageBrick BuildImageCheckMarkBrick(CheckBoxBrick ownerBrick)
    {
      var brick = new ImageBrick(this);
      brick.RenderObject = new Document.RenderImage();
      brick.RenderFragment = new Document.RenderImageFragment(brick.RenderObject);
      ownerBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
      ownerBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

      brick.SplitHorzBehavior = SplitBehavior.Never;
      brick.SplitVertBehavior = SplitBehavior.Never;

      // The check-mark style is built once per render and reused for every brick until
      // ResetCheckMarkStyleCache or AfterRender clears it.
      if ( m_StyleCacheCheckMark.Style == null )
      {
        CheckBoxCheckMarkImageStyleKey key = new CheckBoxCheckMarkImageStyleKey();
        key.PictureAlign = CheckAlign;
        m_StyleCacheCheckMark.BuildStyle(key);
      }
      brick.RenderObject.Style.Parents = m_StyleCacheCheckMark.Style;

      // Resolving the image may add it to the dictionary. The render object refers to it only by
      // ImageName, so the dictionary entry must exist under that name, and the check below adds it
      // when absent.
      ResImage resImage = GetCheckMarkImage(CheckState, ParentReport.RenderDocument.Dictionary);
      if ( resImage != null )
      {
        if ( ParentReport.RenderDocument.Dictionary[resImage.ImageName] == null )
          ParentReport.RenderDocument.Dictionary.Add(new Document.DictionaryImage(resImage.ImageName, resImage.Image));
        brick.RenderObject.ImageName = resImage.ImageName;
      }
      // InternalBuildBrick overwrites these bounds with the computed check-mark rectangle after
      // this returns.
      brick.Bounds = m_RenderBounds;
      return brick;
    }

    /// <summary>
    /// Resolves an image once per render through the ref cache. Standard style takes the built-in
    /// image and registers it in the dictionary when one is given. CustomImage evaluates the
    /// picture holder. Other styles, or a missing holder, leave the cache null, so the next call
    /// tries again.
    /// </summary>
    private ResImage GetCheckMarkImage(ResImage standardImage, PictureHolder customImagePictureHolder, BELVIVAN.Document.Dictionary dictionary, ref ResImage image)
    {
      if ( image == null )
      {
        if ( _checkMark.Style == CheckMarkStyle.Standard )
        {
          image = standardImage;
          if ( dictionary != null && dictionary[standardImage.ImageName] == null )
            dictionary.Add(new DictionaryImage(standardImage.ImageName, standardImage.Image));
        }
        else if ( _checkMark.Style == CheckMarkStyle.CustomImage && customImagePictureHolder != null )
        {
          // The holder is evaluated against the report and dictionary before its ImageName and
          // Image are read.
          customImagePictureHolder.CalculateValue(ParentReport, dictionary);
          image = new ResImage
          {
            ImageName = customImagePictureHolder.ImageName,
            Image = new C1Image(customImagePictureHolder.Image),
            Size = Utils.GetImageSize(customImagePictureHolder.Image)
          };
        }
      }
      return image;
    }

    /// <summary>
    /// Builds the symbol child brick. It shares the check-mark style cache with the image variant;
    /// its key holds alignment, fore color and the CheckMark font.
    /// </summary>
    private Rendering.TextBrick BuildTextCheckMarkBrick(CheckBoxBrick ownerBrick)
    {
      var brick = new Rendering.TextBrick(this);
      brick.RenderObject = new Document.RenderValue();
      brick.RenderFragment = new Document.RenderValueFragment(brick.RenderObject);
      ownerBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
      ownerBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
      if ( m_StyleCacheCheckMark.Style == null )
      {
        CheckBoxCheckMarkTextStyleKey key = new CheckBoxCheckMarkTextStyleKey();
        key.CheckMarkAlign = CheckAlign;
        key.ForeColor = ForeColor;
        key.Font = CheckMark.Font.Font;
        m_StyleCacheCheckMark.BuildStyle(key);
      }
      brick.RenderObject.Style.Parents = m_StyleCacheCheckMark.Style;
      brick.SplitHorzBehavior = SplitBehavior.Never;
      brick.SplitVertBehavior = SplitBehavior.Never;
      string checkMarkSymbol = GetCheckMarkSymbol(CheckState);
      // The state's symbol is stored as the brick's value. With CustomSymbol and no symbol set for
      // the state, this is an empty string.
      brick.RenderObject.SetValue(null, checkMarkSymbol, string.Empty);
      return brick;
    }

    /// <summary>
    /// Standard and CustomImage styles get an image brick, and the four symbol styles get a text
    /// brick. Any other style value yields null.
    /// </summary>
    private BrickBase BuildCheckMarkBrick(CheckBoxBrick ownerBrick)
    {
      switch ( _checkMark.Style )
      {
        case CheckMarkStyle.Standard:
        case CheckMarkStyle.CustomImage:
          return BuildImageCheckMarkBrick(ownerBrick);
        case CheckMarkStyle.CheckBox:
        case CheckMarkStyle.CrossBox:
        case CheckMarkStyle.RadioButton:
        case CheckMarkStyle.CustomSymbol:
          return BuildTextCheckMarkBrick(ownerBrick);
      }
      return null;
    }

    /// <summary>
    /// Builds the label brick using the field's text settings. Its style cache is separate from the
    /// check mark's, so the two keys never collide.
    /// </summary>
    private Rendering.TextBrick BuildTextBrick(CheckBoxBrick ownerBrick)
    {
      Rendering.TextBrick brick = new Rendering.TextBrick(this);
      brick.RenderObject = new Document.RenderValue();
      brick.RenderFragment = new Document.RenderValueFragment(brick.RenderObject);
      ownerBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
      ownerBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
      if ( m_StyleCacheText.Style == null )
      {
        CheckBoxTextStyleKey key = new CheckBoxTextStyleKey();
        key.Align = Align;
        key.ForeColor = ForeColor;
        key.Font = Font.Font;
        key.TextAngle = TextAngle;
        key.LineSpacing = LineSpacing;
        key.WordWrap = WordWrap;
        key.WritingMode = WritingMode;
        key.TextFitMode = TextFitMode;
        m_StyleCacheText.BuildStyle(key);
      }
      brick.RenderObject.Style.Parents = m_StyleCacheText.Style;
      brick.SplitHorzBehavior = SplitBehavior.Never;
      brick.SplitVertBehavior = SplitBehavior.Never;
      // The text is set as is; placement and wrapping come from the style built from the key
      // above.
      brick.RenderObject.SetValue(null, Text.Value, string.Empty);
      return brick;
    }

    /// <summary>
    /// Gets the symbol characters for a checkbox field that contains check marks.
    /// </summary>
    internal string GetCheckMarkSymbol(int checkState)
    {
      // CheckBox and CrossBox show the unchecked symbol for both unchecked and indeterminate, and
      // RadioButton shows its off symbol for both. Only CustomSymbol has a separate indeterminate
      // symbol, and image styles return an empty string.
      var resultString = string.Empty;
      switch ( _checkMark.Style )
      {
        case CheckMarkStyle.CheckBox:
          resultString = checkState == CHECKSTATE_CHECKED ? CHKSTR_CHECKED : CHKSTR_UNCHECKED;
          break;
        case CheckMarkStyle.CrossBox:
          resultString = checkState == CHECKSTATE_CHECKED ? CHKSTR_CROSSED : CHKSTR_UNCHECKED;
          break;
        case CheckMarkStyle.RadioButton:
          resultString = checkState == CHECKSTATE_CHECKED ? CHKSTR_RADIOON : CHKSTR_RADIOOFF;
          break;
        case CheckMarkStyle.CustomSymbol:
          // A custom symbol of '\0' means none is set for that state, and the result stays empty.
          char cres = '\0';
          if ( checkState == CHECKSTATE_INDETERMINATE )
            cres = _checkMark.IndeterminateSymbol;
          else if ( checkState == CHECKSTATE_UNCHECKED )
            cres = _checkMark.UncheckedSymbol;
          else if ( checkState == CHECKSTATE_CHECKED )
            cres = _checkMark.CheckedSymbol;
          if ( cres != '\0' )
            resultString = cres.ToString();
          break;
      }
      return resultString;
    }

    internal void GetCheckMarkSize(IC1TextMeasurementContext measurementContext, int checkState, double? width, double? height,  BELVIVAN.Document.Dictionary dictionary, ref Size size)
    {
      // Size is zeroed first, so a style outside both groups reports a zero size.
      size = Document.Utils.ZeroSize;
      switch ( _checkMark.Style )
      {
        case CheckMarkStyle.CheckBox:
        case CheckMarkStyle.CrossBox:
        case CheckMarkStyle.RadioButton:
        case CheckMarkStyle.CustomSymbol:
          GetCheckMarkSymbolSize(measurementContext, checkState, width, height, ref size);
          break;
        case CheckMarkStyle.Standard:
        case CheckMarkStyle.CustomImage:
          GetCheckMarkImageSize(checkState, width, height, dictionary, ref size);
          break;
      }
    }

    internal ResImage GetCheckMarkImage(int checkState, BELVIVAN.Document.Dictionary dictionary)
    {
      // Each state passes its own built-in image, its custom picture, and its own cache field, so
      // the three states are resolved and cached independently. An unknown state returns null.
      switch ( checkState )
      {
        case CHECKSTATE_CHECKED:
          return GetCheckMarkImage(s_CheckedStandardPicture, _checkMark.CheckedImage as PictureHolder, dictionary, ref _checkedImage);
        case CHECKSTATE_UNCHECKED:
          return GetCheckMarkImage(s_UncheckedStandardPicture, _checkMark.UncheckedImage as PictureHolder, dictionary, ref _uncheckedImage);
        case CHECKSTATE_INDETERMINATE:
          return GetCheckMarkImage(s_IndeterminateStandardPicture, _checkMark.IndeterminateImage as PictureHolder, dictionary, ref _indeterminateImage);
      }
      return null;
    }

    internal override void BeforeRender()
    {
      base.BeforeRender();
      // Fresh caches bound to the render document's child styles; every style built during this
      // render goes into them.
      m_StyleCacheCheckMark = new Rendering.StyleCache(ParentReport.RenderDocument.Style.Children);
      m_StyleCacheText = new Rendering.StyleCache(ParentReport.RenderDocument.Style.Children);
    }

    internal override void AfterRender()
    {
      base.AfterRender();
      // Dropping the caches and resolved images means a later render rebuilds styles and resolves
      // images again, for example after a custom picture changes. The script values are also
      // deinitialized here.
      m_StyleCacheCheckMark = null;
      m_StyleCacheText = null;
      _checkMark.AfterRender();
      _checkedImage = null;
      _uncheckedImage = null;
      _indeterminateImage = null;
      _text.Deinit();
      _value.Deinit();
    }

    /// <summary>
    /// Style caches may be null outside a render, so each reset checks for null first.
    /// </summary>
    internal override void ResetStyle()
    {
      base.ResetStyle();
      ResetCheckMarkStyleCache();
      if ( m_StyleCacheText != null )
        m_StyleCacheText.ResetStyle();
    }

    /// <summary>
    /// Drop one state's resolved image so its next lookup resolves it again.
    /// </summary>
    internal void ResetCheckedImage()
    {
      _checkedImage = null;
    }

    internal void ResetUncheckedImage()
    {
      _uncheckedImage = null;
    }

    internal void ResetIndeterminateImage()
    {
      _indeterminateImage = null;
    }

    internal void ResetCheckMarkStyleCache()
    {
      if ( m_StyleCacheCheckMark != null )
        m_StyleCacheCheckMark.ResetStyle();
    }

    /// <summary>
    /// Neither the field nor any of its bricks may be split across pages, in either direction.
    /// </summary>
    internal override SplitBehavior GetDefSplitHorzBehavior()
    {
      return SplitBehavior.Never;
    }

    internal override SplitBehavior GetDefSplitVertBehavior()
    {
      return SplitBehavior.Never;
    }

    #endregion


    #region ** private methods (Render)

    /// <summary>
    /// Builds the container brick's style from background, border, margins and direction into the
    /// base class's m_StyleCache.
    /// </summary>
    private void InitStyle()
    {
      FieldBase.StyleKey key = new FieldBase.StyleKey();
      key.Background = Background;
      key.Border = Border;
      key.MarginLeft = MarginLeft;
      key.MarginTop = MarginTop;
      key.MarginRight = MarginRight;
      key.MarginBottom = MarginBottom;
      key.RightToLeft = ActualRightToLeft;
      m_StyleCache.BuildStyle(key);
    }
    #endregion


    #region ** internals

    /// <summary>
    /// Builds the container brick, attaches it to the subsection, then adds the text brick followed
    /// by the check-mark brick with rectangles from GetBounds.
    /// </summary>
    internal override Rendering.FieldBrickBase InternalBuildBrick(Rendering.SubSectionBrick subSectionBrick)
    {
      Rendering.CheckBoxBrick brick = new Rendering.CheckBoxBrick(this);
      brick.RenderObject = new Document.RenderArea();
      brick.RenderFragment = new Document.RenderAreaFragment(brick.RenderObject);
      subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
      subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

      brick.SplitHorzBehavior = SplitBehavior.Never;
      brick.SplitVertBehavior = SplitBehavior.Never;
      // The container style is built only when the cache is empty, so every brick in one render
      // shares it.
      if ( m_StyleCache.Style == null )
        InitStyle();
      brick.RenderObject.Style.Parents = m_StyleCache.Style;
      brick.Bounds = m_RenderBounds;

      Size checkMarkSize = Document.Utils.ZeroSize;
      // Natural mark size, measured with no limits; GetBounds caps it to the space available.
      GetCheckMarkSize(ParentReport.MeasureContext, CheckState, null, null, ParentReport.RenderDocument.Dictionary, ref checkMarkSize);
      Rect checkMarkBounds = new Rect();
      Rect textBounds = new Rect();
      var r = m_RenderBounds;
      // Shrinks the render bounds by half of each border width plus the margin on each side to get
      // the content area.
      r.Inflate(-Border.Left.ActualWidth / 2 - MarginLeft, -Border.Top.ActualWidth / 2 - MarginTop, -Border.Right.ActualWidth / 2 - MarginRight, -Border.Bottom.ActualWidth / 2 - MarginBottom);
      // The content rectangle starts at 0,0, so the child bounds are relative to the container's
      // content area rather than the page.
      GetBounds(checkMarkSize, new Rect(0, 0, r.Width, r.Height), c_Spacing, ref checkMarkBounds, ref textBounds);

      var textBrick = BuildTextBrick(brick);
      textBrick.Bounds = textBounds;
      brick.Children.Add(textBrick);

      var checkMarkBrick = BuildCheckMarkBrick(brick);
      checkMarkBrick.Bounds = checkMarkBounds;
      brick.Children.Add(checkMarkBrick);

      return brick;
    }

    /// <summary>
    /// When the container style was reset since the brick was built, it is rebuilt and linked
    /// again; otherwise the brick is left as it is.
    /// </summary>
    internal override void InternalRefreshBrick(FieldBrickBase brick)
    {
      if ( m_StyleCache.Style == null )
      {
        InitStyle();
        brick.RenderObject.Style.Parents = m_StyleCache.Style;
      }
    }

    /// <summary>
    /// Clears the evaluated script values and the check mark's evaluated state as well as the base
    /// state.
    /// </summary>
    internal override void ResetState()
    {
      base.ResetState();
      _text.ResetValue();
      _value.ResetValue();
      _checkMark.ResetValue();
    }

    /// <summary>
    /// Auto-height for a fixed width, which side alignments also use to narrow the text's wrapping
    /// width.
    /// </summary>
    internal override double GetContentAutoHeight(double width)
    {
      double autoWidth, autoHeight;
      GetContentAutoSize(width, null, out autoWidth, out autoHeight);
      return autoHeight;
    }

    internal override double GetContentAutoWidth(double height)
    {
      double autoWidth, autoHeight;
      GetContentAutoSize(null, height, out autoWidth, out autoHeight);
      return autoWidth;
    }

    internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
    {
      GetContentAutoSize(null, null, out autoWidth, out autoHeight);
    }

    /// <summary>
    /// Splits bounds into mark and text rectangles. The mark is capped to the bounds first. Side
    /// alignments give the mark the full height, and center alignments give it the full width. Text
    /// widths and heights that come out negative are set to zero.
    /// </summary>
    internal void GetBounds(Size checkMarkSize, Rect bounds, double spacing, ref Rect checkMarkBounds, ref Rect textBounds)
    {
      checkMarkSize = new Size(Math.Min(checkMarkSize.Width, bounds.Width), Math.Min(checkMarkSize.Height, bounds.Height));
      checkMarkBounds = Document.Utils.ZeroRect;
      textBounds = Document.Utils.ZeroRect;
      PictureAlignEnum checkAlign = _checkAlign;
      // In right-to-left layout, left and right alignments swap; the center alignments stay as
      // they are.
      if ( ActualRightToLeft )
      {
        switch ( checkAlign )
        {
          case PictureAlignEnum.LeftTop: checkAlign = PictureAlignEnum.RightTop; break;
          case PictureAlignEnum.LeftBottom: checkAlign = PictureAlignEnum.RightBottom; break;
          case PictureAlignEnum.LeftMiddle: checkAlign = PictureAlignEnum.RightMiddle; break;
          case PictureAlignEnum.RightTop: checkAlign = PictureAlignEnum.LeftTop; break;
          case PictureAlignEnum.RightBottom: checkAlign = PictureAlignEnum.LeftBottom; break;
          case PictureAlignEnum.RightMiddle: checkAlign = PictureAlignEnum.LeftMiddle; break;
        }
      }
      switch ( checkAlign )
      {
        case PictureAlignEnum.LeftTop:
        case PictureAlignEnum.LeftBottom:
        case PictureAlignEnum.LeftMiddle:
          checkMarkBounds.X = bounds.X;
          checkMarkBounds.Y = bounds.Y;
          checkMarkBounds.Width = checkMarkSize.Width;
          checkMarkBounds.Height = bounds.Height;
          // Example: bounds 0,0,1000x300 and a 200x150 mark give the mark (0,0,200,300) and the
          // text (236,0,764,300).
          textBounds.X = (bounds.X + (checkMarkSize.Width) + spacing);
          textBounds.Y = bounds.Y;
          textBounds.Width = bounds.Width - (checkMarkSize.Width) - spacing;
          textBounds.Height = bounds.Height;
          break;
        case PictureAlignEnum.CenterTop:
          checkMarkBounds.X = bounds.X;
          checkMarkBounds.Y = bounds.Y;
          checkMarkBounds.Width = bounds.Width;
          checkMarkBounds.Height = checkMarkSize.Height;
          textBounds.X = bounds.X;
          // Text starts below the mark plus spacing: with the same example, Y = 186 and height 300
          // - 150 - 36 = 114.
          textBounds.Y = (bounds.Y + (checkMarkSize.Height) + spacing);
          textBounds.Width = bounds.Width;
          textBounds.Height = bounds.Height - (checkMarkSize.Height) - spacing;
          break;
        case PictureAlignEnum.CenterMiddle:
          // Mark and text both get the whole area and overlap; alignment comes from their styles.
          checkMarkBounds = textBounds = bounds;
          break;
        case PictureAlignEnum.CenterBottom:
          checkMarkBounds.X = bounds.X;
          // The mark is at the bottom edge. The text starts at the top with the same height
          // reduction as CenterTop.
          checkMarkBounds.Y = bounds.Bottom - checkMarkSize.Height;
          checkMarkBounds.Width = bounds.Width;
          checkMarkBounds.Height = checkMarkSize.Height;
          textBounds.X = bounds.X;
          textBounds.Y = bounds.Y;
          textBounds.Width = bounds.Width;
          textBounds.Height = bounds.Height - (checkMarkSize.Height) - spacing;
          break;
        case PictureAlignEnum.RightTop:
        case PictureAlignEnum.RightBottom:
        case PictureAlignEnum.RightMiddle:
          // The mark sits at the right edge (X = 800 in the example), and the text keeps the left
          // 764.
          checkMarkBounds.X = bounds.Right - checkMarkSize.Width;
          checkMarkBounds.Y = bounds.Y;
          checkMarkBounds.Width = checkMarkSize.Width;
          checkMarkBounds.Height = bounds.Height;
          textBounds.X = bounds.X;
          textBounds.Y = bounds.Y;
          textBounds.Width = bounds.Width - (checkMarkSize.Width) - spacing;
          textBounds.Height = bounds.Height;
          break;
      }
      // Clamped because a mark wider or taller than the space minus spacing would otherwise leave
      // a negative size.
      textBounds.Width = textBounds.Width < 0 ? 0 : textBounds.Width;
      textBounds.Height = textBounds.Height < 0 ? 0 : textBounds.Height;
    }


    /// <summary>
    /// Assigns the specified report object to this instance.
    /// </summary>
    /// <param name="source">Report object to assign.</param>
    /// <param name="assignName">Value indicating whether the name shoud be also assigned.</param>
    public override void AssignFrom(ReportObject source, bool assignName)
    {
      // Base properties are copied first; the CheckBoxField part is copied only when the source is
      // also a CheckBoxField.
      base.AssignFrom(source, assignName);
      var check = source as BELVIVAN.Report.CheckBoxField;
      if ( check == null )
        return;

      // Copied straight into the fields, so no change notification is raised and no style reset
      // happens here.
      _value.AssignFrom(check._value);
      _threeState = check._threeState;
      _text.AssignFrom(check._text);
      _checkMark.AssignFrom(check._checkMark);
      _checkAlign = check._checkAlign;
    }
    #endregion


    #region ** nested classes
    // Prop table for serialization
    private class PropsTable : TextFieldBase.PropsTable<CheckBoxField>
    {
      private const string c_Value = "Value";
      private const string c_ThreeState = "ThreeState";
      private const string c_Text = "Text";
      private const string c_CheckMark = "CheckMark";
      private const string c_CheckAlign = "CheckAlign";

      /// <summary>
      /// Each entry pairs a writer and a reader under a property name. Script values and CheckMark
      /// are written only when their ShouldSerialize checks pass.
      /// </summary>
      public PropsTable()
      {
        RegisterProp(c_Value,
          (w, o) => { if ( o.ShouldSerializeValue() ) w.WriteObject(c_Value, o._value, false); },
          (r, o) => { r.ReadObject(o._value); });
        RegisterProp(c_Text,
          (w, o) => { if ( o.ShouldSerializeText() ) w.WriteObject(c_Text, o._text, false); },
          (r, o) => { r.ReadObject(o._text); });
        // The default passed to WriteBool and WriteEnum lets the writer decide whether to omit the
        // value. The CheckAlign literal matches c_DefCheckAlign.
        RegisterProp(c_ThreeState,
          (w, o) => w.WriteBool(c_ThreeState, o._threeState, c_DefThreeState),
          (r, o) => o._threeState = r.ReadBool());
        RegisterProp(c_CheckMark,
          (w, o) => { if ( o._checkMark.ShouldSerialize() ) w.WriteObject(c_CheckMark, o._checkMark, false); },
          (r, o) => { r.ReadObject(o._checkMark); });
        RegisterProp(c_CheckAlign,
          (w, o) => w.WriteEnum(c_CheckAlign, o._checkAlign, PictureAlignEnum.LeftMiddle),
          (r, o) => o._checkAlign = r.ReadEnum<PictureAlignEnum>());
      }
    }

    /// <summary>
    /// Style key for the label text. Equals compares every field that BuildStyle applies, plus the
    /// base comparison, so keys for the same settings compare equal.
    /// </summary>
    private class CheckBoxTextStyleKey : BELVIVAN.Report.Rendering.StyleKeyBase
    {
      public FieldAlignEnum Align;
      public float TextAngle;
      public double LineSpacing;
      public bool WordWrap;
      public Document.WritingMode WritingMode;
      public Document.TextFitMode TextFitMode;
      public Color ForeColor;
      public Document.Util.Font Font;

      public override void BuildStyle(Document.Style style)
      {
        AlignHorzEnum alignHorz;
        AlignVertEnum alignVert;
        // The field alignment is converted into separate horizontal and vertical text alignments.
        Utils.FieldAlignEnumToDocAlign(Align, null, out alignHorz, out alignVert);
        style.TextAlignHorz = alignHorz;
        style.TextAlignVert = alignVert;
        style.TextAngle = TextAngle;
        style.LineSpacing = (float)LineSpacing;
        style.WordWrap = WordWrap;
        style.WritingMode = WritingMode;
        style.TextFitMode = TextFitMode;
        style.ForeColor = ForeColor;
        ApplyFont(Font, style);
      }

      public override bool Equals(object obj)
      {
        CheckBoxTextStyleKey a = obj as CheckBoxTextStyleKey;
        if ( a == null )
          return false;
        return base.Equals(obj)
          && Align == a.Align
          && TextAngle == a.TextAngle
          && LineSpacing == a.LineSpacing
          && WordWrap == a.WordWrap
          && WritingMode == a.WritingMode
          && TextFitMode == a.TextFitMode
          && ForeColor.AreColorsEqual(a.ForeColor)
          && Font.Equals(a.Font);
      }

      /// <summary>
      /// Floats and doubles are cast to int, so values differing only in their fractions share a
      /// hash; Equals still tells them apart.
      /// </summary>
      public override int GetHashCode()
      {
        return (int)Align
          ^ (int)TextAngle
          ^ (int)LineSpacing
          ^ (WordWrap ? 1 : 0)
          ^ (int)WritingMode
          ^ (int)TextFitMode
          ^ ForeColor.ToArgb()
          ^ Font.GetHashCode();
      }
    }

    /// <summary>
    /// Style key for symbol check marks. It maps the nine PictureAlignEnum values onto text
    /// alignment and carries the color and font.
    /// </summary>
    private class CheckBoxCheckMarkTextStyleKey : BELVIVAN.Report.Rendering.StyleKeyBase
    {
      public PictureAlignEnum CheckMarkAlign;
      public Color ForeColor;
      public Document.Util.Font Font;

      public override void BuildStyle(Document.Style style)
      {
        // Left and Top are the starting values, kept when no case matches.
        AlignHorzEnum alignHorz = AlignHorzEnum.Left;
        AlignVertEnum alignVert = AlignVertEnum.Top;
        switch ( CheckMarkAlign )
        {
          case PictureAlignEnum.CenterBottom:
            alignHorz = AlignHorzEnum.Center; alignVert = AlignVertEnum.Bottom;
            break;
          case PictureAlignEnum.CenterMiddle:
            alignHorz = AlignHorzEnum.Center; alignVert = AlignVertEnum.Center;
            break;
          case PictureAlignEnum.CenterTop:
            alignHorz = AlignHorzEnum.Center; alignVert = AlignVertEnum.Top;
            break;
          case PictureAlignEnum.LeftBottom:
            alignHorz = AlignHorzEnum.Left; alignVert = AlignVertEnum.Bottom;
            break;
          case PictureAlignEnum.LeftMiddle:
            alignHorz = AlignHorzEnum.Left; alignVert = AlignVertEnum.Center;
            break;
          case PictureAlignEnum.LeftTop:
            alignHorz = AlignHorzEnum.Left; alignVert = AlignVertEnum.Top;
            break;
          case PictureAlignEnum.RightBottom:
            alignHorz = AlignHorzEnum.Right; alignVert = AlignVertEnum.Bottom;
            break;
          case PictureAlignEnum.RightMiddle:
            alignHorz = AlignHorzEnum.Right; alignVert = AlignVertEnum.Center;
            break;
          case PictureAlignEnum.RightTop:
            alignHorz = AlignHorzEnum.Right; alignVert = AlignVertEnum.Top;
            break;
        }
        style.TextAlignHorz = alignHorz;
        style.TextAlignVert = alignVert;
        style.ForeColor = ForeColor;
        ApplyFont(Font, style);
      }

      public override bool Equals(object obj)
      {
        CheckBoxCheckMarkTextStyleKey a = obj as CheckBoxCheckMarkTextStyleKey;
        if ( a == null )
          return false;
        return base.Equals(obj)
          && CheckMarkAlign == a.CheckMarkAlign
          && ForeColor.AreColorsEqual(a.ForeColor)
          && Font.Equals(a.Font);
      }

      public override int GetHashCode()
      {
        return (int)CheckMarkAlign
          ^ ForeColor.ToArgb()
          ^ Font.GetHashCode();
      }
    }

    /// <summary>
    /// Style key for image check marks; only the alignment varies.
    /// </summary>
    private class CheckBoxCheckMarkImageStyleKey : BELVIVAN.Report.Rendering.StyleKeyBase
    {
      public PictureAlignEnum PictureAlign;
      public override void BuildStyle(Document.Style style)
      {
        // Clip scaling is passed with the field's alignment to get the image alignment.
        ImageAlign imageAlign = Utils.PicturePropsToImageAlign(PictureScaleEnum.Clip, PictureAlign);
        style.ImageAlign = imageAlign;
      }
      public override bool Equals(object obj)
      {
        CheckBoxCheckMarkImageStyleKey a = obj as CheckBoxCheckMarkImageStyleKey;
        if ( a == null )
          return false;
        return base.Equals(obj)
          && PictureAlign == a.PictureAlign;
      }

      public override int GetHashCode()
      {
        return (int)PictureAlign;
      }
    }

    /// <summary>
    /// A resolved check-mark image: its dictionary name, the image, and its natural size used for
    /// measurement.
    /// </summary>
    internal class ResImage
    {
      public Size Size { get; set; }
      public string ImageName { get; set; }
      public Document.C1Image Image { get; set; }
    }
    #endregion
  }
}
