/*
 * Supplies design-surface behavior for a check box field: detecting bound state, copying style,
 * in-place editing of its Text, font and alignment settings, and drawing. DrawContent asks the
 * field for its check mark size in twips and converts it to device pixels. The field then splits
 * the content area into a check mark rectangle and a text rectangle. The mark is drawn as an image
 * or a symbol, and the text last, clipped to its rectangle. All members act on the CheckBoxField
 * given to the constructor.
 */
using System;
using System.Drawing;
using C1.Win.Command;
using C1.Win.FlexReport.Strings;
using C1.Win.Document;
using C1.Win.Document.Util;
using Strings = C1.Win.FlexReport.Strings.FieldDesigners.CheckBoxField;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class CheckBoxFieldDesigner : FieldBaseDesigner
    {
        public CheckBoxFieldDesigner(C1FlexReportDesigner owner, CheckBoxField field)
            : base(owner, field)
        {
        }

        /// <summary>
        /// Returns the base field cast to CheckBoxField, the type the constructor takes.
        /// </summary>
        public CheckBoxField Field
        {
            get
            {
                return (CheckBoxField)base.Field;
            }
        }

        public override ContextActionCollection GetContextActions()
        {
            ContextActionCollection list = new ContextActionCollection();
            list.Commands.Add(MakeEditExpressionAction(Field, "Text"));
            return list;
        }

        public override string Description
        {
            get
            {
                return GetDataboundDesc();
            }
        }

        /// <summary>
        /// The field counts as bound when Value or Text is an expression. With the Picture style,
        /// it is also bound when the checked, unchecked or indeterminate image is held as an
        /// expression. Images are examined only for the Picture style.
        /// </summary>
        public override bool IsDataBound
        {
            get
            {
                if (Field.Value.IsExpression || Field.Text.IsExpression)
                    return true;
                if (Field.CheckMark.Style == CheckMarkStyle.Picture)
                {
                    // An image that is null or not a PictureHolder fails the as-cast and is
                    // skipped rather than treated as bound.
                    PictureHolder ph = Field.CheckMark.CheckedImage as PictureHolder;
                    if (ph != null && ph.Type == PictureHolderType.Expression)
                        return true;
                    ph = Field.CheckMark.UncheckedImage as PictureHolder;
                    if (ph != null && ph.Type == PictureHolderType.Expression)
                        return true;
                    ph = Field.CheckMark.IndeterminateImage as PictureHolder;
                    if (ph != null && ph.Type == PictureHolderType.Expression)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The branches are exclusive and tried in order. A source matching the Field type gets the
        /// first set of properties and never gets TextFitMode. Check alignment, check mark and
        /// ThreeState are copied only through the TextFieldBase branch, from another CheckBoxField.
        /// An RtfField provides only alignment, font and color, and any other source provides just
        /// the base style.
        /// </summary>
        public override void CopyStyleFrom(FieldBase source)
        {
            base.CopyStyleFrom(source);
            Field srcField = source as Field;
            if (srcField != null)
            {
                Field.Align = srcField.Align;
                Field.Font = srcField.Font;
                Field.ForeColor = srcField.ForeColor;
                Field.TextAngle = srcField.TextAngle;
                Field.WordWrap = srcField.WordWrap;
                Field.WritingMode = srcField.WritingMode;
                Field.LineSpacing = srcField.LineSpacing;
            }
            else if (source is TextFieldBase)
            {
                TextFieldBase field = (TextFieldBase)source;
                Field.Align = field.Align;
                Field.Font = field.Font;
                Field.ForeColor = field.ForeColor;
                Field.TextAngle = field.TextAngle;
                Field.WordWrap = field.WordWrap;
                Field.WritingMode = field.WritingMode;
                Field.LineSpacing = field.LineSpacing;
                Field.TextFitMode = field.TextFitMode;
                if (source is CheckBoxField)
                {
                    CheckBoxField cbField = (CheckBoxField)source;
                    Field.CheckAlign = cbField.CheckAlign;
                    Field.CheckMark.AssignFrom(cbField.CheckMark);
                    Field.ThreeState = cbField.ThreeState;
                }
            }
            else if (source is RtfField)
            {
                RtfField rtfField = (RtfField)source;
                Field.Align = rtfField.Align;
                Field.Font = rtfField.Font;
                Field.ForeColor = rtfField.ForeColor;
            }
        }

        #region in-place editing
        public override bool SupportsInPlaceTextEditing
        {
            get
            {   
                return true;
            }
        }

        public override void SetupInPlaceTextEditor(FieldEditor editor)
        {
            SetupInPlaceTextEditor(editor, Field.Font, Field.ForeColor);
        }

        public override string InPlaceText
        {
            get
            {
                return Field.Text;
            }
            set
            {
                Field.Text = value;
            }
        }
        #endregion
        
        #region text styles
        public override bool CanSetTextStyles
        {
            get
            {   
                return true;
            }
        }

        public override void SetFontName(string fontName)
        {
            Field.Font.Name = fontName;
        }

        public override void SetFontSize(float size, bool absolute)
        {
            if (absolute)
                Field.Font.Size = size;
            else
                Field.Font.Size += size;
        }

        public override void SetFontStyle(bool? bold, bool? italic, bool? underline)
        {
            if (bold.HasValue)
                Field.Font.Bold = bold.Value;
            if (italic.HasValue)
                Field.Font.Italic = italic.Value;
            if (underline.HasValue)
                Field.Font.Underline = underline.Value;
        }

        public override void SetForeColor(Color foreColor)
        {
            Field.ForeColor = foreColor;
        }

        public override void SetTextAlign(FieldAlignEnum align, bool horizontal, bool vertical)
        {
            // The current alignment is passed in so that MergeFieldAlign can combine it with the
            // new one under the horizontal and vertical flags, instead of replacing it outright.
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

        public override Color? GetForeColor()
        {
            return Field.ForeColor;
        }

        public override DesignerUtil.TextAlignHorz? GetTextAlignHorz()
        {
            // Reports only the horizontal part, derived from the combined Align value.
            return DesignerUtil.GetHorzAlign(Field.Align);
        }
        #endregion

        protected override void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
			Interop.Size checkMarkSize = Interop.Size.Empty;
            int lcid = -1;
            // GetCheckMarkSize fills the size in twips. The next line converts the width with DpiX
            // and the height with DpiY, so the rectangles below are in device pixels.
            Field.GetCheckMarkSize(graphics, lcid, null, null, null, ref checkMarkSize);
            checkMarkSize = new Interop.Size(
				Utils.FromTwips(checkMarkSize.Width, graphics.DpiX), Utils.FromTwips(checkMarkSize.Height, graphics.DpiY));
			Interop.Rect checkMarkRect = Interop.Rect.Empty;
			Interop.Rect textRect = Interop.Rect.Empty;
            // GetBounds fills both rectangles from the mark size and ContentBoundsPx. The fixed 36
            // twips are converted with DpiX so they share the pixel units of the other arguments.
            Field.GetBounds(checkMarkSize, vdp.ContentBoundsPx, Utils.FromTwips(36, graphics.DpiX), ref checkMarkRect, ref textRect);

            AlignHorzEnum textHorzAlign = default(AlignHorzEnum);
            AlignVertEnum textVertAlign = default(AlignVertEnum);
            C1TextLayout textLayout = graphics.TextLayout;

            // The Picture and Standard styles draw a bitmap stretched into the check mark
            // rectangle and placed by CheckAlign; a null image draws nothing. Every other style
            // draws a text symbol.
            if (Field.CheckMark.Style == CheckMarkStyle.Picture ||
                Field.CheckMark.Style == CheckMarkStyle.Standard)
            {
                CheckBoxField.ResImage checkMarkImage = Field.GetCheckMarkImage(lcid, null);
                ImageAlign imageAlign = Utils.PicturePropsToImageAlign(PictureScaleEnum.Stretch, Field.CheckAlign);
                if (checkMarkImage != null)
                    graphics.DrawImage(checkMarkImage.Image, checkMarkRect, checkMarkRect, imageAlign);
            }
            else
            {
                string checkMarkSymbol = Field.GetCheckMarkSymbol(lcid);
                if (!string.IsNullOrEmpty(checkMarkSymbol))
                {
                    // The symbol is centered in the check mark rectangle with no word wrap, line
                    // spacing 100 and no rotation, regardless of the field's text settings. An
                    // empty symbol draws nothing.
                    BuildTextLayout(graphics, textLayout, checkMarkRect.Width, checkMarkRect.Height,
                        AlignHorzEnum.Center, AlignVertEnum.Center,
                        Field.WritingMode, Field.ActualRightToLeft, false, 100, 0);
                    textLayout.AddText(checkMarkSymbol, GetTextFormat(Field.CheckMark.Font, Field.ForeColor));
                    textLayout.MeasureAndDraw(graphics, checkMarkRect.X, checkMarkRect.Y);
                }
            }

            // When Text would not be serialized, only the check mark is drawn and the label is
            // skipped.
            if (!Field.Text.ShouldSerialize(null))
                return;
            string text = Field.Text.ToString();
            if (!string.IsNullOrEmpty(text))
            {
                // Splits the field alignment into horizontal and vertical values. Both start at
                // their defaults and are filled by reference.
                Utils.FieldAlignEnumToDocAlign(Field.Align, null, ref textHorzAlign, ref textVertAlign);
                // The shared layout is rebuilt with the text rectangle and the field's wrap,
                // spacing, angle and writing mode, replacing the centered, unwrapped settings used
                // for the symbol.
                BuildTextLayout(graphics, textLayout, textRect.Width, textRect.Height,
                    textHorzAlign, textVertAlign,
                    Field.WritingMode, Field.ActualRightToLeft, Field.WordWrap, Field.LineSpacing, Field.TextAngle);
                textLayout.TextFitMode = Field.TextFitMode;
                textLayout.AddText(text, GetTextFormat(Field.Font, Field.ForeColor));
                // Clipping keeps text that does not fit from drawing outside the text rectangle.
                using (graphics.SetClip(textRect))
                    textLayout.MeasureAndDraw(graphics, textRect.Left, textRect.Top);
            }
        }
    }
}
