/*
 * Acts as the designer-side wrapper for a report field and as the base for the per-kind field
 * designers. The static factory picks a subclass by testing the field's runtime type. The base
 * class answers the text-style, in-place-editing and subreport queries with null, false or no-op
 * defaults, which subclasses override. Protected helpers paint placeholder content for barcodes,
 * images and subreports into the field's pixel content bounds, with text measured in a clipped
 * text layout. Other helpers build CalviNix items whose host-service calls return quietly when the
 * host lacks the needed service.
 */
using System;
using System.Linq;
using C1.Win.FlexReport;
using System.Windows.Forms;
using C1.Win.Command;
using System.Drawing;
using C1.Win.Interop;
using C1.Win.Chart;
using C1.Win.Document;
using C1.Win.Document.Util;
using System.Reflection;
using System.IO;

using Rect = C1.Win.Interop.Rect;

namespace C1.Win.FlexReport.FlexDesigner
{
  internal class FieldBaseDesigner : VisualObjectDesigner
  {
    /// <summary>
    /// The type tests run in order and the first match wins, so a field that passes more than one
    /// test gets the earliest designer listed. A field that matches none falls back to a plain
    /// FieldBaseDesigner.
    /// </summary>
    public static FieldBaseDesigner MakeFieldDesigner(C1FlexReportDesigner owner, FieldBase field)
    {
      if (field is Field)
        return new FieldDesigner(owner, (Field)field);

      if (field is TextField)
        return new TextFieldDesigner(owner, (TextField)field);

      if (field is ParagraphField)
        return new ParagraphFieldDesigner(owner, (ParagraphField)field);

      if (field is RtfField)
        return new RtfFieldDesigner(owner, (RtfField)field);

      if (field is ImageField)
        return new ImageFieldDesigner(owner, (ImageField)field);

      if (field is BarCodeField)
        return new BarCodeFieldDesigner(owner, (BarCodeField)field);

      if (field is ChartField)
        return new ChartFieldDesigner(owner, (ChartField)field);

      if (field is ShapeField)
        return new ShapeFieldDesigner(owner, (ShapeField)field);

      if (field is SubreportField)
        return new SubreportFieldDesigner(owner, (SubreportField)field);

      if (field is CheckBoxField)
        return new CheckBoxFieldDesigner(owner, (CheckBoxField)field);

      if (field is FlexChartField)
        return new FlexChartFieldDesigner(owner, (FlexChartField)field);

      return new FieldBaseDesigner(owner, field);
    }

    public FieldBaseDesigner(C1FlexReportDesigner owner, FieldBase field)
      : base(owner, field)
    { }

    public FieldBase Field
    {
      // The field given to the constructor is passed to the base as the visual, so this cast
      // recovers it with its field type.
      get { return (FieldBase)_visual; }
    }

    public virtual void CopyStyleFrom(FieldBase source)
    {
      Field.Background = source.Background;
      // Border settings are copied through AssignFrom on this field's own border, rather than by
      // setting this field to use the source's border object.
      Field.Border.AssignFrom(source.Border);
      Field.MarginLeft = source.MarginLeft;
      Field.MarginTop = source.MarginTop;
      Field.MarginRight = source.MarginRight;
      Field.MarginBottom = source.MarginBottom;
    }

    public virtual bool IsDataBound
    {
      get { return false; }
    }

    public override string Description
    {
      get { return Strings.FieldDesigners.FieldBase.Description; }
    }

    public virtual ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
    {
      return null; //base class field doesn't have expression
    }

    public virtual bool SupportsInPlaceTextEditing
    {
      get { return false; }
    }

    public virtual void SetupInPlaceTextEditor(FieldEditor editor)
    { }

    public virtual string InPlaceText
    {
      // With the default getter returning null and the setter ignoring its value, in-place text
      // does nothing unless a subclass overrides it.
      get { return null; }
      set { }
    }

    public virtual bool CanSetTextStyles
    {
      get { return false; }
    }

    public virtual void SetFontName(string fontName)
    { }

    public virtual void SetFontSize(float size, bool absolute)
    { }

    public virtual void SetFontStyle(bool? bold, bool? italic, bool? underline)
    { }

    public virtual void SetForeColor(Color foreColor)
    { }

