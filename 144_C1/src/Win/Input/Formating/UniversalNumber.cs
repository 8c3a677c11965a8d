/*
 * Holds a number as a sign, a digit array in base 10 or 16 and an exponent, and converts it
 * between numeric values, text parts and formatted output. The constructors build it from a ulong,
 * a decimal, a double or parsed text parts. Each stores digits most significant first, with value
 * 0.d1d2… times base^_scale, and trims zeros. Format reads limits from a NumericFieldFormat,
 * rounds the digits in place through Round, and writes _intDigits, _decDigits and _expDigits.
 * GetValue and Negate turn the digits back into a boxed value, and treat negative hex numbers as
 * two's complement bit patterns of the target width.
 */
namespace C1.Win.Input.Formating
{
	using System;
	using System.Globalization;

	internal class UniversalNumber
	{
		/// <summary>
		/// Digits, most significant first, each 0–9, or 0–15 when _isHex; 123 is stored as 1,2,3
		/// with scale 3 and 0.005 as 5 with scale -2.
		/// </summary>
		internal byte[] _digits;	// separate digit
		/// <summary>
		/// Only the first _digitCount entries count; the array can be longer, and trimming just
		/// lowers this count.
		/// </summary>
		internal int _digitCount;	// elements in digits
		internal int _scale;		// exp
		internal bool _isZero;	
		internal bool _isNegative;
		internal bool _isHex;
		/// <summary>
		/// Displayed value equals stored value times base^_scaleShift: the text constructor
		/// subtracts it from the scale and Format adds it back, so text "12.5" with shift 2 stores
		/// 0.125.
		/// </summary>
		internal int _scaleShift;	// position of scale in digits
		internal bool _isExpNegative;	

		/// <summary>
		/// Filled by Format or given to the text constructor; the exponent sign is kept in
		/// _isExpNegative, not in _expDigits.
		/// </summary>
		internal string _intDigits = "";	// text parts for value with
		internal string _decDigits = ""; 	// format ([-]int.dec [exp])
		internal string _expDigits = "";

		/// <summary>
		/// Used by Clone, which sets the fields itself.
		/// </summary>
		private UniversalNumber()
		{
		}

		internal UniversalNumber(ulong value, bool isNegative, bool isHex)
		{
			// Zero gets an empty digit array and scale 0 and keeps no sign.
			if (value == 0)
			{
				_isZero = true;
				_digits = new byte[0];
				_isHex = isHex;
				return;
			}
			_isNegative = isNegative;
			if (!isHex)
			{
				// 20 entries hold the longest ulong in decimal, and 16 in hex.
				_digits = new byte[20];
				// Digits come out least significant first, so they are reversed afterwards; the
				// scale equals the digit count because the value is an integer.
				for (; value != 0; value /= 10)
				{
					_digits[_digitCount] = (byte)(value % 10);
					_digitCount++;
				}
			}
			else
			{
				_digits = new byte[16];
				_isHex = true;
				for (; value != 0; value >>= 4)
				{
					_digits[_digitCount] = (byte)(value & 0xF);
					_digitCount++;
				}
			}
			_scale = _digitCount;
			ReverseDigits();
			ClearNonsignificantZeros();
		}

		internal UniversalNumber(decimal value)
		{
			if (value == 0)
			{
				_isZero = true;
				_digits = new byte[0];
				return;
			}
			_digits = new byte[29];
			if (value < 0)
			{
				_isNegative = true;
				value = -value;
			}
			// The format gives ".", 29 mantissa digits, 'e', a sign and two exponent digits, e.g.
			// ".12300000000000000000000000000e+03" for 123. The digits sit at indexes 1–29 and the
			// signed exponent at 31–33, which already matches the 0.d1d2… form.
			string str = value.ToString(".00000000000000000000000000000e+00", CultureInfo.InvariantCulture);
			int ch = '0';
			_digitCount = 29;
			for (int i = 0; i < _digitCount; i++)
				_digits[i] = (byte)(str[i + 1] - ch);
			_scale = int.Parse(str.Substring(31, 3), CultureInfo.InvariantCulture);
			ClearNonsignificantZeros();
		}

		internal UniversalNumber(double value)
		{
			if (value == 0)
			{
				_isZero = true;
				_digits = new byte[0];
				return;
			}
			_digits = new byte[17];
			if (value < 0)
			{
				_isNegative = true;
				value = -value;
			}
			// Same layout with 17 digits and three exponent digits: digits at indexes 1–17, signed
			// exponent at 19–22.
			string str = value.ToString(".00000000000000000e+000", CultureInfo.InvariantCulture);
			int ch = '0';
			_digitCount = 17;
			for (int i = 0; i < _digitCount; i++)
				_digits[i] = (byte)(str[i + 1] - ch);
			_scale = int.Parse(str.Substring(19, 4), CultureInfo.InvariantCulture);
			ClearNonsignificantZeros();
		}

