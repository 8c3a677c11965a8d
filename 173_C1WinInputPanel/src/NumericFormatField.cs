/*
 * Turns a .NET numeric format string into a template in Format plus the limits for editing a value
 * in it: digit counts, separators, group sizes, exponent prefixes, sign placement and a decimal
 * scale shift. The string is either a standard letter with optional precision or a custom pattern.
 * UpdateFormat resets the settings and passes the string to at most one Prepare method. Standard
 * formats are built from the culture's NumberFormatInfo patterns through AddIntegerPart and
 * AddDecimalPart. PrepareCustomFormat scans a custom pattern twice, first measuring it and then
 * writing the template. The constructor flag fixes whether the instance serves negative or
 * positive values, which picks the sign patterns.
 */
using System;
using System.Globalization;
using System.Text;
using System.Collections;


namespace C1.Win.InputPanel
{
	/// <summary>
	/// Prepares and holds a format string used to format a numeric value.
	/// </summary>
    internal class NumericFormatField
	{
		/// <summary>
		/// These are the marker characters written into Format: one IntDigitChar for the integer
		/// digits, one DecDigitChar for the decimals and one ExponentChar for the exponent. The '.'
		/// and the exponent letter are never written. Their text is kept in DecimalSeparator and
		/// the exponent prefix properties, and any other character in Format is literal.
		/// </summary>
		internal const char IntDigitChar = '\x0001';
		internal const char DecDigitChar = '\x0002';
		internal const char ExponentChar = '\x0003';
		/// <summary>
		/// A single group size of zero, which NumberFormatInfo treats as no grouping. A format that
		/// sets no group sizes keeps this value.
		/// </summary>
		private int[] EmptyGroupSizes = new int[] { 0 };

		private XInputNumericBox _numericBox;
		/// <summary>
		/// Set once by the constructor. It selects the negative sign patterns and makes the
		/// standard formats write the negative sign.
		/// </summary>
		private bool _isNegativeFormat;
		private NumberFormatInfo _nfi;
		private StringBuilder _format;
		private int _minIntDigitCount, _maxIntDigitCount;
		private int _minDecDigitCount, _maxDecDigitCount;
		private int _minExpDigitCount;
		private int _significantDigitCount;
		private int _scaleShift;
		private string _decimalSeparator;
		private string _groupSeparator;
		private string _positiveExponentPrefix;
		private string _negativeExponentPrefix;
		private int[] _groupSizes;
		private bool _isEmpty;
		private bool _decimalPartAllowable, _exponentPartAllowable, _mostCompact;
		/// <summary>
		/// _prefixedByMinus and _suffixedByMinus tell whether the negative sign sits before or
		/// after the digits. Parenthesis patterns set neither.
		/// </summary>
		private bool _prefixedByMinus, _suffixedByMinus, _upperCaseDigits, _isHex;

		/// <summary>
		/// Starts with the current culture's number format and an empty template. IsEmpty stays
		/// true until the first UpdateFormat call.
		/// </summary>
		internal NumericFormatField(XInputNumericBox numericBox, bool isNegativeFormat)
		{
			_numericBox = numericBox; 
			_isNegativeFormat = isNegativeFormat;
			_nfi = CultureInfo.CurrentCulture.NumberFormat;
			_format = new StringBuilder();			
			_groupSizes = EmptyGroupSizes;
			_isEmpty = true;
		}

		internal StringBuilder Format
		{
			get { return _format; }
		}

		internal int MaxIntDigitCount
		{
			get	{ return _maxIntDigitCount; }
		}

		internal int MinIntDigitCount
		{
			get { return _minIntDigitCount;	}
		}

		internal int MaxDecDigitCount
		{
			get	{ return _maxDecDigitCount;	}
		}

		internal int MinDecDigitCount
		{
			get	{ return _minDecDigitCount; }
		}

		internal int MinExpDigitCount
		{
			get { return _minExpDigitCount;	}
		}

		internal int SignificantDigitCount
		{
			get { return _significantDigitCount; }
		}

		internal int ScaleShift
		{
			get { return _scaleShift; }
		}

