using System;
using System.Globalization;
using System.Text;

namespace C1.Win.FlexReport.ScriptEngine
{
    /// <summary>
    /// The VB string and formatting functions of the report script (InStr, Mid, Replace, FormatNumber...), with the
    /// report's culture passed in instead of the thread's. Positions are 1-based as in VB.
    /// </summary>
    internal static class VBStrings
    {
        /// <summary>VB's tri-state: UseDefault takes the culture's setting.</summary>
        public enum TriState
        {
            UseDefault = -2,
            True = -1,
            False = 0
        }

        /// <summary>The named formats of FormatDateTime.</summary>
        public enum DateFormat
        {
            GeneralDate = 0,
            LongDate = 1,
            ShortDate = 2,
            LongTime = 3,
            ShortTime = 4
        }

        /// <summary>Binary compares exact characters, Text ignores case.</summary>
        public enum CompareMethod
        {
            Binary = 0,
            Text = 1
        }

        public static int Asc(char c)
        {
            return c;
        }

        public static char Chr(int code)
        {
            return (char)code;
        }

        static bool Equal(string s, int index, string find, CultureInfo culture, CompareMethod compare)
        {
            return string.Compare(s, index, find, 0, find.Length, culture, compare == CompareMethod.Text ? CompareOptions.IgnoreCase : CompareOptions.Ordinal) == 0;
        }

        /// <summary>The 1-based position of <paramref name="find"/> in <paramref name="s"/>, or 0.</summary>
        public static int InStr(string s, string find, CultureInfo culture, CompareMethod compare)
        {
            return InStr(1, s, find, culture, compare);
        }

        /// <summary>The 1-based position of <paramref name="find"/> in <paramref name="s"/> from <paramref name="start"/> on, or 0.</summary>
        public static int InStr(int start, string s, string find, CultureInfo culture, CompareMethod compare)
        {
            if (start < 1)
                throw new ArgumentException("start");
            s = s ?? string.Empty;
            find = find ?? string.Empty;
            if (start > s.Length)
                return find.Length == 0 && start == s.Length + 1 ? start : 0;
            if (find.Length == 0)
                return start;
            for (int i = start - 1; i + find.Length <= s.Length; i++)
                if (Equal(s, i, find, culture, compare))
                    return i + 1;
            return 0;
        }

        /// <summary>The 1-based position of the last <paramref name="find"/> ending at or before <paramref name="start"/> (-1: the end), or 0.</summary>
        public static int InStrRev(string s, string find, CultureInfo culture, int start, CompareMethod compare)
        {
            s = s ?? string.Empty;
            find = find ?? string.Empty;
            if (start == -1)
                start = s.Length;
            if (start < 1 && start != -1)
                throw new ArgumentException("start");
            if (start > s.Length)
                return 0;
            if (find.Length == 0)
                return start;
            for (int i = start - find.Length; i >= 0; i--)
                if (Equal(s, i, find, culture, compare))
                    return i + 1;
            return 0;
        }

        public static string Left(string s, int length)
        {
            if (length < 0)
                throw new ArgumentException("length");
            s = s ?? string.Empty;
            return length >= s.Length ? s : s.Substring(0, length);
        }

        public static string Right(string s, int length)
        {
            if (length < 0)
                throw new ArgumentException("length");
            s = s ?? string.Empty;
            return length >= s.Length ? s : s.Substring(s.Length - length);
        }

        public static string Mid(string s, int start)
        {
            s = s ?? string.Empty;
            return Mid(s, start, s.Length);
        }

        public static string Mid(string s, int start, int length)
        {
            if (start < 1 || length < 0)
                throw new ArgumentException(start < 1 ? "start" : "length");
            s = s ?? string.Empty;
            if (start > s.Length)
                return string.Empty;
            return s.Substring(start - 1, Math.Min(length, s.Length - start + 1));
        }

