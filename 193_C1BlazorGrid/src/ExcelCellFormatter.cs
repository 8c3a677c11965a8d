/*
 * Picks an Excel-style number-format pattern for a grid cell from its value and its column's
 * .NET-style standard format such as "C2", "N0" or "P1". The result is the pattern text, not the
 * formatted value. FormatCell sorts the value into one of three outcomes: a boxed int takes the
 * integer path, anything whose text parses as a double takes the decimal path, and anything else
 * gives null. It also flags zero. FormatByNumericFormat then reads the letter and the optional
 * digit count and builds a pattern from 0, # and the current culture's separators.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

#nullable enable

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Format (number format only) cell values according to their column's format.
    /// </summary>
    internal static class ExcelCellFormatter
    {
        /// <summary>
        /// For example, under en-US an int 0 with format "C2" gives "$0", while a double 1234.5
        /// with the same format gives "$#,##0.00".
        /// </summary>
        internal static string? FormatCell(object valueToBeSwitched, string columnFormat)
        {
            // Only a boxed int matches here. Long, short, decimal and float values fall through to
            // the parse below, so they take the decimal-precision path even when they hold whole
            // numbers.
            if (valueToBeSwitched is int value2)
            {
                if (value2 == 0)
                {
                    return FormatByNumericFormat(columnFormat, false, true);
                }
                else
                {
                    return FormatByNumericFormat(columnFormat, false);
                }
            }
            // The value goes through its text and is parsed with the current culture. A numeric
            // string such as "12.5" under en-US therefore also qualifies, while a DateTime or
            // non-numeric text fails and ends in null.
            if (double.TryParse(valueToBeSwitched.ToString(), out double value))
            {
                if (value == 0)
                {
                    return FormatByNumericFormat(columnFormat, true, true);
                }
                else
                {
                    return FormatByNumericFormat(columnFormat, true);
                }
            }
            return null;
        }

        // Numbers format placeholders:
        // 0 (zero): Zero placeholder. If the value has a digit in the position where the "0" appears in the format string, then that digit is copied to the output string. Otherwise, a zero appears in the result string. The position of the leftmost "0" before the decimal point and the rightmost "0" after the decimal point determines the range of digits that are always present in the result string. 0		
        // # (number sign): Digit placeholder. If the value has a digit in the position where the "#" appears in the format string, then that digit is copied to the output string. Otherwise, nothing is stored in that position in the output string.		
        // . (period): Decimal separator	
        // Standard numeric format strings: http://msdn.microsoft.com/en-us/library/dwhawy9k.aspx
        internal static string? FormatByNumericFormat(string? fullColumnFormat, bool withDecimalPrecision = false, bool isZero = false)
        {
            // Every separator, symbol and default digit count below is read from
            // CultureInfo.CurrentCulture at call time. Under de-DE, for example, a non-zero "C2"
            // pattern is built as "€#.##0,00" instead of "$#,##0.00".
            NumberFormatInfo formatInfo = CultureInfo.CurrentCulture.NumberFormat;

            var currencyGroupSeparator = formatInfo.CurrencyGroupSeparator;
            var currencySymbol = formatInfo.CurrencySymbol;
            var currencyDecimalSeparator = formatInfo.CurrencyDecimalSeparator;
            var currencyDecimalDigits = formatInfo.CurrencyDecimalDigits;

            var numberNegativeSign = formatInfo.NegativeSign;
            var numberGroupSeparator = formatInfo.NumberGroupSeparator;
            var numberDecimalSeparator = formatInfo.NumberDecimalSeparator;
            var numberDecimalDigits = formatInfo.NumberDecimalDigits;

            // Upper-casing lets "c2" and "C2" select the same case. The whole text is kept because
            // the characters after the first one carry the precision.
            var formatAsGcGridColumnType = fullColumnFormat?.ToUpper();
            // Only the first character chooses the switch case. A null or empty format stays null
            // or empty and so falls to the default case.
            var formatAsString = formatAsGcGridColumnType?.Length > 0 ? formatAsGcGridColumnType.Substring(0, 1) : formatAsGcGridColumnType;

            string? formatString = null;

            switch (formatAsString)
            {
                case "C":   // Currency
                    // Everything after the letter is read as a digit count, so "C3" gives "3". A
                    // bare "C" gives an empty string and keeps the culture's
                    // CurrencyDecimalDigits.
                    string? currencyDecimalPrecisionString = formatAsGcGridColumnType?.Length > 1 ? formatAsGcGridColumnType.Substring(1) : "";
                    if (!string.IsNullOrEmpty(currencyDecimalPrecisionString))
                    {
                        // int.TryParse writes 0 to its out argument when parsing fails, so a
                        // suffix such as "CX" drops the decimals instead of keeping the culture
                        // default.
                        int.TryParse(currencyDecimalPrecisionString, out currencyDecimalDigits);
                    }

                    // Int values take this branch, which never uses the parsed digit count: a
                    // non-zero int gets "$#,#" under en-US, whatever digits follow "C".
                    if (!withDecimalPrecision)
                    {
                        if (isZero)
                        {
                            formatString = currencySymbol + "0";
                        }
                        else
                        {
                            // hash (#) (NUMBER SIGN) using culture info separators.
                            formatString = currencySymbol + "#" + currencyGroupSeparator + "#";
                        }
                    }
                    else
                    {
                        if (isZero)
                        {
                            // This guard is needed because Aggregate without a seed throws on the
                            // empty sequence that Repeat yields for a count of 0. The same check
                            // protects every Repeat/Aggregate below, and negative counts also land
                            // in the else branch.
                            if (currencyDecimalDigits > 0)
                            {
                                // Repeat/Aggregate joins currencyDecimalDigits zeros, so "C2" on a
                                // zero double gives "$0.00" under en-US.
                                formatString = $"" + currencySymbol +
                                    "0" +
                                    $"{currencyDecimalSeparator}" +
                                    $"{new List<string>(Enumerable.Repeat<string>("0", currencyDecimalDigits)).Aggregate((x, y) => x + y)}";
                            }
                            else
                            {
                                formatString = $"" + currencySymbol +
                                    "0";
                            }
                        }
                        else
                        {
                            // hash (#) (NUMBER SIGN) using culture info separators.
                            if (currencyDecimalDigits > 0)
                            {
                                // The sequence "#", group separator, "##0" makes a grouped pattern
                                // that always shows at least one integer digit. For example, "C2"
                                // gives "$#,##0.00" under en-US.
                                formatString = $"" + currencySymbol + "#" +
                                    $"{currencyGroupSeparator}" +
                                    "##0" +
                                    $"{currencyDecimalSeparator}" +
                                    $"{new List<string>(Enumerable.Repeat<string>("0", currencyDecimalDigits)).Aggregate((x, y) => x + y)}";
                            }
                            else
                            {
                                formatString = $"" + currencySymbol + "#" +
                                    $"{currencyGroupSeparator}" +
                                    "##0";
                            }
                        }
                    }
                    break;
                case "D":  // Decimal => integer

                    string? integerDecimalPrecisionString = formatAsGcGridColumnType?.Length > 1 ? formatAsGcGridColumnType.Substring(1) : "";
                    if (string.IsNullOrEmpty(integerDecimalPrecisionString))
                    {
                        if (isZero)
                        {
                            formatString = "0";
                        }
                        else
                        {
                            formatString = "#####";
                        }
                    }
                    else
                    {
                        int.TryParse(integerDecimalPrecisionString, out int decimalPrecision);

                        // PadLeft on an empty string yields exactly decimalPrecision zeros, so
                        // "D4" gives "0000". Neither the zero flag nor the decimal flag plays any
                        // part in this branch.
                        formatString = "".PadLeft(decimalPrecision, '0');
                    }
                    break;
                case "F": // Fixed-point
                case "N": // Number

                    // "F" and "N" share this code and give identical patterns. Their default digit
                    // count and their separators come from the culture's currency fields.
                    string? numberDecimalPrecisionString = formatAsGcGridColumnType?.Length > 1 ? formatAsGcGridColumnType.Substring(1) : "";
                    if (!string.IsNullOrEmpty(numberDecimalPrecisionString))
                    {
                        int.TryParse(numberDecimalPrecisionString, out currencyDecimalDigits);
                    }

                    // withDecimalPrecision is not checked here, so an int with "N2" still gets
                    // "#,##0.00" under en-US.
                    if (isZero)
                    {
                        if (currencyDecimalDigits > 0)
                        {
                            formatString = "0" +
                                $"{currencyDecimalSeparator}" +
                                $"{new List<string>(Enumerable.Repeat<string>("0", currencyDecimalDigits)).Aggregate((x, y) => x + y)}";

                        }
                        else
                        {
                            formatString = "0";

                        }
                    }
                    else
                    {
                        if (currencyDecimalDigits > 0)
                        {
                            formatString = "#" + $"{currencyGroupSeparator}" +
                                "##0" +
                                $"{currencyDecimalSeparator}" +
                                $"{new List<string>(Enumerable.Repeat<string>("0", currencyDecimalDigits)).Aggregate((x, y) => x + y)}";
                        }
                        else
                        {
                            formatString = "#" + $"{currencyGroupSeparator}" +
                                "##0";
                        }
                    }

                    break;
                case "P": // Percent
                    // Percent reads its own culture fields. A suffix overrides
                    // PercentDecimalDigits, so "P1" on a non-zero value gives "#,##0.0%" under
                    // en-US.
                    string percentSymbol = formatInfo.PercentSymbol;
                    string percentGroupSeparator = formatInfo.PercentGroupSeparator;
                    int percentDecimalDigits = formatInfo.PercentDecimalDigits;
                    string percentDecimalSeparator = formatInfo.PercentDecimalSeparator;

                    string? percentDecimalPrecisionString = formatAsGcGridColumnType?.Length > 1 ? formatAsGcGridColumnType.Substring(1) : "";

                    if (!string.IsNullOrEmpty(percentDecimalPrecisionString))
                    {
                        int.TryParse(percentDecimalPrecisionString, out percentDecimalDigits);
                    }

                    // Like "N", this case ignores withDecimalPrecision. The percent symbol is
                    // appended after the last digit.
                    if (isZero)
                    {
                        if (percentDecimalDigits > 0)
                        {
                            formatString = "0" +
                                $"{percentDecimalSeparator}" +
                                $"{new List<string>(Enumerable.Repeat<string>("0", percentDecimalDigits)).Aggregate((x, y) => x + y)}" + percentSymbol;
                        }
                        else
                        {
                            // Without decimal digits zero shows as "0"; "P0" gives "#,##0%".
                            formatString = "0";
                        }
                    }
                    else
                    {
                        if (percentDecimalDigits > 0)
                        {
                            formatString = "#" + $"{percentGroupSeparator}" +
                                "##0" +
                                $"{percentDecimalSeparator}" +
                                $"{new List<string>(Enumerable.Repeat<string>("0", percentDecimalDigits)).Aggregate((x, y) => x + y)}" + percentSymbol;
                        }
                        else
                        {
                            formatString = "#" + percentGroupSeparator + "##0" + percentSymbol;
                        }
                    }

                    break;
                default:

                    if (!withDecimalPrecision)
                    {
                        if (isZero)
                        {
                            formatString = "0";
                        }
                        else
                        {
                            formatString = "#####";
                        }
                    }
                    else
                    {
                        // Because + binds tighter than ?:, the whole concatenation is the non-zero
                        // result, "#####.#####" under en-US.
                        formatString = isZero ? "0" : "#####" + numberDecimalSeparator + "#####"; // Just like the "precision" format for this method.
                    }
                    break;
            }
            // Every branch, including default, assigns formatString, so this method itself does
            // not return null.
            return formatString;
        }
    }
}