		internal bool IsEmpty
		{
			get { return _isEmpty; }
		}

		internal bool DecimalPartAllowable
		{
			get { return _decimalPartAllowable; }
		}

		internal bool ExponentPartAllowable
		{
			get	{ return _exponentPartAllowable; }
		}

		internal bool MostCompact
		{
			get { return _mostCompact; }
		}

		internal string PositiveExponentPrefix
		{
			get	{ return _positiveExponentPrefix; }
		}

		internal string NegativeExponentPrefix
		{
			get { return _negativeExponentPrefix; }
		}

		internal string DecimalSeparator
		{
			get { return _decimalSeparator;	}
		}

		internal string GroupSeparator
		{
			get { return _groupSeparator;	}
		}

		internal int[] GroupSizes
		{
			get { return _groupSizes; }
		}

		internal bool PrefixedByMinus
		{
			get { return _prefixedByMinus; }
		}

		internal bool SuffixedByMinus
		{
			get { return _suffixedByMinus; }
		}

		internal bool UpperCaseDigits
		{
			get { return _upperCaseDigits; }
		}

		internal bool IsHex
		{
			get { return _isHex; }
		}

		/// <summary>
		/// Separators and exponent prefixes are not reset here, so each keeps its last value unless
		/// the chosen Prepare method sets it. precededByMinus seeds _prefixedByMinus; for custom
		/// patterns, that flag puts the negative sign at the front of the template.
		/// </summary>
		internal void UpdateFormat(NumberFormatInfo nfi, string format, bool isStandardFormat, bool precededByMinus)
		{
			_nfi = nfi;
			_prefixedByMinus = precededByMinus;
			_format.Length = 0;
			_groupSizes = EmptyGroupSizes;
			_isEmpty = false;
			_minIntDigitCount = 0;
			_maxIntDigitCount = 0;
			_minDecDigitCount = 0;
			_maxDecDigitCount = 0;
			_minExpDigitCount = 0;
			_significantDigitCount = 0;
			_scaleShift = 0;
			_decimalPartAllowable = false;
			_exponentPartAllowable = false;
			_mostCompact = false;
			_suffixedByMinus = false;
			_upperCaseDigits = false;
			_isHex = false;

			// An empty format is read as the general format "g", and its precision is taken from
			// the box's DecimalPlaces.
			if (format.Length == 0)
			{
				isStandardFormat = true;
				format = "g";
			}
			if (!isStandardFormat)
			{
				PrepareCustomFormat(format);
				return;
			}

			// Digits after the letter give the precision: "N2" gives 2, and "N" falls back to
			// DecimalPlaces. A non-numeric tail makes int.Parse throw FormatException. Each
			// Prepare method replaces a negative precision with its own default.
			int precision = format.Length > 1 ? int.Parse(format.Substring(1), CultureInfo.InvariantCulture) : _numericBox.DecimalPlaces;

			// A letter outside this list leaves Format empty and the digit counts at zero,
			// although IsEmpty is already false.
			switch(format[0])
			{
				case 'C':
				case 'c':
					PrepareCurrencyFormat(precision);
					break;
				case 'D':
				case 'd':
					PrepareDecimalFormat(precision);
					break;
				case 'E':
				case 'e':
					PrepareScientificFormat(precision, format[0] == 'E');
					break;
				case 'F':
				case 'f':
					PrepareFixedPointFormat(precision);
					break;
				case 'G':
				case 'g':
					PrepareGeneralFormat(precision, format[0] == 'G');
					break;
				case 'N':
				case 'n':
					PrepareNumericFormat(precision);
                    break;
				case 'P':
				case 'p':
					PreparePercentFormat(precision);
					break;
				case 'X':
				case 'x':
					PrepareHexadecimalFormat(precision, format[0] == 'X');
					break;
			}	
		}