    public virtual void SetTextAlign(FieldAlignEnum align, bool horizontal, bool vertical)
    { }

    public virtual void SetSubreport(C1FlexReport subreport)
    { }

    public virtual string GetFontName()
    {
      return null;
    }

    public virtual float? GetFontSize()
    {
      return null;
    }

    public virtual void GetFontStyle(out bool? bold, out bool? italic, out bool? underline)
    {
      // Null for all three means no style is known, which lets callers tell "unknown" apart from
      // an explicit false.
      bold = italic = underline = null;
    }

    public virtual Color? GetForeColor()
    {
      return null;
    }

    public virtual DesignerUtil.TextAlignHorz? GetTextAlignHorz()
    {
      return null;
    }

    public virtual C1FlexReport GetSubreport()
    {
      return null;
    }

    public override Thickness GetPadding()
    {
      // Builds the padding from the four field margins in the order left, top, right, bottom.
      return new Thickness(Field.MarginLeft, Field.MarginTop, Field.MarginRight, Field.MarginBottom);
    }

    public static void SetControlForeBackColors(FieldBase field, Color textColor, Control control)
    {
      // Maps a brush to one representative colour: a solid brush gives its colour, and a gradient
      // gives the mix of its two colours. Any other brush, including null, gives opaque white.
      Func<C1Brush, Color> backColorIdentifier = (b) =>
      {
        if (b is C1SolidBrush)
          return ((C1SolidBrush)b).Color;

        if (b is C1GradientBrush)
          return Koler.MixColors(((C1GradientBrush)b).Color1, ((C1GradientBrush)b).Color2);

        return Color.White;
      };

      try
      {
        Color backColor = backColorIdentifier(field.Background);

        // A fully transparent field background falls back to the subsection's background, then to
        // the section's. For example, a transparent field on a subsection with an opaque grey
        // solid brush gives the editor that grey.
        if (backColor.A == 0)
        {
          Section section = field.ParentReport.Sections[field._section];
          SubSection subSection = section.SubSections[field._subSectionIndex];
            
          backColor = backColorIdentifier(subSection.Background);
          if (backColor.A == 0)
            backColor = backColorIdentifier(section.Background);
        }

        // Alpha is removed from both colours so the control paints opaque colours and the
        // comparison below ignores transparency.
        backColor = Koler.NoAlpha(backColor);
        Color foreColor = Koler.NoAlpha(textColor);

        // If the text colour would match the background, the code forces black on white so the
        // text stays readable.
        if (!Koler.SameColors(backColor, foreColor))
        {
          control.BackColor = backColor;
          control.ForeColor = foreColor;
        }
        else
        {
          control.BackColor = Color.White;
          control.ForeColor = Color.Black;
        }
      }
      catch
      { }
    }

    protected void SetupInPlaceTextEditor(FieldEditor editor, FontHolder font, Color textColor)
    {
      try
      {
        // The font is copied before scaling so that the field's own FontHolder keeps its size.
        FontHolder scaledFont = new FontHolder(font, font == null ? null : (Font)font);
        // The editor sits over the zoomed canvas, so the font size follows the zoom; for example,
        // 10 points at zoom 1.5 becomes 15.
        scaledFont.Size *= _owner.ZoomFactor;

        editor.Font = scaledFont;

        //set backcolor if possible, otherwise white
        SetControlForeBackColors(this.Field, textColor, editor);
      }
      catch
      { }
    }

    protected string GetDataboundDesc()
    {
      if (IsDataBound)
        return Strings.FieldDesigners.Common.Databound;

      return Strings.FieldDesigners.Common.Static;
    }

    //the drawing code is similar to TextBoxField's one
    protected void DrawBarCodeContent(C1DXGraphics graphics, ref VisualDrawParams vdp, string s,
                                      BarCodeEnum barCode, BarcodeOptions barcodeOptions,
                                      FontHolder fh, Color foreColor, PictureAlignEnum align,
                                      bool rightToLeft)
    {
      // With no barcode type, nothing is drawn, not even the text.
      if (barCode == BarCodeEnum.None)
        return;

      // The text format built from the font and colour goes to the renderer together with the
      // field's content bounds in pixels.
      C1TextFormat tf = GetTextFormat(fh, foreColor);
      BarcodeExRenderer bcr = new BarcodeExRenderer(graphics, barcodeOptions, tf, UnitTypeEnum.Pixel, false,
                                                    Field.ActualRightToLeft);

      BarcodeAlign ha, va;
      // A single picture alignment value is split into separate horizontal and vertical barcode
      // alignments.
      Utils.PictureAlignToBarCodeAlign(align, out ha, out va);

      bcr.Draw(vdp.ContentBoundsPx, s, Utils.BarCodeEnumToCodeType(barCode), ha, va, null);
    }

