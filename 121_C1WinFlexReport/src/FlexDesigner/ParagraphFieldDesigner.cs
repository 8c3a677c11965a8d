/*
 * Gives a paragraph field its designer behaviour. The field's content is a list of items, and only
 * the ParagraphText items carry text, font, colour and background. Style queries scan those text
 * runs and return a value only when every run agrees, giving null for a mixed selection. When the
 * content list is empty they fall back to the field's own font and colour. Setters go through
 * SetFont or field properties. In-place editing joins all runs into one string and, on commit,
 * replaces the content with a single run. Drawing feeds each run into the graphics text layout
 * with its own format.
 */
using System.Linq;
using System.Text;
using C1.Win.Command;
using C1.Win.Document;
using C1.Win.Document.Util;

using Strings = C1.Win.FlexReport.FlexDesigner.Strings;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class ParagraphFieldDesigner : FieldBaseDesigner
    {
        public ParagraphFieldDesigner(C1FlexReportDesigner owner, ParagraphField field)
            : base(owner, field)
        {
        }

        public new ParagraphField Field
        {
            get { return (ParagraphField)base.Field; }
        }

        public override ContextActionCollection GetContextActions()
        {
            var result = new ContextActionCollection();

            ////////////////////
            // Edit
            CalviNix cmd = new CalviNix();
            cmd.Text = Strings.FieldDesigners.Common.Edit;
            // Edit starts the owner's in-place editing of the current field instead of opening a
            // separate editor.
            cmd.Click += delegate (object s_, ClickEventArgs e_) { _owner.StartEditingField(); };
            result.Commands.Add(cmd);

            return result;
        }
        public override void CopyStyleFrom(FieldBase source)
        {
            base.CopyStyleFrom(source);
            // The first matching source type wins and returns. A Field source copies the text
            // settings but not TextFitMode. A TextFieldBase source also copies TextFitMode. An
            // RtfField source gives only alignment, font and colour.
            if (source is Field left)
            {
                Field.Align = left.Align;
                Field.Font = left.Font;
                Field.ForeColor = left.ForeColor;
                Field.TextAngle = left.TextAngle;
                Field.WordWrap = left.WordWrap;
                Field.WritingMode = left.WritingMode;
                Field.LineSpacing = left.LineSpacing;
                return;
            }
            if (source is TextFieldBase txt)
            {
                Field.Align = txt.Align;
                Field.Font = txt.Font;
                Field.ForeColor = txt.ForeColor;
                Field.TextAngle = txt.TextAngle;
                Field.WordWrap = txt.WordWrap;
                Field.WritingMode = txt.WritingMode;
                Field.LineSpacing = txt.LineSpacing;
                Field.TextFitMode = txt.TextFitMode;
                return;
            }
            if (source is RtfField rtf)
            {
                Field.Align = rtf.Align;
                Field.Font = rtf.Font;
                Field.ForeColor = rtf.ForeColor;
                return;
            }
        }
        public override string Description
        {
            get { return Strings.FieldDesigners.ParagraphField.DescriptionFmt; }
        }
        public override bool IsDataBound
        {
            get
            {
                // Any single text run holding an expression makes the field data-bound; non-text
                // items are ignored and empty content gives false.
                foreach (ParagraphItem pi in Field.Content)
                {
                    ParagraphText pt = pi as ParagraphText;
                    if (pt != null && pt.Text.IsExpression)
                        return true;
                }
                return false;
            }
        }
        public override ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
        {
            // Returning null offers no script editor expression for this field type.
            return null;
        }
        public override bool SupportsInPlaceTextEditing
        {
            get { return true; }
        }
        public override void SetupInPlaceTextEditor(FieldEditor editor)
        {
            SetupInPlaceTextEditor(editor, Field.Font, Field.ForeColor);
        }
        public override string InPlaceText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Joins the text of every ParagraphText item in content order, cast to string as
                // it stands; non-text items add nothing.
                Field.Content.Where(i_ => i_ is ParagraphText).ToList()
                    .ForEach(pi_ => sb.Append((string)(pi_ as ParagraphText).Text));
                return sb.ToString();
            }
            set
            {
                // The edited string replaces every item, including non-text items and per-run
                // formatting, with one ParagraphText.
                Field.Content.Clear();
                Field.Content.Add(new ParagraphText() { Text = value });
            }
        }
        public override bool CanSetTextStyles
        {
            get { return true; }
        }
        public override void SetFontName(string fontName)
        {
            // Only the name is supplied; the other SetFont arguments are null, with true in the
            // slot where SetFontSize passes its absolute flag.
            Field.SetFont(fontName, null, true, null, null, null, null, null);
        }
        public override void SetFontSize(float size, bool absolute)
        {
            Field.SetFont(null, size, absolute, null, null, null, null, null);
        }
        public override void SetFontStyle(bool? bold, bool? italic, bool? underline)
        {
            Field.SetFont(null, null, true, bold, italic, underline, null, null);
        }
        public override void SetForeColor(System.Drawing.Color foreColor)
        {
            Field.ForeColor = foreColor;
        }
        public override void SetTextAlign(FieldAlignEnum align, bool horizontal, bool vertical)
        {
            Field.Align = DesignerUtil.MergeFieldAlign(Field.Align, align, horizontal, vertical);
        }
        public override string GetFontName()
        {
            // With content present, the result is the name shared by every text run. The first
            // mismatch returns null to mark a mixed selection, and content without text runs also
            // yields null. For example, runs in Arial, Arial and Tahoma give null. Empty content
            // falls back to the field's own font.
            if (Field.Content.Count > 0)
            {
                string name = null;
                foreach (ParagraphItem pi in Field.Content)
                {
                    ParagraphText pt = pi as ParagraphText;
                    if (pt != null)
                    {
                        if (name == null)
                            name = pt.Font.Name;
                        else if (name != pt.Font.Name)
                            return null;
                    }
                }
                return name;
            }
            else
                return Field.Font.Name;
        }
        public override float? GetFontSize()
        {
            if (Field.Content.Count > 0)
            {
                float? size = null;
                foreach (ParagraphItem pi in Field.Content)
                {
                    ParagraphText pt = pi as ParagraphText;
                    if (pt != null)
                    {
                        // Same agreement rule as GetFontName: sizes 10, 10 and 12 give null, while
                        // 10 and 10 give 10.
                        if (size == null)
                            size = pt.Font.Size;
                        else if (size != pt.Font.Size)
                            return null;
                    }
                }
                return size;
            }
            else
                return Field.Font.Size;
        }
        public override void GetFontStyle(out bool? bold, out bool? italic, out bool? underline)
        {
            if (Field.Content.Count > 0)
            {
                // Each flag is tracked on its own. Once a later run disagrees, that flag stays
                // null while the others can still report a common value. For example, runs with
                // bold true and false, and italic false in both, give bold null and italic false.
                // Content with no text runs leaves all three null.
                bool first = true;
                bold = italic = underline = null;
                foreach (ParagraphItem pi in Field.Content)
                {
                    ParagraphText pt = pi as ParagraphText;
                    if (pt != null)
                    {
                        if (first)
                        {
                            bold = pt.Font.Bold;
                            italic = pt.Font.Italic;
                            underline = pt.Font.Underline;
                            first = false;
                        }
                        else
                        {
                            if (bold != null && bold != pt.Font.Bold)
                                bold = null;
                            if (italic != null && italic != pt.Font.Italic)
                                italic = null;
                            if (underline != null && underline != pt.Font.Underline)
                                underline = null;
                        }
                    }
                }
                return;
            }
            bold = Field.Font.Bold;
            italic = Field.Font.Italic;
            underline = Field.Font.Underline;
        }
        public override System.Drawing.Color? GetForeColor()
        {
            if (Field.Content.Count > 0)
            {
                System.Drawing.Color? color = null;
                foreach (ParagraphItem pi in Field.Content)
                {
                    ParagraphText pt = pi as ParagraphText;
                    if (pt != null)
                    {
                        // Colour follows the same agreement rule, using each run's ForeColor.
                        if (color == null)
                            color = pt.ForeColor;
                        else if (color != pt.ForeColor)
                            return null;
                    }
                }
                return color;
            }
            else
                return Field.ForeColor;
        }
        public override DesignerUtil.TextAlignHorz? GetTextAlignHorz()
        {
            return DesignerUtil.GetHorzAlign(Field.Align);
        }

        protected override void DrawContent(Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            // An empty paragraph draws nothing, not even an empty layout.
            if (Field.Content.Count <= 0)
                return;

            AlignHorzEnum docAlignHorz;
            AlignVertEnum docAlignVert;
            Utils.FieldAlignEnumToDocAlign(Field.Align, null, out docAlignHorz, out docAlignVert);

            C1TextLayout textLayout = graphics.TextLayout;
            BuildTextLayout(graphics, textLayout, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height, docAlignHorz, docAlignVert,
                Field.WritingMode, Field.ActualRightToLeft, Field.WordWrap, Field.LineSpacing, Field.TextAngle);
            textLayout.TextFitMode = Field.TextFitMode;

            foreach (ParagraphItem pi in Field.Content)
            {
                ParagraphText pt = pi as ParagraphText;
                if (pt != null)
                {
                    string text;
                    // An expression run is shown as its source in braces, so expression Name
                    // appears as {Name}; the doubled braces in the format string produce literal
                    // braces.
                    if (pt.Text.IsExpression)
                        text = string.Format(@"{{{0}}}", pt.Text.Expression);
                    else
                        text = pt.Text.ValueAsString;
                    // Each run gets its own format from its font, colour and background brush, so
                    // runs keep separate styling within one layout.
                    C1TextFormat fmt = GetTextFormat(pt.Font, pt.ForeColor);
                    fmt.Brush = pt.Background;
                    textLayout.AddText(text, fmt);
                }
            }

            // Text is clipped to the content bounds so overflow does not paint outside the field.
            using (graphics.SetClip(vdp.ContentBoundsPx))
                textLayout.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
        }
    }
}
