/*
 * Picks an Excel-style number-format pattern for a grid cell, not the cell's text. FormatCell
 * sorts the value into three cases: a boxed int, a value whose text parses as a double, or
 * neither. It flags zeros and passes the column format, such as "C2", to FormatByNumericFormat.
 * That method splits the format into a leading letter and an optional precision. It then builds
 * the pattern from the current culture's symbols, separators and digit counts.
 */
using System;
using System.Globalization;

namespace BELVIVAN.Grid;

internal static class ExcelCellFormatter
{
    /// <summary>
    /// Returns null when the value is neither an int nor parseable as a double, and only the
    /// value's type and zeroness shape the pattern. The value must not be null, since ToString is
    /// called on it.
    /// </summary>
    internal static string? FormatCell(object valueToBeSwitched, string columnFormat)
    {
        if (valueToBeSwitched is int)
        {
            int valueInt = (int)valueToBeSwitched;
            // Zeros get "0" patterns because a pattern of only "#" placeholders shows nothing for
            // zero.
            if (valueInt == 0)
            {
                return FormatByNumericFormat(columnFormat, false, true);
            }

            return FormatByNumericFormat(columnFormat, false);
        }

        // Long, decimal and numeric strings like "12.5" also land here, so they get the fractional
        // variant of the pattern.
        if (double.TryParse(valueToBeSwitched.ToString(), out double valueDouble))
        {
            if (valueDouble == 0.0)
            {
                return FormatByNumericFormat(columnFormat, true, true);
            }

            return FormatByNumericFormat(columnFormat, true);
        }
        return null;
    }

    /// <summary>
    /// The format is case-insensitive, so "c2" becomes specifier "C" with precision "2". Null or
    /// empty formats take the default branch.
    /// </summary>
    internal static string? FormatByNumericFormat(string? fullColumnFormat, bool withDecimalPrecision = false, bool isZero = false)
    {
        // Culture values are read on each call, so the result follows CurrentCulture at call time.
        NumberFormatInfo info = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
        string currencyGroupSeparator = info.CurrencyGroupSeparator;
        string currencySymbol = info.CurrencySymbol;
        string currencyDecimalSeparator = info.CurrencyDecimalSeparator;
        int currencyDecimalDigits = info.CurrencyDecimalDigits;

        string numberDecimalSeparator = info.NumberDecimalSeparator;
        string? numericFormat = null;

        string? upperCaseFullColumnFormat = fullColumnFormat?.ToUpper();

        string? specifier = upperCaseFullColumnFormat?.Length > 0 ? upperCaseFullColumnFormat.Substring(0, 1) : upperCaseFullColumnFormat;
        switch (specifier)
        {
            case "C":
            {
                string optionalPrecision = upperCaseFullColumnFormat?.Length > 1 ? upperCaseFullColumnFormat.Substring(1) : "";
                if (!string.IsNullOrEmpty(optionalPrecision))
                {
                    // TryParse writes 0 when it fails, so "CX" gives no decimals instead of the
                    // culture default.
                    _ = int.TryParse(optionalPrecision, out currencyDecimalDigits);
                }
                if (!withDecimalPrecision)
                {
                    // Ints ignore the precision: en-US yields "$0" for zero and "$#,#" otherwise.
                    numericFormat = isZero ? currencySymbol + "0" : currencySymbol + "#" + currencyGroupSeparator + "#";
                }
                else
                {
                    if (isZero)
                    {
                        // Under en-US, "C" gives "$0.00" for a zero double.
                        numericFormat = currencyDecimalDigits > 0
                            ? currencySymbol + "0" + currencyDecimalSeparator + new string('0', currencyDecimalDigits)
                            : currencySymbol + "0";
                    }
                    else
                    {

                        // Under en-US, "C" gives "$#,##0.00" and "C0" gives "$#,##0".
                        numericFormat = currencyDecimalDigits > 0
                            ? $"{currencySymbol}#{currencyGroupSeparator}##0{currencyDecimalSeparator}{new string('0', currencyDecimalDigits)}"
                            : currencySymbol + "#" + currencyGroupSeparator + "##0";
                    }
                }
                break;
            }
            case "D":
            {
                string optionalPrecision = upperCaseFullColumnFormat?.Length > 1 ? upperCaseFullColumnFormat.Substring(1) : "";
                // Without a precision only zeroness matters; with one, both flags are ignored.
                if (string.IsNullOrEmpty(optionalPrecision))
                {
                    if (isZero)
                    {
                        numericFormat = "0";
                    }
                    else
                    {
                        numericFormat = "#####";
                    }
                }
                else
                {
                    // "D4" gives "0000". An unparsable precision gives an empty pattern, and
                    // PadLeft needs a count of at least zero.
                    _ = int.TryParse(optionalPrecision, out int length);
                    numericFormat = "".PadLeft(length, '0');
                }
                break;
            }
            case "F":
            // Builds the same pattern as "C" without the symbol, but adds decimals even for ints:
            // en-US "N" gives "#,##0.00".
            case "N":
            {
                string optionalPrecision = upperCaseFullColumnFormat?.Length > 1 ? upperCaseFullColumnFormat.Substring(1) : "";
                if (!string.IsNullOrEmpty(optionalPrecision))
                {
                    _ = int.TryParse(optionalPrecision, out currencyDecimalDigits);
                }
                if (isZero)
                {
                    numericFormat = currencyDecimalDigits > 0
                        ? "0" + currencyDecimalSeparator + new string('0', currencyDecimalDigits)
                        : "0";
                }
                else
                {
                    numericFormat = currencyDecimalDigits > 0
                        ? $"#{currencyGroupSeparator}##0{currencyDecimalSeparator}{new string('0', currencyDecimalDigits)}"
                        : "#" + currencyGroupSeparator + "##0";
                }
                break;
            }
            case "P":
            {
                // Percent settings replace the currency ones: en-US "P1" gives "#,##0.0%".
                string percentSymbol = info.PercentSymbol;
                string percentGroupSeparator = info.PercentGroupSeparator;
                int percentDecimalDigits = info.PercentDecimalDigits;
                string percentDecimalSeparator = info.PercentDecimalSeparator;
                string optionalPrecision = upperCaseFullColumnFormat?.Length > 1 ? upperCaseFullColumnFormat.Substring(1) : "";
                if (!string.IsNullOrEmpty(optionalPrecision))
                {
                    _ = int.TryParse(optionalPrecision, out percentDecimalDigits);
                }
                if (isZero)
                {
                    numericFormat = percentDecimalDigits > 0
                        ? "0" + percentDecimalSeparator + new string('0', percentDecimalDigits) + percentSymbol
                        : "0";
                }
                else
                {
                    numericFormat = percentDecimalDigits > 0
                        ? $"#{percentGroupSeparator}##0{percentDecimalSeparator}{new string('0', percentDecimalDigits)}{percentSymbol}"
                        : "#" + percentGroupSeparator + "##0" + percentSymbol;
                }
                break;
            }
            // Unknown letters such as "G" land here, and under en-US a nonzero fractional value
            // gets "#####.#####".
            default:
            {
                if (!withDecimalPrecision)
                {
                    numericFormat = isZero ? "0" : "#####";
                }
                else
                {
                    numericFormat = isZero ? "0" : "#####" + numberDecimalSeparator + "#####";
                }
                break;
            }
        }
        return numericFormat;
    }
}