		/// <summary>
		/// Sign and symbol placement come from the culture's currency patterns, and group sizes and
		/// separators from its currency settings. A negative precision becomes
		/// CurrencyDecimalDigits.
		/// </summary>
		private void PrepareCurrencyFormat(int precision)
		{
			if (precision < 0)
			{
				precision = _nfi.CurrencyDecimalDigits;
			}
			
			_groupSizes = _nfi.CurrencyGroupSizes;
			_groupSeparator = _nfi.CurrencyGroupSeparator;

			string currSymb = _nfi.CurrencySymbol;
			string minusSymb = _nfi.NegativeSign;
			string prefix = string.Empty, suffix = string.Empty;
			
			if (!_isNegativeFormat)
			{
				switch (_nfi.CurrencyPositivePattern)
				{							
					case 0:	// 'c#'
						prefix = currSymb;		
						break;
					case 1:	// '#c'
						suffix = currSymb;		
						break;
					case 2:	// 'c #'            
						prefix = currSymb + " ";		
						break;
					case 3:	// '# c'
						suffix = " " + currSymb;		
						break;
				}
			}
			else
			{ 
				switch (_nfi.CurrencyNegativePattern)
				{
					case 0:	// '(c#)'
						prefix = "(" + currSymb;		
						suffix = ")";			
						break;
					case 1:	// '-c#'
						prefix = minusSymb + currSymb;
						_prefixedByMinus = true;
						break;
					case 2:	// 'c-#'
						prefix = currSymb + minusSymb;
						_prefixedByMinus = true;
						break;
					case 3:	// 'c#-'
						prefix = currSymb;				
						suffix = minusSymb;
						_suffixedByMinus = true;
						break;
					case 4:	// '(#c)'
						prefix = "(";			
						suffix = currSymb + ")";		
						break;
					case 5:	// '-#c'
						prefix = minusSymb;	
						suffix = currSymb;
						_prefixedByMinus = true;
						break;
					case 6:	// '#-c'
						suffix = minusSymb + currSymb;	
						_suffixedByMinus = true;
						break;
					case 7:	// '#c-'
						suffix = currSymb + minusSymb;	
						_suffixedByMinus = true;
						break;
					case 8:	// '-# c'
						prefix = minusSymb;			
						suffix = " " + currSymb;
						_prefixedByMinus = true;
						break;
					case 9:	// '-c #'
						prefix = minusSymb + currSymb + " ";	
						_prefixedByMinus = true;
						break;
					case 10:// '# c-'
						suffix = " " + currSymb + minusSymb;
						_suffixedByMinus = true;
						break;
					case 11:// 'c # -'
						prefix = currSymb + " ";		
						suffix = minusSymb;	
						_suffixedByMinus = true;
						break;
					case 12:// 'c - #'
						prefix = currSymb + " " + minusSymb;	
						_prefixedByMinus = true;
						break;
					case 13:// '# - c'
						suffix = minusSymb + " " + currSymb;	
						_suffixedByMinus = true;
						break;
					case 14:// '(c #)'
						prefix = "(" + currSymb + " ";		
						suffix = ")";			
						break;
					case 15:// '(# c)'
						prefix = "(";			
						suffix = " " + currSymb + ")";		
						break;
				}
			}
			// For example, negative pattern 8 with symbol "$", sign "-" and precision 2 yields
			// "-", IntDigitChar, DecDigitChar, " $". That gives exactly two decimals and sets
			// _prefixedByMinus.
			if (prefix.Length > 0)
			{
				_format.Append(prefix);
			}

			AddIntegerPart();
			if (precision > 0)
			{
				AddDecimalPart(precision, _nfi.CurrencyDecimalSeparator);
			}

			if (suffix.Length > 0)
			{
				_format.Append(suffix);
			}
		}

		/// <summary>
		/// Integer digits only, with no grouping. Precision is the minimum digit count, so "D5"
		/// requires five digits and accepts up to 29. A precision below 1 becomes 1.
		/// </summary>
		private void PrepareDecimalFormat(int precision)
		{
			if (precision < 1)
			{
				precision = 1;
			}
			if (_isNegativeFormat)
			{
				_format.Append(_nfi.NegativeSign);
				_prefixedByMinus = true;
			}
			_format.Append(IntDigitChar);
			
			// MaxValue.ToString().Length == 29
			const int MAX_DIGIT_COUNT = 29;
			_minIntDigitCount = precision;
			_maxIntDigitCount = MAX_DIGIT_COUNT;
		}

