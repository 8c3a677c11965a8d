/*
 * Turns input text into a value of a requested type, under parse settings that each come either
 * from a local value or from the holder object passed to the constructor. Each settable setting
 * has a bit in Inherit. While the bit is set, the getter reads the holder. A setter stores the
 * local value and clears the bit, and the matching Reset method sets the bit again. Parse is the
 * entry point: it checks for null-like text with IsTextDbNull and trims the text. It then either
 * raises Parsing (UseEvent) or dispatches on the destination type and FormatType to ParseFixed,
 * ParseFloat, ParseInteger, ParseBoolean or ParseDateTime, and converts the result. Success raises
 * Parsed and returns true, while a parse exception fills errorInfo and returns false.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using C1.Win.Input.Localization;

namespace C1.Win.Input.Validation
{
	/// <summary>
	/// Defines properties and methods of parsing of the input string, i.e. converting
	/// from textual representation to the desired type.
	/// </summary>
	[TypeConverter(typeof(GenericInheritConverter))]
	public class ParseInfo
	{
		/// <summary>
		/// Source of every inherited setting, of the culture, the inherited error message and the
		/// type restriction, and the target of Update calls. It is assigned only in the
		/// constructor, and every getter whose Inherit bit is set dereferences it.
		/// </summary>
		private IParseInfoHolder _holder;

		#region private fields

		/// <summary>
		/// Local values; each is read only while its Inherit bit is clear. The string fields start
		/// as "" and their setters replace null with "", so ShouldSerializeNullText can read
		/// _nullText.Length without a null check.
		/// </summary>
		private bool _caseSensitive;
		private FormatType _formatType;
		private bool _emptyAsNull;
		private bool _trimStart;
		private string _customFormat = "";
		private string _errorMessage = "";
		private string _nullText = "";
		/// <summary>
		/// Starts as true, the same value Reset gives it, while the other local booleans start as
		/// false.
		/// </summary>
		private bool _trimEnd = true;

		/// <summary>
		/// Bit flags saying which properties read the holder; All means every one of them does.
		/// Changing Inherit directly does not touch the stored local fields, so clearing a bit
		/// exposes whatever local value was last stored.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(ParseInfoInheritProperties.All)]
		public ParseInfoInheritProperties Inherit { get; set; } = ParseInfoInheritProperties.All;
		/// <summary>
		/// Not inherited and not governed by Inherit. Parse uses it only for numeric targets under
		/// FormatType.CustomFormat; DefaultFormat parsing uses NumberStyles.Any instead.
		/// </summary>
		[C1Description("ParseInfo.NumberStyle", "Determines the styles (flags) permitted in input strings representing numbers.")]
		[DefaultValue(NumberStyles.Any)]
		public NumberStyles NumberStyle { get; set; } = NumberStyles.Any;
		/// <summary>
		/// Not inherited. Parse and ParseDateTime pass it to every DateTime parse they make.
		/// </summary>
		[C1Description("ParseInfo.DateTimeStyle", "Determines the styles (flags) permitted in input strings representing date/time.")]
		[DefaultValue(DateTimeStyles.AllowWhiteSpaces)]
		public DateTimeStyles DateTimeStyle { get; set; } = DateTimeStyles.AllowWhiteSpaces;

		#endregion

		#region constructors

		/// <summary>
		/// Internal, so only the holder side creates instances and supplies the object that
		/// inherited values are read from.
		/// </summary>
		internal ParseInfo(IParseInfoHolder holder)
		{
			_holder = holder;
		}

		#endregion

		#region public properties

		[C1Description("C1TextBox.CaseSensitive", "Indicates whether string comparisons are case-sensitive.")]
		public bool CaseSensitive
		{
			// Example: with the CaseSensitive bit set, the holder's value is returned; after
			// CaseSensitive = true the bit is cleared, and true is returned whatever the holder
			// later holds.
			get { return (Inherit & ParseInfoInheritProperties.CaseSensitive) != 0 ? _holder.CaseSensitive : _caseSensitive; }
			set { _caseSensitive = value; Inherit &= ~ParseInfoInheritProperties.CaseSensitive; }
		}

		/// <summary>
		/// Writes the value only when it is local and differs from the holder's current value. A
		/// local value that equals the holder's is treated as not worth persisting.
		/// </summary>
		protected bool ShouldSerializeCaseSensitive()
		{
			return ((Inherit & ParseInfoInheritProperties.CaseSensitive) == 0)
				&& (_caseSensitive != _holder.CaseSensitive);
		}

		/// <summary>
		/// Copies the holder's value into the field before setting the bit, so the field matches
		/// the holder if the bit is later cleared through Inherit.
		/// </summary>
		protected void ResetCaseSensitive()
		{
			_caseSensitive = _holder.CaseSensitive;
			Inherit |= ParseInfoInheritProperties.CaseSensitive;
		}

		[C1Description("ParseInfo.FormatType", "The format used for parsing.")]
		[TypeConverter(typeof(FormatTypeConverter))]
		public FormatType FormatType
		{
			get { return (Inherit & ParseInfoInheritProperties.FormatType) != 0 ? _holder.FormatType : _formatType; }
			set { _formatType = value; Inherit &= ~ParseInfoInheritProperties.FormatType; }
		}

		/// <summary>
		/// Unlike the boolean settings, this compares against DefaultFormat rather than the
		/// holder's value.
		/// </summary>
		protected bool ShouldSerializeFormatType()
		{
			return ((Inherit & ParseInfoInheritProperties.FormatType) == 0) && (_formatType != FormatType.DefaultFormat);
		}

		protected void ResetFormatType()
		{
			_formatType = FormatType.DefaultFormat;
			Inherit |= ParseInfoInheritProperties.FormatType;
		}

		/// <summary>
		/// Parse reads this only for bool targets, as "trueText|falseText", and for DateTime
		/// targets, as one or more '|'-separated exact formats.
		/// </summary>
		[C1Description("ParseInfo.CustomFormat", "Custom format specifies (in parsing used for DateTime and Boolean types only).")]
		public string CustomFormat
		{
			get { return (Inherit & ParseInfoInheritProperties.CustomFormat) != 0 ? _holder.CustomFormat : _customFormat; }
			set { _customFormat = value ?? ""; Inherit &= ~ParseInfoInheritProperties.CustomFormat; }
		}

		protected bool ShouldSerializeCustomFormat()
		{
			return ((Inherit & ParseInfoInheritProperties.CustomFormat) == 0) && !string.IsNullOrEmpty(_customFormat);
		}

		protected void ResetCustomFormat()
		{
			_customFormat = "";
			Inherit |= ParseInfoInheritProperties.CustomFormat;
		}

		/// <summary>
		/// Compared against the trimmed input in IsTextDbNull; an empty value disables that match.
		/// </summary>
		[C1Description("FormatInfo.NullText", "The string representing DbNull value.")]
		public string NullText
		{
			get { return (Inherit & ParseInfoInheritProperties.NullText) != 0 ? _holder.NullText : _nullText; }
			set { _nullText = value ?? ""; Inherit &= ~ParseInfoInheritProperties.NullText; }
		}

		protected bool ShouldSerializeNullText()
		{
			return ((Inherit & ParseInfoInheritProperties.NullText) == 0) && (_nullText.Length != 0);
		}

		protected void ResetNullText()
		{
			_nullText = "";
			Inherit |= ParseInfoInheritProperties.NullText;
		}

		[C1Description("C1TextBox.EmptyAsNull", "Indicates whether empty strings are interpreted as null values (System.DbNull).")]
		public bool EmptyAsNull
		{
			get { return (Inherit & ParseInfoInheritProperties.EmptyAsNull) != 0 ? _holder.EmptyAsNull : _emptyAsNull; }
			set { _emptyAsNull = value; Inherit &= ~ParseInfoInheritProperties.EmptyAsNull; }
		}

		protected bool ShouldSerializeEmptyAsNull()
		{
			return ((Inherit & ParseInfoInheritProperties.EmptyAsNull) == 0)
				&& (_emptyAsNull != _holder.EmptyAsNull);
		}

		protected void ResetEmptyAsNull()
		{
			_emptyAsNull = _holder.EmptyAsNull;
			Inherit |= ParseInfoInheritProperties.EmptyAsNull;
		}

		[C1Description("ErrorInfo.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
		public string ErrorMessage
		{
			// The inherited value comes from a holder method call rather than a property, so it is
			// computed each time it is read.
			get { return (Inherit & ParseInfoInheritProperties.ErrorMessage) != 0 ? _holder.GetErrorMessage() : _errorMessage; }
			set { _errorMessage = value ?? ""; Inherit &= ~ParseInfoInheritProperties.ErrorMessage; }
		}

		protected bool ShouldSerializeErrorMessage()
		{
			return ((Inherit & ParseInfoInheritProperties.ErrorMessage) == 0) && !string.IsNullOrEmpty(_errorMessage);
		}

		protected void ResetErrorMessage()
		{
			_errorMessage = "";
			Inherit |= ParseInfoInheritProperties.ErrorMessage;
		}

		[C1Description("FormatInfo.TrimStart", "Indicates whether leading spaces are removed before parsing.")]
		public bool TrimStart
		{
			get { return (Inherit & ParseInfoInheritProperties.TrimStart) != 0 ? _holder.TrimStart : _trimStart; }
			// Unlike the other setters, this one and TrimEnd's call _holder.Update() after
			// storing, so the holder can react to the changed trimming. ResetTrimStart does not
			// call Update.
			set { _trimStart = value; Inherit &= ~ParseInfoInheritProperties.TrimStart; _holder.Update(); }
		}

		protected bool ShouldSerializeTrimStart()
		{
			return ((Inherit & ParseInfoInheritProperties.TrimStart) == 0)
				&& (_trimStart != _holder.TrimStart);
		}

		protected void ResetTrimStart()
		{
			_trimStart = _holder.TrimStart;
			Inherit |= ParseInfoInheritProperties.TrimStart;
		}

		[C1Description("FormatInfo.TrimEnd", "Indicates whether trailing spaces are removed before parsing.")]
		public bool TrimEnd
		{
			get { return (Inherit & ParseInfoInheritProperties.TrimEnd) != 0 ? _holder.TrimEnd : _trimEnd; }
			set { _trimEnd = value; Inherit &= ~ParseInfoInheritProperties.TrimEnd; _holder.Update(); }
		}

		protected bool ShouldSerializeTrimEnd()
		{
			// Same rule as for TrimStart: persisted only when local and different from the
			// holder's value.
			return ((Inherit & ParseInfoInheritProperties.TrimEnd) == 0)
				&& (_trimEnd != _holder.TrimEnd);
		}

		protected void ResetTrimEnd()
		{
			_trimEnd = _holder.TrimEnd;
			Inherit |= ParseInfoInheritProperties.TrimEnd;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TypeRestriction TypeRestriction
		{
			get
			{
				// Always delegated to the holder; there is no local copy and no Inherit bit for
				// it.
				return _holder.GetTypeRestriction();
			}
		}

		#endregion

		#region events

		/// <summary>
		/// Programmatic parsing of the input string.
		/// 
		/// Occurs when the value only when FormatType.UseEvent parsing format is set.
		/// 
		/// This event is proceed each time when C1TextBox(MaskedEditBox).TryGetParsedValue or
		/// C1TextBox(MaskedEditBox).TrySetParsedValue methods or when the input is validated.
		/// </summary>
		[C1Description("ParseInfo.Parsing", "Programmatic parsing of the input string.")]
		public event EventHandler<ParseEventArgs> Parsing;

		/// <summary>
		/// Raises the Parsing event.
		/// </summary>
		/// <param name="e">A ParseEventArgs with event data.</param>
		protected virtual void OnParsing(ParseEventArgs e)
		{
			// Raises only if handlers are attached; with none attached, Parse reads Succeeded from
			// the untouched event args.
			if (Parsing != null)
				Parsing(this, e);
		}

		/// <summary>
		/// Occurs after the input string value has been converted to the DataType.
		/// 
		/// You can validate data, or cancel value setting by setting Succeeded
		/// property of the ParseEventArgs to false.
		/// 
		/// You can also convert the value to the specified DataType
		/// object manually by storing it in the Value property of the ParseEventArgs.
		/// </summary>
		[C1Description("C1TextBox.Parsed", "Occurs after the input string value has been converted to the DataType.")]
		public event EventHandler<ParseEventArgs> Parsed;

		/// <summary>
		/// Raises the Parsed event.
		/// </summary>
		/// <param name="e">A ParseEventArgs with event data.</param>
		protected virtual void OnParsed(ParseEventArgs e)
		{
			if (Parsed != null)
				Parsed(this, e);
		}
		#endregion

		#region public structure methods

		/// <summary>
		/// Resets all formatting properties to their default values.
		/// </summary>
		public void Reset()
		{
			// Inherit is set to All first so every property reads the holder again. The backing
			// fields are then written directly, not through setters, because the setters would
			// clear the bits again and TrimStart/TrimEnd would call _holder.Update().
			Inherit = ParseInfoInheritProperties.All;
			NumberStyle = NumberStyles.Any;
			DateTimeStyle = DateTimeStyles.AllowWhiteSpaces;
			_customFormat = "";
			_errorMessage = "";
			_caseSensitive = false;
			_formatType = FormatType.DefaultFormat;
			_nullText = "";
			_emptyAsNull = false;
			_trimStart = false;
			_trimEnd = true;
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Checks whether current text can be interpreted as null.
		/// </summary>
		/// <param name="text">Text to check.</param>
		/// <param name="culture">Currrent culture.</param>
		/// <returns>True if current text can be interpreted as null; otherwise - false.</returns>
		public bool IsTextDbNull(string text, CultureInfo culture)
		{
			// Trimming follows the current TrimStart/TrimEnd. Empty text counts as null only when
			// EmptyAsNull is on and NullText is empty. With a non-empty NullText, empty text is
			// never null, even if EmptyAsNull is on.
			text = StringEx.TrimSpaces(text, TrimStart, TrimEnd);

			bool isEmpty = string.IsNullOrEmpty(text);
			bool isNullTextEmpty = string.IsNullOrEmpty(NullText);
			if (isEmpty && EmptyAsNull && isNullTextEmpty)
				return true;

			// Example: NullText "N/A", CaseSensitive false, TrimStart true; input "  n/a" trims to
			// "n/a", which compares equal ignoring case, so it counts as null.
			if (!isEmpty && !isNullTextEmpty)
				return culture.CompareInfo.Compare(text, NullText,
					CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase) == 0;
			return false;
		}

		/// <summary>
		/// Parses text accordingly to format type Fixed.
		/// </summary>
		/// <param name="text">Text to parse.</param>
		/// <param name="formatType">Current format type.</param>
		/// <param name="culture">Current culture class.</param>
		/// <returns>Result of parsing the text to decimal value.</returns>
		public decimal ParseFixed(string text, FormatType formatType, CultureInfo culture)
		{
			// Each case picks its own NumberStyles and ignores the NumberStyle property. Any
			// failure inside is rewrapped as a FormatException. A format with no case here reaches
			// the throw after the try.
			try
			{
				switch (formatType)
				{
					// GeneralNumber parsing analog
					case FormatType.GeneralNumber:
						// Allows exponent and thousands separators, e.g. "1.5E3" gives 1500 in a
						// culture with '.' as decimal separator.
						return decimal.Parse(text, NumberStyles.AllowLeadingWhite
							| NumberStyles.AllowTrailingWhite
							| NumberStyles.AllowLeadingSign
							| NumberStyles.AllowTrailingSign
							| NumberStyles.AllowDecimalPoint
							| NumberStyles.AllowThousands
							| NumberStyles.AllowExponent, culture);
					case FormatType.Currency:
						return decimal.Parse(text, NumberStyles.Currency, culture);
					// Thousands separators are not allowed here, so "1,000" fails where ',' is the
					// group separator.
					case FormatType.FixedPoint:
						// without AllowExponent
						return decimal.Parse(text, NumberStyles.AllowLeadingWhite
							| NumberStyles.AllowTrailingWhite
							| NumberStyles.AllowLeadingSign
							| NumberStyles.AllowDecimalPoint, culture);
					case FormatType.StandardNumber:
						return decimal.Parse(text, NumberStyles.Number, culture);
					// Percent text is taken apart by hand: the leading negative sign is stripped,
					// then the percent symbol is removed where the culture's pattern puts it. The
					// rest is parsed with NumberStyles.Number, divided by 100 and negated again if
					// needed.
					case FormatType.Percent:
						NumberFormatInfo formatProperties = culture.NumberFormat;
						string percentLiteral = formatProperties.PercentSymbol;
						int lengthPercentLiteral = percentLiteral.Length;
						// A null text becomes "" here, and the whole percent text is trimmed
						// before the negative sign and the percent symbol are located.
						text = (text == null ? "" : text.Trim());
						int textLength = text.Length;

						string negativeLiteral = formatProperties.NegativeSign;
						int lengthNegativeLiteral = negativeLiteral.Length;
						CompareInfo compareProperties = culture.CompareInfo;

						int pattern;

						int startIndex = 0;
						bool isNegativeText = false;

						// Requires the text to be longer than the sign, so a lone "-" keeps its
						// sign and then fails to parse. The pattern comes from the negative or the
						// positive setting, depending on the sign.
						if (textLength > lengthNegativeLiteral && compareProperties.Compare(
							text, 0, lengthNegativeLiteral, negativeLiteral, 0, lengthNegativeLiteral) == 0)
						{
							startIndex += lengthNegativeLiteral;
							textLength -= lengthNegativeLiteral;
							pattern = formatProperties.PercentNegativePattern;
							isNegativeText = true;
						}
						else
						{
							pattern = formatProperties.PercentPositivePattern;
						}
						// determine percent pattern
						if (textLength > lengthPercentLiteral)
						{
							// Pattern 0 or 1 means the symbol follows the number, and 2 means it
							// precedes it. Another pattern value leaves the symbol in the text. If
							// the symbol is absent, the number is still divided by 100, so "50"
							// gives 0.5.
							if (pattern == 0 || pattern == 1) // 0.00% or 0.00 %
							{
								// A space left between number and symbol, as in "12 %", stays in
								// the substring; NumberStyles.Number allows trailing white space,
								// so it still parses.
								if (compareProperties.Compare(text, startIndex + textLength - lengthPercentLiteral,
								lengthPercentLiteral, percentLiteral, 0, lengthPercentLiteral) == 0)
									textLength -= lengthPercentLiteral;
							}
							else if (pattern == 2 && compareProperties.Compare(text, startIndex, lengthPercentLiteral, percentLiteral, 0, lengthPercentLiteral) == 0)
							{
								// %0.00
								startIndex += lengthPercentLiteral;
								textLength -= lengthPercentLiteral;
							}
						}
						decimal percentResult;

						// NumberStyles.Number parsing uses the number separators, so percent
						// separators that differ are first replaced by them.
						if (formatProperties.PercentDecimalSeparator != formatProperties.NumberDecimalSeparator ||
							formatProperties.PercentGroupSeparator != formatProperties.NumberGroupSeparator)
						{
							System.Text.StringBuilder resultBuilder = new System.Text.StringBuilder(text.Substring(startIndex, textLength));
							resultBuilder.Replace(formatProperties.PercentDecimalSeparator, formatProperties.NumberDecimalSeparator);
							resultBuilder.Replace(formatProperties.PercentGroupSeparator, formatProperties.NumberGroupSeparator);
							percentResult = decimal.Parse(resultBuilder.ToString(), NumberStyles.Number, culture) / 100;
						}
						else
						{
							// Example with NegativeSign "-", PercentSymbol "%" and pattern 0: for
							// "-12.5%", startIndex becomes 1 and textLength 5, then 4 once "%" is
							// removed. "12.5" / 100 = 0.125, and the sign gives -0.125.
							percentResult = decimal.Parse(text.Substring(startIndex, textLength), NumberStyles.Number, culture) / 100;
						}
						return isNegativeText ? -percentResult : percentResult;
				}
			}
			catch (Exception e)
			{
				// The message is the format string with the inner exception text appended; it is
				// filled with the text, the target type and the format type.
				string exceptionFormat = Strings.ExceptionMessages.ParsingFormatTypeError + " (" + e.Message + ")";
				throw new FormatException(String.Format(CultureInfo.CurrentCulture, exceptionFormat, text, typeof(decimal), formatType));
			}
			// Reached only when formatType has no case in the switch.
			throw new FormatException(String.Format(CultureInfo.CurrentCulture,
				Strings.ExceptionMessages.ParsingFormatTypeError, text, typeof(decimal), formatType));
		}


		/// <summary>
		/// Determines if format type is one of the fixed ones (acceptable for Decimal parsing).
		/// </summary>
		/// <param name="formatType">Type to consider.</param>
		/// <returns>True if type is one of the fixed type; otherwise - false.</returns>
		private bool IsFixedFormat(FormatType formatType)
		{
			// GeneralNumber is deliberately absent; Parse tests it separately for each target type
			// to pick the decimal, double or long route.
			switch (formatType)
			{
				case FormatType.Currency:
				case FormatType.FixedPoint:
				case FormatType.StandardNumber:
				case FormatType.Percent:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Parses text accordingly to one of the floating point formats.
		/// </summary>
		/// <param name="text">Text to parse.</param>
		/// <param name="formatType">Current format type.</param>
		/// <param name="culture">Current culture class.</param>
		/// <returns>Result of parsing the text to floating point value.</returns>
		public double ParseFloat(string text, FormatType formatType, CultureInfo culture)
		{
			// All three formats use NumberStyles.Float, which permits exponents but not thousands
			// separators, so "1,000.5" fails where ',' is the group separator.
			try
			{
				switch (formatType)
				{
					case FormatType.GeneralNumber:
					case FormatType.Scientific:
					case FormatType.RoundTrip:
						return double.Parse(text, NumberStyles.Float, culture);
				}
			}
			catch (Exception e)
			{
				string exceptionFormat = Strings.ExceptionMessages.ParsingFormatTypeError + " (" + e.Message + ")";
				throw new FormatException(String.Format(CultureInfo.CurrentCulture, exceptionFormat, text, typeof(double), formatType));
			}
			throw new FormatException(String.Format(CultureInfo.CurrentCulture,
				Strings.ExceptionMessages.ParsingFormatTypeError, text, typeof(double), formatType));
		}

		/// <summary>
		/// Determines if format type is one of the floating acceptable for Double parsing.
		/// </summary>
		/// <param name="formatType">Type to consider.</param>
		/// <returns>True if type is one of the double acceptable types; otherwise - false.</returns>
		private bool IsFloatFormat(FormatType formatType)
		{
			// GeneralNumber is not listed even though ParseFloat accepts it; Parse adds it
			// explicitly where the double route is wanted.
			if (formatType == FormatType.Scientific || formatType == FormatType.RoundTrip)
				return true;
			return false;
		}

		/// <summary>
		/// Parses text accordingly to one of integer formats.
		/// </summary>
		/// <param name="text">Text to parse.</param>
		/// <param name="formatType">Current format type.</param>
		/// <param name="culture">Current culture class.</param>
		/// <returns>Result of parsing the text to integer value.</returns>
		public long ParseInteger(string text, FormatType formatType, CultureInfo culture)
		{
			try
			{
				switch (formatType)
				{
					case FormatType.GeneralNumber:
					case FormatType.Integer:
						// NumberStyles.Integer allows only white space and a leading sign.
						// HexNumber takes bare hex digits without a prefix: "FF" gives 255, and
						// "FFFFFFFFFFFFFFFF" gives -1 as a long.
						return long.Parse(text, NumberStyles.Integer, culture);
					case FormatType.Hexadecimal:
						return long.Parse(text, NumberStyles.HexNumber, culture);
				}
			}
			catch (Exception e)
			{
				string exceptionFormat = Strings.ExceptionMessages.ParsingFormatTypeError + " (" + e.Message + ")";
				throw new FormatException(String.Format(CultureInfo.CurrentCulture, exceptionFormat, text, typeof(long), formatType));
			}
			throw new FormatException(String.Format(CultureInfo.CurrentCulture,
				Strings.ExceptionMessages.ParsingFormatTypeError, text, typeof(long), formatType));
		}

		/// <summary>
		/// Determines if format type is one of the integer types.
		/// </summary>
		/// <param name="formatType">Type to consider.</param>
		/// <returns>True if type is one of the integer types; otherwise - false.</returns>
		private bool IsIntegerFormat(FormatType formatType)
		{
			switch (formatType)
			{
				case FormatType.Integer:
				case FormatType.Hexadecimal:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Parses text accordingly to one of boolean types.
		/// </summary>
		/// <param name="text">Text to parse.</param>
		/// <param name="formatType">Current format type.</param>
		/// <param name="culture">Current culture class.</param>
		/// <returns>Result of parsing the text to boolean value.</returns>
		public bool ParseBoolean(string text, FormatType formatType, CultureInfo culture)
		{
			// A match fills boolResult and returns. An unmatched text or an unlisted format breaks
			// out and reaches the throw after the try. YesNo and OnOff use localized strings,
			// while TrueFalse uses Boolean.TrueString and FalseString.
			bool boolResult;
			try
			{
				switch (formatType)
				{
					case FormatType.YesNo:
						if (ChooseBooleanValue(text, Strings.MiscStrings.StrFormatYesNo_Yes, Strings.MiscStrings.StrFormatYesNo_No, culture, out boolResult))
						{
							return boolResult;
						}
						break;
					case FormatType.TrueFalse:
						if (ChooseBooleanValue(text, Boolean.TrueString, Boolean.FalseString, culture, out boolResult))
						{
							return boolResult;
						}
						break;
					case FormatType.OnOff:
						if (ChooseBooleanValue(text, Strings.MiscStrings.StrFormatOnOff_On, Strings.MiscStrings.StrFormatOnOff_Off, culture, out boolResult))
						{
							return boolResult;
						}
						break;
				}
			}
			catch (Exception e)
			{
				string exceptionFormat = Strings.ExceptionMessages.ParsingFormatTypeError + " (" + e.Message + ")";
				throw new FormatException(String.Format(CultureInfo.CurrentCulture, exceptionFormat, text, typeof(bool), formatType));
			}
			throw new FormatException(String.Format(CultureInfo.CurrentCulture,
				Strings.ExceptionMessages.ParsingFormatTypeError, text, typeof(bool), formatType));
		}

		/// <summary>
		/// Determines if the format type is one of the accoptable for Bool parsing.
		/// </summary>
		/// <param name="formatType">Type to consider.</param>
		/// <returns>True if type is one of the boolean acceptable types; otherwise - false.</returns>
		private bool IsBooleanFormat(FormatType formatType)
		{
			switch (formatType)
			{
				case FormatType.YesNo:
				case FormatType.TrueFalse:
				case FormatType.OnOff:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Determines the the true/false value depending on format.
		/// </summary>
		/// <param name="text">Text to determine.</param>
		/// <param name="trueString">True string.</param>
		/// <param name="falseString">False string.</param>
		/// <param name="culture">Current culture class.</param>
		/// <param name="boolResult">Determined true/false value.</param>
		/// <returns>True if determined sucessfully; otherwise - false.</returns>
		private bool ChooseBooleanValue(string text, string trueString, string falseString,
			CultureInfo culture, out bool boolResult)
		{
			// Matches text as a prefix of either candidate, ignoring case unless CaseSensitive.
			// Example with "Yes"/"No": "y" gives true, "n" gives false, and "yess" fails because
			// it is longer than both.
			CompareInfo compareInfo = culture.CompareInfo;
			CompareOptions compareOptions = CaseSensitive == true ? CompareOptions.None : CompareOptions.IgnoreCase;
			if (!string.IsNullOrEmpty(text) && trueString != null && falseString != null)
			{
				int textLen = text.Length;
				int trueLen = trueString.Length;
				int falseLen = falseString.Length;
				// A text longer than both candidates cannot be a prefix of either, so it fails at
				// once.
				if (textLen <= trueLen || textLen <= falseLen)
				{
					// Refuses an ambiguous prefix. Example with "On"/"Off": "o" is a prefix of
					// both, so it fails, while "of" differs from "On" in its first two characters
					// and gives false.
					if (!(textLen <= trueLen && textLen <= falseLen &&
						compareInfo.Compare(trueString, 0, textLen, falseString, 0, textLen, compareOptions) == 0))
					{
						if (textLen <= trueLen &&
							compareInfo.Compare(text, 0, textLen, trueString, 0, textLen, compareOptions) == 0)
						{
							boolResult = true;
							return true;
						}
						else if (textLen <= falseLen &&
							compareInfo.Compare(text, 0, textLen, falseString, 0, textLen, compareOptions) == 0)
						{
							boolResult = false;
							return true;
						}
					}
				}
			}
			boolResult = false;
			return false;
		}

		/// <summary>
		/// Parses text accordingly to one of DateTime formats.
		/// </summary>
		/// <param name="text">Text to parse.</param>
		/// <param name="formatType">Current format type.</param>
		/// <param name="culture">Current culture class.</param>
		/// <returns>Value that represents the date and time.</returns>
		public DateTime ParseDateTime(string text, FormatType formatType, CultureInfo culture)
		{
			// ParseExact needs the whole text to fit the pattern, apart from white space that the
			// style allows. GeneralDate and ShortDateShortTime share "g". MediumDate and
			// MediumTime use fixed custom patterns, and the culture supplies the month names and
			// AM/PM designators.
			System.Globalization.DateTimeStyles style = (System.Globalization.DateTimeStyles)DateTimeStyle;
			try
			{
				switch (formatType)
				{
					case FormatType.GeneralDate:
						return DateTime.ParseExact(text, "g", culture, style);
					case FormatType.LongDate:
						return DateTime.ParseExact(text, "D", culture, style);
					case FormatType.MediumDate: // custom format
						return DateTime.ParseExact(text, "dd-MMM-yy", culture, style);
					case FormatType.ShortDate:
						return DateTime.ParseExact(text, "d", culture, style);
					case FormatType.LongTime:
						return DateTime.ParseExact(text, "T", culture, style);
					case FormatType.MediumTime:  // custom format
						return DateTime.ParseExact(text, "hh:mm tt", culture, style);
					case FormatType.ShortTime:
						return DateTime.ParseExact(text, "t", culture, style);
					case FormatType.LongDateShortTime:
						return DateTime.ParseExact(text, "f", culture, style);
					case FormatType.LongDateLongTime:
						return DateTime.ParseExact(text, "F", culture, style);
					case FormatType.ShortDateShortTime:
						return DateTime.ParseExact(text, "g", culture, style);
					case FormatType.ShortDateLongTime:
						return DateTime.ParseExact(text, "G", culture, style);
					case FormatType.MonthAndDay:
						return DateTime.ParseExact(text, "m", culture, style);
					case FormatType.DateAndTimeGMT:
						return DateTime.ParseExact(text, "r", culture, style);
					case FormatType.DateTimeSortable:
						return DateTime.ParseExact(text, "s", culture, style);
					case FormatType.GMTSortable:
						return DateTime.ParseExact(text, "u", culture, style);
					case FormatType.LongDateTimeGMT:
						return DateTime.ParseExact(text, "U", culture, style);
					case FormatType.YearAndMonth:
						return DateTime.ParseExact(text, "y", culture, style);
				}
			}
			catch (Exception e)
			{
				string exceptionFormat = Strings.ExceptionMessages.ParsingFormatTypeError + " (" + e.Message + ")";
				throw new FormatException(String.Format(CultureInfo.CurrentCulture, exceptionFormat, text, typeof(DateTime), formatType));
			}
			throw new FormatException(String.Format(CultureInfo.CurrentCulture,
				Strings.ExceptionMessages.ParsingFormatTypeError, text, typeof(DateTime), formatType));
		}

		/// <summary>
		/// Determines if the format type is one of the accoptable for DateTime parsing.
		/// </summary>
		/// <param name="formatType">Type to consider.</param>
		/// <returns>True if type is one of the datetime acceptable types; otherwise - false.</returns>
		private bool IsDateTimeFormat(FormatType formatType)
		{
			// Lists the same formats as the switch in ParseDateTime, so Parse routes a format
			// there only when a case exists for it.
			switch (formatType)
			{
				case FormatType.GeneralDate:
				case FormatType.LongDate:
				case FormatType.MediumDate:
				case FormatType.ShortDate:
				case FormatType.LongTime:
				case FormatType.MediumTime:
				case FormatType.ShortTime:
				case FormatType.LongDateShortTime:
				case FormatType.LongDateLongTime:
				case FormatType.ShortDateShortTime:
				case FormatType.ShortDateLongTime:
				case FormatType.MonthAndDay:
				case FormatType.DateAndTimeGMT:
				case FormatType.DateTimeSortable:
				case FormatType.GMTSortable:
				case FormatType.LongDateTimeGMT:
				case FormatType.YearAndMonth:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Attempts to parse text and put result to buffer.
		/// </summary>
		/// <param name="text">Value to parse.</param>
		/// <param name="destinationType">Destination type of value.</param>
		/// <param name="result">Result of parsing.</param>
		/// <param name="errorInfo">Error information.</param>
		/// <returns>True if parsing success; otherwise - false.</returns>
		public bool Parse(string text,
			Type destinationType, out object result, ErrorInfo errorInfo)
		{
			// Starting from DBNull means text judged null skips the whole parsing block, raises
			// Parsed with DBNull and returns true.
			result = DBNull.Value;
			CultureInfo culture = _holder.CultureInfo;
			FormatType format = FormatType;
			bool noFormat = false;

			try
			{
				// IsTextDbNull receives the untrimmed text and trims it itself; the text is
				// trimmed again below for parsing.
				if (!IsTextDbNull(text, culture))
				{
					if (text != null)
						text = StringEx.TrimSpaces(text, TrimStart, TrimEnd);
					else
						text = "";

					// In event mode the handler decides the outcome through Succeeded and Value.
					// Parsed is raised only on success, and the method returns here, so Parsed is
					// not raised a second time below.
					if (format == FormatType.UseEvent)
					{
						ParseEventArgs args = new ParseEventArgs(text,
							destinationType, result, errorInfo, this, _holder);

						OnParsing(args);

						if (args.Succeeded)
						{
							result = args.Value;
							OnParsed(args);
						}
						else if (errorInfo != null && string.IsNullOrEmpty(errorInfo.ErrorMessage))
						{
							errorInfo.ErrorMessage = Strings.Errors.ParsingError;
						}

						return (args.Succeeded);
					}

					// For each target type the order of tests matters: DefaultFormat, then
					// CustomFormat, then the format families. A type not listed goes to its
					// TypeDescriptor converter, whatever the format. For bool, GeneralNumber takes
					// the double route and any non-zero value becomes true.
					if (destinationType.Equals(typeof(bool)))
					{
						if (format == FormatType.DefaultFormat)
							result = bool.Parse(text);
						else if (format == FormatType.CustomFormat)
						{
							string customFormat = CustomFormat;
							if (!string.IsNullOrEmpty(customFormat))
							{
								// The custom format is split at the first '|', e.g. "Si|No" makes
								// "s" true. Without a separator, or with no match, noFormat is set
								// and the throw after the try is reached.
								int separatorPos = customFormat.IndexOf('|');
								if (separatorPos > -1 && ChooseBooleanValue(text, customFormat.Substring(0, separatorPos), customFormat.Substring(separatorPos + 1), culture, out bool boolean))
									result = boolean;
								else
									noFormat = true;
							}
							else
								result = bool.Parse(text);
						}
						else if (IsFixedFormat(format))
							result = Convert.ToBoolean(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsFloatFormat(format))
							result = Convert.ToBoolean(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsIntegerFormat(format))
							result = Convert.ToBoolean(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = ParseBoolean(text, format, culture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToBoolean(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(byte)))
					{
						// DefaultFormat calls byte.Parse with the culture only, so its default
						// integer style applies. Decimal and double results are rounded by
						// Convert, e.g. "250%" gives 2.5, which converts to 2. Out-of-range values
						// throw, and Parse then returns false.
						if (format == FormatType.DefaultFormat)
							result = byte.Parse(text, culture);
						else if (format == FormatType.CustomFormat)
							result = byte.Parse(text, NumberStyle, culture);
						else if (IsFixedFormat(format))
							result = Convert.ToByte(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsFloatFormat(format))
							result = Convert.ToByte(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsIntegerFormat(format))
							result = Convert.ToByte(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToByte(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToByte(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(sbyte)))
					{
						// Same routing as byte: GeneralNumber is grouped with the integer formats,
						// so it goes through ParseInteger.
						if (format == FormatType.DefaultFormat)
							result = sbyte.Parse(text, culture);
						else if (format == FormatType.CustomFormat)
							result = sbyte.Parse(text, NumberStyle, culture);
						else if (IsFixedFormat(format))
							result = Convert.ToSByte(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsFloatFormat(format))
							result = Convert.ToSByte(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsIntegerFormat(format))
							result = Convert.ToSByte(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToSByte(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToSByte(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(char)))
					{
						// char.Parse needs exactly one character. There is no CustomFormat branch,
						// so CustomFormat ends with noFormat set.
						if (format == FormatType.DefaultFormat)
							result = char.Parse(text);
						else if (IsFixedFormat(format))
							result = Convert.ToChar(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsFloatFormat(format))
							result = Convert.ToChar(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsIntegerFormat(format))
							result = Convert.ToChar(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToChar(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToChar(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(DateTime)))
					{
						// Both DefaultFormat and an empty CustomFormat parse loosely with the
						// culture and DateTimeStyle.
						if (format == FormatType.DefaultFormat)
							result = DateTime.Parse(text, culture, (System.Globalization.DateTimeStyles)DateTimeStyle);
						else if (format == FormatType.CustomFormat)
						{
							if (string.IsNullOrEmpty(CustomFormat))
								result = DateTime.Parse(text, culture, (System.Globalization.DateTimeStyles)DateTimeStyle);
							else
							{
								// Each '|'-separated piece is an alternative exact format. With
								// "dd.MM.yyyy|yyyy-MM-dd", both "05.03.2024" and "2024-03-05" are
								// accepted.
								string[] cformats = CustomFormat.Split(new[] { '|' },
									StringSplitOptions.None);
								result = DateTime.ParseExact(text, cformats, culture, (System.Globalization.DateTimeStyles)DateTimeStyle);
							}
						}
						else if (IsFixedFormat(format))
							result = Convert.ToDateTime(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsFloatFormat(format))
							result = Convert.ToDateTime(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsIntegerFormat(format))
							result = Convert.ToDateTime(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToDateTime(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = ParseDateTime(text, format, culture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(decimal)))
					{
						// DefaultFormat uses NumberStyles.Any, not the NumberStyle property.
						// GeneralNumber goes to ParseFixed, which keeps decimal precision instead
						// of passing through double.
						if (format == FormatType.DefaultFormat)
							result = decimal.Parse(text, NumberStyles.Any, culture);
						else if (format == FormatType.CustomFormat)
							result = decimal.Parse(text, NumberStyle, culture);
						else if (format == FormatType.GeneralNumber || IsFixedFormat(format))
							result = ParseFixed(text, format, culture);
						else if (IsFloatFormat(format))
							result = Convert.ToDecimal(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsIntegerFormat(format))
							result = Convert.ToDecimal(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToDecimal(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToDecimal(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(double)))
					{
						// GeneralNumber goes to ParseFloat here, so the value never passes through
						// decimal.
						if (format == FormatType.DefaultFormat)
							result = double.Parse(text, NumberStyles.Any, culture);
						else if (format == FormatType.CustomFormat)
							result = double.Parse(text, NumberStyle, culture);
						else if (IsFixedFormat(format))
							result = Convert.ToDouble(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsFloatFormat(format))
							result = ParseFloat(text, format, culture);
						else if (IsIntegerFormat(format))
							result = Convert.ToDouble(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToDouble(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToDouble(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(Guid)))
					{
						// Only DefaultFormat is supported; any other format sets noFormat.
						if (format == FormatType.DefaultFormat)
							result = new Guid(text);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(short)))
					{
						// The integer types from here to ulong share one routing. DefaultFormat
						// uses NumberStyles.Any, CustomFormat uses NumberStyle, and GeneralNumber
						// and the integer formats go through ParseInteger's long result before
						// Convert narrows it.
						if (format == FormatType.DefaultFormat)
							result = short.Parse(text, NumberStyles.Any, culture);
						else if (format == FormatType.CustomFormat)
							result = short.Parse(text, NumberStyle, culture);
						else if (IsFixedFormat(format))
							result = Convert.ToInt16(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsFloatFormat(format))
							result = Convert.ToInt16(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsIntegerFormat(format))
							result = Convert.ToInt16(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToInt16(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToInt16(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(ushort)))
					{
						if (format == FormatType.DefaultFormat)
							result = ushort.Parse(text, NumberStyles.Any, culture);
						else if (format == FormatType.CustomFormat)
							result = ushort.Parse(text, NumberStyle, culture);
						else if (IsFixedFormat(format))
							result = Convert.ToUInt16(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsFloatFormat(format))
							result = Convert.ToUInt16(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsIntegerFormat(format))
							result = Convert.ToUInt16(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToUInt16(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToUInt16(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(int)))
					{
						if (format == FormatType.DefaultFormat)
							result = int.Parse(text, NumberStyles.Any, culture);
						else if (format == FormatType.CustomFormat)
							result = int.Parse(text, NumberStyle, culture);
						else if (IsFixedFormat(format))
							result = Convert.ToInt32(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsFloatFormat(format))
							result = Convert.ToInt32(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsIntegerFormat(format))
							result = Convert.ToInt32(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToInt32(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToInt32(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(uint)))
					{
						if (format == FormatType.DefaultFormat)
							result = uint.Parse(text, NumberStyles.Any, culture);
						else if (format == FormatType.CustomFormat)
							result = uint.Parse(text, NumberStyle, culture);
						else if (IsFixedFormat(format))
							result = Convert.ToUInt32(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsFloatFormat(format))
							result = Convert.ToUInt32(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsIntegerFormat(format))
							result = Convert.ToUInt32(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToUInt32(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToUInt32(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(long)))
					{
						// For long, the ParseInteger result is used directly with no narrowing.
						if (format == FormatType.DefaultFormat)
							result = long.Parse(text, NumberStyles.Any, culture);
						else if (format == FormatType.CustomFormat)
							result = long.Parse(text, NumberStyle, culture);
						else if (IsFixedFormat(format))
							result = Convert.ToInt64(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsFloatFormat(format))
							result = Convert.ToInt64(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsIntegerFormat(format))
							result = ParseInteger(text, format, culture);
						else if (IsBooleanFormat(format))
							result = Convert.ToInt64(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToInt64(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(ulong)))
					{
						if (format == FormatType.DefaultFormat)
							result = ulong.Parse(text, NumberStyles.Any, culture);
						else if (format == FormatType.CustomFormat)
							result = ulong.Parse(text, NumberStyle, culture);
						else if (IsFixedFormat(format))
							result = Convert.ToUInt64(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsFloatFormat(format))
							result = Convert.ToUInt64(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsIntegerFormat(format))
							result = Convert.ToUInt64(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToUInt64(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToUInt64(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(object)) || destinationType.Equals(typeof(string)))
					{
						// For object or string targets, the trimmed text itself is the result.
						if (format == FormatType.DefaultFormat)
							result = text;
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(float)))
					{
						// Here GeneralNumber goes through ParseFloat, and the double result is
						// then narrowed to float by Convert.
						if (format == FormatType.DefaultFormat)
							result = float.Parse(text, NumberStyles.Any, culture);
						else if (format == FormatType.CustomFormat)
							result = float.Parse(text, NumberStyle, culture);
						else if (IsFixedFormat(format))
							result = Convert.ToSingle(ParseFixed(text, format, culture), CultureInfo.InvariantCulture);
						else if (format == FormatType.GeneralNumber || IsFloatFormat(format))
							result = Convert.ToSingle(ParseFloat(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsIntegerFormat(format))
							result = Convert.ToSingle(ParseInteger(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsBooleanFormat(format))
							result = Convert.ToSingle(ParseBoolean(text, format, culture), CultureInfo.InvariantCulture);
						else if (IsDateTimeFormat(format))
							result = Convert.ToSingle(ParseDateTime(text, format, culture), CultureInfo.InvariantCulture);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(TimeSpan)))
					{
						// The holder's culture is not passed to TimeSpan.Parse.
						if (format == FormatType.DefaultFormat)
							result = TimeSpan.Parse(text);
						else noFormat = true;
					}
					else if (destinationType.Equals(typeof(Uri)))
					{
						// The Uri(string) constructor accepts only an absolute URI; other text
						// throws, and Parse then returns false.
						if (format == FormatType.DefaultFormat)
							result = new Uri(text);
						else noFormat = true;
					}
					else
						result = TypeDescriptor.GetConverter(destinationType).ConvertFromString(null, culture, text);
				}

				// noFormat stays false both after a successful conversion and for null-like text;
				// in both cases Parsed is raised with the final result.
				if (!noFormat)
				{
					OnParsed(new ParseEventArgs(text, destinationType, result, errorInfo, this, _holder));
					return (true);
				}
			}
			catch (Exception e)
			{
				// The exception text is appended to the existing or default message in
				// parentheses, e.g. "Msg (details)". Any exception inside the try, including one
				// thrown by a Parsed handler, lands here and yields false.
				if (errorInfo != null)
				{
					if (string.IsNullOrEmpty(errorInfo.ErrorMessage))
					{
						errorInfo.ErrorMessage = Strings.Errors.ParsingError;
					}

					errorInfo.ErrorMessage = errorInfo.ErrorMessage + " (" + e.Message + ")";
				}

				return (false);
			}

			// Reached only when noFormat was set. It is thrown outside the try, so the caller gets
			// the exception instead of a false result.
			throw new FormatException(String.Format(CultureInfo.CurrentCulture,
				Strings.ExceptionMessages.ParsingFormatTypeError, text, destinationType, format));

		}
		#endregion
	}
}
