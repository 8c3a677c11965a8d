/*
 * Translates a .NET numeric format string, standard or custom, into a character template for
 * digit-by-digit editing. The constructor fills two parallel builders of equal length. _format
 * holds the display text, with the Literal character standing in every digit slot. _formatMap tags
 * each position as literal text, integer digit, decimal digit or exponent slot. Alongside the
 * template the constructor records digit-count limits, separators, group sizes, exponent prefixes,
 * a power-of-ten scale shift and whether a minus sign precedes the digits. Standard formats are
 * built from NumberFormatInfo patterns through the small Add/Set helpers; custom formats are
 * scanned once to gather positions and counts, then scanned again to emit the template.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Text;
using static C1.Win.Input.Localization.Strings;

namespace C1.Win.Input.Formating
{
    /// <summary>
    /// All fields are filled by the constructor and its private helpers, and the class has no other
    /// methods, so an instance's state is fixed once it is constructed.
    /// </summary>
    internal class NumericFieldFormat
    {
        #region ** Definitions

        /// <summary>
        /// Codes written to _formatMap, one per character of _format. Literal marks fixed text such
        /// as signs, symbols and quoted text. The same character is also placed in _format for
        /// every digit slot, so only the map tells a digit slot from a literal '0'.
        /// </summary>
        internal const char Literal = '0';
        /// <summary>
        /// IntDigit and DecDigit each mark one digit slot before or after the decimal separator.
        /// The separator itself gets no character in _format, so the change from IntDigit to
        /// DecDigit in the map marks where it belongs.
        /// </summary>
        internal const char IntDigit = '1';
        internal const char DecDigit = '2';
        /// <summary>
        /// A whole exponent, whatever its digit count, occupies a single Exponent slot; its minimum
        /// width is kept in _minExpDigitCount and its letter and sign in the prefix fields.
        /// </summary>
        internal const char Exponent = '3';

        /// <summary>
        /// Digit limits. In custom formats the integer minimum counts placeholders from the first
        /// '0' onward, and the decimal minimum is the position of the last '0' after the point.
        /// Standard formats use int.MaxValue as the integer maximum where the integer part has no
        /// fixed width.
        /// </summary>
        internal int _minIntDigitCount;
        internal int _maxIntDigitCount;
        internal int _minDecDigitCount;
        internal int _maxDecDigitCount;
        internal int _minExpDigitCount;
        /// <summary>
        /// Power of ten applied to the value: 2 for percent, and minus 3 for each comma right after
        /// the last integer placeholder of a custom format, following the .NET custom numeric
        /// format rules.
        /// </summary>
        internal int _scaleShift;
        /// <summary>
        /// '#' for custom formats; for standard formats the lower-case letter, except hexadecimal,
        /// which keeps the letter's case.
        /// </summary>
        internal char _stdFormat;

        /// <summary>
        /// The separator is only meaningful when this is true; AddDecimalPart leaves
        /// _decimalSeparator unset when the precision is zero.
        /// </summary>
        internal bool _decimalPartAllowable;
        internal string _decimalSeparator;

        /// <summary>
        /// Sizes in NumberFormatInfo form. new int[1] gives a single zero size, meaning no
        /// grouping. Custom formats with a comma between placeholders always get groups of three.
        /// </summary>
        internal int[] _groupSizes;
        internal string _groupSeparator;

        internal bool _exponentPartAllowable;
        /// <summary>
        /// Text written before positive and negative exponents, for example "E+" and "E-" for the
        /// 'E' standard format under the invariant culture.
        /// </summary>
        internal string _positiveExponentPrefix;
        internal string _negativeExponentPrefix;

        /// <summary>
        /// Set only by the 'X' standard format.
        /// </summary>
        internal bool _isHex;

        internal int _currentMinInt;
        internal int _currentMinDec;
        internal int _currentMaxDec;
        internal int _currentMinExp;
        /// <summary>
        /// Set only for 'G' and 'R'. It stays zero otherwise, including 'G' with a data type
        /// outside the listed numeric types.
        /// </summary>
        internal int _significantDigitCount;

        /// <summary>
        /// True when a negative sign sits before the digits, either because the caller asked for it
        /// or because the chosen pattern or custom format places it there.
        /// </summary>
        internal bool _precededByMinus;

        /// <summary>
        /// Parallel builders: every append or insert into _format is matched by one of the same
        /// length into _formatMap, so index i of one describes index i of the other.
        /// </summary>
        internal StringBuilder _format = new StringBuilder();
        internal StringBuilder _formatMap = new StringBuilder();

        #endregion

        #region ** Initializing

        /// <summary>
        /// Kept for SetEPrefix, AddMinusIfNegative and the percent symbol emitted in the custom
        /// second pass.
        /// </summary>
        private NumberFormatInfo _nfi;

        /// <summary>
        /// Builds the template from format. When isStandardFormat is true, the first character
        /// selects the standard format and any remaining characters are parsed as its precision,
        /// and isNegative selects the culture's negative pattern. Otherwise format is read as a
        /// custom pattern, and precededByMinus forces a leading negative sign. dataType restricts
        /// 'R' and 'X' and sets the default 'G' precision.
        /// </summary>
        [SuppressMessage("ReSharper", "LocalVariableHidesMember")]
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        [SuppressMessage("ReSharper", "ExpressionIsAlwaysConst")]
        [ContractVerification(false)]
        internal NumericFieldFormat(
            string format, bool isStandardFormat, bool isNegative, Type dataType,
            NumberFormatInfo nfi, bool precededByMinus)
        {
            // Stays '#' for custom formats and for any standard letter the switch does not
            // recognize; in that case both builders also stay empty.
            _stdFormat = '#';

            string negativeSign = nfi.NegativeSign;
            string positiveSign = nfi.PositiveSign;
            _nfi = nfi;
            _precededByMinus = precededByMinus;

            _scaleShift = 0;

            if (isStandardFormat)
            {
                char std = format[0];
                int numWidth = -1;
                // The precision must be plain digits, otherwise int.Parse throws FormatException.
                // A value of -1 means no precision was given, and each case then picks its own
                // default.
                if (format.Length > 1)
                {
                    numWidth = int.Parse(format.Substring(1), CultureInfo.InvariantCulture);
                }
                switch (std)
                {
                    // Currency: one required integer slot, then CurrencyDecimalDigits fixed
                    // decimals unless a precision is given. Grouping is by currency sizes, the
                    // symbol and sign text come from the culture's currency patterns, and no
                    // exponent is allowed.
                    case 'C':
                    case 'c':
                        _stdFormat = 'c';

                        AddIntegerPart();

                        if (numWidth == -1)
                        {
                            numWidth = nfi.CurrencyDecimalDigits;
                        }
                        AddDecimalPart(numWidth, nfi.CurrencyDecimalSeparator);

                        _groupSizes = nfi.CurrencyGroupSizes;
                        _groupSeparator = nfi.CurrencyGroupSeparator;

                        string currSymbol = nfi.CurrencySymbol;
                        string prefix = "", postfix = "";
                        // Prefix and postfix follow NumberFormatInfo.CurrencyNegativePattern
                        // values 0 to 15. _precededByMinus is set only in the patterns where the
                        // negative sign comes before the digits, never for the parenthesis
                        // patterns. A value outside that range leaves both strings empty.
                        if (isNegative)
                        {
                            switch (nfi.CurrencyNegativePattern)
                            {
                                case 0:
                                    // Pattern 0 is "($n)". With the symbol "$" and two decimals,
                                    // the builders end as "($000)" with the map "001220".
                                    prefix = "(" + currSymbol;
                                    postfix = ")";
                                    break;
                                case 1:
                                    prefix = negativeSign + currSymbol;
                                    _precededByMinus = true;
                                    break;
                                case 2:
                                    prefix = currSymbol + negativeSign;
                                    _precededByMinus = true;
                                    break;
                                case 3:
                                    prefix = currSymbol;
                                    postfix = negativeSign;
                                    break;
                                case 4:
                                    prefix = "(";
                                    postfix = currSymbol + ")";
                                    break;
                                case 5:
                                    prefix = negativeSign;
                                    postfix = currSymbol;
                                    _precededByMinus = true;
                                    break;
                                case 6:
                                    postfix = negativeSign + currSymbol;
                                    break;
                                case 7:
                                    postfix = currSymbol + negativeSign;
                                    break;
                                case 8:
                                    prefix = negativeSign;
                                    postfix = " " + currSymbol;
                                    _precededByMinus = true;
                                    break;
                                case 9:
                                    prefix = negativeSign + currSymbol + " ";
                                    _precededByMinus = true;
                                    break;
                                case 10:
                                    postfix = " " + currSymbol + negativeSign;
                                    break;
                                case 11:
                                    prefix = currSymbol + " ";
                                    postfix = negativeSign;
                                    break;
                                case 12:
                                    prefix = currSymbol + " " + negativeSign;
                                    _precededByMinus = true;
                                    break;
                                case 13:
                                    postfix = negativeSign + " " + currSymbol;
                                    break;
                                case 14:
                                    prefix = "(" + currSymbol + " ";
                                    postfix = ")";
                                    break;
                                case 15:
                                    prefix = "(";
                                    postfix = " " + currSymbol + ")";
                                    break;
                            }
                        }
                        else
                        {
                            // Positive patterns 0 to 3 put the symbol before or after the number,
                            // with or without a space.
                            switch (nfi.CurrencyPositivePattern)
                            {
                                case 0:
                                    prefix = currSymbol;
                                    break;
                                case 1:
                                    postfix = currSymbol;
                                    break;
                                case 2:
                                    prefix = currSymbol + " ";
                                    break;
                                case 3:
                                    postfix = " " + currSymbol;
                                    break;
                            }
                        }
                        // The surrounding text is added after the digit slots are built. The
                        // prefix is therefore inserted at index 0 and the postfix appended, each
                        // with the same number of Literal codes.
                        if (prefix.Length > 0)
                        {
                            _format.Insert(0, prefix);
                            _formatMap.Insert(0, new string(Literal, prefix.Length));
                        }
                        if (postfix.Length > 0)
                        {
                            _format.Append(postfix);
                            _formatMap.Append(Literal, postfix.Length);
                        }

                        _exponentPartAllowable = false;
                        break;

                    // Integer: numWidth required integer slots (default 1), no upper limit, and no
                    // decimals, grouping or exponent. For "D5" the template is five slots and
                    // _minIntDigitCount is 5.
                    case 'D':
                    case 'd':
                        _stdFormat = 'd';

                        if (numWidth == -1)
                        {
                            numWidth = 1;
                        }
                        _format.Append(Literal, numWidth);
                        _formatMap.Append(IntDigit, numWidth);

                        _minIntDigitCount = numWidth;
                        _maxIntDigitCount = int.MaxValue;

                        _decimalPartAllowable = false;

                        _groupSizes = new int[1];

                        AddMinusIfNegative(isNegative);

                        _exponentPartAllowable = false;
                        break;

                    // Scientific: one integer slot, six decimals by default, then a single
                    // exponent slot that needs three digits. The prefix letter follows the case of
                    // the format letter and always carries a sign.
                    case 'E':
                    case 'e':
                        _stdFormat = 'e';

                        AddIntegerPart();

                        if (numWidth == -1)
                        {
                            numWidth = 6;
                        }
                        AddDecimalPart(numWidth, nfi.NumberDecimalSeparator);

                        _groupSizes = new int[1];

                        _exponentPartAllowable = true;
                        SetEPrefix(std == 'e');
                        _minExpDigitCount = 3;
                        _format.Append(Literal);
                        _formatMap.Append(Exponent);

                        // The sign is inserted last, after the exponent slot is appended, so it
                        // lands in front of the whole template.
                        AddMinusIfNegative(isNegative);
                        break;

                    // Fixed point: the same as 'E' but without the exponent, with
                    // NumberDecimalDigits as the default.
                    case 'F':
                    case 'f':
                        _stdFormat = 'f';

                        AddIntegerPart();

                        if (numWidth == -1)
                        {
                            numWidth = nfi.NumberDecimalDigits;
                        }
                        AddDecimalPart(numWidth, nfi.NumberDecimalSeparator);

                        _groupSizes = new int[1];

                        AddMinusIfNegative(isNegative);

                        _exponentPartAllowable = false;
                        break;

                    // General: one integer slot, then 29 optional decimal slots, then an exponent
                    // slot needing two digits. The precision does not change the slots; it only
                    // sets _significantDigitCount. That count defaults by data type, for example
                    // 10 for int, and becomes 29 for "G0".
                    case 'G':
                    case 'g':
                        _stdFormat = 'g';

                        AddIntegerPart();

                        if (numWidth == -1)
                        {
                            if (dataType == typeof(byte) || dataType == typeof(sbyte))
                            {
                                _significantDigitCount = 3;
                            }
                            else if (dataType == typeof(short) || dataType == typeof(ushort))
                            {
                                _significantDigitCount = 5;
                            }
                            else if (dataType == typeof(int) || dataType == typeof(uint))
                            {
                                _significantDigitCount = 10;
                            }
                            else if (dataType == typeof(long) || dataType == typeof(ulong))
                            {
                                _significantDigitCount = 19;
                            }
                            else if (dataType == typeof(float))
                            {
                                _significantDigitCount = 7;
                            }
                            else if (dataType == typeof(double))
                            {
                                _significantDigitCount = 15;
                            }
                            else if (dataType == typeof(decimal))
                            {
                                _significantDigitCount = 29;
                            }
                        }
                        else if (numWidth == 0)
                        {
                            _significantDigitCount = 29;
                        }
                        else
                        {
                            _significantDigitCount = numWidth;
                        }
                        // 29 slots match the largest count in the table above, and a
                        // _minDecDigitCount of 0 leaves every one of them optional.
                        _format.Append(Literal, 29);
                        _formatMap.Append(DecDigit, 29);
                        _minDecDigitCount = 0;
                        _maxDecDigitCount = 29;

                        _decimalPartAllowable = true;
                        _decimalSeparator = nfi.NumberDecimalSeparator;

                        _groupSizes = new int[1];

                        _exponentPartAllowable = true;
                        SetEPrefix(std == 'g');
                        _minExpDigitCount = 2;
                        _format.Append(Literal);
                        _formatMap.Append(Exponent);

                        AddMinusIfNegative(isNegative);
                        break;

                    // Number: like 'F' but grouped with the culture's number group sizes and
                    // separator, and signed through NumberNegativePattern values 0 to 4. Only
                    // patterns 1 and 2 put the sign before the digits. A positive value gets no
                    // prefix or postfix.
                    case 'N':
                    case 'n':
                        _stdFormat = 'n';

                        AddIntegerPart();

                        if (numWidth == -1)
                        {
                            numWidth = nfi.NumberDecimalDigits;
                        }
                        AddDecimalPart(numWidth, nfi.NumberDecimalSeparator);

                        _groupSizes = nfi.NumberGroupSizes;
                        _groupSeparator = nfi.NumberGroupSeparator;

                        prefix = "";
                        postfix = "";
                        if (isNegative)
                        {
                            switch (nfi.NumberNegativePattern)
                            {
                                case 0:
                                    prefix = "(";
                                    postfix = ")";
                                    break;
                                case 1:
                                    prefix = negativeSign;
                                    _precededByMinus = true;
                                    break;
                                case 2:
                                    prefix = negativeSign + " ";
                                    _precededByMinus = true;
                                    break;
                                case 3:
                                    postfix = negativeSign;
                                    break;
                                case 4:
                                    postfix = " " + negativeSign;
                                    break;
                            }
                        }
                        if (prefix.Length > 0)
                        {
                            _format.Insert(0, prefix);
                            _formatMap.Insert(0, new string(Literal, prefix.Length));
                        }
                        if (postfix.Length > 0)
                        {
                            _format.Append(postfix);
                            _formatMap.Append(Literal, postfix.Length);
                        }

                        _exponentPartAllowable = false;
                        break;

                    // Percent: the culture's percent decimals, grouping and symbol, with
                    // _scaleShift 2. Negative patterns 0 to 2 all start with the negative sign, so
                    // each one sets _precededByMinus.
                    case 'P':
                    case 'p':
                        _stdFormat = 'p';

                        AddIntegerPart();

                        if (numWidth == -1)
                        {
                            numWidth = nfi.PercentDecimalDigits;
                        }
                        AddDecimalPart(numWidth, nfi.PercentDecimalSeparator);

                        _groupSizes = nfi.PercentGroupSizes;
                        _groupSeparator = nfi.PercentGroupSeparator;

                        string percentSymbol = nfi.PercentSymbol;
                        prefix = "";
                        postfix = "";
                        if (isNegative)
                        {
                            switch (nfi.PercentNegativePattern)
                            {
                                case 0:
                                    prefix = negativeSign;
                                    postfix = " " + percentSymbol;
                                    _precededByMinus = true;
                                    break;
                                case 1:
                                    prefix = negativeSign;
                                    postfix = percentSymbol;
                                    _precededByMinus = true;
                                    break;
                                case 2:
                                    prefix = negativeSign + percentSymbol;
                                    _precededByMinus = true;
                                    break;
                            }
                        }
                        else
                        {
                            switch (nfi.PercentPositivePattern)
                            {
                                case 0:
                                    postfix = " " + percentSymbol;
                                    break;
                                case 1:
                                    postfix = percentSymbol;
                                    break;
                                case 2:
                                    prefix = percentSymbol;
                                    break;
                            }
                        }
                        if (prefix.Length > 0)
                        {
                            _format.Insert(0, prefix);
                            _formatMap.Insert(0, new string(Literal, prefix.Length));
                        }
                        if (postfix.Length > 0)
                        {
                            _format.Append(postfix);
                            _formatMap.Append(Literal, postfix.Length);
                        }

                        _scaleShift = 2;
                        _exponentPartAllowable = false;
                        break;

                    // Round-trip: only float and double are accepted, and any precision is
                    // ignored. The significant digits are 7 or 15, and there are five more decimal
                    // slots than that, so a double gets 20 optional decimal slots and a float 12.
                    case 'R':
                    case 'r':
                        if (dataType != typeof(float) && dataType != typeof(double))
                        {
                            throw new FormatException(ExceptionMessages.InvalidRFormat);
                        }
                        _stdFormat = 'r';

                        AddIntegerPart();

                        numWidth = (dataType == typeof(float)) ? 7 : 15;
                        _significantDigitCount = numWidth;
                        numWidth += 5;
                        _format.Append(Literal, numWidth);
                        _formatMap.Append(DecDigit, numWidth);
                        _minDecDigitCount = 0;
                        _maxDecDigitCount = numWidth;

                        _decimalPartAllowable = true;
                        _decimalSeparator = nfi.NumberDecimalSeparator;

                        _groupSizes = new int[1];

                        _exponentPartAllowable = true;
                        SetEPrefix(std == 'r');
                        _minExpDigitCount = 2;
                        _format.Append(Literal);
                        _formatMap.Append(Exponent);

                        AddMinusIfNegative(isNegative);
                        break;

                    // Hexadecimal: only integral types are accepted. With no precision there is
                    // one required slot and up to 16 digits. With "X4" there are four slots,
                    // _minIntDigitCount is 4 and _maxIntDigitCount is 4; the maximum is capped at
                    // 16.
                    case 'X':
                    case 'x':
                        if (dataType != typeof(byte) && dataType != typeof(sbyte) &&
                            dataType != typeof(short) && dataType != typeof(ushort) &&
                            dataType != typeof(int) && dataType != typeof(uint) &&
                            dataType != typeof(long) && dataType != typeof(ulong))
                        {
                            throw new FormatException(ExceptionMessages.InvalidXFormat);
                        }
                        // The letter's case is kept here, unlike in the other cases, so 'X' and
                        // 'x' remain distinguishable.
                        _stdFormat = std;

                        if (numWidth == -1)
                        {
                            numWidth = 1;
                            _maxIntDigitCount = 16;
                        }
                        else
                        {
                            _maxIntDigitCount = (numWidth <= 16 ? numWidth : 16);
                        }
                        _format.Append(Literal, numWidth);
                        _formatMap.Append(IntDigit, numWidth);
                        _minIntDigitCount = numWidth;

                        _decimalPartAllowable = false;

                        _groupSizes = new int[1];

                        _exponentPartAllowable = false;

                        _isHex = true;
                        break;
                }
            }
            else
            {
                // Custom format, first pass. It only collects positions (the first and last
                // integer placeholder, the decimal point and the exponent), the commas, the digit
                // counts and the exponent prefixes; it builds nothing. A position of -1 means not
                // found.
                int minusLocation = -1;
                int intBegin = -1;
                int intEnd = -1;
                int decDot = -1;
                int expE = -1;
                bool hasPercent = false;
                // Indices of commas after the first placeholder and before the point. After the
                // pass each one is classified as a grouping comma or a scaling comma.
                ArrayList thousandSepLocations = new ArrayList();
                bool suppressed = false;
                bool singleQuoted = false;
                bool doubleQuoted = false;

                int fmtLen = format.Length;

                #region analyzing

                char ch;
                for (int i = 0; i < fmtLen; i++)
                {
                    ch = format[i];

                    // handle literals
                    if (suppressed)
                    {
                        suppressed = false;
                        continue;
                    }
                    if (ch == '\\')
                    {
                        suppressed = true;
                        continue;
                    }
                    else if (singleQuoted)
                    {
                        if (ch == '\'')
                        {
                            singleQuoted = false;
                        }
                        continue;
                    }
                    else if (doubleQuoted)
                    {
                        if (ch == '"')
                        {
                            doubleQuoted = false;
                        }
                        continue;
                    }

                    // handle digits
                    else if (ch == '0' || ch == '#')
                    {
                        // intBegin is the index of the first placeholder anywhere in the format;
                        // intEnd is the index of the last placeholder before the point.
                        if (intBegin == -1)
                        {
                            intBegin = i;
                        }

                        if (decDot == -1)
                        {
                            intEnd = i;
                            // Once one '0' is seen, every later integer placeholder counts as
                            // required, so "#0#" gives a minimum of 2 and a maximum of 3.
                            if (ch == '0' || _minIntDigitCount != 0)
                            {
                                _minIntDigitCount++;
                            }
                            _maxIntDigitCount++;
                        }
                        else
                        {
                            // The decimal minimum is the position of the last '0', so ".0#0#"
                            // gives a minimum of 3 and a maximum of 4.
                            _maxDecDigitCount++;
                            if (ch == '0')
                            {
                                _minDecDigitCount = _maxDecDigitCount;
                            }
                        }

                        // minusLocation ends up as the index of the last placeholder. It is used
                        // below to tell whether any digit follows the point.
                        minusLocation = i;
                        continue;
                    }

                    // '.' or ',' before '.'
                    else if (ch == ',' && intBegin != -1 && decDot == -1)
                    {
                        thousandSepLocations.Add(i);
                        continue;
                    }
                    else if (ch == '.' && decDot == -1)
                    {
                        decDot = i;
                        continue;
                    }

                    // Exponent
                    if (ch == 'e' || ch == 'E')
                    {
                        if (expE == -1 && i < fmtLen - 1 &&
                            (format[i + 1] == '0' ||
                             (((format[i + 1] == '+') || (format[i + 1] == '-')) &&
                              i < fmtLen - 2 && format[i + 2] == '0')))
                        {
                            expE = i;
                            string ePrefix = format.Substring(i, 1);
                            i++;
                            // With a bare '0' or with '-', the positive prefix is just the letter;
                            // '+' adds the positive sign. The negative prefix always carries the
                            // negative sign.
                            if (format[i] == '0')
                            {
                                _positiveExponentPrefix = ePrefix;
                                _negativeExponentPrefix = ePrefix + negativeSign;
                            }
                            else if (format[i] == '+')
                            {
                                _positiveExponentPrefix = ePrefix + positiveSign;
                                _negativeExponentPrefix = ePrefix + negativeSign;
                                i++;
                            }
                            else
                            {
                                _positiveExponentPrefix = ePrefix;
                                _negativeExponentPrefix = ePrefix + negativeSign;
                                i++;
                            }

                            // Counts the run of zeros. On exit i points past the run, and the
                            // decrement below lets the outer loop's increment land there.
                            for (;;)
                            {
                                _minExpDigitCount++;
                                i++;
                                if (i >= fmtLen || format[i] != '0')
                                {
                                    break;
                                }
                            }
                            i--;
                        }
                    }

                    // handle quote chars
                    else if (ch == '\'')
                    {
                        singleQuoted = true;
                    }
                    else if (ch == '"')
                    {
                        doubleQuoted = true;
                    }
                    else if (ch == '%')
                    {
                        hasPercent = true;
                    }
                }
                #endregion

                // Working copy that is edited before the second pass; the unchanged format string
                // is still used when locating the negative sign.
                StringBuilder modFmt = new StringBuilder(format);

                _exponentPartAllowable = (expE != -1);

                // A decimal part exists only if some placeholder follows the point. So "0." has
                // none, and its point is then emitted as nothing.
                if (decDot != -1 && minusLocation > decDot)
                {
                    if (hasPercent)
                    {
                        _decimalSeparator = nfi.PercentDecimalSeparator;
                    }
                    else
                    {
                        _decimalSeparator = nfi.NumberDecimalSeparator;
                    }
                    _decimalPartAllowable = true;
                }
                else
                {
                    _decimalPartAllowable = false;
                }

                // The scale is 2 however many '%' signs appear, while each '%' still prints the
                // symbol.
                if (hasPercent)
                {
                    _scaleShift = 2;
                }

                if (intBegin != -1)
                {
                    // Commas are classified only when the integer part starts before the point. A
                    // comma strictly between the first and last integer placeholders turns on
                    // groups of three. A comma after the last integer placeholder and before the
                    // point divides by 1000. For "#,##0,," the comma at index 1 groups, and the
                    // two trailing commas give _scaleShift -6.
                    if (!_decimalPartAllowable || intBegin < decDot)
                    {
                        for (int i = 0; i < thousandSepLocations.Count; i++)
                        {
                            int loc = (int)thousandSepLocations[i];
                            if (loc > intBegin && loc < intEnd)
                            {
                                _groupSizes = new int[] { 3 };
                                _groupSeparator = hasPercent
                                    ? nfi.PercentGroupSeparator
                                    : nfi.NumberGroupSeparator;
                            }
                            else if (loc > intEnd && (!_decimalPartAllowable || loc < decDot))
                            {
                                _scaleShift -= 3;
                            }
                        }

                        // Between this block and the next one, _groupSizes is set on every custom
                        // path: when there are no integer placeholders, the block below assigns
                        // it.
                        if (_groupSizes == null)
                        {
                            _groupSizes = new int[1];
                        }
                    }
                }

                // No integer placeholders. With a decimal part and no exponent, an optional '#' is
                // inserted before the point, so the rebuilt template still has one integer slot
                // and the integer part becomes unlimited. For example, ".00" is rebuilt as "#.00".
                if (_maxIntDigitCount == 0)
                {
                    if (_decimalPartAllowable && !_exponentPartAllowable)
                    {
                        _minIntDigitCount = 0;
                        _maxIntDigitCount = int.MaxValue;
                        modFmt.Insert(decDot, '#');
                    }

                    _groupSizes = new int[1];
                }

                // With an exponent the integer digit count is fixed: every integer placeholder
                // becomes required.
                if (_exponentPartAllowable)
                {
                    _minIntDigitCount = _maxIntDigitCount;
                }

                // A forced sign goes in front of the working copy; for an ordinary sign such as
                // "-", the second pass copies it as a literal.
                if (_precededByMinus)
                {
                    modFmt.Insert(0, negativeSign);
                }
                else
                {
                    // Otherwise the format itself decides: the sign must appear before the first
                    // placeholder, before the point and before the exponent. The search runs over
                    // the raw format string, quoted text included.
                    int mIndex = format.IndexOf(negativeSign);
                    _precededByMinus =
                        (mIndex != -1) &&
                        (intBegin == -1 || mIndex < intBegin) &&
                        (decDot == -1 || mIndex < decDot) &&
                        (expE == -1 || mIndex < expE);
                }

                // making the format
                fmtLen = modFmt.Length;
                // Second pass over the edited copy, which emits the template. Escaped and quoted
                // characters become literals without their quote marks. Each placeholder becomes
                // one integer or decimal slot, depending on whether a point has been passed.
                // Commas vanish, '%' becomes the culture's percent symbol, and other characters
                // are copied. The point itself emits nothing.
                if (fmtLen > 0)
                {
                    suppressed = false;
                    singleQuoted = false;
                    doubleQuoted = false;
                    bool inDec = false;
                    expE = -1;
                    for (int i = 0; i < fmtLen; i++)
                    {
                        ch = modFmt[i];

                        // handle literals
                        if (suppressed)
                        {
                            suppressed = false;
                            _format.Append(ch);
                            _formatMap.Append(Literal);
                        }
                        else if (ch == '\\')
                        {
                            suppressed = true;
                        }
                        else if (singleQuoted)
                        {
                            if (ch == '\'')
                            {
                                singleQuoted = false;
                            }
                            else
                            {
                                _format.Append(ch);
                                _formatMap.Append(Literal);
                            }
                        }
                        else if (doubleQuoted)
                        {
                            if (ch == '"')
                            {
                                doubleQuoted = false;
                            }
                            else
                            {
                                _format.Append(ch);
                                _formatMap.Append(Literal);
                            }
                        }

                        // handle quote chars
                        else if (ch == '\'')
                        {
                            singleQuoted = true;
                        }
                        else if (ch == '"')
                        {
                            doubleQuoted = true;
                        }

                        // handle digits
                        else if (ch == '0' || ch == '#')
                        {
                            _format.Append(Literal);
                            if (!inDec)
                            {
                                _formatMap.Append(IntDigit);
                            }
                            else
                            {
                                _formatMap.Append(DecDigit);
                            }
                        }
                        else
                        {
                            // The same exponent test as the first pass. The letter, the optional
                            // sign and all the zeros collapse into one Exponent slot, because
                            // their text is held in the prefix fields.
                            if (ch == 'e' || ch == 'E')
                            {
                                // Exponent
                                if (expE == -1 && i < fmtLen - 1 &&
                                    (modFmt[i + 1] == '0' ||
                                     (((modFmt[i + 1] == '+') || (modFmt[i + 1] == '-')) &&
                                      i < fmtLen - 2 && modFmt[i + 2] == '0')))
                                {
                                    expE = i;
                                    i++;
                                    if (modFmt[i] != '0')
                                    {
                                        i++; // skip '+' or '-'
                                    }

                                    do
                                    {
                                        i++;
                                    }
                                    while (i < fmtLen && modFmt[i] == '0');

                                    _format.Append(Literal);
                                    _formatMap.Append(Exponent);
                                    i--;
                                    continue;
                                }
                            }
                            if (ch == '.')
                            {
                                inDec = true;
                            }
                            else if (ch == '%')
                            {
                                // The symbol may be several characters long, so the map gets one
                                // Literal per character to keep both builders the same length.
                                _format.Append(_nfi.PercentSymbol);
                                _formatMap.Append(Literal, _nfi.PercentSymbol.Length);
                            }
                            else if (ch != ',')
                            {
                                _format.Append(ch);
                                _formatMap.Append(Literal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One required integer slot with no upper limit. Each standard format that uses it calls
        /// it first, so the template starts with this slot.
        /// </summary>
        private void AddIntegerPart()
        {
            _format.Append(Literal);
            _formatMap.Append(IntDigit);
            _minIntDigitCount = 1;
            _maxIntDigitCount = int.MaxValue;
        }

        /// <summary>
        /// Appends precision required decimal slots, with an exact count. A precision of zero or
        /// less gives no decimal part and leaves _decimalSeparator unchanged.
        /// </summary>
        private void AddDecimalPart(int precision, string separator)
        {
            if (precision > 0)
            {
                _format.Append(Literal, precision);
                _formatMap.Append(DecDigit, precision);
                _minDecDigitCount = precision;
                _maxDecDigitCount = precision;
                _decimalPartAllowable = true;
                _decimalSeparator = separator;
            }
            else
            {
                _decimalPartAllowable = false;
            }
        }

        /// <summary>
        /// Both prefixes always show a sign, for example "e+" and "e-" for lower case under the
        /// invariant culture.
        /// </summary>
        private void SetEPrefix(bool lowerCase)
        {
            if (lowerCase)
            {
                _positiveExponentPrefix = "e" + _nfi.PositiveSign;
                _negativeExponentPrefix = "e" + _nfi.NegativeSign;
            }
            else
            {
                _positiveExponentPrefix = "E" + _nfi.PositiveSign;
                _negativeExponentPrefix = "E" + _nfi.NegativeSign;
            }
        }

        /// <summary>
        /// Prepends the culture's negative sign as literal text. It must run after the digits and
        /// exponent are built so that it ends up in front of them.
        /// </summary>
        private void AddMinusIfNegative(bool isNegative)
        {
            if (isNegative)
            {
                _format.Insert(0, _nfi.NegativeSign);
                _formatMap.Insert(0, new string(Literal, _nfi.NegativeSign.Length));
                _precededByMinus = true;
            }
        }
        #endregion
    }
}
