/*
 * Designer for a text field: it exposes the field's text for in-place editing and the script
 * editor, reads and writes font, colour and alignment for style commands, copies text styling from
 * other field kinds, and paints the text. Painting shows an expression's source unevaluated, or
 * formats a literal value with the field's Format and the report culture. It then lays the text
 * out through the base class's BuildTextLayout and GetTextFormat and draws it clipped to the
 * content bounds that the base draw pass computed. Every setter writes straight to the underlying
 * TextField.
 */
using C1.Win.Command;
using C1.Win.Document;
using C1.Win.Document.Util;
using C1.Win.Interop;

namespace C1.Win.FlexReport.FlexDesigner
{
    class TextFieldDesigner : FieldBaseDesigner
    {
        #region ** ctor

        public TextFieldDesigner(C1FlexReportDesigner owner, TextField field)
            :
            base(owner, field)
        {
        }
        #endregion

        #region ** object model

        /// <summary>
        /// Typed view over the base Field; the cast holds because the constructor takes a
        /// TextField.
        /// </summary>
        public TextField Field
        {
            get
            {
                return (TextField)base.Field;
            }
        }
        #endregion

        #region ** commands

        public override ContextActionCollection GetContextActions()
        {
            var actions = new ContextActionCollection();

            // The single action edits the Text property, the same property name that
            // GetScriptEditorExpressionInfo reports.
            var cmdEditExpr = MakeEditExpressionAction(this.Field, "Text");
            actions.Commands.Add(cmdEditExpr);

            return actions;
        }

        #endregion

        #region ** overrides

        public override void CopyStyleFrom(FieldBase source)
        {
            // The base copy runs first, and the text-specific properties below are set on top of
            // it.
            base.CopyStyleFrom(source);

            // Only the first matching branch runs. The Field branch copies everything except
            // TextFitMode, and the TextFieldBase branch also copies TextFitMode. The RtfField
            // branch copies only alignment, font and colour, and any other source type gets just
            // the base copy.
            if (source is Field)
            {
                Field s = (Field)source;
                this.Field.Align = s.Align;
                this.Field.Font = s.Font;
                this.Field.ForeColor = s.ForeColor;
                this.Field.TextAngle = s.TextAngle;
                this.Field.WordWrap = s.WordWrap;
                this.Field.WritingMode = s.WritingMode;
                this.Field.LineSpacing = s.LineSpacing;
            }
            else if (source is TextFieldBase)
            {
                TextFieldBase s = (TextFieldBase)source;
                this.Field.Align = s.Align;
                this.Field.Font = s.Font;
                this.Field.ForeColor = s.ForeColor;
                this.Field.TextAngle = s.TextAngle;
                this.Field.WordWrap = s.WordWrap;
                this.Field.WritingMode = s.WritingMode;
                this.Field.LineSpacing = s.LineSpacing;
                this.Field.TextFitMode = s.TextFitMode;
            }
            else if (source is RtfField)
            {
                RtfField s = (RtfField)source;
                this.Field.Align = s.Align;
                this.Field.Font = s.Font;
                this.Field.ForeColor = s.ForeColor;
            }
        }

        public override string Description
        {
            get
            {
                return GetDataboundDesc();
            }
        }

        public override bool IsDataBound
        {
            get
            {
                // Data-bound here means the Text holds an expression rather than a literal value.
                return this.Field.Text.IsExpression;
            }
        }

        public override C1.Win.FlexReport.FlexDesigner.ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
        {
            // For a literal, Text.Value is read with as string, so a non-string value yields null
            // text.
            return new ScriptEditorExpressionInfo
            {
                PropertyName = "Text",
                Text = this.Field.Text.IsExpression ? this.Field.Text.Expression : this.Field.Text.Value as string,
                IsExpression = this.Field.Text.IsExpression,
            };
        }

        public override bool SupportsInPlaceTextEditing
        {
            get
            {
                return true;
            }
        }