		private void ReverseDigits()
		{
			for (int i = 0, j = _digitCount - 1; i < j; i++, j--)
			{
				byte temp = _digits[i];
				_digits[i] = _digits[j];
				_digits[j] = temp;
			}
		}

		/// <summary>
		/// Only trailing zeros are cut; they do not change the value, so the scale stays as is.
		/// </summary>
		private void ClearNonsignificantZeros()
		{
			while (_digitCount > 0 && _digits[_digitCount - 1] == 0)
				_digitCount--;
		}

		internal UniversalNumber(bool isNegative, string intDigits, string decDigits, string expDigits,
			bool isExpNegative, bool isHex, int scaleShift)
		{
			// Null parts are read as empty.
			_intDigits = intDigits != null ? intDigits : "";
			_decDigits = decDigits != null ? decDigits : "";
			_expDigits = expDigits != null ? expDigits : "";
			_isExpNegative = isExpNegative;
			_scaleShift = scaleShift;

			int nc = '0';
			_isNegative = isNegative;
			if (isHex)
			{
				_isHex = true;
				_digitCount = _intDigits.Length;
				_digits = new byte[_digitCount];
				char c;
				for (int i = 0; i < _digitCount; i++)
				{
					c = _intDigits[i];
					// Any character outside 0–9 and A–F is converted as if it were a lowercase
					// letter a–f.
					if (c >= '0' && c <= '9')
						_digits[i] = (byte)(c - nc);
					else if (c >= 'A' && c <= 'F')
						_digits[i] = (byte)(c - 'A' + 10);
					else
						_digits[i] = (byte)(c - 'a' + 10);
				}
				// Hex text has only an integer part, so its scale is its length minus the shift.
				_scale = _digitCount - _scaleShift;
			}
			else
			{
				// Integer and decimal digits are joined, and the scale is exponent plus integer
				// length minus shift; "12", "5", no exponent and shift 0 give 1,2,5 with scale 2,
				// i.e. 12.5.
				_digitCount = _intDigits.Length + _decDigits.Length;
				_digits = new byte[_digitCount];
				int j = 0;
				for (int i = 0; i < _intDigits.Length; i++, j++)
					_digits[j] = (byte)(_intDigits[i] - nc);
				for (int i = 0; i < _decDigits.Length; i++, j++)
					_digits[j] = (byte)(_decDigits[i] - nc);
				if (_expDigits.Length == 0)
					_scale = 0;
				else
				{
					_scale = int.Parse(_expDigits, CultureInfo.InvariantCulture);
					if (_isExpNegative)
						_scale = -_scale;
				}
				_scale += _intDigits.Length - _scaleShift;
			}

			// Strips leading zeros typed in the text, such as "007", and flags zero when no digit
			// remains.
			Normalize();
		}

		internal UniversalNumber Clone()
		{
			UniversalNumber result = new UniversalNumber();
			// Only the used digits are copied, so the copy's array is exactly _digitCount long.
			result._digits = new byte[_digitCount];
			for (int i = 0; i < _digitCount; i++)
				result._digits[i] = _digits[i];
			result._digitCount = _digitCount;
			result._isZero = _isZero;
			result._isNegative = _isNegative;
			result._scale = _scale;
			result._isHex = _isHex;
			result._intDigits = _intDigits;
			result._decDigits = _decDigits;
			result._expDigits = _expDigits;
			result._isExpNegative = _isExpNegative;
			result._scaleShift = _scaleShift;
			return result;
		}

		// removes trailing and leading zeros, sets flag IsZero if number is 0
		internal void Normalize()
		{
			// cut off trailing
			while (_digitCount > 0 && _digits[_digitCount - 1] == 0)
				_digitCount--;
			// cut off leading
			int i = 0;
			// Each leading zero removed lowers the scale by one, keeping the value: 0,0,5 with
			// scale 0 becomes 5 with scale -2.
			for (; i < _digitCount && _digits[i] == 0; i++)
				;
			if (i > 0)
			{
				for (int j = i; j < _digitCount; j++)
					_digits[j - i] = _digits[j];
				_scale -= i;
				_digitCount -= i;
			}
			// With no digits left the number is zero and its scale is reset to 0.
			if (_digitCount == 0)
			{
				_isZero = true;
				_scale = 0;
			}
		}

