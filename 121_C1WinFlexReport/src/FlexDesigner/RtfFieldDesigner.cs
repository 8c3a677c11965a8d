/*
 * Gives a rich-text field its designer behaviour. The field's Text is either a literal value or an
 * expression, and both forms take the same paths. The script editor receives whichever string is
 * active together with its kind, and in-place editing reads and writes Text directly. Drawing
 * turns the active string into rich text using the field's font, colour and alignment, then
 * renders it clipped to the content area. Style setters change the single field-level font, so
 * style queries always report one value rather than a mixed null.
 */
using System.Drawing;
using C1.Win.Command;
using C1.Win.Document;
using C1.Win.Document.Util;

using Strings = C1.Win.FlexReport.FlexDesigner.Strings;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class RtfFieldDesigner : FieldBaseDesigner
    {
        public RtfFieldDesigner(C1FlexReportDesigner owner, RtfField field)
            : base(owner, field)
        {
        }

        public new RtfField Field
        {
            get { return (RtfField)base.Field; }
        }

        public override ContextActionCollection GetContextActions()
        {
            var result = new ContextActionCollection();

            ////////////////////
            // Edit
            CalviNix cmd = MakeEditExpressionAction(Field, "Text");
            result.Commands.Add(cmd);

            return result;
        }
        public override void CopyStyleFrom(FieldBase source)
        {
            base.CopyStyleFrom(source);
            // Each branch copies alignment, font and colour and returns; sources of any other type
            // get only the base style copy.
            if (source is Field left)
            {
                Field.Align = left.Align;
                Field.Font = left.Font;
                Field.ForeColor = left.ForeColor;
                return;
            }
            if (source is TextFieldBase txt)
            {
                Field.Align = txt.Align;
                Field.Font = txt.Font;
                Field.ForeColor = txt.ForeColor;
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
            get { return string.Format(Strings.FieldDesigners.RtfField.DescriptionFmt, GetDataboundDesc()); }
        }
        public override bool IsDataBound
        {
            get { return Field.Text.IsExpression; }
        }
        public override ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
        {
            return new ScriptEditorExpressionInfo()
            {
                PropertyName = "Text",
                Text = Field.Text.IsExpression ? Field.Text.Expression : Field.Text.Value,
                IsExpression = Field.Text.IsExpression,
            };
        }
        public override bool SupportsInPlaceTextEditing
        {
            get { return true; }
        }
        public override void SetupInPlaceTextEditor(FieldEditor editor)
        {
            // No font is given to the editor, and its text colour is fixed at black.
            SetupInPlaceTextEditor(editor, null, Color.Black);
        }
        public override string InPlaceText
        {
            get { return Field.Text; }
            set { Field.Text = value; }
        }
        public override bool CanSetTextStyles
        {
            get { return true; }
        }
        public override void SetFontName(string fontName)
        {
            Field.Font.Name = fontName;
        }
        public override void SetFontSize(float size, bool absolute)
        {
            // A relative size is added to the current one: size 10 with a change of 2 becomes 12,
            // and a negative change shrinks it.
            if (absolute)
                Field.Font.Size = size;
            else
                Field.Font.Size += size;
        }
        public override void SetFontStyle(bool? bold, bool? italic, bool? underline)
        {
            // A null argument leaves that flag unchanged, so callers can change one flag at a
            // time.
            if (bold != null) Field.Font.Bold = bold.Value;
            if (italic != null) Field.Font.Italic = italic.Value;
            if (underline != null) Field.Font.Underline = underline.Value;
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
            return Field.Font.Name;
        }
        public override float? GetFontSize()
        {
            return Field.Font.Size;
        }
        public override void GetFontStyle(out bool? bold, out bool? italic, out bool? underline)
        {
            bold = Field.Font.Bold;
            italic = Field.Font.Italic;
            underline = Field.Font.Underline;
        }
        public override System.Drawing.Color? GetForeColor()
        {
            return Field.ForeColor;
        }
        public override DesignerUtil.TextAlignHorz? GetTextAlignHorz()
        {
            return DesignerUtil.GetHorzAlign(Field.Align);
        }

        protected override void DrawContent(Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            // Nothing is drawn when ShouldSerialize(null) reports false for the text.
            if (!Field.Text.ShouldSerialize(null))
                return;
            using (graphics.SetClip(vdp.ContentBoundsPx))
            using (var gh = C1FlexReport.CreateMeasurementGraphics())
            {
                FontHolder font = Field.Font;
                // The expression source itself is rendered as rich text, so the design view shows
                // the expression rather than a result.
                if (Field.Text.IsExpression)
                    graphics.DrawRtf(gh.Graphics, RtfField.GetRichTextString(Field.Text.Expression, font.Font, Field.ForeColor, Field.Align), 0, -1, vdp.ContentBoundsPx, Field.DetectUrls, Field.BackColor);
                else
                    graphics.DrawRtf(gh.Graphics, RtfField.GetRichTextString(Field.Text.Value, font.Font, Field.ForeColor, Field.Align), 0, -1, vdp.ContentBoundsPx, Field.DetectUrls, Field.BackColor);
            }
        }
    }
}
