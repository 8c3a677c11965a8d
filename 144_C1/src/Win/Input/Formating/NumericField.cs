/*
 * Keeps a numeric value for a text-editing control as separate integer, decimal and exponent digit
 * strings, plus flags for DBNull, the infinities and NaN, and renders it through a positive or
 * negative section parsed from a .NET-style format string. Every render builds the display text
 * together with _formatStr, a parallel map that tags each character as literal, integer digit,
 * decimal digit, decimal separator, exponent prefix or exponent digit. Key handlers turn the caret
 * index into a part and a digit count with PushCursorPosition, edit the digit strings, re-render
 * with UpdateText and then restore the caret with PopCursorPosition. That push, edit, render, pop
 * order recurs throughout. Writes made by this class are flagged so OnTextChanged can tell them
 * from outside edits.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Win.Input.Editor;
using C1.Win.Input.Utils;
using C1.Win.Input;

namespace C1.Win.Input.Formating
{
	internal class NumericField
	{
		/// <summary>
		/// Codes for the character map: each displayed character gets one of these. Caret movement,
		/// deletion and copying skip characters coded as literal, which include inserted group
		/// separators.
		/// </summary>
		private const char nfLiteral = '0';
		private const char nfIntegerPartDigit = '1';
		private const char nfDecimalPartDigit = '2';
		private const char nfExponentPartPrefix = '3';
		private const char nfExponentPartDigit = '4';
		private const char nfDecimalDotSign = '5';

		/// <summary>
		/// Supplies the NumericInputKeys flags that Test checks before optional keys are honoured.
		/// </summary>
		private NumericInputHelper _owner;
		/// <summary>
		/// The edited control, which supplies the text, selection, maximum length, culture and
		/// clipboard option.
		/// </summary>
		private INumericControl _numericEdit;

		/// <summary>
		/// Read once from the control's culture in the constructor and used for the infinity, NaN
		/// and negative-sign symbols.
		/// </summary>
		private NumberFormatInfo _nfi;
		private Type _dataType;

		/// <summary>
		/// Sections built from the format string; _fieldFormat points at whichever one matches the
		/// current sign.
		/// </summary>
		private NumericFieldFormat _positiveFormat;
		private NumericFieldFormat _negativeFormat;

		// state
		private bool _isDbNull;
		/// <summary>
		/// At most one of these flags and _isDbNull is set, because every path that sets one calls
		/// ResetFields first. While any is set, IsNumberSet is false and _number is ignored.
		/// </summary>
		private bool _isPositiveInfinity;
		private bool _isNegativeInfinity;
		private bool _isNaN;

		/// <summary>
		/// Digit-string model of the value; only meaningful while IsNumberSet is true.
		/// </summary>
		private UniversalNumber _number;
		private NumericFieldFormat _fieldFormat;
		/// <summary>
		/// Map of the last rendered text, one code per character and the same length as that text,
		/// so an index into the control's text is also an index here.
		/// </summary>
		private string _formatStr;
		/// <summary>
		/// Whether the decimal separator and exponent prefix are shown even when their digit
		/// strings are empty, so the user can type into a freshly opened part.
		/// </summary>
		private bool _decPartVisible;
		private bool _expPartVisible;
		/// <summary>
		/// True while InternalSetText is writing, so OnTextChanged can ignore the change.
		/// </summary>
		private bool _internalTextChange;

		private bool _skipNextSeparator;

		// cursor state
		private int _partUnderCursor;
		/// <summary>
		/// Together with _partUnderCursor (0 = no number, 1 = integer, 2 = decimal, 3 = exponent or
		/// end), this gives a caret position that survives re-rendering. For parts 1 and 3 it
		/// counts the digits right of the caret; for part 2 it counts the decimal digits left of
		/// it.
		/// </summary>
		private int _cursorPosition;
		/// <summary>
		/// Raw caret index captured by PushCursorPosition; Delete compares it with the exponent
		/// prefix position.
		/// </summary>
		private int _selStart;

		/// <summary>
		/// The format must be non-empty, since format[0] is read without a check.
		/// </summary>
		internal NumericField(NumericInputHelper owner, INumericControl numericEdit, Type dataType, string format)
		{
			_owner = owner;
			_numericEdit = numericEdit;
			_nfi = numericEdit.CultureInfo.NumberFormat;
			_dataType = dataType;

			int formatLength = format.Length;
			// Matches a letter followed by zero, one or two digits, such as "N", "X" or "G15".
			// That string is then used whole for both signs.
			bool boolStr = (format[0] >= 'A' && format[0] <= 'Z' || format[0] >= 'a' && format[0] <= 'z') &&
				(formatLength == 1 || format[1] >= '0' && format[1] <= '9' &&
				(formatLength == 2 || format[2] >= '0' && format[2] <= '9' && formatLength == 3));
			string positive, negative;
			bool negativeNotSet = false;

			if (boolStr)
			{
				positive = format;
				negative = format;
			}
			else
			{
				// Finds at most two section semicolons, skipping any escaped by a backslash or
				// inside single or double quotes. For example, "0';';0" has no section break.
				int firstSemicolonIndex = -1;
				int secondSemicolonIndex = -1;
				bool nextCharScreened = false;
				bool nextCharInSingleQuotes = false;
				bool nextCharInDoubleQuotes = false;
				char c;
				for (int i = 0; i < format.Length; i++)
				{
					c = format[i];
					if (nextCharScreened)
					{
						nextCharScreened = false;
					}
					else if (c == '\\')
					{
						nextCharScreened = true;
					}
					else if (nextCharInSingleQuotes)
					{
						if (c == '\'')
							nextCharInSingleQuotes = false;
					}
					else if (nextCharInDoubleQuotes)
					{
						if (c == '\"')
							nextCharInDoubleQuotes = false;
					}
					else if (c == '\'')
					{
						nextCharInSingleQuotes = true;
					}
					else if (c == '\"')
					{
						nextCharInDoubleQuotes = true;
					}
					else if (c == ';')
					{
						if (firstSemicolonIndex == -1)
							firstSemicolonIndex = i;
						else
						{
							secondSemicolonIndex = i;
							break;
						}
					}
				}

				// For "0;(0)" the negative section is "(0)". With no semicolon, or an empty middle
				// section as in "0;;0", the negative side reuses the positive text and is marked
				// as not set. Anything after a second semicolon is ignored.
				if (secondSemicolonIndex == -1)
				{
					if (firstSemicolonIndex == -1)
					{
						positive = format;
						negative = format;
						negativeNotSet = true;
					}
					else
					{
						positive = format.Substring(0, firstSemicolonIndex);
						negative = format.Substring(firstSemicolonIndex + 1);
					}
				}
				else
				{
					positive = format.Substring(0, firstSemicolonIndex);
					int negativeLength = secondSemicolonIndex - firstSemicolonIndex - 1;
					if (negativeLength == 0)
					{
						negative = positive;
						negativeNotSet = true;
					}
					else
					{
						negative = format.Substring(firstSemicolonIndex + 1, negativeLength);
					}
				}
			}

			// The second flag marks the negative section; the last flag marks a negative section
			// that was copied from the positive one.
			_positiveFormat = new NumericFieldFormat(positive, boolStr, false, _dataType, _nfi, false);
			_negativeFormat = new NumericFieldFormat(negative, boolStr, true, _dataType, _nfi, negativeNotSet);

			// A positive section that starts with a minus never shows it. The negative side keeps
			// its own minus only when it was derived from the positive text.
			if (_positiveFormat._precededByMinus)
			{
				_positiveFormat._precededByMinus = false;
				_negativeFormat._precededByMinus = negativeNotSet;
			}
		}

		/// <summary>
		/// Clears the sign and special-value state and points the caret at the end (part 3, count
		/// 0). It leaves _number and _formatStr alone, so callers must replace or re-render them.
		/// </summary>
		internal void ResetFields()
		{
			_isDbNull = false;
			_isPositiveInfinity = false;
			_isNegativeInfinity = false;
			_isNaN = false;
			_fieldFormat = _positiveFormat;
			_decPartVisible = false;
			_expPartVisible = false;

			_partUnderCursor = 3;
			_cursorPosition = 0;
		}

		/// <summary>
		/// Builds the model from a boxed value whose runtime type must match _dataType exactly,
		/// since the casts unbox directly. It then re-renders and records where the caret now
		/// falls.
		/// </summary>
		internal void SetData(object value)
		{
			ResetFields();

			if (Utils.Util.IsObjectDbNull(value))
			{
				_isDbNull = true;
			}
			else if (_dataType == typeof(decimal))
			{
				decimal decValue = (decimal)value;
				_number = new UniversalNumber(decValue);

				// The negative section is chosen only for values below zero; -0.0 compares equal
				// to zero and uses the positive one.
				if (decValue < 0)
				{
					_fieldFormat = _negativeFormat;
				}
				else
				{
					_fieldFormat = _positiveFormat;
				}

				FillPlaces();
			}
			else if (_dataType == typeof(double))
			{
				double doubleValue = (double)value;
				if (Double.IsPositiveInfinity(doubleValue))
				{
					_isPositiveInfinity = true;
				}
				else if (Double.IsNegativeInfinity(doubleValue))
				{
					_isNegativeInfinity = true;
				}
				else if (Double.IsNaN(doubleValue))
				{
					_isNaN = true;
				}
				else
				{
					_number = new UniversalNumber(doubleValue);

					if (doubleValue < 0)
					{
						_fieldFormat = _negativeFormat;
					}
					else
					{
						_fieldFormat = _positiveFormat;
					}

					FillPlaces();
				}
			}
			else if (_dataType == typeof(float))
			{
				float floatValue = (float)value;
				if (Single.IsPositiveInfinity(floatValue))
				{
					_isPositiveInfinity = true;
				}
				else if (Single.IsNegativeInfinity(floatValue))
				{
					_isNegativeInfinity = true;
				}
				else if (Single.IsNaN(floatValue))
				{
					_isNaN = true;
				}
				else
				{
					_number = new UniversalNumber((double)floatValue);

					if (floatValue < 0)
					{
						_fieldFormat = _negativeFormat;
					}
					else
					{
						_fieldFormat = _positiveFormat;
					}

					FillPlaces();
				}
			}
			else
			{
				// Integer types become an unsigned magnitude plus a sign flag so UniversalNumber
				// needs only one constructor path.
				bool negativeValue = false;
				ulong uvalue = 0;

				if (_dataType == typeof(byte))
				{
					uvalue = (byte)value;
				}
				else if (_dataType == typeof(ushort))
				{
					uvalue = (ushort)value;
				}
				else if (_dataType == typeof(uint))
				{
					uvalue = (uint)value;
				}
				else if (_dataType == typeof(ulong))
				{
					uvalue = (ulong)value;
				}
				else if (_dataType == typeof(sbyte))
				{
					sbyte sbyteValue = (sbyte)value;
					if (sbyteValue < 0)
					{
						negativeValue = true;
						// For hex, a negative value keeps its two's-complement bits at the type's
						// width, so sbyte -1 becomes 0xFF. MinValue goes through the same cast
						// because that already yields its magnitude, e.g. int.MinValue becomes
						// 2147483648, while negating it in int would overflow back to itself.
						if (_positiveFormat._isHex || sbyteValue == sbyte.MinValue)
							uvalue = (byte)sbyteValue;
						else
							uvalue = (ulong)(-sbyteValue);
					}
					else
						uvalue = (ulong)sbyteValue;
				}
				else if (_dataType == typeof(short))
				{
					short shortValue = (short)value;
					if (shortValue < 0)
					{
						negativeValue = true;
						if (_positiveFormat._isHex || shortValue == short.MinValue)
							uvalue = (ushort)shortValue;
						else
							uvalue = (ulong)(-shortValue);
					}
					else
						uvalue = (ulong)shortValue;
				}
				else if (_dataType == typeof(int))
				{
					int intValue = (int)value;
					if (intValue < 0)
					{
						negativeValue = true;
						if (_positiveFormat._isHex || intValue == int.MinValue)
							uvalue = (uint)intValue;
						else
							uvalue = (ulong)(-intValue);
					}
					else
						uvalue = (ulong)intValue;
				}
				else if (_dataType == typeof(long))
				{
					long longValue = (long)value;
					if (longValue < 0)
					{
						negativeValue = true;
						if (_positiveFormat._isHex || longValue == long.MinValue)
							uvalue = (ulong)longValue;
						else
							uvalue = (ulong)(-longValue);
					}
					else
						uvalue = (ulong)longValue;
				}

				// Hex handling follows the positive section's flag for both signs.
				_number = new UniversalNumber(uvalue, negativeValue, _positiveFormat._isHex);

				if (negativeValue)
				{
					_fieldFormat = _negativeFormat;
				}
				else
				{
					_fieldFormat = _positiveFormat;
				}

				FillPlaces();
			}

			// Raises TextChanged for the new value. PushCursorPosition then reads the control's
			// current caret against the fresh map.
			UpdateText(true);
			PushCursorPosition();
		}

		/// <summary>
		/// Starts an empty negative entry, showing only the negative section's literals, when the
		/// text has room for at least one more character.
		/// </summary>
		internal void SetMinusValue()
		{
			if (_numericEdit.Text.Length < _numericEdit.GetMaxLength())
			{
				_formatStr = "";
				ResetFields();
				_fieldFormat = _negativeFormat;
				_number = new UniversalNumber(true, "", "", "", false, _fieldFormat._isHex, _fieldFormat._scaleShift);
				UpdateText(false);
				PopCursorPosition();
				_formatStr = "0";
			}
		}

		/// <summary>
		/// Returns DBNull or the special float and double values from the flags. Otherwise
		/// UniversalNumber converts its digits to _dataType.
		/// </summary>
		internal object GetData()
		{
			if (_isDbNull)
			{
				return System.DBNull.Value;
			}

			if (_dataType == typeof(double))
			{
				if (_isPositiveInfinity)
				{
					return Double.PositiveInfinity;
				}
				else if (_isNegativeInfinity)
				{
					return Double.NegativeInfinity;
				}
				else if (_isNaN)
				{
					return Double.NaN;
				}
			}

			if (_dataType == typeof(float))
			{
				if (_isPositiveInfinity)
				{
					return Single.PositiveInfinity;
				}
				else if (_isNegativeInfinity)
				{
					return Single.NegativeInfinity;
				}
				else if (_isNaN)
				{
					return Single.NaN;
				}
			}

			return _number.GetValue(_dataType);
		}

		/// <summary>
		/// Picks fixed or exponent layout from the number's _scale. With digitCount 6 and _scale 2,
		/// fixed layout allows 4 decimals. With _scale 8, or below -3, exponent layout allows 5
		/// decimals plus the section's minimum exponent digits.
		/// </summary>
		private void FormatDouble(UniversalNumber number, int digitCount)
		{
			if (number._scale <= digitCount &&
				number._scale >= -3)
			{
				_fieldFormat._currentMaxDec = digitCount - number._scale;
				_fieldFormat._currentMinExp = 0;
			}
			else
			{
				_fieldFormat._currentMaxDec = digitCount - 1;
				_fieldFormat._currentMinExp = _fieldFormat._minExpDigitCount;
			}

			number.Format(_fieldFormat);
		}

		/// <summary>
		/// Sets the current digit limits on the active section and lets the number reformat its
		/// digit strings to them. The resulting digit strings then decide which optional parts
		/// start visible.
		/// </summary>
		internal void FillPlaces()
		{
			_fieldFormat._currentMinInt = _fieldFormat._minIntDigitCount;
			_fieldFormat._currentMinDec = _fieldFormat._minDecDigitCount;

			if (_fieldFormat._stdFormat == 'g')
			{
				FormatDouble(_number, _fieldFormat._significantDigitCount);
			}
			else if (_fieldFormat._stdFormat == 'r')
			{
				// The clone is formatted with the section's significant-digit count. If it still
				// equals the original, that shorter form is kept; otherwise the original is
				// formatted with two more digits.
				UniversalNumber roundtripNumber = _number.Clone();
				FormatDouble(roundtripNumber, _fieldFormat._significantDigitCount);
				if (roundtripNumber.Equals(_number))
				{
					_number = roundtripNumber;
				}
				else
				{
					FormatDouble(_number, _fieldFormat._significantDigitCount + 2);
				}
			}
			else
			{
				_fieldFormat._currentMaxDec = _fieldFormat._maxDecDigitCount;
				_fieldFormat._currentMinExp = _fieldFormat._minExpDigitCount;
				_number.Format(_fieldFormat);
			}

			_decPartVisible = (_number._decDigits.Length > 0);
			_expPartVisible = (_number._expDigits.Length > 0);
		}

		/// <summary>
		/// Special states render as a single symbol or empty text. Otherwise digits are merged into
		/// the section's template and map: integer slots are filled from the right, decimal slots
		/// from the left, and the exponent placeholder is expanded. The result is written to the
		/// control and _formatStr.
		/// </summary>
		internal void UpdateText(bool raiseTextChanged = true)
		{
			if (!IsNumberSet())
			{
				if (_isDbNull)
				{
					InternalSetText("", raiseTextChanged);
					return;
				}
				else if (_isPositiveInfinity)
				{
					InternalSetText(_nfi.PositiveInfinitySymbol, raiseTextChanged);
					return;
				}
				else if (_isNegativeInfinity)
				{
					InternalSetText(_nfi.NegativeInfinitySymbol, raiseTextChanged);
					return;
				}
				else
				{
					InternalSetText(_nfi.NaNSymbol, raiseTextChanged);
					return;
				}
			}

			// Both builders must stay the same length, so every insert or remove on one is
			// mirrored on the other.
			StringBuilder text = new StringBuilder(_fieldFormat._format.ToString());
			StringBuilder format = new StringBuilder(_fieldFormat._formatMap.ToString());

			int group = 0;
			int groupDigitCount = 0;

			// Starting one above the first group size makes the separator appear before the digit
			// that opens the next group. With sizes [3], "1234567" becomes "1,234,567", and no
			// separator ever leads the number.
			if (_fieldFormat._groupSizes.Length > 0 && _fieldFormat._groupSizes[0] > 0)
				groupDigitCount = _fieldFormat._groupSizes[0] + 1;

			// Show integer part
			int digitCount = _number._intDigits.Length;
			int textPosition = text.Length;
			int lastGroupSeparatorPos = -1;
			// Walks integer slots right to left, placing the rightmost unused digit in each. Slots
			// left over once the digits run out are removed, so no padding is added here.
			while (textPosition > 0)
			{
				textPosition--;
				if (format[textPosition] == nfIntegerPartDigit)
				{
					if (digitCount > 0)
					{
						groupDigitCount--;
						if (groupDigitCount == 0)
						{
							// The separator goes to the right of the current slot, between this
							// digit and the group already placed. The last group size repeats. A
							// size of 0 drives the counter negative, so no further separators
							// appear.
							text.Insert(textPosition + 1, _fieldFormat._groupSeparator);
							format.Insert(textPosition + 1, new string(nfLiteral, _fieldFormat._groupSeparator.Length));
							if (group != _fieldFormat._groupSizes.Length - 1)
								group++;
							groupDigitCount = _fieldFormat._groupSizes[group];
						}
						digitCount--;
						text[textPosition] = _number._intDigits[digitCount];
						lastGroupSeparatorPos = textPosition;
					}
					else
					{
						text.Remove(textPosition, 1);
						format.Remove(textPosition, 1);
					}
				}
			}

			// Digits that did not fit in the template's slots are inserted left of the leftmost
			// placed digit, keeping the grouping. If the template has no integer slot at all, the
			// integer digits are not shown.
			if (lastGroupSeparatorPos >= 0)
				while (digitCount > 0)
				{
					groupDigitCount--;
					if (groupDigitCount == 0)
					{
						text.Insert(lastGroupSeparatorPos, _fieldFormat._groupSeparator);
						format.Insert(lastGroupSeparatorPos, new string(nfLiteral, _fieldFormat._groupSeparator.Length));
						if (group != _fieldFormat._groupSizes.Length - 1)
							group++;
						groupDigitCount = _fieldFormat._groupSizes[group];
					}
					digitCount--;
					text.Insert(lastGroupSeparatorPos, _number._intDigits[digitCount]);
					format.Insert(lastGroupSeparatorPos, nfIntegerPartDigit);
				}

			// Show decimal part
			digitCount = 0;
			textPosition = 0;
			int total = _number._decDigits.Length;
			// The decimal separator is inserted once, before the first decimal slot, and only when
			// the decimal part is visible. Decimal slots beyond the available digits are removed.
			bool addSeparator = _decPartVisible;
			while (textPosition < text.Length)
			{
				if (format[textPosition] == nfDecimalPartDigit)
				{
					if (addSeparator)
					{
						addSeparator = false;
						text.Insert(textPosition, _fieldFormat._decimalSeparator);
						int separatorLength = _fieldFormat._decimalSeparator.Length;
						format.Insert(textPosition, new string(nfDecimalDotSign, separatorLength));
						textPosition += separatorLength;
					}
					if (digitCount < total)
					{
						text[textPosition] = _number._decDigits[digitCount];
						digitCount++;
						textPosition++;
					}
					else
					{
						text.Remove(textPosition, 1);
						format.Remove(textPosition, 1);
					}
				}
				else if (format[textPosition] == nfExponentPartPrefix)
				{
					// The single placeholder is replaced by the sign-specific exponent prefix,
					// when the exponent is visible, followed by all exponent digits. Each inserted
					// character is tagged so the caret logic can find it.
					text.Remove(textPosition, 1);
					format.Remove(textPosition, 1);

					digitCount = _number._expDigits.Length;

					if (_expPartVisible && !_number._isExpNegative)
					{
						text.Insert(textPosition, _fieldFormat._positiveExponentPrefix);
						format.Insert(textPosition, new string(nfExponentPartPrefix, _fieldFormat._positiveExponentPrefix.Length));
						textPosition += _fieldFormat._positiveExponentPrefix.Length;
					}
					else if (_expPartVisible && _number._isExpNegative)
					{
						text.Insert(textPosition, _fieldFormat._negativeExponentPrefix);
						format.Insert(textPosition, new string(nfExponentPartPrefix, _fieldFormat._negativeExponentPrefix.Length));
						textPosition += _fieldFormat._negativeExponentPrefix.Length;
					}
					if (digitCount > 0)
					{
						text.Insert(textPosition, _number._expDigits);
						format.Insert(textPosition, new string(nfExponentPartDigit, digitCount));
						textPosition += digitCount;
					}
				}
				else
				{
					textPosition++;
				}
			}

			// The map is stored before the text is set, so handlers reacting to the change already
			// see a matching map.
			_formatStr = format.ToString();
			InternalSetText(text.ToString(), raiseTextChanged);
		}

		/// <summary>
		/// Saves and restores the previous flag instead of clearing it, so nested calls keep the
		/// outer state. The finally block resets it even if SetText throws.
		/// </summary>
		internal void InternalSetText(string s, bool raiseTextChanged = true)
		{
			bool oldInternalTextChange = _internalTextChange;
			_internalTextChange = true;
			try
			{
				_numericEdit.SetText(s, raiseTextChanged);
			}
			finally
			{
				_internalTextChange = oldInternalTextChange;
			}
		}

		private bool IsNumberSet()
		{
			return (!_isDbNull && !_isPositiveInfinity && !_isNegativeInfinity && !_isNaN);
		}

		/// <summary>
		/// Converts the control's caret index into a part and a count using _formatStr. For
		/// "1,234.56" with the caret before '3', the integer digits at and right of index 3 give
		/// part 1 with count 2; a caret before '6' gives part 2 with count 1.
		/// </summary>
		private void PushCursorPosition()
		{
			if (IsNumberSet())
			{
				_selStart = _numericEdit.SelectionStart;
				_cursorPosition = 0;

				// Selection Start was after Number
				if (_selStart > 0 && (_formatStr[_selStart - 1] == nfExponentPartDigit || _formatStr[_selStart - 1] == nfExponentPartPrefix))
				{
					// The caret sits just after an exponent character, so the exponent digits to
					// its right are counted and the part is recorded as 3.
					for (int i = _selStart; i < _formatStr.Length; i++)
					{
						if (_formatStr[i] == nfExponentPartDigit || _formatStr[i] == nfExponentPartPrefix)
						{
							if (_formatStr[i] == nfExponentPartDigit)
								_cursorPosition++;
						}
						else
							break;
					}
					_partUnderCursor = 3;
					return;
				}

				// The first separator character splits the integer side from the decimal side.
				int decDotPosition = _formatStr.IndexOf(nfDecimalDotSign);

				// Selection Start was after Integer Part
				if (decDotPosition != -1 && decDotPosition < _selStart)
				{
					decDotPosition++;
					for (int i = decDotPosition; i < _selStart; i++)
					{
						if (_formatStr[i] == nfDecimalPartDigit)
							_cursorPosition++;
					}
					_partUnderCursor = 2;
					return;
				}

				// Selection Start was into Integer Part
				_partUnderCursor = 1;
				// Without a decimal separator, the whole map is scanned for integer digits right
				// of the caret.
				if (decDotPosition == -1)
					decDotPosition = _formatStr.Length;

				for (int i = decDotPosition - 1; i >= _selStart; i--)
				{
					if (_formatStr[i] == nfIntegerPartDigit)
						_cursorPosition++;
				}
			}
			else
			{
				// With no number the caret is meaningless; count -1 and part 0 make the handlers
				// skip digit edits.
				_partUnderCursor = 0;
				_cursorPosition = -1;
				_selStart = 0;
			}
		}

		/// <summary>
		/// Inverse of PushCursorPosition: it finds the character index for the stored part and
		/// count on the fresh map. A missing part falls back to the next one left (exponent, then
		/// decimal, then integer), and a special value selects the whole text.
		/// </summary>
		private void PopCursorPosition()
		{
			if (!IsNumberSet())
			{
				_numericEdit.SelectAll();
				return;
			}

			// Part 0 comes from a value that was not a number; the caret is placed at the end.
			if (_partUnderCursor == 0)
			{
				_partUnderCursor = 3;
				_cursorPosition = 0;
			}

			int pos;

			// Selection Start was after Number

			if (_partUnderCursor == 3)
			{
				// Steps left over count exponent digits from the last one. Count 0 leaves the
				// caret after the exponent, or after the prefix when there are no digits.
				pos = _formatStr.LastIndexOf(nfExponentPartDigit);

				if (pos == -1)
					pos = _formatStr.LastIndexOf(nfExponentPartPrefix);

				if (pos != -1)
				{
					while (_cursorPosition > 0 && pos >= 0 && _formatStr[pos] == nfExponentPartDigit)
					{
						_cursorPosition--;
						pos--;
					}

					_numericEdit.Select(pos + 1, 0);
					return;
				}
				else
				{
					// int.MaxValue makes the decimal walk below run to the end, putting the caret
					// after the last decimal digit.
					_partUnderCursor = 2;
					_cursorPosition = int.MaxValue;
				}
			}

			// Selection Start was after Integer Part

			if (_partUnderCursor == 2)
			{
				// Advances from the first decimal digit until count digits lie left of the caret.
				// For count 1 in ".56" the caret lands between '5' and '6'. Running off the end
				// clamps it after the last decimal digit.
				pos = _formatStr.IndexOf(nfDecimalPartDigit);
				if (pos != -1)
				{
					int lastDecDigitPosition = pos;

					while (_cursorPosition > 0)
					{
						pos++;
						if (pos == _formatStr.Length)
						{
							pos = lastDecDigitPosition + 1;
							break;
						}

						if (_formatStr[pos] == nfDecimalPartDigit)
						{
							_cursorPosition--;
							lastDecDigitPosition = pos;
						}
					}

					_numericEdit.Select(pos, 0);
					return;
				}
				else
				{
					// A visible but empty decimal part puts the caret just after the separator's
					// first character.
					pos = _formatStr.IndexOf(nfDecimalDotSign);
					if (pos != -1)
					{
						_numericEdit.Select(pos + 1, 0);
						return;
					}
					else
					{
						_partUnderCursor = 1;
						_cursorPosition = 0;
					}
				}
			}

			// Selection Start was into Integer Part

			pos = _formatStr.LastIndexOf(nfIntegerPartDigit);

			// With no integer digits, the caret goes after the template's leading literals, such
			// as a currency symbol, so typing starts where digits belong.
			if (pos == -1)
			{
				pos = 0;

				while (pos < _fieldFormat._formatMap.Length && _fieldFormat._formatMap[pos] == nfLiteral)
				{
					pos++;
				}
				_numericEdit.Select(pos, 0);
				return;
			}

			// Count 0 puts the caret after the last integer digit and count 1 puts it before that
			// digit.
			if (_cursorPosition <= 1)
			{
				_numericEdit.Select(pos - _cursorPosition + 1, 0);
				return;
			}

			// Walks left until count integer digits lie right of the caret. For count 2 in "1,234"
			// this stops before '3', skipping the separator. A count above the digit total stops
			// at the leftmost digit.
			int digitPosition = pos;
			_cursorPosition--;
			pos--;

			while (pos >= 0)
			{
				if (_formatStr[pos] == nfIntegerPartDigit)
				{
					digitPosition = pos;
					_cursorPosition--;
					if (_cursorPosition == 0)
						break;
				}

				pos--;
			}

			_numericEdit.Select(digitPosition, 0);
		}

		/// <summary>
		/// After editing the digit strings, the number is rebuilt from its parts.
		/// </summary>
		private void UpdateNumber()
		{
			if (_number._isHex && _number._intDigits.Length > 0)
			{
				// For hex and signed types, the sign comes from the top bit at the type's width,
				// so "FF" typed into an sbyte reads as negative.
				ulong val = UInt64.Parse(_number._intDigits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);

				if (_dataType == typeof(sbyte))
					_number._isNegative = ((byte)val > 0x7f);
				else
					if (_dataType == typeof(short))
						_number._isNegative = ((ushort)val > 0x7fff);
					else
						if (_dataType == typeof(int))
							_number._isNegative = ((uint)val > 0x7fffffff);
						else
							if (_dataType == typeof(long))
								_number._isNegative = (val > 0x7fffffffffffffff);
			}

			_number = new UniversalNumber(_number._isNegative,
				_number._intDigits,
				_number._decDigits,
				_number._expDigits,
				_number._isExpNegative,
				_number._isHex,
				_number._scaleShift);
		}

		/// <summary>
		/// inverse true toggles the sign under the caret. Otherwise the sign is set to negative,
		/// returning early if it already matches. In the exponent the exponent's sign changes; in
		/// the integer or decimal part the value's sign and section change.
		/// </summary>
		private void ChangeSign(bool inverse, bool negative)
		{
			PushCursorPosition();

			if (_partUnderCursor == 0)
			{
				return;
			}

			if (_partUnderCursor == 3)
			{
				// The XOR is false when the current sign already equals the requested one, so the
				// request changes nothing.
				if (!inverse && !(_number._isExpNegative ^ negative))
					return;
				_number._isExpNegative = !_number._isExpNegative;
				UpdateNumber();
			}
			else if (_partUnderCursor == 1 || _partUnderCursor == 2)
			{
				if (!inverse && !(_number._isNegative ^ negative))
					return;
				// The section is switched after negation because the two sections can differ in
				// literals and layout.
				_number.Negate(_dataType);
				if (_number._isNegative)
				{
					_fieldFormat = _negativeFormat;
				}
				else
				{
					_fieldFormat = _positiveFormat;
				}

				// Non-zero hex values get their digit strings refilled after the sign change.
				if (_number._isHex && !_number._isZero)
				{
					FillPlaces();
				}
			}

			UpdateText(true);
			PopCursorPosition();
		}

		/// <summary>
		/// Opens or re-enters the decimal part. It only acts when decimals are allowed and the
		/// recorded part is integer or none, so a caret already in the decimal or exponent part is
		/// left alone.
		/// </summary>
		private void DisplayDecimalSeparator()
		{
			int selStart = _numericEdit.SelectionStart;
			CheckAndClearText(selStart, _numericEdit.SelectionLength);

			if (_fieldFormat._decimalPartAllowable &&
				_partUnderCursor < 2)
			{
				_partUnderCursor = 2;
				_cursorPosition = 0;

				// If a decimal part already exists, the caret just moves to its start.
				if (_decPartVisible)
				{
					UpdateNumber();
				}
				else
				{
					// Integer digits right of the caret move into the new decimal part. With
					// "12345" and the caret before '4', the integer becomes "123" and the decimals
					// "45".
					_decPartVisible = true;
					int diff = 0;
					for (int i = selStart; i < _formatStr.Length; i++)
					{
						if (_formatStr[i] == nfIntegerPartDigit)
							diff++;
					}
					if (diff > 0)
					{
						string intDigits = _number._intDigits.Substring(0, _number._intDigits.Length - diff);
						string decDigits = _number._intDigits.Substring(_number._intDigits.Length - diff, diff);

						_number = new UniversalNumber(_number._isNegative, intDigits, decDigits, _number._expDigits, _number._isExpNegative, _number._isHex, _number._scaleShift);
					}
				}

				UpdateText(true);
				PopCursorPosition();
			}
		}

		/// <summary>
		/// True only when every bit of key is set in the owner's flags.
		/// </summary>
		private bool Test(NumericInputKeys key)
		{
            return (_owner.NumericInputKeys & key) == key;
		}

		/// <summary>
		/// Handles navigation, Delete, the optional X, Decimal, F2 to F4 and F9 keys against the
		/// model. A return leaves the key unhandled for the control; a break marks it handled.
		/// </summary>
		internal void OnKeyDown(KeyEventArgs e)
		{
			_skipNextSeparator = false;

			int maxLength = _numericEdit.GetMaxLength();

			switch (e.KeyCode)
			{
				case Keys.End:
				case Keys.Home:
					return;
				// These keys are marked handled without any action, so the control never processes
				// them.
				case Keys.PageDown:
				case Keys.PageUp:
				case Keys.Down:
				case Keys.Up:
					break;
				// Moves the caret one digit left, skipping literals such as group separators. If
				// the character left of the caret is not a literal, the caret steps over it.
				case Keys.Left:
					if (IsNumberSet())
					{
						int selStart = _numericEdit.SelectionStart;
						int lastVisibledDigit;

						while (true)
						{
							lastVisibledDigit = 0;

							for (int i = selStart - 1; i >= 0; i--)
							{
								if (_formatStr[i] != nfLiteral)
								{
									lastVisibledDigit = i + 1;

									if (lastVisibledDigit == selStart)
									{
										lastVisibledDigit--;
									}
									break;
								}
							}

							selStart = lastVisibledDigit;

							if (lastVisibledDigit > 0)
							{
								// The caret is not left just before a decimal-separator or
								// exponent-prefix character unless a digit precedes it; otherwise
								// the search continues further left.
								if (_formatStr[lastVisibledDigit] == nfDecimalDotSign)
								{
									if (_formatStr[lastVisibledDigit - 1] == nfLiteral ||
										_formatStr[lastVisibledDigit - 1] == nfDecimalDotSign)
										continue;
								}

								if (_formatStr[lastVisibledDigit] == nfExponentPartPrefix &&
									(_formatStr[lastVisibledDigit - 1] == nfLiteral ||
									_formatStr[lastVisibledDigit - 1] == nfExponentPartPrefix))
									continue;
							}

							break;
						}

						_numericEdit.Select(lastVisibledDigit, 0);
					}
					else
						return;
					break;
				case Keys.Right:
					// Mirror of Left: the caret moves past the next non-literal character with the
					// same separator and prefix rule.
					if (IsNumberSet())
					{
						int selStart = _numericEdit.SelectionStart;
						int firstVisibledDigit;

						while (true)
						{
							firstVisibledDigit = _formatStr.Length;

							for (int i = selStart; i < firstVisibledDigit; i++)
							{
								if (_formatStr[i] != nfLiteral)
								{
									if (i == selStart)
										firstVisibledDigit = i + 1;
									else
										firstVisibledDigit = i;

									break;
								}
							}

							selStart = firstVisibledDigit;

							if (firstVisibledDigit < _formatStr.Length)
							{
								if (_formatStr[firstVisibledDigit] == nfDecimalDotSign)
								{
									if (_formatStr[firstVisibledDigit - 1] == nfLiteral ||
										_formatStr[firstVisibledDigit - 1] == nfDecimalDotSign)
										continue;
								}

								if (_formatStr[firstVisibledDigit] == nfExponentPartPrefix &&
									(_formatStr[firstVisibledDigit - 1] == nfLiteral ||
									_formatStr[firstVisibledDigit - 1] == nfExponentPartPrefix))
									continue;
							}

							break;
						}

						_numericEdit.Select(firstVisibledDigit, 0);
					}
					else
						return;
					break;
				case Keys.Delete:
					{
						int selStart = _numericEdit.SelectionStart;

						int selLen = _numericEdit.SelectionLength;

						string text = _numericEdit.Text;
						// The value is cleared to DBNull when the caret is before the end and
						// either the map holds only literals or the whole map is selected.
						bool clearNumber = selStart < text.Length;

						if (IsNumberSet() &&
							clearNumber)
						{
							for (int i = 0; i < _formatStr.Length; i++)
							{
								if (_formatStr[i] != nfLiteral)
								{
									clearNumber = false;
									break;
								}
							}

							// After a clear, PushCursorPosition sees part 0, so all digit edits
							// below are skipped and the render shows empty text.
							clearNumber |= (selLen == _formatStr.Length);
						}

						if (clearNumber)
						{
							ResetFields();
							_isDbNull = true;
						}

						PushCursorPosition();

						if (_partUnderCursor != 0)
						{
							if (selLen > 0)
							{
								ClearSelection(selStart, selLen);
								break;
							}
							else if (_fieldFormat._precededByMinus)
							{
								// With no selection and the caret at or before a displayed minus,
								// Delete removes the sign instead of a digit.
								int negativeMinusPosition = text.IndexOf(_nfi.NegativeSign);
								if (negativeMinusPosition != -1 && selStart <= negativeMinusPosition)
								{
									ChangeSign(false, false);
									break;
								}
							}
						}

						// At the end of the integer part, Delete first hides an empty decimal
						// part, or an empty exponent whose prefix is at or after the caret, before
						// any digit is removed.
						if (_partUnderCursor == 1 && _cursorPosition == 0)
						{
							if (_decPartVisible)
							{
								if (_number._decDigits.Length == 0)
								{
									_decPartVisible = false;
								}
							}
							else if (_expPartVisible &&
								_selStart <= _formatStr.IndexOf(nfExponentPartPrefix) &&
								_number._expDigits.Length == 0)
							{
								_expPartVisible = false;
							}
						}

						else if (_partUnderCursor == 2 && _cursorPosition == _number._decDigits.Length &&
							_expPartVisible && _selStart <= _formatStr.IndexOf(nfExponentPartPrefix) &&
							_number._expDigits.Length == 0)
						{
							_expPartVisible = false;
						}

						// Removes the digit right of the caret. For "12345" with count 2 this
						// drops '4', and the count drops to 1 so the caret stays before '5'.
						if (_partUnderCursor == 1 && _cursorPosition > 0)
						{
							_number._intDigits = _number._intDigits.Remove(_number._intDigits.Length - _cursorPosition, 1);
							_cursorPosition--;
							UpdateNumber();
						}
						else if (_partUnderCursor == 2 && _cursorPosition < _number._decDigits.Length)
						{
							_number._decDigits = _number._decDigits.Remove(_cursorPosition, 1);
							UpdateNumber();
						}
						else if (_partUnderCursor == 3 && _cursorPosition > 0)
						{
							_number._expDigits = _number._expDigits.Remove(_number._expDigits.Length - _cursorPosition, 1);
							_cursorPosition--;
							UpdateNumber();
						}

						UpdateText(true);
						PopCursorPosition();
					}
					break;
				case Keys.X:
					{
						if (!Test(NumericInputKeys.X))
							return;

						// Requires room for two more characters, as the exponent shows a prefix as
						// well as digits.
						if ((_numericEdit.Text.Length + 1) >= maxLength)
							return;

						DisplayExponent();
					}
					break;
				case Keys.Decimal:
					{
						// The keypad decimal key is ignored when the caret is already in the
						// decimal part.
						if (!Test(NumericInputKeys.Decimal) ||
							!_fieldFormat._decimalPartAllowable ||
							(_partUnderCursor == 2 /*nfDecPart*/))
							return;

						if (_numericEdit.Text.Length >= maxLength)
							return;

						DisplayDecimalSeparator();
					}
					break;
				case Keys.F2:
				case Keys.F3:
				case Keys.F4:
					// Only float and double have infinities and NaN; for other types these keys
					// stay unhandled.
					if (_dataType == typeof(Single) ||
						_dataType == typeof(Double))
					{
						if ((e.KeyCode == Keys.F2 && !Test(NumericInputKeys.F2)) ||
							(e.KeyCode == Keys.F3 && !Test(NumericInputKeys.F3)) ||
							(e.KeyCode == Keys.F4 && !Test(NumericInputKeys.F4)))
							return;

						ResetFields();

						if (e.KeyCode == Keys.F2)
						{
							_isNegativeInfinity = true;
						}
						else if (e.KeyCode == Keys.F3)
						{
							_isPositiveInfinity = true;
						}
						else if (e.KeyCode == Keys.F4)
						{
							_isNaN = true;
						}

						UpdateText(true);
						_numericEdit.SelectAll();

						break;
					}
					else
						return;
				case Keys.F9:
					{
						if (!Test(NumericInputKeys.F9))
							return;

						// F9 toggles the sign of the part under the caret.
						ChangeSign(true, false);
						break;
					}
				default:
					return;
			}

			e.Handled = true;
		}

		/// <summary>
		/// Handles typed characters: digits (and A-F for hex sections), plus and minus, the decimal
		/// separator, e or E, and Backspace. Each edit respects the control's maximum length and
		/// the section's digit limits.
		/// </summary>
		internal void OnKeyPress(KeyPressEventArgs e)
		{
			int maxLength = _numericEdit.GetMaxLength();

			char charCode = e.KeyChar;

			// Letters are accepted only when the active section is hex.
			if ((charCode >= '0' && charCode <= '9') ||
				(_fieldFormat._isHex && (charCode >= 'A' && charCode <= 'F' || charCode >= 'a' && charCode <= 'f')))
			{
				int selStart = _numericEdit.SelectionStart;

				int selLen = _numericEdit.SelectionLength;

				// A typed digit replaces the whole text when everything is selected or no number
				// is set; otherwise a partial selection is deleted first.
				if (!CheckAndClearText(selStart, selLen))
				{
					if (selLen > 0)
					{
						PushCursorPosition();
						ClearSelection(selStart, selLen);
					}
				}

				if (_numericEdit.Text.Length < maxLength)
				{
					PushCursorPosition();

					// Inserting at length minus count keeps the same digits right of the caret, so
					// the count is unchanged. Typing '9' with count 2 into "12345" gives "123945".
					if (_partUnderCursor == 1 && _number._intDigits.Length < _fieldFormat._maxIntDigitCount)
					{
						_number._intDigits = _number._intDigits.Insert(_number._intDigits.Length - _cursorPosition, new string(charCode, 1));
						UpdateNumber();
					}
					else if (_partUnderCursor == 2 && _number._decDigits.Length < _fieldFormat._maxDecDigitCount)
					{
						// Decimal insertion counts from the left, so the count grows to keep the
						// caret after the new digit.
						_number._decDigits = _number._decDigits.Insert(_cursorPosition, new string(charCode, 1));
						_cursorPosition++;
						UpdateNumber();
					}
					else if (_partUnderCursor == 3 && _number._expDigits.Length < 4)
					{
						// The exponent is capped at four digits.
						_number._expDigits = _number._expDigits.Insert(_number._expDigits.Length - _cursorPosition, new string(charCode, 1));
						UpdateNumber();
					}

					UpdateText(true);
					PopCursorPosition();
				}
			}
			else if (charCode == '+' || charCode == '-')
			{
				if (charCode == '-' && !Test(NumericInputKeys.Minus) ||
					charCode == '+' && !Test(NumericInputKeys.Plus))
					return;

				CheckAndClearText(_numericEdit.SelectionStart, _numericEdit.SelectionLength);

				// Minus needs room for one more character; plus only makes the number positive and
				// is always allowed.
				if (charCode != '-' ||
					_numericEdit.Text.Length < maxLength)
				{
					ChangeSign(false, charCode == '-');
				}
			}
			else if (_fieldFormat._decimalPartAllowable &&
				!_skipNextSeparator &&
				_fieldFormat._decimalSeparator.Length > 0 &&
				charCode == _fieldFormat._decimalSeparator[0])
			{
				// Only the separator's first character is compared, so a multi-character separator
				// is started by its first key.
				if (!Test(NumericInputKeys.Decimal))
					return;

				if (_numericEdit.Text.Length >= maxLength)
					return;

				DisplayDecimalSeparator();
			}
			else if (charCode == 'e' || charCode == 'E')
			{
				// Requires room for the exponent prefix and at least one digit.
				if ((_numericEdit.Text.Length + 1) >= maxLength)
					return;

				DisplayExponent();
			}
			else if (charCode == 8) //Backspace keystroke
			{
				int selStart = _numericEdit.SelectionStart;

				int selLen = _numericEdit.SelectionLength;

				// Same clear rule as Delete, but the caret must be past the start.
				bool clearNumber = selStart > 0 || selLen > 0;

				if (IsNumberSet() &&
					clearNumber)
				{
					for (int i = 0; i < _formatStr.Length; i++)
					{
						if (_formatStr[i] != nfLiteral)
						{
							clearNumber = false;
							break;
						}
					}

					clearNumber |= (selLen == _formatStr.Length);
				}

				if (clearNumber)
				{
					ResetFields();
					_isDbNull = true;
				}

				PushCursorPosition();

				if (_partUnderCursor != 0)
				{
					if (selLen > 0)
					{
						ClearSelection(selStart, selLen);
						return;
					}
					else if (_fieldFormat._precededByMinus)
					{
						// When only literals stand left of the caret and a minus is shown before
						// it, Backspace removes the sign.
						int negativeMinusPosition = _numericEdit.Text.IndexOf(_nfi.NegativeSign);
						if (negativeMinusPosition != -1 && selStart > negativeMinusPosition)
						{
							bool signRemove = true;
							for (int i = 0; i < selStart; i++)
							{
								if (_formatStr[i] != nfLiteral)
								{
									signRemove = false;
									break;
								}
							}

							if (signRemove)
							{
								ChangeSign(false, false);
								return;
							}
						}
					}
				}

				// An empty decimal or exponent part under the caret is hidden first; otherwise the
				// digit left of the caret is removed.
				if (_partUnderCursor == 2 && _number._decDigits.Length == 0)
				{
					_decPartVisible = false;
				}
				else if (_partUnderCursor == 3 && _number._expDigits.Length == 0)
				{
					_expPartVisible = false;
				}
				else if (_partUnderCursor == 1 && _cursorPosition < _number._intDigits.Length)
				{
					// The digit left of the caret sits one index left of the insertion point: with
					// "12345" and count 2 this drops '3'.
					_number._intDigits = _number._intDigits.Remove(_number._intDigits.Length - _cursorPosition - 1, 1);
					UpdateNumber();
				}
				else if (_partUnderCursor == 2 && _cursorPosition > 0)
				{
					// Decimal counts run from the left, so the count steps back before removing
					// the digit it pointed past.
					_cursorPosition--;
					_number._decDigits = _number._decDigits.Remove(_cursorPosition, 1);
					UpdateNumber();
				}
				else if (_partUnderCursor == 3 && _cursorPosition < _number._expDigits.Length)
				{
					_number._expDigits = _number._expDigits.Remove(_number._expDigits.Length - _cursorPosition - 1, 1);
					UpdateNumber();
				}

				UpdateText(true);
				PopCursorPosition();
			}
		}

		/// <summary>
		/// Opens the exponent part with the caret after its prefix. If the exponent is already
		/// shown, its digits are cleared first. It does nothing when the section allows no
		/// exponent.
		/// </summary>
		private void DisplayExponent()
		{
			if (_fieldFormat._exponentPartAllowable)
			{
				CheckAndClearText(_numericEdit.SelectionStart, _numericEdit.SelectionLength);

				_partUnderCursor = 3;
				_cursorPosition = 0;

				if (_expPartVisible)
				{
					_number._expDigits = "";
					UpdateNumber();
				}
				else
				{
					_expPartVisible = true;
				}

				UpdateText(true);

				PopCursorPosition();
			}
		}

		/// <summary>
		/// Walks the map right to left, keeping each digit string's index in step with it, and
		/// removes every digit whose display index lies in the selection. The caret ends up in the
		/// leftmost part that lost a digit.
		/// </summary>
		private void ClearSelection(int selStart, int selLen)
		{
			bool hasDecPart = !(_formatStr.IndexOf(nfDecimalDotSign, selStart, selLen) == -1);
			bool hasExpPart = !(_formatStr.IndexOf(nfExponentPartPrefix, selStart, selLen) == -1);

			StringBuilder intDigits = new StringBuilder(_number._intDigits);
			StringBuilder decDigits = new StringBuilder(_number._decDigits);
			StringBuilder expDigits = new StringBuilder(_number._expDigits);

			int selEnd = selStart + selLen;
			int intPosition = intDigits.Length;
			int decPosition = decDigits.Length;
			int expPosition = expDigits.Length;
			bool intSet = false;
			bool expSet = false;

			// Integer and exponent counts come from the rightmost removed digit, as the digits
			// right of it. The decimal count comes from the leftmost removed digit, as its index,
			// because later assignments overwrite earlier ones.
			for (int i = _formatStr.Length - 1; i >= 0; i--)
			{
				if (_formatStr[i] == nfIntegerPartDigit)
				{
					intPosition--;
					if (i >= selStart && i < selEnd)
					{
						intDigits.Remove(intPosition, 1);
						if (!intSet)
						{
							_partUnderCursor = 1;
							// After the removal, length minus index is the number of digits right
							// of the removed one, e.g. 2 when '3' goes from "12345".
							_cursorPosition = intDigits.Length - intPosition;
							intSet = true;
						}
					}
				}

				if (_formatStr[i] == nfDecimalPartDigit)
				{
					decPosition--;
					if (i >= selStart && i < selEnd)
					{
						decDigits.Remove(decPosition, 1);
						_partUnderCursor = 2;
						// Decimal counts run from the left, so the removed digit's index is the
						// count.
						_cursorPosition = decPosition;
					}
				}

				if (_formatStr[i] == nfExponentPartDigit)
				{
					expPosition--;
					if (i >= selStart && i < selEnd)
					{
						expDigits.Remove(expPosition, 1);

						if (!expSet)
						{
							_partUnderCursor = 3;
							_cursorPosition = expDigits.Length - expPosition;
							expSet = true;
						}
					}
				}
			}

			_number._intDigits = intDigits.ToString();
			_number._decDigits = decDigits.ToString();
			_number._expDigits = expDigits.ToString();

			UpdateNumber();

			if ((decDigits.Length == 0) && (hasDecPart))
			{
				_decPartVisible = false;
			}

			if ((expDigits.Length == 0) && (hasExpPart))
			{
				_expPartVisible = false;
			}

			// If the selection covered the displayed minus, ChangeSign renders and places the
			// caret itself, so the method returns.
			if (_fieldFormat._precededByMinus)
			{
				// make sure that we are removing the negative sign
				int negativeMinusPosition = _numericEdit.Text.IndexOf(_nfi.NegativeSign);
				if (negativeMinusPosition != -1 &&
					selStart <= negativeMinusPosition &&
					selStart + selLen > negativeMinusPosition)
				{
					ChangeSign(false, false);
					return;
				}
			}

			UpdateText(true);
			PopCursorPosition();
		}

		/// <summary>
		/// When no number is set, or the whole text is selected, replaces the model with an empty
		/// number of the current section. It renders without raising TextChanged and returns true;
		/// otherwise it changes nothing and returns false.
		/// </summary>
		private bool CheckAndClearText(int selStart, int selLen)
		{
			if (!IsNumberSet() || (selStart == 0 && selLen == _formatStr.Length))
			{
				ResetFields();
				_number = new UniversalNumber(false, "", "", "", false, _fieldFormat._isHex, _fieldFormat._scaleShift);
				UpdateText(false);
				PopCursorPosition();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Ignores changes made through InternalSetText. Outside non-empty text is overwritten by
		/// re-rendering the model, and outside empty text makes the value DBNull.
		/// </summary>
		internal bool OnTextChanged()
		{
			if (_internalTextChange)
			{
				return true;
			}

			if (!String.IsNullOrEmpty(_numericEdit.Text))
			{
				UpdateText(true);
				return false;
			}

			ResetFields();
			_isDbNull = true;
			return true;
		}

		/// <summary>
		/// A selection covering the whole text clears the value to DBNull. A partial one removes
		/// only the selected digits, and only while a number is set.
		/// </summary>
		internal void Clear()
		{
			int selLength = _numericEdit.SelectionLength;
			if (selLength > 0)
			{
				if (selLength == _numericEdit.Text.Length)
				{
					ResetFields();
					_isDbNull = true;
					UpdateText(true);
				}
				else
				{
					PushCursorPosition();
					if (_partUnderCursor != 0)
					{
						ClearSelection(_numericEdit.SelectionStart, selLength);
					}
				}
			}
		}

		/// <summary>
		/// Copies before clearing, because Clear changes the selection and text that Copy reads.
		/// </summary>
		internal void Cut()
		{
			Copy();
			Clear();
		}

		/// <summary>
		/// With literals copied, the raw selected text goes to the clipboard. Otherwise only
		/// non-literal characters are kept, so "1,234.5" copies as "1234.5".
		/// </summary>
		internal void Copy()
		{
			int selLength = _numericEdit.SelectionLength;
			if (selLength > 0)
			{
				int selStart = _numericEdit.SelectionStart;

				string editText;

				editText = _numericEdit.Text;

				if (_numericEdit.GetCopyWithLiterals())
				{
					editText = editText.Substring(selStart, selLength);
				}
				else
				{
					if (!IsNumberSet())
						return;

					StringBuilder copyText = new StringBuilder(selLength);

					// A selected minus from the section template is literal in the map, so it is
					// added explicitly at the front.
					if (_fieldFormat._precededByMinus)
					{
						int negativeMinusPosition = editText.IndexOf(_nfi.NegativeSign);
						if (negativeMinusPosition != -1 &&
							selStart <= negativeMinusPosition &&
							selStart + selLength > negativeMinusPosition)
							copyText.Append(_nfi.NegativeSign);
					}

					// Decimal separators and exponent prefixes are coded as non-literal, so they
					// are copied along with the digits.
					for (int i = selStart; i < selStart + selLength; i++)
					{
						if (_formatStr[i] != nfLiteral)
						{
							copyText.Append(editText[i]);
						}
					}

					editText = copyText.ToString();
				}

				if (editText.Length > 0)
				{
					// Clipboard exceptions are swallowed, so a failed copy leaves the edit state
					// unchanged.
					try
					{
						Clipboard.SetDataObject(editText, true);
					}
					catch (Exception)
					{
					}
				}
			}
		}
	}
}
