namespace C1.Win.Ribbon
{
	// Represents a number that has been formatted according to a certain format.
	// Holds the different parts of a formatted number, such as integer digits, negative sign,
	// decimal digits, exponent digits, and exponent sign. Also holds any scaling information
	// that was obtained during formatting, useful in elements that support a percentage display.
	// Some parts may be empty (i.e. not exist) depending on original number format.
	internal class FormattedNumber
	{
		/// <summary>
		/// All digit strings start empty rather than null, so an absent part reads as an empty
		/// string.
		/// </summary>
		private string _intDigits = string.Empty;
		private string _decDigits = string.Empty;
		private string _expDigits = string.Empty;
		private int _scaleShift;
		private bool _isNegative;
		private bool _isExpNegative;
		private bool _isHex;

		/// <summary>
		/// Fields keep their initial values; Clear must be called with a format to pick up its
		/// scale shift and hex flag.
		/// </summary>
		internal FormattedNumber()
		{ }

		// intDigits returns the integer digits.
		internal string IntDigits
		{
			get
			{
				return _intDigits;
			}
			set
			{
				_intDigits = value;
			}
		}

		// decDigits returns the decimal digits, not including the decimal point.
		internal string DecDigits
		{
			get
			{
				return _decDigits;
			}
			set
			{
				_decDigits = value;
			}
		}

		// expDigits returns the exponent digits, not including the 'E' and not including the sign.
		internal string ExpDigits
		{
			get
			{
				return _expDigits;
			}
			set
			{
				_expDigits = value;
			}
		}

		// scaleShift returns the number of powers of ten scaling information that was
		// obtained during formatting, useful in elements that support a percentage display.
		// This is the number of times the decimal point was shifted, with a positive number
		// implying it shifted toward the right, and a negative number implying it shifted
		// toward the left. This value is measured while the numeric value is in the canonical
		// representation, i.e. having one digit on the left side of the decimal point.
		internal int ScaleShift
		{
			get
			{
				return _scaleShift;
			}
			set
			{
				_scaleShift = value;
			}
		}

		// isNegative returns whether the value represents a negative value. Note that the
		// negative sign may or may not be displayed, depending on the format.
		internal bool IsNegative
		{
			get
			{
				return _isNegative;
			}
			set
			{
				_isNegative = value;
			}
		}

		// isExpNegative returns whether the value represents a negative exponent value. Note that
		// the negative sign may or may not be displayed, depending on the format of the exponent.
		internal bool IsExpNegative
		{
			get
			{
				return _isExpNegative;
			}
			set
			{
				_isExpNegative = value;
			}
		}

		// isHex returns whether the value represents a hexadecimal value.
		internal bool IsHex
		{
			get
			{
				return _isHex;
			}
			set
			{
				_isHex = value;
			}
		}

		// Clear resets to zero the string fields of FormattedNumber.
		// It also sets Negative to false, and AutoScaleShift to a default value
		// based on given numeric field format.
		internal void Clear(NumericFormatField ff, bool keepNegative)
		{
			_intDigits = string.Empty;
			_decDigits = string.Empty;
			_expDigits = string.Empty;
			// Callers that have already worked out the sign pass keepNegative so the sign survives
			// while the digit strings are rebuilt.
			if (!keepNegative)
				_isNegative = false;
			_isExpNegative = false;
			// The scale shift and hex flag are reset from the field format rather than to zero, so
			// a cleared number starts with the format's default scaling.
			_scaleShift = ff.ScaleShift;
			_isHex = ff.IsHex;
		}
	}
}
