/*
 * Holds a number split into the parts a user types: integer, decimal and exponent digit strings,
 * the signs of the value and of its exponent, a decimal scale shift and a hex flag. Clear empties
 * it and takes ScaleShift and IsHex from a NumericFormatField, so the digits are read against that
 * field's settings.
 */
namespace C1.Win.InputPanel
{
    /// <summary>
    /// Describes a numeric value formatted by NumericFormatField.
    /// </summary>
    internal class FormattedNumber
    {
        private int _scaleShift;
        private bool _isNegative, _isExpNegative, _isHex;
        private string _intDigits = string.Empty;
        private string _decDigits = string.Empty;
        private string _expDigits = string.Empty;

        internal FormattedNumber()
        {
        }

        internal string IntDigits
        {
            get { return _intDigits; }
            set { _intDigits = value; }
        }

        internal string DecDigits
        {
            get { return _decDigits; }
            set { _decDigits = value; }
        }

        internal string ExpDigits
        {
            get { return _expDigits; }
            set { _expDigits = value; }
        }

        internal int ScaleShift
        {
            get { return _scaleShift; }
            set { _scaleShift = value; }
        }

        internal bool IsNegative
        {
            get { return _isNegative; }
            set { _isNegative = value; }
        }

        internal bool IsExpNegative
        {
            get { return _isExpNegative; }
            set { _isExpNegative = value; }
        }

        internal bool IsHex
        {
            get { return _isHex; }
            set { _isHex = value; }
        }

        /// <summary>
        /// Empties all three digit strings and the exponent sign. The value's sign survives only
        /// when keepNegative is true.
        /// </summary>
        internal void Clear(NumericFormatField ff, bool keepNegative)
        {            
            _intDigits = string.Empty;
            _decDigits = string.Empty;
            _expDigits = string.Empty;

            if (!keepNegative)
            {
                _isNegative = false;
            }
                        
            _isExpNegative = false;
            // Copied from the field, so after a format change the number carries that format's
            // scale shift and hex flag.
            _scaleShift = ff.ScaleShift;
            _isHex = ff.IsHex;
        }
    }
}
