/*
 * A report field whose content is an ordered list of paragraph items, rendered as one paragraph
 * made of runs that can each carry their own text, font and color. A fore color set on the field
 * overwrites the color of every text item, and a field font change resets every text item's font,
 * before the base class handles either change. Render lifecycle calls (before, after, reset) run
 * the base first and then each item. Building a brick creates a RenderParagraph with one content
 * object per item, in list order, and refreshing relies on that same order. Auto size comes from
 * feeding each item's text and format into the report's shared text layout.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.C1Document.Util;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
namespace C1.Win.FlexReport
{
  public class ParagraphField : TextFieldBase
  {
    /// <summary>
    /// Items belong to this field. The collection sets each added item's Owner to this field, which
    /// also makes the field font the parent of the item's font.
    /// </summary>
    private ParagraphItemCollection _content;
    /// <summary>
    /// One table is shared by all instances. Serialization uses it to read and write Content on top
    /// of the TextFieldBase properties.
    /// </summary>
    private static readonly ParagraphField.PropsTable s_PropsTable = new ParagraphField.PropsTable();

    public ParagraphField()
    {
      this._content = new ParagraphItemCollection(this);
    }

    internal override IC1PropsTable GetPropsTable()
    {
      return (IC1PropsTable) ParagraphField.s_PropsTable;
    }

    /// <summary>
    /// Every ParagraphText item receives the field color, so any color set earlier on a single item
    /// is replaced. ResetStyle drops each item's cached style so the next build uses the new color.
    /// </summary>
    internal override void SetForeColor(Color value)
    {
      foreach (ParagraphItem paragraphItem in (Collection<ParagraphItem>) this.Content)
      {
        ParagraphText paragraphText = paragraphItem as ParagraphText;
        if (paragraphText != null)
        {
          paragraphText.SetForeColor(value);
          paragraphText.ResetStyle();
        }
      }
      base.SetForeColor(value);
    }

    /// <summary>
    /// The item fonts have the field font as their parent, so each one is reset and its cached
    /// style is dropped before the base class reacts to the field font change.
    /// </summary>
    internal override void FontChanged(object sender, PropertyChangedEventArgs e)
    {
      foreach (ParagraphItem paragraphItem in (Collection<ParagraphItem>) this.Content)
      {
        ParagraphText paragraphText = paragraphItem as ParagraphText;
        if (paragraphText != null)
        {
          paragraphText.Font.Reset();
          paragraphText.ResetStyle();
        }
      }
      base.FontChanged(sender, e);
    }

    internal override void BeforeRender()
    {
      base.BeforeRender();
      foreach (ParagraphItem paragraphItem in (Collection<ParagraphItem>) this.Content)
        paragraphItem.BeforeRender();
    }

    internal override void AfterRender()
    {
      base.AfterRender();
      foreach (ParagraphItem paragraphItem in (Collection<ParagraphItem>) this.Content)
        paragraphItem.AfterRender();
    }

    /// <summary>
    /// Walks the backing list directly; this gives the same items as Content.
    /// </summary>
    internal override void ResetState()
    {
      base.ResetState();
      foreach (ParagraphItem paragraphItem in (ReportObjectList<ParagraphItem>) this._content)
        paragraphItem.ResetState();
    }

    protected internal override ReportObject CreateSame()
    {
      return (ReportObject) new ParagraphField();
    }

    /// <summary>
    /// Builds the cached field style from the base text key. Align is split into separate
    /// horizontal and vertical document alignments, which are written into the key.
    /// </summary>
    private void InitStyle()
    {
      TextFieldBase.TextStyleKeyBase key = new TextFieldBase.TextStyleKeyBase();
      this.BuildStyleKey(key);
      Utils.FieldAlignEnumToDocAlign(this.Align, null, out key.HorzAlign, out key.VertAlign);
      this.m_StyleCache.BuildStyle((StyleKeyBase) key);
    }

    /// <summary>
    /// Builds a TextBrick that wraps a new RenderParagraph and its fragment. Both are also added
    /// under the parent subsection's render object and fragment, so they become part of its render
    /// tree. Split behavior and image-splitting are copied from the field's settings. The paragraph
    /// style inherits from the field style, and each item then adds one paragraph object in list
    /// order; InternalRefreshBrick matches objects by that index.
    /// </summary>
    internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
    {
      TextBrick textBrick = new TextBrick((FieldBase) this);
      RenderParagraph renderParagraph = new RenderParagraph();
      RenderParagraphFragment paragraphFragment = new RenderParagraphFragment(renderParagraph);
      textBrick.RenderObject = (RenderObject) renderParagraph;
      textBrick.RenderFragment = (RenderFragment) paragraphFragment;
      subSectionBrick.RenderObject.ChildObjects.Add((RenderObject) renderParagraph);
      subSectionBrick.RenderFragment.ChildFragments.Add((RenderFragment) paragraphFragment);
      textBrick.SplitHorzBehavior = this.SplitHorzBehavior;
      textBrick.SplitVertBehavior = this.SplitVertBehavior;
      textBrick.SetHSplitAsImage(this.Align, this.m_WidthAutoCalculated, this.WritingMode);
      textBrick.SetVSplitAsImage(this.Align, this.m_HeightAutoCalculated, this.WritingMode);
      // The field style is built on first use and reused after that.
      if (this.m_StyleCache.Style == null)
        this.InitStyle();
      renderParagraph.Style.Parents = this.m_StyleCache.Style;
      foreach (ParagraphItem paragraphItem in (Collection<ParagraphItem>) this.Content)
      {
        RenderParagraphObject renderParagraphObject = paragraphItem.BuildParagraphObject(paragraphFragment);
        renderParagraph.Content.Add(renderParagraphObject);
      }
      textBrick.Bounds = this.m_RenderBounds;
      return (FieldBrickBase) textBrick;
    }

    /// <summary>
    /// Updates an existing brick in place instead of rebuilding it. The style parent is reassigned
    /// only when the style had to be rebuilt. Item i refreshes content object i, so the item list
    /// must have the same count and order it had when the brick was built.
    /// </summary>
    internal override void InternalRefreshBrick(FieldBrickBase brick)
    {
      if (this.m_StyleCache.Style == null)
      {
        this.InitStyle();
        brick.RenderObject.Style.Parents = this.m_StyleCache.Style;
      }
      RenderParagraph renderObject = (RenderParagraph) brick.RenderObject;
      for (int index = 0; index < this.Content.Count; ++index)
        this.Content[index].RefreshParagraphObject((RenderParagraphObject) renderObject.Content[index]);
    }

    /// <summary>
    /// A given width or height is passed to the layout as a maximum, converted to pixels, and is
    /// returned unchanged; only a missing dimension is measured and converted back to document
    /// units. With no items, a missing dimension comes back as 0. For example, with width 2.0 and
    /// no height, the text wraps within 2.0 units and autoHeight is the measured height.
    /// </summary>
    private void GetAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
    {
      if (this.Content.Count <= 0)
      {
        autoWidth = width.HasValue ? width.Value : 0.0;
        autoHeight = height.HasValue ? height.Value : 0.0;
      }
      else
      {
        C1DXTextMeasurementContext textMeasureContext = this.ParentReport.MeasureContext;
        C1TextLayout block = textMeasureContext.TextLayout;
        // The layout object is shared through MeasureContext, so it is cleared and every setting
        // is reassigned before each measurement.
        block.Clear();
        block.MaxWidth = width.HasValue ? new double?(textMeasureContext.ToPixelsX(width.Value, UnitTypeEnum.Document)) : new double?();
        block.MaxHeight = height.HasValue ? new double?(textMeasureContext.ToPixelsY(height.Value, UnitTypeEnum.Document)) : new double?();
        block.GdiCompatible = false;
        block.WordWrap = this.WordWrap;
        block.RightToLeft = this.ActualRightToLeft;
        block.NewParagraph = true;
        block.JustifyLastLine = false;
        block.LinesAlign = AlignVertEnum.Near;
        // LineSpacing is a percentage: a value of 150 becomes 1.5.
        block.LineSpacing = (double) this.LineSpacing / 100.0;
        // Measurement uses near alignment and zero indent whatever the field's Align is.
        block.TextAlign = AlignHorzEnum.Near;
        block.TextAngle = this.TextAngle;
        block.TextIndent = 0.0;
        block.WritingMode = this.WritingMode;
        foreach (ParagraphItem paragraphItem in (Collection<ParagraphItem>) this.Content)
        {
          // An item whose text is null is measured as empty text.
          string str = paragraphItem.GetText() ?? string.Empty;
          block.AddText(str, paragraphItem.GetTextFormat());
        }
        block.MeasureAutoSize();
        autoWidth = width.HasValue ? width.Value : textMeasureContext.FromPixelsX(block.Width, UnitTypeEnum.Document);
        autoHeight = height.HasValue ? height.Value : textMeasureContext.FromPixelsY(block.Height, UnitTypeEnum.Document);
      }
    }

    internal override double GetContentAutoHeight(double width)
    {
      double autoWidth;
      double autoHeight;
      this.GetAutoSize(new double?(width), new double?(), out autoWidth, out autoHeight);
      return autoHeight;
    }

    internal override double GetContentAutoWidth(double height)
    {
      double autoWidth;
      double autoHeight;
      this.GetAutoSize(new double?(), new double?(height), out autoWidth, out autoHeight);
      return autoWidth;
    }

    internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
    {
      this.GetAutoSize(new double?(), new double?(), out autoWidth, out autoHeight);
    }

    [Browsable(false)]
    public ParagraphItemCollection Content
    {
      get
      {
        return this._content;
      }
    }

    public override void AssignFrom(ReportObject source, bool assignName)
    {
      base.AssignFrom(source, assignName);
      ParagraphField paragraphField = source as ParagraphField;
      if (paragraphField == null)
        return;
      // Items are copied only when the source is also a ParagraphField.
      this._content.AssignFrom((IList) paragraphField._content);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetFont(string name, float? size, bool absSize, bool? bold, bool? italic, bool? underline, bool? strikeout, byte? gdiCharSet)
    {
      this.Font.SetFont(name, size, absSize, bold, italic, underline, strikeout, gdiCharSet);
      foreach (ParagraphItem paragraphItem in (Collection<ParagraphItem>) this.Content)
      {
        ParagraphText paragraphText = paragraphItem as ParagraphText;
        if (paragraphText != null && paragraphText.Font.ShouldSerialize())
        {
          paragraphText.Font.SetFont(name, size, absSize, bold, italic, underline, strikeout, gdiCharSet);
          paragraphText.ResetStyle();
        }
      }
      this.ResetStyle();
      this.OnPropertyChanged();
    }

    private class PropsTable : TextFieldBase.PropsTable<ParagraphField>
    {
      private const string c_Content = "Content";

      public PropsTable()
      {
        // Content is written only when it has at least one item. On read, items go into the
        // existing collection.
        this.RegisterProp("Content", (C1PropsTable<ParagraphField>.WriteDelegate) ((w, o) =>
        {
          if (o._content.Count <= 0)
            return;
          w.WriteCollection("Content", (ICollection) o._content, false, false, false, true);
        }), (C1PropsTable<ParagraphField>.ReadDelegate) ((r, o) => r.ReadCollection((IList) o._content, (System.Type) null)));
      }
    }
  }
}
