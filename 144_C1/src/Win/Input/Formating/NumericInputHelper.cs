/*
 * Picks a format string for a numeric edit control from FormatType, creates a NumericField for the
 * given numeric data type, and forwards values and keyboard events to it. Active gates the
 * forwarding. SetFormat clears it, and only SetData or SetMinusData sets it again, so after a new
 * format key input is ignored until a value is loaded.
 */
using System.Windows.Forms;

namespace C1.Win.Input.Formating
{
    internal class NumericInputHelper
    {
        private readonly INumericControl _owner;
        internal NumericInputKeys NumericInputKeys { get; set; } = NumericInputKeys.Standard;

        internal NumericInputHelper(INumericControl owner)
        {
            _owner = owner;
        }

        internal bool Active { get; set; }
        internal NumericField NumericField { get; private set; }

        /// <summary>
        /// Returns false for an unknown FormatType or for a data type outside the eleven listed
        /// numeric types, and leaves the previous NumericField in place.
        /// </summary>
        internal bool SetFormat(FormatType formatType, string customFormat, System.Type dataType)
        {
            Active = false;
            switch (formatType)
            {
                // DefaultFormat and an empty custom format both become "G"; every other named type
                // maps to a single standard letter.
                case FormatType.DefaultFormat:
                    customFormat = "G";
                    break;
                case FormatType.CustomFormat:
                    if (string.IsNullOrEmpty(customFormat))
                    {
                        customFormat = "G";
                    }
                    break;
                case FormatType.GeneralNumber:
                    customFormat = "g";
                    break;
                case FormatType.Currency:
                    customFormat = "c";
                    break;
                case FormatType.FixedPoint:
                    customFormat = "f";
                    break;
                case FormatType.StandardNumber:
                    customFormat = "n";
                    break;
                case FormatType.Percent:
                    customFormat = "p";
                    break;
                case FormatType.Scientific:
                    customFormat = "e";
                    break;
                case FormatType.RoundTrip:
                    customFormat = "r";
                    break;
                case FormatType.Integer:
                    customFormat = "d";
                    break;
                case FormatType.Hexadecimal:
                    customFormat = "X";
                    break;
                default:
                    return false;
            }
            if (dataType != typeof(byte) && dataType != typeof(ushort) && dataType != typeof(uint) && dataType != typeof(ulong) && dataType != typeof(sbyte) && dataType != typeof(short) && dataType != typeof(int) && dataType != typeof(long) && dataType != typeof(decimal) && dataType != typeof(float) && dataType != typeof(double))
            {
                return false;
            }
            NumericField = new NumericField(this, _owner, dataType, customFormat);
            return true;
        }

        internal void SetData(object value)
        {
            Active = true;
            NumericField.SetData(value);
        }

        internal void SetMinusData()
        {
            Active = true;
            NumericField.SetMinusValue();
        }

        internal object GetData()
        {
            return NumericField.GetData();
        }

        internal void OnKeyDown(KeyEventArgs e)
        {
            // Key presses made with any modifier held are left to the control.
            if (!Active || e.Modifiers != Keys.None)
            {
                return;
            }
            NumericField.OnKeyDown(e);
        }

        internal void OnKeyPress(KeyPressEventArgs e)
        {
            if (!Active)
            {
                return;
            }
            NumericField.OnKeyPress(e);
            // The event is marked handled even when the field ignores the character, so the
            // control never inserts the typed text itself.
            e.Handled = true;
        }

        internal bool OnTextChanged()
        {
            if (!Active)
            {
                // While inactive this returns true without consulting the field.
                return true;
            }
            return NumericField.OnTextChanged();
        }
    }
}
