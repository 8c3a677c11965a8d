/*
 * Edits a string parameter in a text box whose MaxLength comes from the parameter, or
 * short.MaxValue when that is zero or less. AllowBlank controls how empty text is treated. When
 * blanks are allowed, an empty string is a real value and HasValue is always true. Otherwise empty
 * text writes null, and a non-nullable parameter gets a "value not specified" message.
 */
using C1.Win.Document;
using C1.Win.InputPanel;

namespace C1.Win.FlexViewer
{
    internal class StringParamSection : BaseParamSection
    {
        private InputTextBox _textBox;
        internal override bool NeedNullCheck
        {
            get
            {
                return _p.AllowBlank;
            }
        }
        internal override void CreateBody(InputComponentCollection coll)
        {
            _textBox = new InputTextBox();
            int len = Parameter.MaxLength;
            if (len <= 0)
                len = short.MaxValue;
            _textBox.MaxLength = len;
            _textBox.ChangeCommitted += new System.EventHandler((sender, e) => OnValueChanged());
            coll.Add(_textBox);
        }

        internal override void InternalUpdateWidth(int width)
        {
            _textBox.Width = width;
        }

        internal override void InternalCopyValueToSection()
        {
            bool done = false;
            // When blanks are allowed, a string is loaded only if the section is not null. Without
            // AllowBlank, any string value is loaded.
            if ((!_p.AllowBlank || !IsNull) && _p.Value is string)
            {
                _textBox.Text = (string)_p.Value;
                done = true;
            }

            if (!done)
            {
                _textBox.Text = string.Empty;
                // For example, an AllowBlank parameter holding a non-string value shows empty text
                // and receives "" back. A null section leaves the parameter untouched.
                if (_p.AllowBlank && !IsNull)
                    CopyValueToParameter();
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            string s = _textBox.Text;
            // Empty text becomes "" when AllowBlank is set and null otherwise.
            _p.Value = _p.AllowBlank || !string.IsNullOrEmpty(s) ? s : null;
        }

        internal override bool HasValue()
        {
            return _p.AllowBlank || !string.IsNullOrEmpty(_textBox.Text);
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            // AllowBlank exempts empty text from the check even for a non-nullable parameter.
            if (!_p.AllowBlank && !_p.Nullable && string.IsNullOrEmpty(_textBox.Text))
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            return true;
        }
        internal override void UpdateEnabled(bool enabled)
        {
            _textBox.Enabled = enabled;
        }
        internal override void InternalFocus()
        {
            _textBox.Focus();
        }
    }
}