    protected void DrawImageContent(C1DXGraphics graphics, ref VisualDrawParams vdp, Image image,
                                    PictureHolder pictureHolder,
                                    PictureScaleEnum pictureScale, PictureAlignEnum pictureAlign, Color foreColor)
    {
      ImageAlign imageAlign = Utils.PicturePropsToImageAlign(pictureScale, pictureAlign);

      // A real image is drawn on its own. With neither an image nor a holder, the content stays
      // empty.
      if (image != null)
      {
        graphics.DrawImage(new C1Image(image), vdp.ContentBoundsPx, vdp.ContentBoundsPx, imageAlign);
        return;
      }
      else if (pictureHolder == null)
      {
        return;
      }

      // When there is only a holder, the embedded default picture is drawn first, and text
      // describing the holder's source is laid over it.
      Image defaultImage = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("C1.Win.FlexReport.Images.PictureHolderDefaultImage.png"));
      graphics.DrawImage(new C1Image(defaultImage), vdp.ContentBoundsPx, vdp.ContentBoundsPx, imageAlign);

      //NOTE: NOT the same code as TextBoxFields's one, because here we have C1Graphics instead of simple System.Drawing.Graphics

      C1TextFormat tf1 = new C1TextFormat();
      tf1.FontName = Field.ParentReport.Font.Font.Name;
      tf1.FontSize = 11;
      tf1.FontStyle = C1FontStyle.Normal;
      tf1.FontWeight = C1FontWeight.Normal;
      tf1.ForeColor = foreColor;
      tf1.TextDecoration = C1TextDecoration.None;
      tf1.FontStretch = C1FontStretch.Normal;
      tf1.Culture = Field.ParentReport.ActualCulture;

      tf1.BackColor = C1Colors.Transparent;

      C1TextLayout tl = graphics.TextLayout;

      // The text is left-aligned and vertically centred within the content bounds.
      BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height,
                      AlignHorzEnum.Left, AlignVertEnum.Center, WritingMode.LeftToRightTopToBottom, Field.ActualRightToLeft,
                      true, 100, 0);

      C1TextFormat tf2 = tf1;
      tf2.FontWeight = C1FontWeight.Bold;
      // Each case adds a caption line in normal weight, followed by the holder's string value in
      // bold. A holder type outside these four cases adds no text.
      switch (pictureHolder.Type)
      {
        case PictureHolderType.Expression:
          tl.AddText(Strings.FieldDesigners.ImageField.Expression + "\r\n", tf1);
          tl.AddText(pictureHolder.StrValue, tf2);
          break;
        case PictureHolderType.File:
          tl.AddText(Strings.FieldDesigners.ImageField.File + "\r\n", tf1);
          tl.AddText(pictureHolder.StrValue, tf2);
          break;
        case PictureHolderType.Url:
          tl.AddText(Strings.FieldDesigners.ImageField.Url + "\r\n", tf1);
          tl.AddText(pictureHolder.StrValue, tf2);
          break;
        case PictureHolderType.Unknown:
          tl.AddText(Strings.FieldDesigners.ImageField.Unknown + "\r\n", tf1);
          tl.AddText(pictureHolder.StrValue, tf2);
          break;
      }