        /// <summary>
        /// VB's Replace: the text from <paramref name="start"/> on, with up to <paramref name="count"/> (-1: all)
        /// occurrences of <paramref name="find"/> replaced.
        /// </summary>
        public static string Replace(string s, string find, string replacement, CultureInfo culture, int start, int count, CompareMethod compare)
        {
            if (start < 1)
                throw new ArgumentException("start");
            if (count < -1)
                throw new ArgumentException("count");
            s = s ?? string.Empty;
            if (start > s.Length)
                return string.Empty;
            s = s.Substring(start - 1);
            if (string.IsNullOrEmpty(find) || count == 0)
                return s;
            replacement = replacement ?? string.Empty;
            StringBuilder sb = new StringBuilder(s.Length);
            int i = 0, done = 0;
            while (i < s.Length)
            {
                if ((count == -1 || done < count) && i + find.Length <= s.Length && Equal(s, i, find, culture, compare))
                {
                    sb.Append(replacement);
                    i += find.Length;
                    done++;
                }
                else
                    sb.Append(s[i++]);
            }
            return sb.ToString();
        }

        static double ToNumber(object value, CultureInfo culture)
        {
            if (value is string)
                return double.Parse((string)value, NumberStyles.Any, culture);
            return Convert.ToDouble(value, culture);
        }

        /// <summary>
        /// Formats a number with <paramref name="digits"/> decimals (below 0: the culture's), the leading zero, the
        /// parentheses for negative values and the digit grouping as given or as the culture has them.
        /// </summary>
        static string FormatNumeric(double number, NumberFormatInfo nfi, int digits, TriState leadingDigit, TriState parens, TriState group, string prefix, string suffix)
        {
            string text = Math.Abs(number).ToString((group == TriState.False ? "F" : "N") + digits.ToString(CultureInfo.InvariantCulture), nfi);
            string decimalSeparator = nfi.NumberDecimalSeparator;
            if (leadingDigit == TriState.False && text.StartsWith("0" + decimalSeparator))
                text = text.Substring(1);
            text = prefix + text + suffix;
            bool negative = number < 0 && Math.Round(Math.Abs(number), digits) != 0;
            if (!negative)
                return text;
            return parens == TriState.True ? "(" + text + ")" : nfi.NegativeSign + text;
        }

        public static string FormatNumber(object value, CultureInfo culture, int digits, TriState leadingDigit, TriState parens, TriState group)
        {
            NumberFormatInfo nfi = culture.NumberFormat;
            return FormatNumeric(ToNumber(value, culture), nfi, digits < 0 ? nfi.NumberDecimalDigits : digits, leadingDigit, parens, group, string.Empty, string.Empty);
        }

        public static string FormatPercent(object value, CultureInfo culture, int digits, TriState leadingDigit, TriState parens, TriState group)
        {
            NumberFormatInfo nfi = culture.NumberFormat;
            return FormatNumeric(ToNumber(value, culture) * 100, nfi, digits < 0 ? nfi.PercentDecimalDigits : digits, leadingDigit, parens, group, string.Empty, nfi.PercentSymbol);
        }

        public static string FormatCurrency(object value, CultureInfo culture, int digits, TriState leadingDigit, TriState parens, TriState group)
        {
            NumberFormatInfo nfi = culture.NumberFormat;
            double number = ToNumber(value, culture);
            if (digits < 0)
                digits = nfi.CurrencyDecimalDigits;
            if (leadingDigit == TriState.UseDefault && parens == TriState.UseDefault && group == TriState.UseDefault)
                return number.ToString("C" + digits.ToString(CultureInfo.InvariantCulture), nfi);
            return FormatNumeric(number, nfi, digits, leadingDigit, parens, group, nfi.CurrencySymbol, string.Empty);
        }

        public static string FormatDateTime(DateTime value, CultureInfo culture, DateFormat format)
        {
            switch (format)
            {
                case DateFormat.LongDate:
                    return value.ToString("D", culture);
                case DateFormat.ShortDate:
                    return value.ToString("d", culture);
                case DateFormat.LongTime:
                    return value.ToString("T", culture);
                case DateFormat.ShortTime:
                    return value.ToString("HH:mm", culture);
                case DateFormat.GeneralDate:
                    // The date alone when there is no time, the time alone on VB's zero date.
                    if (value.TimeOfDay == TimeSpan.Zero)
                        return value.ToString("d", culture);
                    if (value.Date == new DateTime(1899, 12, 30) || value.Date == DateTime.MinValue)
                        return value.ToString("T", culture);
                    return value.ToString("G", culture);
                default:
                    throw new ArgumentException("format");
            }
        }
    }
}
