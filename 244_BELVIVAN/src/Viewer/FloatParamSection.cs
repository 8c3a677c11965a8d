/*
 * Edits a floating-point parameter as free text in a number-scoped text box.
 * InternalCopyValueToSection formats the value with the section's locale, and InternalCheckValue
 * tests that the text parses, reporting a formatted error if not. CopyValueToParameter writes the
 * parsed double back. Whitespace-only text means null for a nullable parameter and is an error
 * otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.Input;
using BELVIVAN.Viewer.Resources;

namespace BELVIVAN.Viewer
{
    class FloatParamSection : BaseParamSection
    {
        private C1TextBox TextBox => (C1TextBox)_inputElement;

        internal override FrameworkElement CreateInputElement()
        {
            var textBox = new C1TextBox
            {
                Style = (Style)_pView.Resources["rpText"],
                Width = this.Viewer.InputFieldWidth,
                InputScope = new InputScope()
                {
                    Names = { new InputScopeName(InputScopeNameValue.Number) },
                },
            };
            textBox.TextChanged += (sender, e) => HideErrText();

            return textBox;
        }
        /// <summary>
        /// Keeps the box in step when the viewer's input width changes after creation.
        /// </summary>
        internal override void OnUpdateInputFieldWidth(double value)
        {
            this.TextBox.Width = value;
        }
        internal override void InternalCopyValueToSection()
        {
            var value = _p.Value; 
            if (value != null && !(value is System.DBNull))
                TextBox.Text = System.Convert.ToDouble(value).ToString(this.Locale);
            else
                TextBox.Text = string.Empty;
        }

        /// <summary>
        /// Whitespace-only text counts as null, but only for a nullable parameter.
        /// </summary>
        internal override bool IsNull => _p.Nullable && string.IsNullOrWhiteSpace(TextBox.Text);

        internal override bool InternalCheckValue(ref string errMsg)
        {
            var r = true;
            var s = TextBox.Text;

            if (!string.IsNullOrWhiteSpace(s))
            {
                // Only parseability is tested; the number is discarded here and parsed again in
                // CopyValueToParameter.
                if (!TryStringToDouble(s, out var _))
                {
                    errMsg = string.Format(Resources.Resources.ErrorParsingFloat, s);
                    r = false;
                }
            }
            else if (!_p.Nullable)
            {
                // An empty non-nullable value fails the check.
                errMsg = Resources.Resources.EmptyNotValid;
                r = false;
            }

            return r;
        }

        internal override void CopyValueToParameter()
        {
            var s = TextBox.Text;
            // Three outcomes: parsed text becomes the new double, unparseable text changes
            // nothing, and blank text clears the value only for a nullable parameter; otherwise
            // the old value stays.
            if (!string.IsNullOrWhiteSpace(s))
            {
                if (TryStringToDouble(s, out var v))
                    _p.Value = v;
            }
            else if (_p.Nullable)
            {
                _p.Value = null;
            }
        }
    }
}
