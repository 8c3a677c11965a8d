// UniversalNumber is in no part for this assembly (144's class of that name has another shape): the
// numeric box keeps its value in it and moves it to and from the digit strings of a FormattedNumber.
// Written from XInputNumericBox's calls.
using System;
using System.Globalization;
using System.Text;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// A decimal value, or none (empty). <see cref="Format"/> splits it into the integer, decimal
    /// and exponent digits a format shows; <see cref="AssignNumber"/> reads it back from them.
    /// </summary>
    internal class UniversalNumber
    {
        private const int MaxScale = 28;

        private decimal _value;
        private bool _isEmpty = true;
        // The value as last formatted (rounded to the shown digits); IsZero looks at it.
        private decimal _shown;

        internal UniversalNumber()
        {
        }

        internal bool IsEmpty => _isEmpty;

        /// <summary>True when the value, as far as the last format shows it, is zero.</summary>
        internal bool IsZero => !_isEmpty && _shown == 0m;

        internal bool IsNegative => !_isEmpty && _value < 0m;

        /// <summary>The value; zero when empty.</summary>
        internal decimal GetValue() => _isEmpty ? 0m : _value;

        internal void AssignValue(decimal value)
        {
            _value = value;
            _shown = value;
            _isEmpty = false;
        }

        internal void Clear()
        {
            _value = 0m;
            _shown = 0m;
            _isEmpty = true;
        }

        /// <summary>Changes the sign; refused (false) for an empty or zero value.</summary>
        internal bool Negate()
        {
            if (_isEmpty || _value == 0m)
                return false;
            _value = -_value;
            _shown = -_shown;
            return true;
        }

        /// <summary>Writes the value into the digit strings of <paramref name="fn"/> as <paramref name="ff"/> shows it.</summary>
        internal void Format(NumericFormatField ff, FormattedNumber fn)
        {
            fn.Clear(ff, false);
            if (_isEmpty)
            {
                _shown = 0m;
                return;
            }
            decimal shown = Math.Abs(Shift(_value, ff.ScaleShift));
            int decimals = Math.Max(0, Math.Min(MaxScale, ff.MaxDecDigitCount));
            if (ff.IsHex)
            {
                ulong n = (ulong)Math.Round(shown, 0, MidpointRounding.AwayFromZero);
                string digits = n.ToString(ff.UpperCaseDigits ? "X" : "x", CultureInfo.InvariantCulture);
                fn.IntDigits = Pad(n == 0 ? string.Empty : digits, ff.MinIntDigitCount);
                _shown = n;
            }
            else
            {
                int exponent = 0;
                if (ff.ExponentPartAllowable && shown != 0m)
                {
                    // The integer part keeps as many digits as the format shows at least (one at least).
                    int intDigits = Math.Max(1, ff.MinIntDigitCount);
                    exponent = (int)Math.Floor(Math.Log10((double)shown)) - (intDigits - 1);
                    shown = Shift(shown, -exponent);
                }
                shown = Math.Round(shown, decimals, MidpointRounding.AwayFromZero);
                decimal intPart = Math.Truncate(shown);
                string intText = intPart == 0m ? string.Empty : intPart.ToString("0", CultureInfo.InvariantCulture);
                string decText = (shown - intPart).ToString("0.############################", CultureInfo.InvariantCulture);
                decText = decText.Length > 2 ? decText.Substring(2) : string.Empty;
                if (decText.Length < ff.MinDecDigitCount)
                    decText = decText.PadRight(ff.MinDecDigitCount, '0');
                fn.IntDigits = Pad(intText, ff.MinIntDigitCount);
                fn.DecDigits = decText;
                if (ff.ExponentPartAllowable)
                {
                    fn.ExpDigits = Pad(Math.Abs(exponent).ToString(CultureInfo.InvariantCulture), ff.MinExpDigitCount);
                    fn.IsExpNegative = exponent < 0;
                }
                _shown = Shift(shown, exponent);
            }
            fn.IsNegative = _value < 0m && _shown != 0m;
        }

        /// <summary>
        /// Reads the value from the digit strings of <paramref name="fn"/>. With no digits at all the
        /// number becomes empty when <paramref name="allowEmpty"/> is set, else zero.
        /// </summary>
        internal void AssignNumber(FormattedNumber fn, bool allowEmpty)
        {
            string intDigits = fn.IntDigits ?? string.Empty;
            string decDigits = fn.DecDigits ?? string.Empty;
            string expDigits = fn.ExpDigits ?? string.Empty;
            if (intDigits.Length == 0 && decDigits.Length == 0 && expDigits.Length == 0)
            {
                if (allowEmpty)
                {
                    Clear();
                    return;
                }
                AssignValue(0m);
                return;
            }
            decimal value;
            if (fn.IsHex)
            {
                value = intDigits.Length == 0 ? 0m : ulong.Parse(intDigits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }
            else
            {
                var sb = new StringBuilder(intDigits.Length == 0 ? "0" : intDigits);
                if (decDigits.Length > 0)
                    sb.Append('.').Append(decDigits.Length > MaxScale ? decDigits.Substring(0, MaxScale) : decDigits);
                value = decimal.Parse(sb.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
                if (expDigits.Length > 0)
                {
                    int exponent = int.Parse(expDigits, CultureInfo.InvariantCulture);
                    value = Shift(value, fn.IsExpNegative ? -exponent : exponent);
                }
            }
            // The shown value is scaled by the format (percent, thousands); the number is not.
            value = Shift(value, -fn.ScaleShift);
            AssignValue(fn.IsNegative ? -value : value);
        }

        /// <summary>The value times ten to the given power; powers too large for a decimal clamp.</summary>
        private static decimal Shift(decimal value, int power)
        {
            try
            {
                for (; power > 0; power--)
                    value *= 10m;
                for (; power < 0; power++)
                    value /= 10m;
            }
            catch (OverflowException)
            {
                return value < 0 ? decimal.MinValue : decimal.MaxValue;
            }
            return value;
        }

        private static string Pad(string digits, int minCount)
        {
            return digits.Length < minCount ? digits.PadLeft(minCount, '0') : digits;
        }
    }
}
