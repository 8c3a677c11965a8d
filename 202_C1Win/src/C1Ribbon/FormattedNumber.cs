/*
 * Holds the parts of a number being formatted or parsed: integer, decimal and exponent digits as
 * separate strings, signs for mantissa and exponent, a hex flag and a scale shift. Clear empties
 * the digit strings and reloads the scale shift and hex flag from the NumericFormatField it is
 * given.
 */
namespace C1.Win.C1Ribbon
{
	internal class FormattedNumber
	{
		int _scaleShift;
		bool _isNegative;
		bool _isExpNegative;
		bool _isHex;
		string _intDigits = string.Empty;
		string _decDigits = string.Empty;
		string _expDigits = string.Empty;

		internal FormattedNumber()
		{
		}

		internal string IntDigits
		{
			get { return _intDigits; }
			set { _intDigits = value; }
		}

		internal string DecDigits
		{
			get { return _decDigits; }
			set { _decDigits = value; }
		}

		internal string ExpDigits
		{
			get { return _expDigits; }
			set { _expDigits = value; }
		}

		internal int ScaleShift
		{
			get { return _scaleShift; }
			set { _scaleShift = value; }
		}

		internal bool IsNegative
		{
			get { return _isNegative; }
			set { _isNegative = value; }
		}

		internal bool IsExpNegative
		{
			get { return _isExpNegative; }
			set { _isExpNegative = value; }
		}

		internal bool IsHex
		{
			get { return _isHex; }
			set { _isHex = value; }
		}

		/// <summary>
		/// With keepNegative true, the mantissa sign survives while the exponent sign is always
		/// reset.
		/// </summary>
		internal void Clear(NumericFormatField ff, bool keepNegative)
		{
			_intDigits = string.Empty;
			_decDigits = string.Empty;
			_expDigits = string.Empty;
			if (!keepNegative)
				_isNegative = false;
			_isExpNegative = false;
			_scaleShift = ff.ScaleShift;
			_isHex = ff.IsHex;
		}
	}
}