		/// <summary>
		/// One to 29 integer digits, exactly precision decimals (6 when precision is negative),
		/// then an exponent slot. The exponent prefix is the chosen 'e' or 'E' followed by the
		/// culture's positive or negative sign, with at least two exponent digits.
		/// </summary>
		private void PrepareScientificFormat(int precision, bool upCaseE)
		{
			if (precision < 0)
			{
				precision = 6;
			}
			if (_isNegativeFormat)
			{
				_format.Append(_nfi.NegativeSign);
				_prefixedByMinus = true;
			}

			AddIntegerPart();
			if (precision > 0)
			{
				AddDecimalPart(precision, _nfi.NumberDecimalSeparator);
			}

			_exponentPartAllowable = true;

			if (!upCaseE)
			{
				_positiveExponentPrefix = 'e' + _nfi.PositiveSign;
				_negativeExponentPrefix = 'e' + _nfi.NegativeSign;
			}
			else
			{
				_positiveExponentPrefix = 'E' + _nfi.PositiveSign;
				_negativeExponentPrefix = 'E' + _nfi.NegativeSign;
			} 
			_format.Append(ExponentChar);
			_minExpDigitCount = 2;
		}

		/// <summary>
		/// An optional leading negative sign, one to 29 integer digits and exactly precision
		/// decimals, with no grouping. A negative precision becomes NumberDecimalDigits.
		/// </summary>
		private void PrepareFixedPointFormat(int precision)
		{
			if (precision < 0)
			{
				precision = _nfi.NumberDecimalDigits;
			}
			if (_isNegativeFormat)
			{
				_format.Append(_nfi.NegativeSign);
				_prefixedByMinus = true;
			}
			
			AddIntegerPart();
			if (precision > 0)
			{
				AddDecimalPart(precision, _nfi.NumberDecimalSeparator);
			}
		}

		/// <summary>
		/// Here precision counts significant digits. It becomes 29 when below 1 and is stored in
		/// SignificantDigitCount rather than as a decimal count.
		/// </summary>
		private void PrepareGeneralFormat(int precision, bool upCaseE)
		{
			if (precision < 1)
			{
				precision = 29;
			}
			_significantDigitCount = precision;
			if (_isNegativeFormat)
			{
				_format.Append(_nfi.NegativeSign);
				_prefixedByMinus = true;
			}

			AddIntegerPart();
			// A precision of 1 adds no decimal slot. Otherwise up to 28 decimals are allowed, and
			// none are required because the minimum that AddDecimalPart set to 28 is reset to 0.
			if (precision > 1)
			{
				AddDecimalPart(28, _nfi.NumberDecimalSeparator);
				_minDecDigitCount = 0;
			}
            
			_exponentPartAllowable = true;
			
			if (!upCaseE)
			{
				_positiveExponentPrefix = 'e' + _nfi.PositiveSign;
				_negativeExponentPrefix = 'e' + _nfi.NegativeSign;
			}
			else
			{
				_positiveExponentPrefix = 'E' + _nfi.PositiveSign;
				_negativeExponentPrefix = 'E' + _nfi.NegativeSign;
			} 
			_format.Append(ExponentChar);
			_minExpDigitCount = 2;

			// MostCompact is set by this method alone.
			_mostCompact = true;            
		}

		/// <summary>
		/// Like fixed-point, but with the culture's number grouping. Only the negative instance
		/// adds sign text, taken from NumberNegativePattern.
		/// </summary>
		private void PrepareNumericFormat(int precision)
		{
			if (precision < 0)
			{
				precision = _nfi.NumberDecimalDigits;
			}

			_groupSizes = _nfi.NumberGroupSizes;
			_groupSeparator = _nfi.NumberGroupSeparator;

			string minusSymb = _nfi.NegativeSign;
			string prefix = string.Empty, suffix = string.Empty;

			if (_isNegativeFormat)
			{
				switch (_nfi.NumberNegativePattern)
				{
					case 0:	// '(n)'
						prefix = "(";			
						suffix = ")";
						break;
					case 1:	// '-n'
						prefix = minusSymb;
						_prefixedByMinus = true;
						break;
					case 2:	// '- n'
						prefix = minusSymb + " ";
						_prefixedByMinus = true;
						break;
					case 3:	// 'n-'
						suffix = minusSymb;
						_suffixedByMinus = true;
						break;
					case 4:	// 'n -'
						suffix = " " + minusSymb;
						_suffixedByMinus = true;
						break;
				}
			}
			
			if (prefix.Length > 0)
			{
				_format.Append(prefix);
			}

			AddIntegerPart();
			if (precision > 0)
			{
				AddDecimalPart(precision, _nfi.NumberDecimalSeparator);
			}
			
			if (suffix.Length > 0)
			{
				_format.Append(suffix);
			}
		}

