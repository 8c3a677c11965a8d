/*
 * A single text run inside a ParagraphField. Its value comes from Text, which holds a literal or a
 * script expression, and is formatted with Format under the report culture; it is drawn with its
 * own fore color and font. When the item is attached to a field, its font gets the field font as
 * parent. Rendering produces a RenderParagraphValue whose style is built lazily from a cache keyed
 * on color and font; color, font and format changes reset that cache. If the expression depends on
 * two-pass identifiers, a second-pass renderer is queued to re-evaluate it and update the same
 * value object later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.C1Document.Util;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using C1.Win.Interop;
using C1.Win.FlexReport.ScriptEngine;
using SmartAssembly.Attributes;
namespace C1.Win.FlexReport
{
  public class ParagraphText : ParagraphItem
  {
    /// <summary>
    /// The string form of the default, used by the DefaultValue attribute on ForeColor; it must
    /// name the same color as c_DefForeColor.
    /// </summary>
    private const string c_DefForeColorStr = "Black";
    private static readonly Color c_DefForeColor = C1Colors.Black;
    private Color _foreColor;
    private FontHolder _font;
    private ScriptObjectValue _text;
    private string _format;
    private static readonly ParagraphText.PropsTable s_PropsTable = new ParagraphText.PropsTable();
    /// <summary>
    /// A separate table that lists only the data properties Text and Format; the full table adds
    /// ForeColor and Font.
    /// </summary>
    private static readonly ParagraphText.DataPropsTable s_DataPropsTable = new ParagraphText.DataPropsTable();

    public ParagraphText()
    {
      this._text = new ScriptObjectValue()
      {
        Owner = (ReportObject) this
      };
      // The font is created without a parent; the Owner setter supplies one. Its change events
      // raise a property change for the item and drop its cached style.
      this._font = new FontHolder((FontHolder) null);
      this._font.PropertyChanged += new PropertyChangedEventHandler(this.FontChanged);
      this._text = new ScriptObjectValue()
      {
        Owner = (ReportObject) this
      };
      this._foreColor = ParagraphText.c_DefForeColor;
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeFont()
    {
      return this._font.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    public void ResetFont()
    {
      this._font.Reset();
    }

    internal override IC1PropsTable GetPropsTable()
    {
      return (IC1PropsTable) ParagraphText.s_PropsTable;
    }

    internal override IC1PropsTable GetDataPropsTable()
    {
      return (IC1PropsTable) ParagraphText.s_DataPropsTable;
    }

    private void FontChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged();
      this.ResetStyle();
    }

    /// <summary>
    /// Reads the current Text value and formats it with Format under the report's culture, so a
    /// ParentReport must be available.
    /// </summary>
    private void GetText(out string text, out object value)
    {
      value = this._text.Value;
      text = C1.Win.C1Document.Utils.FormatValueC1Report(this.Format, this.ParentReport.ActualCulture, value);
    }

    internal void SetForeColor(Color value)
    {
      this._foreColor = value;
      this.ResetStyle();
    }

    internal override void ResetState()
    {
      base.ResetState();
      this._text.ResetValue();
    }

    internal override void AfterRender()
    {
      base.AfterRender();
      this._text.Deinit();
    }

    internal override string GetText()
    {
      object obj;
      string text;
      this.GetText(out text, out obj);
      return text;
    }

    internal override C1TextFormat? GetTextFormat()
    {
      return new C1TextFormat?(FieldBase.GetMeasurementTextFormat(this.ParentReport, this.Font, new bool?()));
    }

    /// <summary>
    /// The key combines the base item key with the fore color and the resolved font. TextStyleKey
    /// compares and hashes all three.
    /// </summary>
    private void InitStyle()
    {
      ParagraphText.TextStyleKey key = new ParagraphText.TextStyleKey();
      this.BuildStyleKey((ParagraphItem.StyleKey) key);
      key.ForeColor = this.ForeColor;
      key.Font = this.Font.Font;
      this.m_StyleCache.BuildStyle((StyleKeyBase) key);
    }

    /// <summary>
    /// Builds one paragraph value that uses the cached style as its parent and holds the current
    /// value and formatted text. When the expression depends on two-pass identifiers and the script
    /// context prepares a second pass, a SecondPassRenderer is queued on the master report. It
    /// carries the compiled expression, the fragment, this same value object and the returned tags,
    /// so the text can be replaced after the first pass.
    /// </summary>
    internal override RenderParagraphObject InternalBuildParagraphObject(RenderParagraphFragment rpf)
    {
      RenderParagraphValue renderParagraphValue = new RenderParagraphValue();
      if (this.m_StyleCache.Style == null)
        this.InitStyle();
      renderParagraphValue.Style.Parents = this.m_StyleCache.Style;
      object obj;
      string text;
      this.GetText(out text, out obj);
      renderParagraphValue.SetValue(obj, text, this.Format);
      string tags;
      if (this._text.DependOnTwoPassIdentifiers && this.ParentReport.ScriptContext.PrepareForSecondPass(this._text.CompiledExpression, new ReportFirstPassPosition(rpf, this.ParentReport.CurrentGroupPageInfo), this.ParentReport.MasterReport.ScriptEngine, out tags))
        this.ParentReport.MasterReport.AddSecondPassRenderer((ISecondPassRenderer) new ParagraphText.SecondPassRenderer()
        {
          Expression = this._text.CompiledExpression,
          RenderFragment = rpf,
          ParagraphValue = renderParagraphValue,
          TagsString = tags
        });
      return (RenderParagraphObject) renderParagraphValue;
    }

    /// <summary>
    /// Updates an existing value object in place, and reassigns its style parent only when the
    /// style had to be rebuilt. Unlike building, this queues no second-pass renderer.
    /// </summary>
    internal override void RefreshParagraphObject(RenderParagraphObject po)
    {
      RenderParagraphValue renderParagraphValue = (RenderParagraphValue) po;
      if (this.m_StyleCache.Style == null)
      {
        this.InitStyle();
        renderParagraphValue.Style.Parents = this.m_StyleCache.Style;
      }
      object obj;
      string text;
      this.GetText(out text, out obj);
      renderParagraphValue.SetValue(obj, text, this.Format);
    }

    /// <summary>
    /// Attaching the item makes the owner's font the parent of this item's font, and detaching
    /// clears that parent. The collection sets this on add, remove and clear.
    /// </summary>
    public override ParagraphField Owner
    {
      get
      {
        return base.Owner;
      }
      set
      {
        base.Owner = value;
        this._font.Parent = value == null ? (ReportObject) null : (ReportObject) value.Font;
      }
    }

    [C1Description("ParagraphText.ForeColor", "Specifies the text color.")]
    [C1Category("Appearance")]
    [DefaultValue(typeof (Color), c_DefForeColorStr)]
    public Color ForeColor
    {
      get
      {
        return this._foreColor;
      }
      set
      {
        // Setting the same color returns early, so no change event is raised.
        if (this._foreColor == value)
          return;
        this.SetForeColor(value);
        this.OnPropertyChanged();
      }
    }

    [C1Description("ParagraphText.Font", "Specifies the text font.")]
    [C1Category("Appearance")]
    public FontHolder Font
    {
      get
      {
        return this._font;
      }
      // The given font is copied into the existing holder instead of replacing it, so the change
      // handler and parent link are kept. Events fire only when AssignFrom reports a change.
      set
      {
        if (!this._font.AssignFrom((ReportObject) value))
          return;
        this.ResetStyle();
        this.OnPropertyChanged();
      }
    }

    [C1Description("ParagraphText.Text", "Text or expression yielding the text of the item.")]
    [C1Category("Data")]
    public ScriptObjectValue Text
    {
      get
      {
        return this._text;
      }
      // Assigning the same instance is ignored. Otherwise the value is copied into the existing
      // holder through SetProp, and both the general and the data change events fire only when
      // SetProp reports a change.
      set
      {
        if ((object) this._text == (object) value)
          return;
        if (this._text.SetProp(value))
        {
          this.OnPropertyChanged();
          this.OnDataPropertyChanged();
        }
      }
    }

    [DefaultValue(null)]
    [C1Description("ParagraphText.Format", "String used to format the item value.")]
    [C1Category("Appearance")]
    public string Format
    {
      get
      {
        return this._format;
      }
      set
      {
        // Format changes both how the text is shown and what data is produced, so it resets the
        // style and raises both change events.
        if (this._format == value)
          return;
        this._format = value;
        this.ResetStyle();
        this.OnPropertyChanged();
        this.OnDataPropertyChanged();
      }
    }

    /// <summary>
    /// Font and Text are copied into the existing holders, so their owner and handler wiring stays
    /// in place. The direct field writes made here raise no change events.
    /// </summary>
    public override void AssignFrom(ReportObject source, bool assignName)
    {
      base.AssignFrom(source, assignName);
      ParagraphText paragraphText = source as ParagraphText;
      if (paragraphText == null)
        return;
      this._foreColor = paragraphText._foreColor;
      this._font.AssignFrom((ReportObject) paragraphText._font);
      this._text.AssignFrom((ReportObject) paragraphText._text);
      this._format = paragraphText._format;
    }

    internal class DataPropsTable : ParagraphItem.DataPropsTable<ParagraphText>
    {
      private const string c_Text = "Text";
      private const string c_Format = "Format";

      public DataPropsTable()
      {
        this.RegisterProp("Text", (C1PropsTable<ParagraphText>.WriteDelegate) ((w, o) =>
        {
          // Text is written only when its holder reports something to serialize, and Format only
          // when it is neither null nor empty.
          if (!o._text.ShouldSerialize((object) null))
            return;
          w.WriteObject("Text", (IC1Serializable) o._text, false, false);
        }), (C1PropsTable<ParagraphText>.ReadDelegate) ((r, o) => r.ReadObject((object) o._text, (Type) null)));
        this.RegisterProp("Format", (C1PropsTable<ParagraphText>.WriteDelegate) ((w, o) => w.WriteIfNotNullOrEmpty("Format", o._format)), (C1PropsTable<ParagraphText>.ReadDelegate) ((r, o) => o._format = r.ReadString()));
      }
    }

    internal class PropsTable : ParagraphItem.PropsTable<ParagraphText>
    {
      private const string c_ForeColor = "ForeColor";
      private const string c_Font = "Font";
      private const string c_Text = "Text";
      private const string c_Format = "Format";

      public PropsTable()
      {
        // ForeColor is written relative to the black default.
        this.RegisterProp("ForeColor", (C1PropsTable<ParagraphText>.WriteDelegate) ((w, o) => w.WriteColor("ForeColor", o._foreColor, ParagraphText.c_DefForeColor)), (C1PropsTable<ParagraphText>.ReadDelegate) ((r, o) => o._foreColor = r.ReadColor()));
        this.RegisterProp("Font", (C1PropsTable<ParagraphText>.WriteDelegate) ((w, o) =>
        {
          if (!o.ShouldSerializeFont())
            return;
          w.WriteFont("Font", o._font);
        }), (C1PropsTable<ParagraphText>.ReadDelegate) ((r, o) => r.ReadFont(o._font)));
        this.RegisterProp("Text", (C1PropsTable<ParagraphText>.WriteDelegate) ((w, o) =>
        {
          if (!o._text.ShouldSerialize((object) null))
            return;
          w.WriteObject("Text", (IC1Serializable) o._text, false, false);
        }), (C1PropsTable<ParagraphText>.ReadDelegate) ((r, o) => r.ReadObject((object) o._text, (Type) null)));
        this.RegisterProp("Format", (C1PropsTable<ParagraphText>.WriteDelegate) ((w, o) => w.WriteIfNotNullOrEmpty("Format", o._format)), (C1PropsTable<ParagraphText>.ReadDelegate) ((r, o) => o._format = r.ReadString()));
      }
    }

    /// <summary>
    /// A key for the style cache. Equals and GetHashCode add fore color and font to the base key's
    /// fields, so keys that differ in either of these compare as different.
    /// </summary>
    private class TextStyleKey : ParagraphItem.StyleKey
    {
      public Color ForeColor;
      public Font Font;

      public override void BuildStyle(Style style)
      {
        base.BuildStyle(style);
        style.ForeColor = this.ForeColor;
        StyleKeyBase.ApplyFont(this.Font, style);
      }

      public override bool Equals(object obj)
      {
        ParagraphText.TextStyleKey textStyleKey = obj as ParagraphText.TextStyleKey;
        return textStyleKey != null && base.Equals(obj) && C1Colors.AreColorsEqual(this.ForeColor, textStyleKey.ForeColor) && this.Font.Equals((object) textStyleKey.Font);
      }

      public override int GetHashCode()
      {
        return base.GetHashCode() ^ this.ForeColor.ToArgb() ^ this.Font.GetHashCode();
      }
    }

    /// <summary>
    /// Queued on the master report for the second pass. It evaluates the compiled expression again
    /// and overwrites the value object built during the first pass.
    /// </summary>
    private class SecondPassRenderer : ISecondPassRenderer
    {
      public Expression Expression;
      public RenderParagraphFragment RenderFragment;
      public RenderParagraphValue ParagraphValue;
      public string TagsString;

      /// <summary>
      /// If evaluation fails, the first-pass text is kept. The value's own Format is reused with
      /// the master report's culture. Non-empty tags attach page numbering info to the value, with
      /// the tags as its format string.
      /// </summary>
      public void Render(C1FlexReport masterReport)
      {
        object o;
        if (!masterReport.ScriptContext.Evaluate(this.Expression, (object) null, out o))
          return;
        string text = C1.Win.C1Document.Utils.FormatValueC1Report(this.ParagraphValue.Format, masterReport.ActualCulture, o);
        this.ParagraphValue.SetValue(o, text, this.ParagraphValue.Format);
        if (string.IsNullOrEmpty(this.TagsString))
          return;
        this.ParagraphValue.SpecialInfo = (SpecialInfo) new PageNumberingInfo()
        {
          FormatString = this.TagsString
        };
      }
    }
  }
}