		/// <summary>
		/// Both numbers are normalized in place first, so the argument changes too. Two zeros match
		/// regardless of sign or base; otherwise base, sign, scale and every digit must agree.
		/// </summary>
		internal bool Equals(UniversalNumber number)
		{
			Normalize();
			number.Normalize();
			if (_digitCount != number._digitCount)
				return false;
			if (_isZero && number._isZero)
				return true;
			if (_isHex ^ number._isHex || _isNegative ^ number._isNegative || _scale != number._scale)
				return false;
			for (int i = 0; i < _digitCount; i++)
			{
				if (_digits[i] != number._digits[i])
					return false;
			}
			return true;
		}

		// rounds digits to set quantity
		void Round(int pos)
		{
			// Keeps the digits whose displayed position is above pos (pos -2 keeps two decimals),
			// _scale + _scaleShift - pos of them, and rounds half up on the first dropped digit. A
			// number lying wholly below pos becomes zero.
			if (_scale + _scaleShift < pos)
			{
				_digitCount = 0;
				_scale = pos - _scaleShift + 1;
			}
			else
			{
				_digitCount = _scale + _scaleShift - pos;
				// Reading this index needs at least one digit to be dropped, which callers check
				// first. For example, 1,2,3,5,5 with scale 1 and pos -2 keeps 1,2,3, sees 5, and
				// becomes 1,2,4.
				if (_digits[_digitCount] < 5)
				{
					if (_digitCount == 0)
					{
						_isZero = true;
						_isNegative = false;
					}
					return;
				}
				// The carry moves left, with each 9 turning into 0. For 0.005 and pos -2 no digit
				// is kept, so both loops are skipped and the result is 1 with scale -1, i.e. 0.01.
				for (int i = _digitCount - 1; i >= 0; i--)
				{
					_digits[i]++;
					if (_digits[i] == 10)
						_digits[i] = 0;
					else
						return;
				}
				// Every kept digit was 9, as in 9.995 to two decimals. The digits shift right into
				// the dropped digit's slot, a leading 1 is added and the scale rises, giving
				// 10.00.
				for (int i = _digitCount - 1; i >= 0; i--)
					_digits[i + 1] = _digits[i];
				_digits[0] = 1;
				_digitCount++;
				_scale++;
			}
			if (_digitCount == 0)
			{
				_isZero = true;
				_isNegative = false;
			}
		}