        public override void SetupInPlaceTextEditor(FieldEditor editor)
        {
            SetupInPlaceTextEditor(editor, this.Field.Font, this.Field.ForeColor);
        }

        public override string InPlaceText
        {
            get
            {
                // Reads and writes go through the Text type's string conversions.
                return (string)this.Field.Text;
            }
            set
            {
                this.Field.Text = value;
            }
        }

        public override bool CanSetTextStyles
        {
            get
            {
                return true;
            }
        }

        public override void SetFontName(string fontName)
        {
            this.Field.Font.Name = fontName;
        }

        public override void SetFontSize(float size, bool absolute)
        {
            // When absolute is false, size is a delta: a font of size 10 with size 2 becomes 12,
            // and with -2 it becomes 8.
            if (absolute)
            {
                this.Field.Font.Size = size;
            }
            else
            {
                this.Field.Font.Size = this.Field.Font.Size + size;
            }
        }

        public override void SetFontStyle(bool? bold, bool? italic, bool? underline)
        {
            // A null argument leaves that style unchanged, so one call can change bold alone.
            if (bold.HasValue)
                this.Field.Font.Bold = bold.Value;
            if (italic.HasValue)
                this.Field.Font.Italic = italic.Value;
            if (underline.HasValue)
                this.Field.Font.Underline = underline.Value;
        }

        public override void SetForeColor(System.Drawing.Color foreColor)
        {
            this.Field.ForeColor = foreColor;
        }

        public override void SetTextAlign(FieldAlignEnum align, bool horizontal, bool vertical)
        {
            // Only the axes selected by horizontal and vertical are changed;
            // DesignerUtil.MergeFieldAlign combines them with the current alignment.
            this.Field.Align = DesignerUtil.MergeFieldAlign(this.Field.Align, align, horizontal, vertical);
        }

        public override string GetFontName()
        {
            return this.Field.Font.Name;
        }

        public override float? GetFontSize()
        {
            return this.Field.Font.Size;
        }

        public override void GetFontStyle(out bool? bold, out bool? italic, out bool? underline)
        {
            // All three outputs get concrete values from the font and are never null.
            bold = this.Field.Font.Bold;
            italic = this.Field.Font.Italic;
            underline = this.Field.Font.Underline;
        }

        public override System.Drawing.Color? GetForeColor()
        {
            return this.Field.ForeColor;
        }

        public override DesignerUtil.TextAlignHorz? GetTextAlignHorz()
        {
            return DesignerUtil.GetHorzAlign(this.Field.Align);
        }

        protected override void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            var text = this.Field.Text;
            // Nothing is drawn when the Text is not set to be serialized, or, below, when the
            // resulting string is empty.
            if (!text.ShouldSerialize())
                return;

            string sValue = null;
            object oValue;
            // Expressions are shown as their source text rather than being evaluated. Literal
            // values are formatted with the field's Format and the parent report's culture.
            if (text.IsExpression)
            {
                sValue = text.Expression;
                oValue = sValue;
            }
            else
            {
                oValue = text.Value;
                sValue = Document.Utils.FormatValueC1Report(this.Field.Format, this.Field.ParentReport.ActualCulture, oValue);
            }

            if (string.IsNullOrEmpty(sValue))
                return;

            C1TextLayout tl = graphics.TextLayout;
            // BuildTextLayout clears the shared graphics layout first, so settings from a
            // previously drawn field do not carry over. TextFitMode is set afterwards because that
            // method does not touch it, and the text is added last.
            BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height, this.Field.Align, oValue,
                this.Field.WritingMode, this.Field.ActualRightToLeft, this.Field.WordWrap, this.Field.LineSpacing,
                this.Field.TextAngle);
            tl.TextFitMode = this.Field.TextFitMode;

            tl.AddText(sValue, GetTextFormat(this.Field.Font, this.Field.ForeColor));

            // The clip keeps text that overflows the layout inside the content bounds.
            using (graphics.SetClip(vdp.ContentBoundsPx))
                tl.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
        }
        #endregion
    }
}
