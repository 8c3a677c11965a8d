/*
 * Provides the numeric edit view, a text box view hosting an InputNumericEditor whose text takes
 * NegativeColor when it holds a negative number.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;
using C1.Win.Input.Editors;
using C1.Win.Input.Styles;
using C1.Win.Input.Resources;

using C1.Win.Input.Base.Views;
using C1.Win.Themes;

namespace C1.Win.Input.Views
{
    internal class InputNumericEditElement : InputTextBoxElement
    {
        public InputNumericEditElement(ITextBoxBaseView owner) : base(owner )
        {
        }

        protected override TextBox CreateTextBoxControl()
        {
            return new InputNumericEditor();
        }

        /// <summary>
        /// Requests a repaint after every text change, so the colour chosen in UpdateStyle can
        /// follow the sign.
        /// </summary>
        public override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }

    internal class NumericEditView : TextBoxViewBase
    {
        private InputTextBoxElement _textElement;
        Color _negativeColor = Color.Empty;

        public NumericEditView() : base(new ButtonsSettings(true, false, false, false))
        {
        }

        /// <summary>
        /// Determines whether the current text value is negative.
        /// </summary>
        public bool IsNegativeValue
        {
            // The check is purely textual: text that starts with a minus after trimming counts, so
            // "  -3" and "-" are negative while "(3)" is not. It reads _textElement, which is
            // assigned only in GetEditorElement.
            get { return _textElement.TextBox.Text.Trim().StartsWith("-"); }
        }

        public override void ApplyStyle(BaseStyle style)
        {
            base.ApplyStyle(style);

            NumericEditStyles s = style as NumericEditStyles;

            // Renaming the style routes it to the NumericEdit branch of UpdateStyle.
            Style.Name = "NumericEdit";
            _negativeColor = s.NegativeColor;
        }

        protected override IInputEditorElement GetEditorElement()
        {
            _textElement = new InputNumericEditElement(this);
            return _textElement;
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            if (ds.Name == "NumericEdit")
            {
                Style style = GetActualStyle("TextBox");
                ds.BackBrushProvider = style.BackBrushProvider;
                // The negative colour applies only when the style set one and the text is
                // negative. Otherwise the TextBox state colour is used.
                if (!_negativeColor.IsEmpty && IsNegativeValue)
                {
                    ds.ForeColor = _negativeColor;
                }
                else
                {
                    ds.ForeColor = style.ForeColor;
                }
                ds.Border = style.Border;
                ds.BorderBrush = style.BorderBrush;
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }
    }
}
