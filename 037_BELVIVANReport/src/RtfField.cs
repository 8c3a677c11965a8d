/*
 * Lets a report field hold formatted text, stored as a script-evaluated string that is either
 * ready RTF or plain text converted to RTF. The static helpers turn plain text into RTF in three
 * steps: GetRtfCode escapes the characters, BuildRichText loads the result into a C1RichText and
 * applies the field's color, font and alignment, and GetRichTextString returns the finished RTF
 * string. At render time InternalBuildBrick evaluates the text, builds the styled brick and
 * attaches it to the parent sub-section. GetRtfHeight measures that same built text for
 * auto-sizing. A single static PropsTable pairs each property name with its writer and reader for
 * serialization.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Report.Serialization;
using BELVIVAN.Report.Util;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using System.Windows.Media;

namespace BELVIVAN.Report
{
  /// <summary>
  /// Represents a field that is rendered as a portion of formatted text (RTF).
  /// </summary>
  /// <remarks><see cref="RtfField"/> class represents "RTF" field type.
  /// This field allows including formatted text in report layout at design time.
  /// The text can be bound to a <see cref="DataTable"/> field in data source.
  /// At run time, both report layout and data source are combined to produce
  /// the formatted text in rendered report.
  /// <para>Besides the <see cref="FieldBase.ExprBinding"/> property inherited
  /// from the base <see cref="FieldBase"/> class, <see cref="RtfField"/> class provides
  /// <see cref="Text"/> property that specifies expression binding for content of the field.
  /// </para>
  /// </remarks>
  public class RtfField : FieldBase
  {
    /// <summary>
    /// Creates a new instance of the <see cref="RtfField"/> class.
    /// </summary>
    public RtfField()
    {
      // The field keeps this one ScriptStringValue instance for its whole life, with Owner
      // pointing back at the field; the Text setter and AssignFrom pass new content into it rather
      // than replacing it.
      _text = new ScriptStringValue { Owner = this };
      SetFlag(c_flgDetectUrls, c_DefDetectUrls);
      _foreColor = c_DefForeColor;
      _font = new FontHolder(null, null);
      // Subscribed once here; because the Font setter assigns into this same holder, the
      // subscription stays valid after any later font change.
      _font.PropertyChanged += FontChanged;
    }

    private const bool c_DefDetectUrls = true;
    internal const FieldAlignEnum c_DefAlign = FieldAlignEnum.General;
    internal static readonly Color c_DefForeColor = ColorEx.Black;
    private const string c_DefForeColorStr = "Black";
    /// <summary>
    /// Value 2; DetectUrls is stored as this bit in the inherited flag word instead of in a field
    /// of its own.
    /// </summary>
    private const int c_flgDetectUrls = 1 << 1;
    /// <summary>
    /// Value 4, the next bit above the one this class uses.
    /// </summary>
    internal const int c_flgMax = 1 << 2;

    internal Color _foreColor;
    private FontHolder _font;
    internal FieldAlignEnum _align = FieldAlignEnum.General;
    private ScriptStringValue _text;

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeFont()
    {
      // Follows the ShouldSerializeX/ResetX naming convention that System.ComponentModel looks up
      // by reflection for property grids and serializers; the holder itself decides whether the
      // font differs from its default.
      return _font.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetFont()
    {
      _font.Reset();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeText()
    {
        return _text.ShouldSerialize(null);
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetText()
    {
      _text.Clear();
    }

    /// <summary>
    /// Gets or sets an <see cref="System.Windows.Data.Expression"/> for binding a <see cref="FieldBase"/> to 
    /// data and calculate its value.
    /// </summary>
    public ScriptStringValue Text
    {
      get
      {
        return _text;
      }
      set
      {
        if (_text == value)
          return;
        // SetProp's return value decides whether a change is reported, so assigning equal content
        // raises no notification.
        if (_text.SetProp(value))
          OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether URLs should be processed as RTF links.
    /// </summary>
    [DefaultValue(c_DefDetectUrls)]
    public bool DetectUrls
    {
      get { return GetFlag(c_flgDetectUrls); }
      set
      {
        // Comparing with the getter first means a repeated assignment neither sets the flag nor
        // raises a change.
        if (DetectUrls == value)
          return;
        SetFlag(c_flgDetectUrls, value);
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a value that specifies the alignment of this <see cref="RtfField"/>.
    /// </summary>
    [DefaultValue(c_DefAlign)]
    public FieldAlignEnum Align
    {
      get { return _align; }
      set
      {
        if (_align == value)
          return;
        _align = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the text foreground color of the <see cref="RtfField"/>.
    /// </summary>
    [DefaultValue(typeof(Color), c_DefForeColorStr)]
    public Color ForeColor
    {
      get { return _foreColor; }
      set
      {
        if (_foreColor == value)
          return;
        _foreColor = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Specifies the <see cref="Font"/> for text rendered in <see cref="RtfField"/>.
    /// </summary>
    public FontHolder Font
    {
      get { return _font; }
      set
      {
        // The value is assigned into the existing holder; when AssignFrom reports no difference,
        // nothing is raised.
        if (!_font.AssignFrom(value))
          return;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Built once per type and shared by every RtfField, so the registrations below must not
    /// capture per-instance state.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    private sealed class PropsTable : PropsTable<RtfField>
    {
      private const string c_Text = "Text";
      private const string c_DetectUrls = "DetectUrls";
      private const string c_Align = "Align";
      private const string c_ForeColor = "ForeColor";
      private const string c_Font = "Font";

      public PropsTable()
      {
        RegisterProp(c_Text, (w, o) =>
        {
          // Text is written only when it has something to persist; on reading, the content goes
          // into the field's existing ScriptStringValue.
          if (o._text.ShouldSerialize(null))
            w.WriteObject(c_Text, o._text, false, false);
        }, (r, o) => r.ReadObject(o._text, null));
        RegisterProp(c_DetectUrls, (w, o) => w.WriteBool(c_DetectUrls, o.DetectUrls, c_DefDetectUrls),
          (r, o) => r.ReadFlag(ref o._flags, c_flgDetectUrls));
        RegisterProp(c_Align, (w, o) => w.WriteEnum(c_Align, o._align, FieldAlignEnum.General),
          (r, o) => o._align = r.ReadEnum<FieldAlignEnum>());
        RegisterProp(c_ForeColor, (w, o) => w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor),
          (r, o) => o._foreColor = r.ReadColor());
        RegisterProp(c_Font, (w, o) =>
        {
          if (o.ShouldSerializeFont())
            w.WriteFont(c_Font, o._font);
        }, (r, o) => r.ReadFont(o._font));
      }
    }

    private void FontChanged(object sender, PropertyChangedEventArgs e)
    {
      // Besides reporting the change, ResetStyle runs because the font feeds the cached style,
      // which InternalBuildBrick and InternalRefreshBrick rebuild through InitStyle when
      // m_StyleCache.Style is null.
      OnPropertyChanged();
      ResetStyle();
    }

    internal static string GetRichTextString(string str, Document.Util.Font font, System.Windows.Media.Color foreColor, FieldAlignEnum align)
    {
      // Input that is already valid RTF is returned unchanged, so the font, color and alignment
      // arguments are ignored for it.
      if (C1RichText.ValidRtf(str))
        return str;
      // The temporary C1RichText is disposed as soon as its RTF has been read.
      using (var rtf = BuildRichText(str, font, foreColor, align))
      {
        return rtf.GetRtf();
      }
    }

    internal static string GetRtfCode(string value, bool replace = false)
    {
      StringBuilder sb = new StringBuilder();

      foreach (char a in value.ToCharArray())
      {
        // Backslash and braces are RTF syntax, so they get a backslash prefix and then reach the
        // final else, which appends the character itself; "a{b" becomes "a\{b".
        if (a == '\\' || a == '{' || a == '}')
          sb.Append('\\');

        // Tab and newline get their special forms only when replace is true; otherwise they fall
        // to the control-character branch, so a tab becomes "\'09".
        if (replace && a == '\t')
        {
          sb.Append('\\');
          sb.Append("tab");
          sb.Append(' ');
        }
        else if (replace && a == '\n')
        {
          sb.Append('\\');
          sb.Append("\'b6".ToCharArray());
        }
        else if (a < 32)
        {
          sb.Append('\\');
          sb.Append('\'');
          sb.Append(((int)a).ToString("x2"));
        }
        else if (a == (char)151)
        {
          sb.Append('\\');
          sb.Append("emdash".ToCharArray());
          sb.Append(' ');
        }
        else if (a == (char)150)
        {
          sb.Append('\\');
          sb.Append("endash".ToCharArray());
          sb.Append(' ');
        }
        else if (a == (char)149)
        {
          sb.Append('\\');
          sb.Append("bullet".ToCharArray());
          sb.Append(' ');
        }
        else if (a == (char)145)
        {
          sb.Append('\\');
          sb.Append("lquote".ToCharArray());
          sb.Append(' ');
        }
        else if (a == (char)146)
        {
          sb.Append('\\');
          sb.Append("rquote".ToCharArray());
          sb.Append(' ');
        }
        else if (127 < a)
        {
          // Characters 128 to 255 are encoded with the system default code page, and each
          // resulting byte is written as "\'hh".
          if (a <= 255)
          {
            // Char to byte
            var bytes = Encoding.Default.GetBytes(new char[] { a });
            for (int i = 0; i < bytes.Length; i++)
            {
              sb.Append('\\');
              sb.Append('\'');
              sb.Append(bytes[i].ToString("x2"));
            }
          }
          else
          {
            // char > 255 we insert unicode rtf tag
            sb.Append('\\');
            sb.Append('u');
            sb.Append(((short)a).ToString());
            sb.Append(' ');
            // Question mark character for replace
            // to be read if unicode not supported.
            sb.Append('?');
          }
        }
        else
          sb.Append(a);
      }
      return sb.ToString();
    }

    /// <summary>
    /// The caller owns the returned C1RichText and must dispose it, as GetRichTextString and
    /// GetRtfHeight do with using blocks.
    /// </summary>
    internal static C1RichText BuildRichText(string text, Document.Util.Font font, System.Windows.Media.Color foreColor, FieldAlignEnum align)
    {
      var richText = new C1RichText();

      if (C1RichText.ValidRtf(text))
      {
        // Ready RTF is loaded as-is, keeping its own formatting; only plain text receives the
        // field's color, font and alignment.
        richText.SetRtf(text);
      }
      else
      {
        text = GetRtfCode(text);
        // The text is passed by ref, so CheckRtf may rewrite it before it is loaded.
        C1RichText.CheckRtf(ref text);
        richText.SetRtf(text);

        // Selecting from 0 to -1 makes the following color, font and alignment calls apply to the
        // whole text.
        richText.SetSelection(0, -1);
        // The WPF color is converted to a System.Drawing color, alpha included.
        richText.SetForeColor(System.Drawing.Color.FromArgb(foreColor.A, foreColor.R, foreColor.G, foreColor.B));
        // The converted font is disposed once it has been applied.
        using (var winFont = font.ToWinFont())
        {
          richText.SetFont(winFont);
        }
        switch (align)
        {
          case FieldAlignEnum.CenterTop:
          case FieldAlignEnum.CenterBottom:
          case FieldAlignEnum.CenterMiddle:
            richText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Center);
            break;
          case FieldAlignEnum.JustTop:
          case FieldAlignEnum.JustBottom:
          case FieldAlignEnum.JustMiddle:
            richText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Justify);
            break;
          case FieldAlignEnum.RightTop:
          case FieldAlignEnum.RightBottom:
          case FieldAlignEnum.RightMiddle:
            richText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Right);
            break;
          // General and every Left alignment value end up left-aligned.
          default:
            richText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Left);
            break;
        }

        // The RTF produced after formatting is read out and loaded back, so the returned object
        // holds exactly that RTF text.
        string rtf = richText.GetRtf();
        richText.SetRtf(rtf);
      }

      return richText;
    }

    internal static double GetRtfHeight(string text, double width, GraphicsHolder measurementGraphics, bool detectUrls, Document.Util.Font font, System.Windows.Media.Color foreColor, FieldAlignEnum align)
    {
      using (var richText = BuildRichText(text, font, foreColor, align))
      {
        richText.DetectUrls = detectUrls;
        int startIndex = 0;
        double contentHeight = 0;
        while (true)
        {
          // The layout height is infinite, so only the width limits line breaking.
          var layout = new System.Windows.Rect(0, 0, Unit.Convert(width, UnitTypeEnum.Document, UnitTypeEnum.Document), double.PositiveInfinity);
          var measureResult = richText.DrawOrMeasure(measurementGraphics.Graphics, measurementGraphics.Graphics, layout, startIndex, -1, true);
          contentHeight += measureResult.BoundsRectTw.Height;
          // The loop stops once all characters fit or a pass fits none; the second test keeps text
          // that can never fit from looping forever.
          if (measureResult.AllCharsFitted || measureResult.FittedCharsCount <= 0)
            break;
          // Each further pass starts after the characters already measured, and the heights of all
          // passes are summed.
          startIndex += measureResult.FittedCharsCount;
        }
        return Unit.Convert(contentHeight, UnitTypeEnum.Document, UnitTypeEnum.Document);
      }
    }

    internal override void AfterRender()
    {
      base.AfterRender();
      // The evaluated script value is released after each render; ResetState below separately
      // clears the computed value.
      _text.Deinit();
    }

    internal override void ResetState()
    {
      base.ResetState();
      _text.ResetValue();
    }

    private void InitStyle()
    {
      StyleKey key = new StyleKey();
      BuildStyleKey(key);
      m_StyleCache.BuildStyle(key);
    }

    internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
    {
      // The brick's render object and fragment are added to the parent sub-section's child
      // collections, linking the brick into the rendered document tree.
      var brick = new RtfBrick(this);

      brick.RenderObject = new BELVIVAN.Document.RenderRtf();
      brick.RenderFragment = new BELVIVAN.Document.RenderRtfFragment(brick.RenderObject);

      subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
      subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

      brick.SplitHorzBehavior = SplitHorzBehavior;
      brick.SplitVertBehavior = SplitVertBehavior;
      // The shared style is built lazily on first use and becomes the parent style of the brick's
      // render object.
      if (m_StyleCache.Style == null)
        InitStyle();
      brick.RenderObject.Style.Parents = m_StyleCache.Style;
      // URL detection is set on the render object, because GetRichTextString does not apply it.
      brick.RenderObject.DetectUrls = DetectUrls;

      // _text.Value is the evaluated text, so bound data ends up in the brick's RTF.
      brick.RenderObject.Rtf = GetRichTextString(_text.Value, Font.Font, ForeColor, Align);

      brick.Bounds = m_RenderBounds;

      return brick;
    }

    internal override void InternalRefreshBrick(FieldBrickBase brick)
    {
      if (m_StyleCache.Style == null)
      {
        InitStyle();
        // A brick already built keeps its style parent until the cache is rebuilt; only then is
        // the parent reassigned.
        brick.RenderObject.Style.Parents = m_StyleCache.Style;
      }
    }

    internal override double GetContentAutoHeight(double width)
    {
      // Height is measured by building the same rich text that InternalBuildBrick renders, using
      // the current field settings.
      return GetRtfHeight(_text.Value, width, ParentReport.MeasureGraphics, DetectUrls, Font.Font, ForeColor, Align);
    }

    internal override double GetContentAutoWidth(double height)
    {
      // The height argument is ignored; the width is always the field's client width.
      return GetClientWidth();
    }

    internal override void GetContentAutoSize(out double width, out double height)
    {
      // Width is fixed first, and the height is then measured at that width.
      width = GetClientWidth();
      height = GetRtfHeight(_text.Value, width, ParentReport.MeasureGraphics, DetectUrls, Font.Font, ForeColor, Align);
    }

    /// <summary>
    /// Makes a copy of specified report object and assigns this report object its parameters.
    /// </summary>
    /// <param name="source">Source report object.</param>
    /// <param name="assignName">Flag, is Name property must be assigned.</param>
    public override void AssignFrom(ReportObject source, bool assignName)
    {
      base.AssignFrom(source, assignName);
      var rtf = source as RtfField;
      if (rtf != null)
      {
        // Values are copied into this field's own objects and fields directly, so no
        // property-change notification is raised here; if the source is not an RtfField, only the
        // base class's properties are assigned.
        _text.SetProp(rtf.Text);
        _align = rtf._align;
        _foreColor = rtf._foreColor;
        _font.AssignFrom(rtf._font);
      }
    }
  }
}
