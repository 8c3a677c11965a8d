/*
 * Implements a report field that shows rich text, where the text may be ready-made RTF or plain
 * text that gets formatted. The static PropsTable holds one writer and one reader delegate per
 * persisted property, and all instances share it through GetPropsTable. Plain text is turned into
 * RTF by GetRtfCode and BuildRichText, and the field's Font, ForeColor and Align are applied only
 * in that case; valid RTF passes through untouched. InternalBuildBrick attaches a RenderRtf object
 * to the sub-section's render trees, and the auto-size overrides measure height with GetRtfHeight,
 * keeping width at the client width.
 */
using System;
using System.Drawing;
using System.Text;
using System.Reflection;
using System.ComponentModel;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.C1Document.Util;
using C1.Win.Interop;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport
{
  public class RtfField : FieldBase
  {
    #region Inner classes
    //----------------------------------------------------------------------
    #region class PropsTable
    private class PropsTable : PropsTable<RtfField>
    {
      //--------------------------------------------------
      #region Props names const
      //--------------------------------------------------
      private const string c_Text = "Text";
      private const string c_DetectUrls = "DetectUrls";
      private const string c_Align = "Align";
      private const string c_ForeColor = "ForeColor";
      private const string c_Font = "Font";
      #endregion

      //--------------------------------------------------
      public PropsTable()
      {
        // Each registration pairs a property name with a writer and a reader. Text is written only
        // when ShouldSerialize(null) is true, and the reader fills the existing _text instance
        // instead of replacing it, so its Owner link survives loading.
        RegisterProp(c_Text, delegate(C1WriterBase w, RtfField o)
        {
          if (o._text.ShouldSerialize(null))
            w.WriteObject(c_Text, o._text);
        }
        , delegate(C1ReaderBase r, RtfField o)
        {
          r.ReadObject(o._text);
        }
        );
        RegisterProp(c_DetectUrls, delegate(C1WriterBase w, RtfField o)
        {
          // The default value goes to the writer alongside the current value, as it does for Align
          // and ForeColor below.
          w.WriteBool(c_DetectUrls, o.DetectUrls, c_DefDetectUrls);
        }
        , delegate(C1ReaderBase r, RtfField o)
        {
          // The reader sets the bit in _flags directly instead of going through the DetectUrls
          // setter, so loading raises no OnPropertyChanged for this property.
          r.ReadFlag(ref o._flags, c_flgDetectUrls);
        }
        );
        RegisterProp(c_Align, delegate(C1WriterBase w, RtfField o)
        {
          w.WriteEnum(c_Align, o._align, c_DefAlign);
        }
        , delegate(C1ReaderBase r, RtfField o)
        {
          // Assigns the field directly, bypassing the Align setter and its change notification.
          o._align = r.ReadEnum<FieldAlignEnum>();
        }
        );
        RegisterProp(c_ForeColor, delegate(C1WriterBase w, RtfField o)
        {
          w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
        }
        , delegate(C1ReaderBase r, RtfField o)
        {
          o._foreColor = r.ReadColor();
        }
        );
        RegisterProp(c_Font, delegate(C1WriterBase w, RtfField o)
        {
          // Uses the same check that the reflection-called ShouldSerializeFont provides to
          // designers, so both paths agree on when the font is persisted.
          if (o.ShouldSerializeFont())
            w.WriteFont(c_Font, o._font);
        }
        , delegate(C1ReaderBase r, RtfField o)
        {
          // Reads into the existing FontHolder, which keeps the FontChanged subscription made in
          // the constructor.
          r.ReadFont(o._font);
        }
        );
      }
    }
    #endregion
    //----------------------------------------------------------------------
    #endregion

    //----------------------------------------------------------------------
    #region ** consts
    //----------------------------------------------------------------------
    private const bool c_DefDetectUrls = true;
    internal const FieldAlignEnum c_DefAlign = FieldAlignEnum.General;
    private const string c_DefForeColorStr = "Black";
    /// <summary>
    /// Bit mask passed to GetFlag and SetFlag to store DetectUrls in the flag word.
    /// </summary>
    private const int c_flgDetectUrls = 2;
    internal const int c_flgMax = 4;
    #endregion

    //----------------------------------------------------------------------
    #region ** static fields
    //----------------------------------------------------------------------
    internal static readonly Color c_DefForeColor = C1Colors.Black;
    #endregion

    //----------------------------------------------------------------------
    #region ** fields
    //----------------------------------------------------------------------
    private static readonly PropsTable s_PropsTable = new PropsTable();
    /// <summary>
    /// Text color applied to the whole text, but only when the text is not already valid RTF.
    /// </summary>
    internal Color _foreColor;
    /// <summary>
    /// Created once in the constructor and never replaced; the Font setter and AssignFrom copy into
    /// it.
    /// </summary>
    private FontHolder _font;
    /// <summary>
    /// Script-capable text value owned by this field; Value holds the evaluated string used for
    /// rendering and measuring.
    /// </summary>
    private ScriptStringValue _text;
    internal FieldAlignEnum _align = c_DefAlign;
    #endregion
        
    //----------------------------------------------------------------------
    #region ** ctor
    public RtfField()
    {
      // Owner is set so the value is tied to this field.
      _text = new ScriptStringValue
      {
        Owner = this
      };
      // The defaults set here match the DefaultValue attributes on DetectUrls, Align and
      // ForeColor.
      SetFlag(c_flgDetectUrls, c_DefDetectUrls);
      _foreColor = c_DefForeColor;
      _font = new FontHolder(null, null);
      // Subscribing here makes edits to the holder, including those made through the Font setter's
      // AssignFrom, notify listeners and reset the cached style.
      _font.PropertyChanged += FontChanged;
    }
    #endregion

    //----------------------------------------------------------------------
    #region ** private methods
    //----------------------------------------------------------------------
    /// <remarks>
    /// This method is called via reflaction.
    /// </remarks>
    [Obfuscation(Exclude = true)]
    private bool ShouldSerializeFont()
    {
      // ShouldSerializeFont and ResetFont follow the System.ComponentModel naming pattern for the
      // Font property, so property grids can find them through reflection.
      return _font.ShouldSerialize();
    }

    //----------------------------------------------------------------------
    /// <remarks>
    /// This method is called via reflaction.
    /// </remarks>
    [Obfuscation(Exclude = true)]
    private void ResetFont()
    {
      _font.Reset();
    }

    //----------------------------------------------------------------------
    /// <remarks>
    /// This method is called via reflaction.
    /// </remarks>
    [Obfuscation(Exclude = true)]
    private bool ShouldSerializeText()
    {
      // The Text counterparts of the Font pair above, found by the same naming pattern.
      return _text.ShouldSerialize(null);
    }

    //----------------------------------------------------------------------
    /// <remarks>
    /// This method is called via reflaction.
    /// </remarks>
    [Obfuscation(Exclude = true)]
    private void ResetText()
    {
      _text.Clear();
    }
    #endregion

    //----------------------------------------------------------------------
    #region ** overrides
    //----------------------------------------------------------------------
    internal override IC1PropsTable GetPropsTable()
    {
      // One static table serves every instance, because the delegates take the target field as a
      // parameter.
      return s_PropsTable;
    }
    #endregion

    //----------------------------------------------------------------------
    #region ** event handlers
    //----------------------------------------------------------------------
    private void FontChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged();

      // Clears the style state so that a later build or refresh can rebuild the style from the new
      // font.
      ResetStyle();
    }
    #endregion

    //----------------------------------------------------------------------
    #region ** internal methods
    //----------------------------------------------------------------------
    internal static string GetRichTextString(string str, Font font, Color foreColor, FieldAlignEnum align)
    {
      // Text that is already valid RTF is returned as is; otherwise an RTF string is built with
      // the given formatting. The temporary C1RichText is disposed by the using block.
      if (C1RichText.ValidRtf(str))
        return str;
      using (var richText = BuildRichText(str, font, foreColor, align))
      {
        return richText.GetRtf();
      }
    }

    //----------------------------------------------------------------------
    internal static string GetRtfCode(string value, bool replace = false)
    {
      // Escapes a plain string into RTF body text, one character at a time. Backslash, '{' and '}'
      // get a leading backslash here, then fall through to the final else that appends the
      // character, so "a{b" becomes "a\{b".
      var builder = new StringBuilder();
      foreach (var c in value.ToCharArray())
      {
        switch (c)
        {
          case '\\':
          case '{':
          case '}':
            builder.Append('\\');
            break;
        }

        // When replace is false, tabs and newlines fall through to the control-character branch,
        // so a tab becomes "\'09".
        if (replace && c == '\t')
        {
          builder.Append('\\');
          builder.Append("tab");
          builder.Append(' ');
        }
        else if (replace && c == '\n')
        {
          builder.Append("\\'b6");
        }
        else if (c < ' ')
        {
          builder.Append('\\');
          builder.Append('\'');
          builder.Append(((int)c).ToString("x2"));
        }
        else if (c == 151)
        {
          builder.Append('\\');
          builder.Append("emdash");
          builder.Append(' ');
        }
        else if (c == 150)
        {
          builder.Append('\\');
          builder.Append("endash");
          builder.Append(' ');
        }
        else if (c == 149)
        {
          builder.Append('\\');
          builder.Append("bullet");
          builder.Append(' ');
        }
        else if (c == 145)
        {
          builder.Append('\\');
          builder.Append("lquote");
          builder.Append(' ');
        }
        else if (c == 146)
        {
          builder.Append('\\');
          builder.Append("rquote");
          builder.Append(' ');
        }
        else if (c > 127)
        {
          // Characters 128 to 255 are converted to bytes with Encoding.Default, and each byte is
          // written as a hex escape.
          if (c <= 255)
          {
            byte[] bytes = Encoding.Default.GetBytes(new[] { c });

            for (int i = 0; i < bytes.Length; i++)
            {
              builder.Append('\\');
              builder.Append('\'');
              builder.Append(bytes[i].ToString("x2"));
            }
          }
          else
          {
            builder.Append('\\');
            builder.Append('u');
            builder.Append(((short)c).ToString());
            builder.Append(' ');
            builder.Append('?');
          }
        }
        else
          builder.Append(c);
      }
      return builder.ToString();
    }

    //----------------------------------------------------------------------
    internal static C1RichText BuildRichText(string text, Font font, Color foreColor, FieldAlignEnum align)
    {
      var r = new C1RichText();
      // Valid RTF is loaded as is, and font, color and alignment are skipped. This is why those
      // properties only apply to plain text.
      if (C1RichText.ValidRtf(text))
      {
        r.SetRtf(text);
        return r;
      }
      // Plain text is escaped with replace false and then passed by reference to CheckRtf, which
      // may change it before SetRtf loads it.
      text = GetRtfCode(text, false);
      C1RichText.CheckRtf(ref text);
      r.SetRtf(text);

      // Selects the text so that the color, font and alignment calls that follow format all of it.
      r.SetSelection(0, -1);
      r.SetForeColor(foreColor);

      r.SetFont(font);
      
      // Only the horizontal part of FieldAlignEnum is used; the vertical part (Top, Middle,
      // Bottom) is ignored here. General and the Left values fall to the default and become Left.
      switch (align)
      {
        case FieldAlignEnum.CenterTop:
        case FieldAlignEnum.CenterBottom:
        case FieldAlignEnum.CenterMiddle:
          r.SetParagraphAlignment(C1RichText.ParagraphAlignment.Center);
          break;
        case FieldAlignEnum.JustTop:
        case FieldAlignEnum.JustBottom:
        case FieldAlignEnum.JustMiddle:
          r.SetParagraphAlignment(C1RichText.ParagraphAlignment.Justify);
          break;
        case FieldAlignEnum.RightTop:
        case FieldAlignEnum.RightBottom:
        case FieldAlignEnum.RightMiddle:
          r.SetParagraphAlignment(C1RichText.ParagraphAlignment.Right);
          break;
        default:
          r.SetParagraphAlignment(C1RichText.ParagraphAlignment.Left);
          break;
      }
      
      // The formatted content is read back as RTF and loaded again, so the returned object starts
      // from that RTF string.
      string codedStr = r.GetRtf();
      r.SetRtf(codedStr);

      return r;
    }

    //----------------------------------------------------------------------
    internal static double GetRtfHeight(string text, double width, GraphicsHolder measurementGraphics, bool detectUrls, Font font, Color foreColor, FieldAlignEnum align)
    {
      // Builds the same rich text that rendering would use, so the measured height matches what is
      // drawn. The width and the result are handled in twips.
      using (var richText = BuildRichText(text, font, foreColor, align))
      {
        richText.DetectUrls = detectUrls;
        int charIndexToStartFrom = 0;
        double totalHeight = 0;

        // Measures with unlimited height, starting each pass where the previous one stopped, and
        // adds up the bounds heights. For example, with 100 characters where the first pass fits
        // 60, the second pass starts at 60 and ends the loop if the remaining 40 all fit.
        while (true)
        {
          Rect layoutTmpRect = new Rect(0, 0,
            Unit.Convert(width, UnitTypeEnum.Twip, UnitTypeEnum.Twip),
            double.PositiveInfinity);

          C1RichText.MeasureInfo measure = richText.DrawOrMeasure(measurementGraphics.Graphics, measurementGraphics.Graphics, layoutTmpRect, charIndexToStartFrom, -1, true);

          totalHeight += measure.BoundsRectTw.Height;

          // Stopping on zero fitted characters keeps the loop from spinning forever when nothing
          // more can be laid out.
          if (measure.AllCharsFitted || measure.FittedCharsCount <= 0)
            break;

          charIndexToStartFrom += measure.FittedCharsCount;
        }
        return Unit.Convert(totalHeight, UnitTypeEnum.Twip, UnitTypeEnum.Twip);
      }
    }

    //----------------------------------------------------------------------
    #endregion

    //----------------------------------------------------------------------
    #region ** overrides
    //----------------------------------------------------------------------
    internal override void AfterRender()
    {
      base.AfterRender();

      // After rendering, the script text value is deinitialized, following the base class cleanup.
      _text.Deinit();
    }
    #endregion

    //----------------------------------------------------------------------
    #region ** overrides
    //----------------------------------------------------------------------
    internal override void ResetState()
    {
      base.ResetState();
      // The evaluated text is reset together with the base state, so the next run evaluates it
      // again.
      _text.ResetValue();
    }
    #endregion

    //----------------------------------------------------------------------
    #region ** custom Brick stuff

    //----------------------------------------------------------------------
    private void InitStyle()
    {
      // Builds the style key from this field's settings and lets the cache create the matching
      // style, which is read back from m_StyleCache.Style.
      var key = new StyleKey();
      BuildStyleKey(key);
      m_StyleCache.BuildStyle(key);
    }

    //----------------------------------------------------------------------
    internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
    {
      // A new brick and its render object and fragment are created on every call. They are added
      // to the sub-section's object and fragment trees before being configured.
      var brick = new RtfBrick(this);
      brick.RenderObject = new RenderRtf();
      brick.RenderFragment = new RenderRtfFragment(brick.RenderObject);
      subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);

      subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

      brick.SplitHorzBehavior = SplitHorzBehavior;
      brick.SplitVertBehavior = SplitVertBehavior;

      // The style is built lazily, only when the cache holds none, and then becomes the render
      // object's parent style.
      if (m_StyleCache.Style == null)
        InitStyle();
      brick.RenderObject.Style.Parents = m_StyleCache.Style;

      brick.RenderObject.DetectUrls = DetectUrls;
      // Converts the current text value with the field's font, color and alignment; the text is
      // left unchanged if it is already RTF.
      brick.RenderObject.Rtf = GetRichTextString(_text.Value, Font.Font, ForeColor, Align);
      
      brick.Bounds = m_RenderBounds;

      return brick;
    }

    //----------------------------------------------------------------------
    internal override void InternalRefreshBrick(FieldBrickBase brick)
    {
      // Refreshing only re-parents the style when the cache has to be rebuilt; otherwise the brick
      // keeps the style it already has.
      if (m_StyleCache.Style == null)
      {
        InitStyle();
        brick.RenderObject.Style.Parents = m_StyleCache.Style;
      }
    }
    #endregion

    //----------------------------------------------------------------------
    #region ** internal implementation
    //---------------------------------------
    internal override double GetContentAutoHeight(double width)
    {
      // Measures with the report's measurement graphics and the same inputs used in
      // InternalBuildBrick.
      return GetRtfHeight(_text.Value, width, ParentReport.MeasureGraphics, DetectUrls, Font.Font, ForeColor, Align);
    }

    //----------------------------------------------------------------------
    internal override double GetContentAutoWidth(double height)
    {
      // Width never depends on the content; the current client width is returned whatever height
      // is given.
      return GetClientWidth();
    }

    //----------------------------------------------------------------------
    internal override void GetContentAutoSize(out double width, out double height)
    {
      // The width is fixed first, then the height is measured at that width.
      width = GetClientWidth();
      height = GetRtfHeight(_text.Value, width, ParentReport.MeasureGraphics, DetectUrls, Font.Font, ForeColor, Align);
    }
    #endregion

    //----------------------------------------------------------------------
    #region ** public properties

    //----------------------------------------------------------------------
    [C1Category("Data")]
    [C1Description("RtfField.Text", "The RTF text.")]
    public ScriptStringValue Text
    {
      get { return _text; }
      set
      {
        // Assigning the same instance does nothing. Otherwise the value is copied into the
        // existing _text through SetProp, and a change is raised only when SetProp reports one.
        if (ReferenceEquals(_text, value))
          return;
        if (_text.SetProp(value))
          OnPropertyChanged();
      }
    }

    //----------------------------------------------------------------------
    [DefaultValue(c_DefDetectUrls)]
    [C1Category("Behavior")]
    [C1Description("RtfField.DetectUrls", "Indicate whether URLs will be automatically formatted.")]
    public bool DetectUrls
    {
      get { return GetFlag(c_flgDetectUrls); }
      set
      {
        // Setting the same value does nothing, so OnPropertyChanged fires only on a real change;
        // Align and ForeColor below work the same way.
        if (DetectUrls == value)
          return;

        SetFlag(c_flgDetectUrls, value);

        OnPropertyChanged();
      }
    }

    //----------------------------------------------------------------------
    [DefaultValue(c_DefAlign)]
    [C1Category("Appearance")]
    [C1Description("RtfField.Align", "Specifies how text is aligned within the field. Used only if the field's text is not enclosed in RTF begin/end tags \"{\\rtf1\" and \"}\".")]
    public FieldAlignEnum Align
    {
      get
      {
        return _align;
      }
      set
      {
        if (_align == value)
          return;

        _align = value;

        OnPropertyChanged();
      }
    }

    //----------------------------------------------------------------------
    [DefaultValue(typeof(Color), c_DefForeColorStr)]
    [C1Category("Appearance")]
    [C1Description("RtfField.ForeColor", "The text color. Used only if the field's text is not enclosed in RTF begin/end tags \"{\\rtf1\" and \"}\".")]
    public Color ForeColor
    {
      get
      {
        return _foreColor;
      }
      set
      {
        if (_foreColor == value)
          return;

        _foreColor = value;

        OnPropertyChanged();
      }
    }

    //----------------------------------------------------------------------
    [C1Category("Appearance")]
    [C1Description("RtfField.Font", "The text font. Used only if the field's text is not enclosed in RTF begin/end tags \"{\\rtf1\" and \"}\".")]
    public FontHolder Font
    {
      get
      {
        return _font;
      }
      set
      {
        // The holder is copied into and not replaced, so the FontChanged subscription stays
        // attached; a change is raised only when AssignFrom returns true.
        if (!_font.AssignFrom(value))
          return;
        OnPropertyChanged();
      }
    }
    #endregion

    //----------------------------------------------------------------------
    #region ** implementation
    //----------------------------------------------------------------------
    public override void AssignFrom(ReportObject source, bool assignName)
    {
      base.AssignFrom(source, assignName);

      // Only RtfField sources copy the RTF-specific settings, and any other ReportObject gets just
      // the base assignment. Align and color are written to the fields directly, without change
      // notifications.
      var source1 = source as RtfField;
      if (source1 != null)
      {
        _text.SetProp(source1.Text);
        _align = source1._align;
        _foreColor = source1._foreColor;
        _font.AssignFrom(source1._font);
      }
    }
    #endregion
  }
}