		/// <summary>
		/// Placement of the sign and the percent symbol follows the culture's percent patterns,
		/// along with its percent grouping and decimal separator.
		/// </summary>
		private void PreparePercentFormat(int precision)
		{
			if (precision < 0)
			{
				precision = _nfi.PercentDecimalDigits;
			}

			_groupSizes = _nfi.PercentGroupSizes;
			_groupSeparator = _nfi.PercentGroupSeparator;

			string symbPercent = _nfi.PercentSymbol;
			string minusSymb = _nfi.NegativeSign;
			string prefix = string.Empty, suffix = string.Empty;

			if (!_isNegativeFormat)
			{
				switch (_nfi.PercentPositivePattern)
				{
					case 0:	// 'n %'
						suffix = " " + symbPercent;		
						break;
					case 1:	// 'n%'
						suffix = symbPercent;			
						break;
					case 2:	// '%n'
						prefix = symbPercent;				
						break;
					case 3:	// '% n'
						prefix = symbPercent + " ";		
						break;
				}
			}
			else
			{
				switch (_nfi.PercentNegativePattern)
				{
					case 0:	// '-n %'
						prefix = minusSymb;			
						suffix = " " + symbPercent;
						_prefixedByMinus = true;
						break;
					case 1:	// '-n%'
						prefix = minusSymb;			
						suffix = symbPercent;
						_prefixedByMinus = true;
						break;
					case 2:	// '-%n'
						prefix = minusSymb + symbPercent;		
						_prefixedByMinus = true;
						break;
					case 3:	// '%-n'
						prefix = symbPercent + minusSymb;		
						_prefixedByMinus = true;
						break;
					case 4:	// '%n-'
						prefix = symbPercent;			
						suffix = minusSymb;
						_suffixedByMinus = true;
						break;
					case 5:	// 'n%-'
						suffix = minusSymb + symbPercent;		
						_suffixedByMinus = true;
						break;
					case 6:	// 'n-%'
						suffix = symbPercent + minusSymb;		
						_suffixedByMinus = true;
						break;
					case 7:	// '-% n'
						prefix = minusSymb + symbPercent + " ";	
						_prefixedByMinus = true;
						break;
					case 8:	// 'n %-'
						suffix = " " + symbPercent + minusSymb;	
						_suffixedByMinus = true;
						break;
					case 9:	// '% n-'
						prefix = symbPercent + " ";		
						suffix = minusSymb;			
						_suffixedByMinus = true;
						break;
					case 10:// '% -n'
						prefix = symbPercent + " " + minusSymb;	
						_prefixedByMinus = true;
						break;
					case 11:// 'n- %'
						suffix = minusSymb + " " + symbPercent;	
						_suffixedByMinus = true;
						break;
				}
			}
			if (prefix.Length > 0)
			{
				_format.Append(prefix);
			}

			AddIntegerPart();
			if (precision > 0)
			{
				AddDecimalPart(precision, _nfi.PercentDecimalSeparator);
			}

			if (suffix.Length > 0)
			{
				_format.Append(suffix);
			}

			// A scale shift of 2 moves the decimal point two places, matching the factor of 100
			// that a percent format applies.
			_scaleShift = 2;
		}

