/*
 * Edits an integer parameter as free text in a number-scoped text box. Values are formatted with
 * the section's locale on the way in. InternalCheckValue reports text that does not parse as
 * Int32, or blank text when the parameter is not nullable, and CopyValueToParameter stores the
 * parsed int or null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.Input;
using BELVIVAN.Viewer.Resources;

namespace BELVIVAN.Viewer
{
    class IntegerParamSection : BaseParamSection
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
        /// Applies a later change of the viewer's input width to the existing box.
        /// </summary>
        internal override void OnUpdateInputFieldWidth(double value)
        {
           this.TextBox.Width = value;
        }

        internal override void InternalCopyValueToSection()
        {
            var value = _p.Value;
            // Convert.ToInt32 rounds a fractional value to the nearest integer, halves to even, so
            // 2.5 shows as 2 and 3.5 as 4. Null and DBNull show as empty text.
            if (value != null && !(value is System.DBNull))
                TextBox.Text = System.Convert.ToInt32(value).ToString(this.Locale);
            else
                TextBox.Text = string.Empty;
        }

        /// <summary>
        /// Blank or whitespace-only text is null only when the parameter allows null.
        /// </summary>
        internal override bool IsNull => _p.Nullable && string.IsNullOrWhiteSpace(TextBox.Text);

        internal override bool InternalCheckValue(ref string errMsg)
        {
            var r = true;
            var s = TextBox.Text;

            if (!string.IsNullOrWhiteSpace(s))
            {
                // Parsing is only a test here; the text is parsed again when it is copied to the
                // parameter.
                if (!TryStringToInt32(s, out var _))
                {
                    errMsg = string.Format(Resources.Resources.ErrorParsingInt, s);
                    r = false;
                }
            }
            else if (!_p.Nullable)
            {
                // Empty non-nullable input fails validation.
                errMsg = Resources.Resources.EmptyNotValid;
                r = false;
            }

            return r;
        }

        internal override void CopyValueToParameter()
        {
            // Unparseable text, and blank text on a non-nullable parameter, leave the stored value
            // unchanged; both cases fail InternalCheckValue.
            var s = TextBox.Text;
            if (!string.IsNullOrWhiteSpace(s))
            {
                if (TryStringToInt32(s, out var v))
                    _p.Value = v;
            }
            else if (_p.Nullable)
            {
                _p.Value = null;
            }
        }
    }
}