		// format _intDigits, _decDigits and _expDigits
		internal void Format(NumericFieldFormat fieldFormat)
		{
			// Min integer digits, min and max decimal digits and min exponent digits; minExp 0
			// selects fixed notation.
			int minInt = fieldFormat._currentMinInt;
			int minDec = fieldFormat._currentMinDec;
			int maxDec = fieldFormat._currentMaxDec;
			int minExp = fieldFormat._currentMinExp;
			int begInt, endDec;

			System.Text.StringBuilder dst = new System.Text.StringBuilder();
			_intDigits = "";
			_decDigits = ""; 	
			_expDigits = "";
			_isExpNegative = false;
			_scaleShift = fieldFormat._scaleShift;

			int nc = '0';
			int i;
			int length;
			if (minExp == 0)
			{
				begInt = 0;
				// endDec is the number of integer digits shown; it is zero or negative for values
				// below one.
				endDec = _scale + _scaleShift;
				if (_isHex)
				{
					// The letter case follows whether the standard format character is 'X'.
					int hc = fieldFormat._stdFormat == 'X' ? 'A' : 'a';
					for (; begInt < _digitCount && begInt < endDec; begInt++)
					{
						if (_digits[begInt] < 10)
							dst.Append((char)(nc + _digits[begInt]));
						else
							dst.Append((char)(hc + _digits[begInt] - 10));
					}
				}
				else
				{
					// More decimals than maxDec means the value is rounded; endDec is then
					// recomputed because a carry can add an integer digit.
					if (endDec - _digitCount < -maxDec)		// check rounding
					{
						Round(-maxDec);
						endDec = _scale + _scaleShift;
					}
					for (; begInt < _digitCount && begInt < endDec; begInt++)
						dst.Append((char)(nc + _digits[begInt]));
				}
				length = dst.Length;
				// When the digits end before the decimal point, zeros fill the rest, so 1,2 with
				// endDec 4 gives "1200". Skipped when no digit is an integer digit.
				if (begInt != 0 && endDec > length)
				{
					dst.Append('0', endDec - length);
					length = endDec;
				}
				// Leading zeros pad up to minInt, so a value below one with minInt 1 gets "0".
				if (length < minInt)
					dst.Insert(0, new string('0', minInt - length));
				_intDigits = dst.ToString();
				dst.Length = 0;
				
				// Values below one get zeros after the point first: 5 with endDec -2 gives "005".
				if (endDec < 0)
					dst.Append('0', -endDec);
				for (; begInt < _digitCount; begInt++)
					dst.Append((char)(nc + _digits[begInt]));
				length = dst.Length;
				// Trailing zeros are dropped, but never below minDec, and then padded up to
				// minDec.
				if (length > minDec && dst[length - 1] == '0')
				{
					do 
						length--;
					while (length > minDec && dst[length - 1] == '0');
					dst.Length = length;
				}
				if (length < minDec)
					dst.Append('0', minDec - length);
				_decDigits = dst.ToString();
			}
			else		// exponential format
			{
				// Exponential form keeps minInt integer digits plus up to maxDec decimals, so at
				// most total significant digits.
				int total = minInt + maxDec;
				if (_digitCount > total)
					Round(_scale + _scaleShift - total);
				// The second Round covers a carry from the first that added a leading digit (9.99
				// to 10.0), leaving one digit too many.
				if (_digitCount > total)
					Round(_scale + _scaleShift - total);

				for (i = 0; i < _digitCount && i < minInt; i++)
					dst.Append((char)(nc + _digits[i]));
				length = dst.Length;
				if (length < minInt)
					dst.Append('0', minInt - length);
				_intDigits = dst.ToString();
				dst.Length = 0;

				for (; i < _digitCount; i++)
					dst.Append((char)(nc + _digits[i]));
				length = dst.Length;
				if (length > minDec && dst[length - 1] == '0')
				{
					do 
						length--;
					while (length > minDec && dst[length - 1] == '0');
					dst.Length = length;
				}
				if (length < minDec)
					dst.Append('0', minDec - length);
				_decDigits = dst.ToString();

				// The exponent accounts for the point moved by minInt: 12345 with minInt 1 and
				// maxDec 2 rounds to 1,2,3 with scale 5, giving "1", "23" and exponent 4. Zero
				// gets exponent 0.
				int exp = _digitCount > 0 ? _scale + _scaleShift - minInt : 0;
				// The "d" format pads the exponent's magnitude to minExp digits, while its sign
				// goes to _isExpNegative.
				string expFormat = "d" + minExp.ToString(CultureInfo.InvariantCulture);
				if (exp >= 0)
				{
					_expDigits = exp.ToString(expFormat, CultureInfo.InvariantCulture);
					return;
				}
				exp = -exp;
				_isExpNegative = true;
				_expDigits = exp.ToString(expFormat, CultureInfo.InvariantCulture);
			}
		}

		internal object GetValue(Type dataType)
		{
			if (dataType == typeof(decimal))		// decimal
			{
				if (_isZero)
					return decimal.Zero;
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				if (_isNegative)
					builder.Append('-');
				// Builds plain invariant text. A scale of zero or less puts the point first, then
				// -scale zeros (5 with scale -2 gives ".005"). Otherwise the point follows scale
				// digits and zeros fill the missing integer digits (1,2 with scale 4 gives
				// "1200").
				int scale = _scale;
				if (scale <= 0)
				{
					builder.Append('.');
					for (; scale < 0; scale++)
						builder.Append('0');
					for (int i = 0; i < _digitCount; i++)
						builder.Append((char)(_digits[i] + '0'));
				}
				else
				{
					for (int i = 0; i < _digitCount; i++)
					{
						if (scale == 0)
							builder.Append('.');
						builder.Append((char)(_digits[i] + '0'));
						scale--;
					}
					for (; scale > 0; scale--)
						builder.Append('0');
				}
				return decimal.Parse(builder.ToString(), CultureInfo.InvariantCulture);
			}

			if (dataType == typeof(double) || dataType == typeof(float))	// float/double
			{
				if (_isZero)
				{
					if (dataType == typeof(double))
						return 0.0;
					return 0.0f;
				}
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				if (_isNegative)
					builder.Append('-');
				// The text uses the 0.d1d2… form directly, e.g. ".125e2" for 12.5.
				builder.Append('.');
				for (int i = 0; i < _digitCount; i++)
					builder.Append((char)(_digits[i] + '0'));
				builder.Append('e');
				builder.Append(_scale.ToString(CultureInfo.InvariantCulture));
				if (dataType == typeof(double))
					return double.Parse(builder.ToString(), CultureInfo.InvariantCulture);
				return float.Parse(builder.ToString(), CultureInfo.InvariantCulture);
			}