		/// <summary>
		/// A single integer slot of at most 16 digits. Precision is clamped to 1..16 and used as
		/// the minimum, so "X4" requires four digits. No sign is written, even for the negative
		/// instance.
		/// </summary>
		private void PrepareHexadecimalFormat(int precision, bool upCaseX)
		{
			if (precision < 1)
			{
				precision = 1;
			}
			else if (precision > 16)
			{
				precision = 16;
			}
			_format.Append(IntDigitChar);
			_maxIntDigitCount = 16;
			_minIntDigitCount = precision;
			_upperCaseDigits = upCaseX;
			_isHex = true;
		}

		/// <summary>
		/// The first pass records placeholder positions, digit counts, commas, the point, percent
		/// and the exponent. The settings are then derived. The second pass writes the template
		/// from a copy of the pattern, which may have a '#' inserted or the negative sign placed in
		/// front.
		/// </summary>
		private void PrepareCustomFormat(string format)
		{
			// indexes of first 0 or #
			int iFirst = -1;
			// index of last integer digit (0 or #)
			int iSecond = -1;
			// index of last digit (0 or #)
			int iIntLast = -1;
			// indexes of decimal separator
			int iDotSep = -1;
			// indexes if exponent sign
			int iExpSep = -1;
		
			// true if '%' char is found
			bool percentFind = false;
			// array list containing indexes of ','
			ArrayList commas = new ArrayList();
			// true if previous char is '\'
			bool prevIsSlash = false;
			// true if prev character is ''' or later than ''' 
			bool literal1 = false;
			// true if prev character is """ or later than """
			bool literal2 = false;

			int count = format.Length;
			int i;
			char ch;
			for (i = 0; i < count; i++)
			{
				ch = format[i];
				// A backslash escapes the next character and quoted text is literal, so neither is
				// measured as a placeholder or separator.
				if (prevIsSlash)
				{
					prevIsSlash = false;
				}
				else if (ch == '\\')
				{
					prevIsSlash = true;
				}
				else if (literal1)
				{
					if (ch == '\'')
					{
						literal1 = false;
					}
				}
				else if (literal2)
				{
					if (ch == '\"')
					{
						literal2 = false;
					}
				}
				else if (ch == '0' || ch == '#')
				{
					if (iFirst < 0)
					{
						iFirst = i;
					}
					if (iDotSep < 0)
					{
						iSecond = i;
						// Once a '0' appears, every later integer placeholder counts as required:
						// "#0#" gives a minimum of 2 and a maximum of 3.
						if (ch == '0' || _minIntDigitCount > 0)
						{
							_minIntDigitCount++;
						}
						_maxIntDigitCount++;
					}
					else
					{
						_maxDecDigitCount++;
						if (ch == '0')
						{
							// The minimum decimal count reaches the last '0': ".0#0#" gives a
							// minimum of 3 and a maximum of 4.
							_minDecDigitCount = _maxDecDigitCount;
						}
					}
					iIntLast = i;
				}
				else if (ch == ',' && iFirst >= 0 && iDotSep < 0)
				{
					// Only commas after the first placeholder and before the point are kept. They
					// later decide between grouping and scaling.
					commas.Add(i);
				}
				else if (ch == '.' && iDotSep < 0)
				{
					iDotSep = i;
				}
				else if (ch == '\'')
				{
					literal1 = true;
				}
				else if (ch == '\"')
				{
					literal2 = true;
				}
				else if (ch == '%')
				{
					percentFind = true;
				}
				else if (ch == 'e' || ch == 'E')
				{
					// An 'e' or 'E' starts the exponent only when followed by '0', or by '+' or
					// '-' and then '0'. Only the first such letter counts.
					if (iExpSep < 0 && i != count - 1 && (i != count - 2 || format[i + 1] == '0') && (i >= count - 2 || format[i + 1] == '0' || format[i + 2] == '0' && (format[i + 1] == '+' || format[i + 1] == '-')))
					{
						// For "0.00E+000", the positive prefix is "E" plus PositiveSign, the
						// negative prefix is "E" plus NegativeSign, and _minExpDigitCount ends at
						// 3. With '-' instead of '+', the positive prefix is the bare letter.
						iExpSep = i;

						string prefixChar = format.Substring(i, 1);
						i++;
						if (format[i] == '0')
						{
							_positiveExponentPrefix = prefixChar;
						}
						else
						{
							if (format[i] == '+')
							{
								_positiveExponentPrefix = prefixChar + _nfi.PositiveSign;
							}
							else
							{
								_positiveExponentPrefix = prefixChar;
							}
							i++;
						}
						_negativeExponentPrefix = prefixChar + _nfi.NegativeSign;
						for (; i < count && format[i] == '0'; i++)
						{
							_minExpDigitCount++;
						}
						// Steps back one so that the loop's increment lands on the first character
						// after the exponent zeros.
						i--;
					}
				}
			}
			StringBuilder newFormat = new StringBuilder(format);

			_exponentPartAllowable = iExpSep > 0;

			// A decimal part is allowed only when a placeholder follows the point, so "0." allows
			// none.
			if (iDotSep >= 0 && iIntLast > iDotSep)
			{
				if (percentFind)
				{
					_decimalSeparator = _nfi.PercentDecimalSeparator;
				}
				else
				{
					_decimalSeparator = _nfi.NumberDecimalSeparator;
				}
				_decimalPartAllowable = true;
			}
			else
			{
				_decimalPartAllowable = false;
			}

			if (percentFind)
			{
				_scaleShift = 2;
			}

			if (iFirst >= 0)
			{
				// Commas count only when the integer placeholders come before the point. A comma
				// between the first and last integer placeholder turns on culture grouping, and
				// each comma after the last one lowers the scale shift by 3. So "#,##0,," groups
				// digits and gets a scale shift of -6.
				if (!_decimalPartAllowable || iFirst < iDotSep)
				{
					count = commas.Count;
					for (i = 0; i < count; i++)
					{
						int iComma = (int) commas[i];
						if (iComma > iFirst && iComma < iSecond)
						{						
							if (!percentFind)
							{
								_groupSizes = _nfi.NumberGroupSizes;
								_groupSeparator = _nfi.NumberGroupSeparator;
							}
							else
							{
								_groupSizes = _nfi.PercentGroupSizes;
								_groupSeparator = _nfi.PercentGroupSeparator;
							}
						}
						else if (iComma > iSecond)
						{						
							// shift left 3 digits for each comma
							if (!_decimalPartAllowable || iComma < iDotSep)
							{
								_scaleShift -= 3;
							}
						}
					}
				}
			}
			// A pattern with decimal placeholders but no integer ones, such as ".00", gets a '#'
			// inserted before the point. The second pass then writes an integer slot that requires
			// no digit and accepts up to 29.
			if (_maxIntDigitCount == 0 && _decimalPartAllowable && !_exponentPartAllowable)
			{
				_minIntDigitCount = 0;
				// decimal.MaxValue.ToString().Length == 29
				const int MAX_DIGIT_COUNT = 29;
				_maxIntDigitCount = MAX_DIGIT_COUNT;
				newFormat.Insert(iDotSep, '#');
				iFirst = iDotSep;
				iSecond = iDotSep;
			}
			// As in .NET's custom formats, the integer part takes any number of digits when there is
			// no exponent ("0" shows 4242), so typing is not cut at the count of placeholders.
			else if (!_exponentPartAllowable)
				_maxIntDigitCount = 29;

            // With an exponent the integer digit count is fixed, so "00.0E+0" requires exactly two
            // integer digits.
            if (_exponentPartAllowable)
			{
				_minIntDigitCount = _maxIntDigitCount;
			}

			// The negative instance without a leading minus looks for the sign text in the pattern
			// and only sets a minus flag. The sign itself stays in the pattern as literal text.
			if (_prefixedByMinus)
			{
				newFormat.Insert(0, _nfi.NegativeSign);
			}
			else if (_isNegativeFormat) 
			{			
				int nIndexOfMinusSign = format.IndexOf(_nfi.NegativeSign);
				if (nIndexOfMinusSign >= 0) 
				{				
					if ((iFirst < 0 || nIndexOfMinusSign < iFirst) && (iDotSep < 0 || nIndexOfMinusSign < iDotSep) && (iExpSep < 0 || nIndexOfMinusSign < iExpSep))
					{					
						_prefixedByMinus = true;
					}
					else 
					{					
						if (iExpSep >= 0)
						{
							// With an exponent, the first match may be the exponent's own sign, so
							// the last occurrence is tested instead.
							nIndexOfMinusSign = format.LastIndexOf(_nfi.NegativeSign);
						}
						// A trailing sign must come after the exponent's sign position, the point
						// and the last integer placeholder.
						if ((iExpSep < 0 || nIndexOfMinusSign > iExpSep + 1) && (iDotSep < 0 || nIndexOfMinusSign > iDotSep) && (iSecond < 0 || nIndexOfMinusSign > iSecond)) 
						{						
							_suffixedByMinus = true;
						}
					}
				}
			}
			// process new format
			count = newFormat.Length;
			// Only the first integer placeholder writes IntDigitChar and only the first
			// placeholder after the point writes DecDigitChar. Later placeholders write nothing.
			bool intDigitFind = false;
			bool decDigitFind = false;
			bool minusSignFind = false;
			prevIsSlash = false;
			literal1 = false;
			literal2 = false;
			iExpSep = -1;

			// For "#,##0.00 'kg'" the template becomes IntDigitChar, DecDigitChar, " kg".
			for (i = 0; i < count; i++)
			{
				ch = newFormat[i];
				if (prevIsSlash)
				{
					_format.Append(ch);
					prevIsSlash = false;
				}
				else if (ch == '\\')
				{
					prevIsSlash = true;
				}
				else if (literal1)
				{
					if (ch == '\'')
					{
						literal1 = false;
					}
					else
					{
						_format.Append(ch);
					}
				}
				else if (literal2)
				{
					if (ch == '\"')
					{
						literal2 = false;
					}
					else
					{
						_format.Append(ch);
					}
				}
				else if (ch == '\'')
				{
					literal1 = true;
				}
				else if (ch == '\"')
				{
					literal2 = true;
				}
				else if (ch == '0' || ch == '#')
				{
					if (!decDigitFind)
					{
						if (!intDigitFind)
						{
							_format.Append(IntDigitChar);
							intDigitFind = true;
						}
					}
					else if (!minusSignFind)
					{
						_format.Append(DecDigitChar);
						minusSignFind = true;
					}
				}
				else if (ch == '.')
				{	
					decDigitFind = true;
				}
				else if (ch == '%')
				{
					_format.Append(_nfi.PercentSymbol);
				}
				else if ((ch == 'e' || ch == 'E') && iExpSep < 0 && i < count - 1 &&
					(newFormat[i + 1] == '0' || 
					(newFormat[i + 1] == '+' || newFormat[i + 1] == '-') && 
					(i < count - 2 && newFormat[i + 2] == '0')))
				{
					// The letter, the optional sign and the zeros collapse into one ExponentChar.
					// Their text lives in the exponent prefix fields and their count in
					// MinExpDigitCount.
					iExpSep = i;
					++i;
					if (newFormat[i] != '0')
					{
						++i;
					}
					for (; i < count && newFormat[i] == '0'; ++i);
					_format.Append(ExponentChar);
					--i;
				}
				else if (ch != ',')
				{
					// Commas are dropped, since their effect is already in GroupSizes or
					// ScaleShift. Other characters, '-' among them, are copied as literal text.
					_format.Append(ch);
				}
			}
		}

		/// <summary>
		/// Writes one integer slot that requires at least one digit and accepts up to 29.
		/// </summary>
		private void AddIntegerPart()
		{
			_format.Append(IntDigitChar);
			_minIntDigitCount = 1;
			const int MAX_DIGIT_COUNT = 29;
			_maxIntDigitCount = MAX_DIGIT_COUNT;
		}

		/// <summary>
		/// Writes the decimal slot with precision as both the minimum and the maximum digit count,
		/// and records the separator the caller picked from the culture.
		/// </summary>
		private void AddDecimalPart(int precision, string separator)
		{
			_format.Append(DecDigitChar);
			_minDecDigitCount = precision;
			_maxDecDigitCount = precision;
			_decimalPartAllowable = true;
			_decimalSeparator = separator;
		}
	}
}
