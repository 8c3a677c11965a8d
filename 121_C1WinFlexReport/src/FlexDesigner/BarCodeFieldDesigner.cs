/*
 * Supplies design-surface behavior for a barcode field: context actions, style copying, in-place
 * text editing, font and color settings, and drawing. All reads and writes go through the typed
 * Field property to the BarCodeField passed to the constructor. A static table holds a sample text
 * for each symbology. DrawContent uses that sample whenever the field's Text is an expression, and
 * draws a literal Text as entered. GetValidBarCodeText exposes the same table to other callers.
 */
using System.Drawing;
using System.Collections.Generic;
using C1.Win.Command;
using C1.Win.FlexReport.Strings;
using C1.Win.Document;
using C1.Win.Document.Util;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class BarCodeFieldDesigner : FieldBaseDesigner
    {
        /// <summary>
        /// Sample text for each barcode symbology. The static constructor fills it once and nothing
        /// here changes it afterwards. GetValidBarCodeText and DrawContent index it directly.
        /// </summary>
        private static readonly Dictionary<BarCodeEnum, string> s_DefaultBarCodeValues;
        static BarCodeFieldDesigner()
        {
            // Each symbology may be added only once, because Dictionary.Add throws
            // ArgumentException on a repeated key. An exception here would leave the type
            // unusable. A symbology left out of the table makes later lookups throw.
            s_DefaultBarCodeValues = new Dictionary<BarCodeEnum, string>();
            s_DefaultBarCodeValues.Add(BarCodeEnum.Codabar, string.Empty);
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code128A, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code128B, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code128C, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code128Auto, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code39, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code39Extended, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code93, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code93Extended, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code11, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code11With2CheckDigits, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code11With1CheckDigit, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code11With1CheckDigitIgnore, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code11With2CheckDigitsIgnore, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Msi, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.MsiWith1ChecksumDigit, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.MsiWith1ChecksumDigitIgnore, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.MsiWith2ChecksumDigits, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.MsiWith2ChecksumDigitsIgnore, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Interleaved2Of5, "555551237");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Interleaved2Of5WithChecksum, "123456789123");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Matrix2Of5, "1234567");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Ean13, "12345678912");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Ean8, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.UpcA, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.UpcE, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.UpcEan2Extension, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.UpcEan5Extension, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.GS1Code128, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarOmnidirectional, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarTruncated, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarLimited, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarExpanded, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Postnet, "12345678");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Planet, "12345678");
            s_DefaultBarCodeValues.Add(BarCodeEnum.Code16K, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.PDF417, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.MaxiCode, "123456");
            s_DefaultBarCodeValues.Add(BarCodeEnum.QrCode, "00300123456123456789");
        }

        public BarCodeFieldDesigner(C1FlexReportDesigner owner, BarCodeField field)
            : base(owner, field)
        {
        }

        /// <summary>
        /// Returns the base field cast to BarCodeField. The constructor accepts only a
        /// BarCodeField, so the cast holds for fields set up through it.
        /// </summary>
        public BarCodeField Field
        {
            get
            {
                return (BarCodeField)base.Field;
            }
        }

        /// <summary>
        /// Offers a single context command, which edits the Text property as an expression.
        /// </summary>
        public override ContextActionCollection GetContextActions()
        {
            ContextActionCollection list = new ContextActionCollection();
            list.Commands.Add(MakeEditExpressionAction(Field, "Text"));
            return list;
        }

        /// <summary>
        /// The base style is copied first. Options, alignment, font and color are copied only when
        /// the source is itself a BarCodeField, so any other field kind contributes just the base
        /// style.
        /// </summary>
        public override void CopyStyleFrom(FieldBase source)
        {
            base.CopyStyleFrom(source);
            BarCodeField field = source as BarCodeField;
            if (field == null)
                return;
            this.Field.BarcodeOptions.AssignFrom(field.BarcodeOptions);
            this.Field.Align = field.Align;
            this.Field.Font = field.Font;
            this.Field.ForeColor = field.ForeColor;
        }

        public override string Description
        {
            get
            {
                // Combines the data-bound description with the selected symbology through a
                // localized format string.
                return string.Format(Strings.FieldDesigners.BarCodeField.DescriptionFmt, GetDataboundDesc(), Field.BarCode);
            }
        }

        public override bool IsDataBound
        {
            get
            {
                // Only Text is considered: the field counts as bound exactly when its Text holds
                // an expression, whatever the barcode options are.
                return Field.Text.IsExpression;
            }
        }

        /// <summary>
        /// Gives the script editor the raw expression when Text is bound and the literal value
        /// otherwise. IsExpression tells the editor which of the two it received.
        /// </summary>
        public override ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
        {
            return new ScriptEditorExpressionInfo()
            {
                PropertyName = "Text",
                Text = Field.Text.IsExpression ? Field.Text.Expression : Field.Text.Value,
                IsExpression = Field.Text.IsExpression
            };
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
                // In-place edits read Text as a string and replace the whole Text with the literal
                // value typed.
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

        /// <summary>
        /// In absolute mode the size is set directly; otherwise it is a delta. A 10pt font with
        /// size 2 becomes 12pt, and with size -3 becomes 7pt. No lower bound is applied here.
        /// </summary>
        public override void SetFontSize(float size, bool absolute)
        {
            if (absolute)
                Field.Font.Size = size;
            else
                Field.Font.Size += size;
        }

        /// <summary>
        /// A null argument leaves that style flag unchanged, so a caller can switch one flag
        /// without touching the others.
        /// </summary>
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

        public override string GetFontName()
        {
            return Field.Font.Name;
        }

        public override float? GetFontSize()
        {
            return Field.Font.Size;
        }

        /// <summary>
        /// All three outputs receive the font's current values, so none of them is null here.
        /// </summary>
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
        #endregion

        /// <summary>
        /// Looks the symbology up in the static table. A symbology with no entry makes the indexer
        /// throw KeyNotFoundException.
        /// </summary>
        public static string GetValidBarCodeText(BarCodeEnum barCode)
        {
            return s_DefaultBarCodeValues[barCode];
        }

        protected override void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            string text;

            // A bound Text is drawn using the sample value for the current symbology rather than
            // the expression text; a literal Text is drawn as it is.
            if (Field.Text.IsExpression)
                text = GetValidBarCodeText(Field.BarCode);
            else
                text = Field.Text;

            // Passes the symbology, options, font, color, alignment and effective right-to-left
            // setting to the shared barcode renderer in the base class.
            DrawBarCodeContent(graphics, ref vdp, text, Field.BarCode, Field.BarcodeOptions,
                Field.Font, Field.ForeColor, Field.Align, Field.ActualRightToLeft);
        }
    }
}