      // The clip keeps text that overflows from painting outside the field's content area.
      using (graphics.SetClip(vdp.ContentBoundsPx))
      {
        tl.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
      }
    }

    protected void DrawSubreportContent(C1.Win.Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp,
                                        C1FlexReport subreport, string filterExpression, ReportParameterValues parameterValues)
    {
      C1TextFormat tf1 = new C1TextFormat();
      tf1.FontName = this.Field.ParentReport.Font.Font.Name;
      tf1.FontSize = 11;
      tf1.FontStyle = C1FontStyle.Normal;
      tf1.FontWeight = C1FontWeight.Normal;
      tf1.ForeColor = C1Colors.Black;
      tf1.TextDecoration = C1TextDecoration.None;
      tf1.FontStretch = C1FontStretch.Normal;
      tf1.Culture = this.Field.ParentReport.ActualCulture;

      tf1.BackColor = C1Colors.Transparent;

      C1TextFormat tf2 = tf1;
      tf2.FontWeight = C1FontWeight.Bold;

      C1TextFormat tf3 = tf2;
      tf3.ForeColor = C1Colors.Red;

      C1TextLayout tl = graphics.TextLayout;

      BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height,
                      AlignHorzEnum.Left, AlignVertEnum.Center, WritingMode.LeftToRightTopToBottom, Field.ActualRightToLeft, 
                      true, 100, 0);

      tl.AddText(Strings.FieldDesigners.Field.SubreportText, tf1);

      // A missing subreport is shown as the "not specified" text in the red, bold format instead
      // of a report name.
      if (subreport == null)
      {
        tl.AddText(Strings.NotSpecified, tf3);
      }
      else
      {
        tl.AddText(subreport.ReportName, tf2);
      }

      // The filter line is added only for a non-empty expression.
      if (!string.IsNullOrEmpty(filterExpression))
      {        
        tl.AddText("\r\n" + Strings.FieldDesigners.Field.SubreportFilterText, tf1);
        tl.AddText(filterExpression, tf2);
      }

      // When there are parameter values, the count is written in bold and followed by the
      // formatted label; for example, three values give a bold "3" and then the label formatted
      // with 3.
      if (parameterValues != null && parameterValues.Count > 0)
      {
        tl.AddText("\r\n" + parameterValues.Count.ToString(), tf2);
        tl.AddText(string.Format(FlexDesigner.Strings.FieldDesigners.Field.SubreportParameterValues, parameterValues.Count), tf1);
      }

      using (graphics.SetClip(vdp.ContentBoundsPx))
      {
        tl.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
      }
    }

    protected CalviNix MakeLinkSubreportAction()
    {
      // The item carries only its caption; no Click handler is attached here.
      var link = new CalviNix() { Text = Strings.FieldDesigners.SubreportField.LinkSubreport };

      return link;
    }

    protected CalviNix MakeGoToSubreportAction()
    {
      var navigate = new CalviNix() { Text = Strings.FieldDesigners.SubreportField.GoToSubreport };

      return navigate;
    }

    protected void GoToSubreport(C1FlexReport subreport)
    {
      // Without host services, or without a subreport design service, navigation silently does
      // nothing.
      if (_owner.HostServices == null)
        return;
        
      ISubreportDesignService srd = _owner.HostServices.GetSubreportDesignService();
      if (srd == null)
        return;

      srd.GoToSubreport(subreport);
    }

    protected CalviNix MakeEditExpressionAction(object exprOwner, string exprName)
    {
      // Returns null when the host offers no script editor, so callers must be ready for no item.
      if (_owner.HostServices == null)
        return null;

      IScriptEditorService ses = _owner.HostServices.GetScriptEditorService();
      if (ses == null)
        return null;

      CalviNix c = new CalviNix() { Text = Strings.FieldDesigners.Common.EditExpression };
      c.Click += (s_, e_) => 
      {
        // The undo snapshot is taken before the editor opens, so that an accepted edit can be
        // undone as a single step.
        object undoState = _owner.Undo_CreateSavedState(true);

        object expressionResult;
        // The expression is identified by its owner object and name and is edited in the
        // report-script context against the report's data source.
        bool res = ses.EditScript(_owner.Report, _owner.Report.DataSourceName, ScriptEditorContextKind.ReportScript,
                                  exprOwner, exprName, null, true, out expressionResult);

        // A successful edit pushes the snapshot onto the undo stack; otherwise the snapshot is
        // discarded, so a cancelled edit leaves no undo entry.
        if (res)
          _owner.Undo_PushSavedState(undoState, true);
        else
          _owner.Undo_DiscardSavedState(undoState, true);
      };

      return c;
    }
  }
}