			// Integers
			ulong value = 0;
			// Only the first _scale digits are integer digits; the rest are fraction and are
			// dropped, so 12.7 yields 12.
			int scale2 = _scale;
			if (!_isHex)
			{
				for (int i = 0; i < _digitCount && scale2 > 0; i++, scale2--)
					value = value * 10 + _digits[i];
				for (; scale2 > 0; scale2--)			// final shift left to exp
					value *= 10;
			}
			else	// HEX
			{
				for (int i = 0; i < _digitCount && scale2 > 0; i++, scale2--)
					value = (value << 4) + _digits[i];
				for (; scale2 > 0; scale2--)			// final shift left to exp
					value = value << 4;
				// A negative hex number holds the two's complement pattern of the target width.
				// Patterns that fit are sign-extended to 64 bits, then negated to get the
				// magnitude: sbyte 0x80 becomes 0xFF…80, then 128, which is later parsed with '-'
				// as -128.
				if (_isNegative)
				{
					if (dataType == typeof(sbyte))
					{
						// A wider pattern is parsed without a sign, which throws OverflowException
						// because it exceeds the type's range.
						if (value > 0x000000FF)
							return sbyte.Parse(value.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						value |= 0xFFFFFFFFFFFFFF00;
					}
					else if (dataType == typeof(short))
					{
						if (value > 0x0000FFFF)
							return short.Parse(value.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						value |= 0xFFFFFFFFFFFF0000;
					}
					else if (dataType == typeof(int))
					{
						if (value > 0x00000000FFFFFFFF)
							return int.Parse(value.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						value |= 0xFFFFFFFF00000000;
					}
					// The 64-bit minimum is its own negation, so it stays 9223372036854775808,
					// which parses with '-' as long.MinValue.
					if (value != 0x8000000000000000)
						value = (ulong)(-(long)value);
				}
			}
			// ulong gets the accumulated bits with no sign applied.
			if (dataType == typeof(ulong))
				return value;

			// Other types parse sign and magnitude, so Parse throws OverflowException when the
			// value does not fit.
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			if (_isNegative)
				stringBuilder.Append('-');
			stringBuilder.Append(value.ToString(CultureInfo.InvariantCulture));
			if (dataType == typeof(byte))
				return byte.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
			if (dataType == typeof(sbyte))
				return sbyte.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
			if (dataType == typeof(ushort))
				return ushort.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
			if (dataType == typeof(short))
				return short.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
			if (dataType == typeof(uint))
				return uint.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
			if (dataType == typeof(int))
				return int.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
			return long.Parse(stringBuilder.ToString(), CultureInfo.InvariantCulture);
		}

		internal void Negate(Type dataType)
		{
			// Unsigned types keep both their value and their sign.
			if (dataType == typeof(byte) || dataType == typeof(ushort) || dataType == typeof(uint) ||
				dataType == typeof(ulong))
			{
				return;
			}
			// Hex keeps the two's complement pattern of the target width: the pattern is rebuilt,
			// negated at that width and stored as new digits, so short 0x0005 becomes 0xFFFB.
			if (_isHex && !_isZero)
			{
				ulong val = 0;
				int scale = _scale;
				for (int i = 0; i < _digitCount && scale > 0; i++, scale--)
					val = (val << 4) + _digits[i];
				for (; scale > 0; scale--)			// final shift left to exp
					val = val << 4;
				if (dataType == typeof(sbyte))
				{
					sbyte val1 = (sbyte)val;
					// The minimum of the width negates to itself, so the method returns with
					// digits and sign unchanged.
					if (val1 == -128)
						return;
					val = (byte)(-val1);
				}
				else if (dataType == typeof(short))
				{
					short val1 = (short)val;
					if (val1 == -32768)
						return;
					val = (ushort)(-val1);
				}
				else if (dataType == typeof(int))
				{
					int val1 = (int)val;
					if (val1 == -2147483648)
						return;
					val = (uint)(-val1);
				}
				else if (dataType == typeof(long))
				{
					long val1 = (long)val;
					if (val1 == -9223372036854775808)
						return;
					val = (ulong)(-val1);
				}
				// The digits are rebuilt as in the ulong constructor, as an integer whose scale
				// equals its digit count.
				_digitCount = 0;
				_digits = new byte[16];
				for (; val != 0; val >>= 4)
				{
					_digits[_digitCount] = (byte)(val & 0xF);
					_digitCount++;
				}
				_scale = _digitCount;
				ReverseDigits();
				ClearNonsignificantZeros();
			}
			// Decimal numbers and zero only flip the sign flag; hex numbers flip it after their
			// pattern is rebuilt.
			_isNegative = !_isNegative;
		}
	}
}
