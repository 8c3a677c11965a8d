/*
 * Turns a value into display text for one format target and keeps the related settings. Each
 * setting (format type, custom format, null text, empty-as-null, trimming) is read either from a
 * holder or from a local field, chosen by one bit of the inherit mask. A setter stores the local
 * value, clears its bit and calls the holder's Update; the matching Reset method sets the bit
 * again. Format(object) is the main path: DbNull check, then the Formatting event or the
 * format-type switch, then trimming, empty-to-null mapping and the edit mask. Any failure goes
 * through MarkError, which raises FormatError and sets the error provider.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.Input.Localization;
using C1.Win.Input.Utils;

namespace C1.Win.Input.Formating
{
	/// <summary>
	/// Every setting has a local field paired with a bit in _inherit. A getter returns the holder's
	/// value while that bit is set and the local field once it is cleared.
	/// </summary>
	[TypeConverter(typeof(GenericInheritConverter))]
	public class FormatInfo
	{
		#region Fields

		/// <summary>
		/// Supplies inherited values, culture, mask, error provider and control, and is told of
		/// every change through Update. Getters and setters dereference it without a null check, so
		/// the constructor needs a non-null holder.
		/// </summary>
		private readonly IFormatInfoHolder _holder;
		/// <summary>
		/// Never null: the setter maps null to an empty string, and both Reset methods assign
		/// string.Empty.
		/// </summary>
		private string _customFormat = string.Empty;
		#region Comment
		// Обратить внимание на то, что при добавлении новых полей они должны быть
		// обязательно добавлены во все необходимые функции и, кроме того,
		// значение свойства _inherit должно соответствовать правильно
		// установленным/неустановленным значениям всех флаговых полей.
		#endregion
		private bool _emptyAsNull;
		/// <summary>
		/// Like the other flag fields, this is read only after its bit in _inherit has been
		/// cleared.
		/// </summary>
		private FormatType _formatType;
		private FormatTarget _formatTarget;
		/// <summary>
		/// Starts as All, so a new instance takes every setting from the holder until one of the
		/// setters is called.
		/// </summary>
		private FormatInfoInheritProperties _inherit = FormatInfoInheritProperties.All;
		private string _nullText = string.Empty;
		/// <summary>
		/// Defaults to true, which matches the value that Reset writes back.
		/// </summary>
		private bool _trimEnd = true;
		private bool _trimStart;
		#endregion

		#region Construction

		/// <summary>
		/// formatTarget is passed unchanged to every FormatEventArgs and FormatErrorEventArgs this
		/// instance creates.
		/// </summary>
		internal FormatInfo(IFormatInfoHolder holder, FormatTarget formatTarget)
		{
			_holder = holder;
			_formatTarget = formatTarget;
		}
		#endregion

		#region Properties
		#region Comment
		// В форматировании это метод разрешается взять из внешнего источника.
		// Если свойству присвоить все биты, то мы полностью берем извне
		// формат ввода.
		// Если присвоить 0 - мы не берем ничего.
		// Если присвоить некоторые биты, то будут взяты значения относящиеся
		// к указанным флагам.
		#endregion
		[Browsable(false), DefaultValue(FormatInfoInheritProperties.All)]
		public FormatInfoInheritProperties Inherit
		{
			get { return _inherit; }
			set
			{
				_inherit = value;
				// The holder is notified even when the same mask is assigned again.
				_holder.Update();
			}
		}

		/// <summary>
		/// Gets or sets specifier that determines the formatting method.
		/// </summary>
		[TypeConverter(typeof(FormatTypeConverter))]
		[C1Description("FormatInfo.FormatType", "The value determining the formatting method, including standard .NET format specifiers, custom and programmatic formatting.")]
		public FormatType FormatType
		{
			get
			{
				// Each property getter follows this pattern: a set bit means the holder's value,
				// and a cleared bit means the local field.
				if ((_inherit & FormatInfoInheritProperties.FormatType) != 0)
				{
					return _holder.FormatType;
				}
				else
				{
					return _formatType;
				}
			}
			set
			{
				_formatType = value;
				// Clearing only this bit makes the local value take effect for this property. For
				// example, starting from All and setting Currency, FormatType returns Currency
				// while CustomFormat and the rest still come from the holder.
				_inherit &= ~FormatInfoInheritProperties.FormatType;
				_holder.Update();
			}
		}

		protected bool ShouldSerializeFormatType()
		{
			// A value is written by the designer only when it is local and differs from
			// DefaultFormat.
			return ((_inherit & FormatInfoInheritProperties.FormatType) == 0 && _formatType != Input.FormatType.DefaultFormat);
		}

		protected void ResetFormatType()
		{
			_formatType = Input.FormatType.DefaultFormat;
			// Unlike the setter, this does not call _holder.Update.
			_inherit |= FormatInfoInheritProperties.FormatType;
		}

		/// <summary>
		/// Gets or sets custom format specifier.
		/// </summary>
		[C1Description("FormatInfo.CustomFormat", "Custom format specifies used if FormatType = FormatType.CustomFormat.")]
		public string CustomFormat
		{
			get
			{
				if ((_inherit & FormatInfoInheritProperties.CustomFormat) != 0)
				{
					return _holder.CustomFormat;
				}
				else
				{
					return _customFormat;
				}
			}
			set
			{
				// A null assignment is stored as an empty string, which
				// ShouldSerializeCustomFormat then treats as nothing to write.
				_customFormat = value ?? "";
				_inherit &= ~FormatInfoInheritProperties.CustomFormat;
				_holder.Update();
			}
		}

		protected bool ShouldSerializeCustomFormat()
		{
			return ((_inherit & FormatInfoInheritProperties.CustomFormat) == 0 
				&& !string.IsNullOrEmpty(_customFormat));
		}

		protected void ResetCustomFormat()
		{
			_customFormat = string.Empty;
			_inherit |= FormatInfoInheritProperties.CustomFormat;
		}

		/// <summary>
		/// Gets or sets string that is used for displaying DbNull value.
		/// </summary>
		[C1Description("FormatInfo.NullText", "The string representing DbNull value.")]
		public string NullText
		{
			get
			{
				if ((_inherit & FormatInfoInheritProperties.NullText) != 0)
				{
					return _holder.NullText;
				}
				else
				{
					return _nullText;
				}
			}
			set
			{
				_nullText = value ?? "";
				_inherit &= ~FormatInfoInheritProperties.NullText;
				_holder.Update();
			}
		}

		protected bool ShouldSerializeNullText()
		{
			return ((_inherit & FormatInfoInheritProperties.NullText) == 0 && _nullText.Length != 0);
		}

		protected void ResetNullText()
		{
			_nullText = string.Empty;
			_inherit |= FormatInfoInheritProperties.NullText;
		}

		/// <summary>
		/// Gets or sets a value indicating whether empty string are to be displayed as a null string.
		/// </summary>
		[C1Description("C1TextBox.EmptyAsNull", "Indicates whether empty strings are interpreted as null values (System.DbNull).")]
		public bool EmptyAsNull
		{
			get
			{
				if ((_inherit & FormatInfoInheritProperties.EmptyAsNull) != 0)
				{
					return _holder.EmptyAsNull;
				}
				else
				{
					return _emptyAsNull;
				}
			}
			set
			{
				_emptyAsNull = value;
				_inherit &= ~FormatInfoInheritProperties.EmptyAsNull;
				_holder.Update();
			}
		}

		protected bool ShouldSerializeEmptyAsNull()
		{
			// The comparison is against the holder's current value, not a constant. A local value
			// equal to the holder's is not written, and after reload the bit stays set, so the
			// property yields that same value by inheritance.
			return ((_inherit & FormatInfoInheritProperties.EmptyAsNull) == 0 && _emptyAsNull != _holder.EmptyAsNull);
		}

		protected void ResetEmptyAsNull()
		{
			// Copies the holder's value into the local field, so clearing the bit later starts
			// from what was being shown.
			_emptyAsNull = _holder.EmptyAsNull;
			_inherit |= FormatInfoInheritProperties.EmptyAsNull;
		}

		[C1Description("FormatInfo.TrimStart", "Indicates whether leading spaces are removed before parsing.")]
		public bool TrimStart
		{
			get
			{
				if ((_inherit & FormatInfoInheritProperties.TrimStart) != 0)
				{
					return _holder.TrimStart;
				}
				else
				{
					return _trimStart;
				}
			}
			set
			{
				_trimStart = value;
				_inherit &= ~FormatInfoInheritProperties.TrimStart;
				_holder.Update();
			}
		}

		protected bool ShouldSerializeTrimStart()
		{
			return ((_inherit & FormatInfoInheritProperties.TrimStart) == 0 && _trimStart != _holder.TrimStart);
		}

		protected void ResetTrimStart()
		{
			_trimStart = _holder.TrimStart;
			_inherit |= FormatInfoInheritProperties.TrimStart;
		}

		/// <summary>
		/// Remove all extra blanks at the end of string being parsed.
		/// </summary>
		[C1Description("FormatInfo.TrimEnd", "Indicates whether trailing spaces are removed before parsing.")]
		public bool TrimEnd
		{
			get
			{
				if ((_inherit & FormatInfoInheritProperties.TrimEnd) != 0)
				{
					return _holder.TrimEnd;
				}
				else
				{
					return _trimEnd;
				}
			}
			set
			{
				_trimEnd = value;
				_inherit &= ~FormatInfoInheritProperties.TrimEnd;
				_holder.Update();
			}
		}

		protected bool ShouldSerializeTrimEnd()
		{
			return ((_inherit & FormatInfoInheritProperties.TrimEnd) == 0 && _trimEnd != _holder.TrimEnd);
		}

		protected void ResetTrimEnd()
		{
			_trimEnd = _holder.TrimEnd;
			_inherit |= FormatInfoInheritProperties.TrimEnd;
		}
		#endregion

		#region Events

		/// <summary>
		/// Event raised when input data could not be formatted because of inappropriate edit mask
		/// and/or inappropriate formating type.
		/// </summary>
		[C1Description("FormatInfo.FormatError", "Occurs when the control receives data that cannot be formatted according to the current format and edit mask settings.")]
		public event EventHandler<FormatErrorEventArgs> FormatError;
		/// <summary>
		/// Raises the <see cref="FormatError"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FormatErrorEventArgs"/> that contains the event data.</param>
		protected virtual void OnFormatError(FormatErrorEventArgs e)
		{
			if (FormatError != null)
			{
				FormatError(this, e);
			}
		}

		/// <summary>
		/// Gets raised when user input must be formatted and FormatType == UseEvent.
		/// </summary>
		[C1Description("FormatInfo.Formatting", "Formatting the value programmatically.")]
		public event EventHandler<FormatEventArgs> Formatting;
		/// <summary>
		/// Raises the <see cref="Formatting"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FormatEventArgs"/> that contains the event data.</param>
		protected virtual void OnFormatting(FormatEventArgs e)
		{
			if (Formatting != null)
			{
				Formatting(this, e);
			}
		}
		#endregion

		#region Operations

		/// <summary>
		/// Resets properties of FormatInfo to the factory state.
		/// </summary>
		public void Reset()
		{
			// Goes through the Inherit setter, so Update fires once, before the fields are
			// rewritten. With every bit set, the getters return the holder's values, so these
			// field values matter only once a bit is cleared. Here _emptyAsNull becomes false,
			// whereas ResetEmptyAsNull copies the holder's value.
			Inherit = FormatInfoInheritProperties.All;
			_customFormat = string.Empty;
			_formatType = Input.FormatType.DefaultFormat;
			_nullText = string.Empty;
			_emptyAsNull = false;
			_trimStart = false;
			_trimEnd = true;
		}

		public string Format(object value)
		{
			string text = null;
			// A mask error flag left by an earlier call is cleared first; only MarkError sets it
			// back to true.
			var maskInfo = _holder.MaskInfo;
			if (maskInfo != null)
			{
				maskInfo.TextErroneous = false;
			}

			// A DbNull value shows NullText directly and skips trimming, the empty check and the
			// edit mask.
			if (Utils.Util.IsObjectDbNull(value))
			{
				text = NullText;
			}
			else
			{
				// In UseEvent mode a handler supplies e.Text and e.Succeeded. An
				// ApplicationException thrown by a handler is reported as a format error instead
				// of propagating.
				if (FormatType == FormatType.UseEvent)
				{
					var e = new FormatEventArgs(value, _formatTarget, string.Empty, this);
					try
					{
						OnFormatting(e);
					}
#pragma warning disable S2221 // "Exception" should not be caught when not required by called methods
					catch (ApplicationException ex)
#pragma warning restore S2221 // "Exception" should not be caught when not required by called methods
					{
						return MarkError(value, Strings.MiscStrings.StrIncorrectFormat, ex.Message, maskInfo);
					}
					if (!e.Succeeded)
					{
						// When a handler fails without giving a message, a default message built
						// from value.ToString() is used.
						if (string.IsNullOrEmpty(e.ErrorMessage))
						{
							e.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
								Strings.Errors.ErrFormattingError, value.ToString());
						}
						return MarkError(value, Strings.MiscStrings.StrIncorrectFormat, e.ErrorMessage, maskInfo);
					}
					text = e.Text;
				}
				else
				{
					try
					{
						// Only NotSupportedException, which ConvertToDefaultFormat throws when no
						// converter exists, is turned into a format error here; other exceptions
						// from the conversions are not caught.
						text = Format(value, FormatType, _holder.CultureInfo);
					}
					catch (NotSupportedException ex)
					{
						return MarkError(value, Strings.MiscStrings.StrIncorrectFormat, ex.Message, maskInfo);
					}
				}
				// Trimming runs before the empty check, so an all-blank result such as "   "
				// counts as empty when both trims are on.
				text = StringEx.TrimSpaces(text, TrimStart, TrimEnd);

				// Example: EmptyAsNull is true and the text trims to "", so NullText is shown and
				// the edit mask is not applied.
				if (EmptyAsNull && string.IsNullOrEmpty(text))
				{
					text = NullText;
				}
				else
				{
					try
					{
						// Note: to verify format with edit mask
						if (maskInfo != null)
						{
							// An ApplicationException from the mask is reported with the already
							// formatted text as the display text.
							text = maskInfo.FormatStoredContent(text);
						}
					}
#pragma warning disable S2221 // "Exception" should not be caught when not required by called methods
					catch (ApplicationException ex)
#pragma warning restore S2221 // "Exception" should not be caught when not required by called methods
					{
						return MarkError(value, text, ex.Message, maskInfo);
					}
				}
			}

			// A stale error is cleared only when the holder is not in an error state and the
			// provider currently shows an error for the control.
			if (!_holder.IsErrorState())
			{
				ErrorProvider ep = _holder.GetErrorProvider();
				if (ep != null && !string.IsNullOrEmpty(ep.GetError(_holder.GetControl())))
				{
					ep.SetError(_holder.GetControl(), string.Empty);
				}
			}
			// Raised again after success with the final text; in UseEvent mode handlers therefore
			// also receive this call after the earlier one.
			OnFormatting(new FormatEventArgs(value, _formatTarget, text, this));

			return text;
		}

		#region Comment Format(object value, FormatType formatType, CultureInfo culture)
		// говорит о том что если используем FormatType.CustomFormat (FormatInfo.CustomFormat),
		// то для bool можно присвоить FormatInfo.CustomFormat = «текст1|текст2»,
		// для DateTime можно присвоить FormatInfo.CustomFormat = «{стандартный формат .NET}|различный текст»
		#endregion
		public string Format(object value, FormatType formatType, CultureInfo culture)
		{
			// A lone "-" is returned unchanged before any conversion is attempted.
			if (value is string text && text == "-")
			{
				return "-";
			}

			if (Utils.Util.IsObjectDbNull(value))
			{
				return NullText;
			}

			switch (formatType)
			{
				case FormatType.DefaultFormat: // For DefaultFormat

					// A null format string gives the type's general format for the given culture.
					if (value is IFormattable)
					{
						return ((IFormattable)value).ToString(null, culture);
					}
					else
					{
						return ConvertToDefaultFormat(value, culture);
					}

				// The custom format may itself be inherited from the holder. With an empty format,
				// an IFormattable value again gets its general format.
				case FormatType.CustomFormat:
					string customFormat = CustomFormat;
					if (!string.IsNullOrEmpty(customFormat))
					{
						if (value is bool)
						{
							// For a bool with "On|Off", true gives "On" and false gives "Off". A
							// bool format without '|' falls through, and since bool is not
							// IFormattable it goes to the type converter.
							int separator = customFormat.IndexOf('|');
							if (separator != -1)
							{
								if ((bool)value)
								{
									return customFormat.Substring(0, separator);
								}
								else
								{
									return customFormat.Substring(separator + 1);
								}
							}
						}
						else 
						{
							if (value is DateTime)
							{
								// For a DateTime only the text before '|' is used as the format:
								// "d|anything" formats with "d".
								int separator = customFormat.IndexOf('|');
								if (separator != -1)
								{
									customFormat = customFormat.Substring(0, separator);
								}
							}
						}
					}
					if (value is IFormattable)
					{
						return ((IFormattable)value).ToString(customFormat, culture);
					}
					else
					{
						return ConvertToDefaultFormat(value, culture);
					}

				case FormatType.Currency: // For Decimal.ToString
					// The numeric cases delegate to ConvertPer* helpers, which pass IFormattable
					// values straight to ToString and first convert other IConvertible values such
					// as strings.
					return ConvertPerDecimal(value, culture, "c"); // CULTURE DEPENDENT

				case FormatType.FixedPoint: // For Decimal.ToString
					return ConvertPerDecimal(value, culture, "f"); // CULTURE DEPENDENT

				case FormatType.StandardNumber: // For Decimal.ToString
					return ConvertPerDecimal(value, culture, "n"); // CULTURE DEPENDENT

				case FormatType.Percent: // For Decimal.ToString
					return ConvertPerDecimal(value, culture, "p");

				case FormatType.GeneralNumber: // For Double.ToString
					return ConvertPerDouble(value, culture, "g");

				case FormatType.Scientific: // For Double.ToString
					return ConvertPerDouble(value, culture, "e");

				case FormatType.RoundTrip: // For Double.ToString
					return ConvertPerDouble(value, culture, "r");

				case FormatType.Integer: // For Int.ToString
					return ConvertPerInt64(value, culture, "d");

				case FormatType.Hexadecimal: // For Int.ToString
					return ConvertPerInt64(value, culture, "X");

				case FormatType.YesNo: // For Boolean.ToString
					// Convert.ToBoolean uses the culture, so a string value such as "True" is
					// parsed before the choice is made.
					if (!Convert.ToBoolean(value, culture))
					{
						return Strings.MiscStrings.StrFormatYesNo_No;
					}
					else
					{
						return Strings.MiscStrings.StrFormatYesNo_Yes;
					}

				case FormatType.TrueFalse: // For Boolean.ToString
					if (!Convert.ToBoolean(value, culture))
					{
						// Boolean.ToString gives "True" or "False", independent of culture.
						return false.ToString();
					}
					else
					{
						return true.ToString();
					}

				case FormatType.OnOff: // For Boolean.ToString
					if (!Convert.ToBoolean(value, culture))
					{
						return Strings.MiscStrings.StrFormatOnOff_Off;
					}
					else
					{
						return Strings.MiscStrings.StrFormatOnOff_On;
					}

				case FormatType.GeneralDate: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "g");

				case FormatType.LongDate: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "D");

				case FormatType.MediumDate: // For DateTime.ToString
					// Fixed custom pattern; the culture still supplies the month abbreviation.
					return ConvertPerDateTime(value, culture, "dd-MMM-yy");

				case FormatType.ShortDate: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "d");

				case FormatType.LongTime: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "T");

				case FormatType.MediumTime: // For DateTime.ToString
					// Fixed 12-hour pattern; the culture supplies the AM/PM designator.
					return ConvertPerDateTime(value, culture, "hh:mm tt");

				case FormatType.ShortTime: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "t");

				case FormatType.LongDateShortTime: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "f");

				case FormatType.LongDateLongTime: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "F");

				case FormatType.ShortDateShortTime: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "g");

				case FormatType.ShortDateLongTime: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "G");

				case FormatType.MonthAndDay: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "m");

				case FormatType.DateAndTimeGMT: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "r");

				case FormatType.DateTimeSortable: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "s");

				case FormatType.GMTSortable: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "u");

				case FormatType.LongDateTimeGMT: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "U");

				case FormatType.YearAndMonth: // For DateTime.ToString
					return ConvertPerDateTime(value, culture, "y");
			}

			// Reached for any format type without a case, for example UseEvent passed here
			// directly.
			return string.Empty;
		}

		/// <summary>
		/// Raises FormatError so handlers can see or change the message, marks the mask text as
		/// erroneous and shows the message on the error provider. It returns the event args' Text,
		/// which starts as the text passed in.
		/// </summary>
		private string MarkError(object value, string text, string msg, MaskInfo mi)
		{
			var fea = new FormatErrorEventArgs(value, _formatTarget, text, this, msg);
			OnFormatError(fea);
			// A handler may null the message; it is normalized to "" before being compared with
			// the provider's current error.
			if (fea.ErrorMessage == null)
			{
				fea.ErrorMessage = "";
			}
			if (mi != null)
			{
				mi.TextErroneous = true;
			}
			ErrorProvider ep = _holder.GetErrorProvider();
			// SetError is called only when the message differs from what the provider already
			// shows for the control.
			if (ep != null && !Equals(fea.ErrorMessage, ep.GetError(_holder.GetControl())))
			{
				ep.SetError(_holder.GetControl(), fea.ErrorMessage);
			}
			return fea.Text;
		}

		#region Convert To

		private string ConvertPerDecimal(object value, CultureInfo culture, string format)
		{
			// IFormattable values are formatted as they are: the int 5 with "c" gives the currency
			// text. A string is not IFormattable but is IConvertible, so "12.5" is parsed with the
			// culture into a decimal, giving "12.50" with "f" under en-US.
			if (value is IFormattable)
			{
				return ((IFormattable)value).ToString(format, culture);
			}
			if (value is IConvertible)
			{
				return Convert.ToDecimal(value, culture).ToString(format, culture);
			}
			else
			{
				return ConvertToDefaultFormat(value, culture);
			}
		}

		private string ConvertPerDouble(object value, CultureInfo culture, string format)
		{
			if (value is IFormattable)
			{
				return ((IFormattable)value).ToString(format, culture);
			}
			if (value is IConvertible)
			{
				// Strings are parsed into a double using the culture before the format is applied.
				return Convert.ToDouble(value, culture).ToString(format, culture);
			}
			return ConvertToDefaultFormat(value, culture);
		}

		private string ConvertPerInt64(object value, CultureInfo culture, string format)
		{
			// Integer types are formatted directly; 255 with "X" gives "FF".
			if (value is IFormattable && !(value is double || value is float || value is decimal))
			{
				return ((IFormattable)value).ToString(format, culture);
			}
			if (value is IConvertible)
			{
				// Fractional types take no "d" or "X", so they come here: Convert.ToInt64 rounds
				// them to the nearest integer, with ties to even, so 2.5 becomes "2" for Integer.
				return Convert.ToInt64(value, culture).ToString(format, culture);
			}
			return ConvertToDefaultFormat(value, culture);
		}

		private string ConvertPerDateTime(object value, CultureInfo culture, string format)
		{
			// A DateTime is formatted directly; other convertible values, such as a date string,
			// are parsed with the culture first.
			if (value is DateTime)
			{
				return ((DateTime)value).ToString(format, culture);
			}
			if (value is IConvertible)
			{
				return Convert.ToDateTime(value, culture).ToString(format, culture);
			}
			else
			{
				return ConvertToDefaultFormat(value, culture);
			}
		}

		private string ConvertToDefaultFormat(object value, CultureInfo culture)
		{
			// ConvertToString receives the culture, so converters that respect culture format
			// accordingly.
			TypeConverter tc = TypeDescriptor.GetConverter(value.GetType());
			if (tc == null)
			{
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture,
					Strings.ExceptionMessages.NoTypeConverter, value.GetType()));
			}
			else
			{
				return tc.ConvertToString(null, culture, value);
			}
		}
		#endregion
		#endregion
	}
}
