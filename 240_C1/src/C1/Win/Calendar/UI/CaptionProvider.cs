/*
 * Parses a year-and-month caption pattern into an ordered list of literal text pieces and year,
 * month and era placeholders, then formats those placeholders. ParseString finds each
 * placeholder's run of pattern letters, orders them by position and interleaves the literal text
 * between them. It also records each placeholder's position in that list. GetYearName, MonthNames
 * and EraNames then read each placeholder's display mode through those positions. An empty or null
 * pattern falls back to the culture's YearMonthPattern, and a repeated placeholder letter throws
 * CaptionValidationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Calendar.Exceptions;
using C1.Win.Calendar.Localization;
using C1.CalendarView;
using System.Globalization;

namespace C1.Win.Calendar.UI
{
	internal class CaptionProvider
	{
		/// <summary>
		/// Values are stored as plain ints in FormattedDateElement.Mode and cast back for
		/// comparison. Empty marks a placeholder that is absent from the pattern.
		/// </summary>
		private enum DisplayMode
		{
			Empty,
			FullYear,
			ShortYear,
			GunnemYear,
			MonthName,
			MonthAbbreviated,
			MonthNumber,
			EraName,
			EraAbbreviated,
			EraSimbol
		}

		DateHelper _dateHelper;
		string _formatString;
		/// <summary>
		/// These hold the positions in _elements of the year, month and era placeholders, or -1
		/// when a placeholder is absent. ParseString resets and refills them.
		/// </summary>
		int _yearIndex = -1;
		int _monthIndex = -1;
		int _eraIndex = -1;

		public Dictionary<int, AltName> EraNames
		{
			get
			{
				// Mode-specific era names are returned only when the pattern has an era
				// placeholder and the calendar supports eras. In every other case the helper is
				// called with a null selector.
				if ((_eraIndex >= 0) && (_eraIndex < _elements.Count) && (_elements != null) && DateHelper.IsEraSupportedCalendar(_dateHelper.Calendar))
				{
					FormattedDateElement element = _elements[_eraIndex];
					switch ((int)element.Mode)
					{
						case (int)DisplayMode.EraSimbol:
							return _dateHelper.GetEraNames(name => name.Symbol);
						case (int)DisplayMode.EraName:
							return _dateHelper.GetEraNames(name => name.Name);
						case (int)DisplayMode.EraAbbreviated:
							return _dateHelper.GetEraNames(name => name.ShortName);
					}
				}
				return _dateHelper.GetEraNames(null);
			}
		}

		public AltName[] MonthNames
		{
			get
			{
				if ((_monthIndex >= 0) && (_monthIndex < _elements.Count) && (_elements != null))
				{
					FormattedDateElement element = _elements[_monthIndex];
					switch ((int)element.Mode)
					{
						// One M maps to the Symbol field, two or three to ShortName, and four or
						// more to Name.
						case (int)DisplayMode.MonthNumber:
							return _dateHelper.GetMonthNames(name => name.Symbol);
						case (int)DisplayMode.MonthName:
							return _dateHelper.GetMonthNames(name => name.Name);
						case (int)DisplayMode.MonthAbbreviated:
							return _dateHelper.GetMonthNames(name => name.ShortName);
					}
				} 
				return _dateHelper.GetMonthNames(null);
			}
		}

		public string Error
		{
			get;
			private set;
		}

		List<FormattedDateElement> _elements = new List<FormattedDateElement>();
		public List<FormattedDateElement> Elements
		{
			get { return _elements; }
		}

		public string FormatString
		{
			get { return _formatString ?? ""; }
			set 
			{ 
				// The pattern is parsed before it is stored, so a throwing pattern leaves
				// _formatString and _elements unchanged. The three indexes have already been reset
				// to -1 by then.
				if (_formatString != value)
				{ 
					ParseString(value);
					_formatString = value;
				}
			}
		}

		public CaptionProvider(DateHelper dateHelper, string formatString = "")
		{
			if (dateHelper == null)
				throw new ArgumentNullException("dateHelper");

			_dateHelper = dateHelper;
			ParseString(formatString);
			_formatString = formatString;
		}

		/// <summary>
		/// Re-parses the stored pattern, so an empty pattern looks up the culture's
		/// YearMonthPattern again.
		/// </summary>
		public void Update()
		{
			ParseString(FormatString);
		}

		public string GetYearName(int year)
		{
			string text = "";
			
			if ((_yearIndex >= 0) && (_yearIndex < _elements.Count) && (_elements != null))
			{
				FormattedDateElement element = _elements[_yearIndex];
				switch ((int)element.Mode)
				{ 
					// The custom format "####" writes the year without padding, and its digits are
					// then swapped for native digits.
					case (int)DisplayMode.FullYear:
						text = TranslateNumbersToNative( year.ToString("####"));
						break;
					case (int)DisplayMode.ShortYear:
						// "00" pads to at least two digits and only the last two are kept: 2024
						// gives "24", and 5 gives "05".
						string shortYear = year.ToString("00");
						if (shortYear.Length > 2)
							shortYear = shortYear.Substring(shortYear.Length - 2, 2);
						text = TranslateNumbersToNative(shortYear);
						break;
					case (int)DisplayMode.GunnemYear:
						// Year 1 gets a fixed one-character string. Other years get their last two
						// digits, without native digit conversion.
						if (year == 1)
						{
							text = "元";
						}
						else
						{
							string sdhortYear = year.ToString("00");
							if (sdhortYear.Length > 2)
								sdhortYear = sdhortYear.Substring(sdhortYear.Length - 2, 2);
							text = sdhortYear;
						}
						break;
				}
			}

			return text;
		}

		string TranslateNumbersToNative(string value)
		{
			// Uses CurrentUICulture, not the date helper's culture. Each ASCII digit 0 to 9 is
			// replaced by the NativeDigits entry at the same index.
			var nativeDigits = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NativeDigits;
			
			for (int i = 0; i <= 9; i++)
				value = value.Replace(i.ToString(), nativeDigits[i]);

			return value;
		}


		void ParseString(string formatString)
		{
			_yearIndex = -1;
			_eraIndex = -1;
			_monthIndex = -1;
			Error = null;

			string parsedString;
			if (formatString == "" || formatString == null)
			{
				parsedString = _dateHelper.Culture.DateTimeFormat.YearMonthPattern;
			}
			else
			{
				parsedString = formatString;
			}

			// Apostrophes are removed but the quoted text stays, so pattern letters inside quotes
			// are still read as placeholders.
			parsedString = parsedString.Replace("'", "");
			// The year is validated first, and by reference, because the Japanese era-year path
			// deletes every y from the pattern. The month and era searches must then see the same
			// shortened string.
			ValidatedElement year = ValidateYear(ref parsedString);
			ValidatedElement month = ValidateMonth(parsedString);
			ValidatedElement era = ValidateEra(parsedString);

			_elements.Clear();
			List<ValidatedElement> validatedElements = new List<ValidatedElement>();
			validatedElements.Add(month);
			validatedElements.Add(year);
			validatedElements.Add(era);
			// Absent placeholders have index -1, so they sort first and only reset their index in
			// the loop.
			validatedElements.Sort((pair1, pair2) => pair1.IndexInString.CompareTo(pair2.IndexInString));

			int lastElementEnd = 0;
			int totalCount = validatedElements.Count;
			// This counts the entries added to _elements, so it equals the list position the next
			// placeholder receives. Example: "MMMM yyyy" gives a MonthName placeholder at 0 and a
			// FullYear placeholder at 1. The space between them trims to nothing and adds no text
			// entry.
			int textElementIndex = 0;

			for (int i = 0; i < totalCount; i++)
			{
				ValidatedElement element = validatedElements[i];

				if (element.Mode != DisplayMode.Empty)
				{
					int lengthOfPrecedingText = element.IndexInString - lastElementEnd;
					if (lengthOfPrecedingText > 0)
					{
						string elementText = parsedString.Substring(lastElementEnd, lengthOfPrecedingText).Trim(' ');
						if (elementText.Length > 0)
						{
							textElementIndex++;
							_elements.Add(new FormattedDateElement(FormattedDateElementType.Text, elementText, -1));
						}
					}
					SetIndex(element.Type, textElementIndex++);
					_elements.Add(new FormattedDateElement(element.Type, "", (int)element.Mode));
					lastElementEnd = element.IndexInString + element.LengthInString;
					// Trailing text is added only after the last sorted element, which is a
					// present placeholder whenever any exists. A pattern without placeholders
					// yields an empty list.
					if (i == totalCount - 1 && lastElementEnd < parsedString.Length)
					{
						string tailString = parsedString.Substring(lastElementEnd, parsedString.Length - lastElementEnd).Trim(' ');
						if (tailString.Length > 0)
						{
							_elements.Add(new FormattedDateElement(FormattedDateElementType.Text, tailString, -1));
						}
					}
				}
				else
				{
					SetIndex(element.Type, -1);
				}
			}
		}

		private void SetIndex(FormattedDateElementType type, int index)
		{
			switch (type)
			{
				case FormattedDateElementType.Year:
					_yearIndex = index;
					break;
				case FormattedDateElementType.Month:
					_monthIndex = index;
					break;
				case FormattedDateElementType.Era:
					_eraIndex = index;
					break;
			}
		}

		private bool IsJapaneeseCalendar
		{
			get { return _dateHelper.Calendar is JapaneseCalendar || _dateHelper.Calendar is C1.Globalization.JapaneseCalendarEx; }
		}

		private struct ValidatedElement
		{
			public string Error;
			public FormattedDateElementType Type;
			public int IndexInString;
			public int LengthInString;
			public DisplayMode Mode;

			public ValidatedElement(FormattedDateElementType type)
			{
				Error = null;
				Type = type;
				IndexInString = -1;
				LengthInString = 0;
				Mode = DisplayMode.Empty;
			}

			public bool IsValid
			{
				get
				{
					return Error == null;
				}
			}
		}

		private ValidatedElement ValidateMonth(string pattern)
		{
			int n = -1;
			int length = pattern.Length;
			ValidatedElement validatedElement = new ValidatedElement(FormattedDateElementType.Month);
			validatedElement.IndexInString = n = pattern.IndexOf('M');
			if (n >= 0)
			{
				validatedElement.LengthInString = 1;
				// Consecutive letters form one run, and the same letter appearing again later
				// throws, as in "MM yyyy MM".
				while (++n < length && pattern[n] == 'M')
				{
					validatedElement.LengthInString++;
				}
				if (n < length && pattern.IndexOf('M', n) > 0)
				{
					throw new CaptionValidationException(Strings.Errors.DuplicateMonthFormat);
				}
				validatedElement.Mode = validatedElement.LengthInString > 3 ? DisplayMode.MonthName 
					                  : validatedElement.LengthInString > 1 ? DisplayMode.MonthAbbreviated
					                  : DisplayMode.MonthNumber;
			}
			return validatedElement;
		}

		private ValidatedElement ValidateYear(ref string pattern)
		{
			int n = 0;
			int length = pattern.Length;
			ValidatedElement validatedElement = new ValidatedElement(FormattedDateElementType.Year);
			
			// For Japanese calendars, a pattern containing E switches to the era-year mode: every
			// y is removed and the E run becomes the year placeholder. Otherwise four or more y
			// give the full year, and fewer give the short year.
			if(IsJapaneeseCalendar && pattern.Contains('E'))
			{
				pattern = pattern.Replace("y", "");
				length = pattern.Length;

				validatedElement.IndexInString = n = pattern.IndexOf('E');
				validatedElement.Mode = DisplayMode.GunnemYear;
				validatedElement.LengthInString = 1;
				while (++n < length && pattern[n] == 'E')
				{
					validatedElement.LengthInString++;
				}
				if (n < length && pattern.IndexOf('E', n) > 0)
				{
					throw new CaptionValidationException(Strings.Errors.DuplicateGunnemFormat);
				}
			}
			else
			{
				validatedElement.IndexInString = n = pattern.IndexOf('y');
				if (n >= 0)
				{
					validatedElement.LengthInString = 1;
					while (++n < length && pattern[n] == 'y')
					{
						validatedElement.LengthInString++;
					}
					if (n < length && pattern.IndexOf('y', n) > 0)
					{
						throw new CaptionValidationException(Strings.Errors.DuplicateYearFormat);
					}
					validatedElement.Mode = validatedElement.LengthInString > 3 ? DisplayMode.FullYear : DisplayMode.ShortYear;
				}
			}
			return validatedElement;
		}


		private ValidatedElement ValidateEra(string pattern)
		{
			int n = -1;
			int length = pattern.Length;
			ValidatedElement validatedElement = new ValidatedElement(FormattedDateElementType.Era);
			validatedElement.IndexInString = n = pattern.IndexOf('g');
			if (n >= 0)
			{
				validatedElement.LengthInString = 1;
				while (++n < length && pattern[n] == 'g')
				{
					validatedElement.LengthInString++;
				}
				// Dots right after the g run join the placeholder and select the era symbol, so
				// "g." is two characters long. Without dots, two or more g select the era name and
				// a single g selects the abbreviation.
				if (n < length && pattern[n] == '.')
				{
					validatedElement.LengthInString++;
					validatedElement.Mode = DisplayMode.EraSimbol;
					while (++n < length && pattern[n] == '.')
						validatedElement.LengthInString++;
				}
				else
					validatedElement.Mode = validatedElement.LengthInString > 1 ? DisplayMode.EraName : DisplayMode.EraAbbreviated;
				if (n < length && pattern.IndexOf('g', n) > 0)
				{
					throw new CaptionValidationException(Strings.Errors.DuplicateEraFormat);
				}				
			}
			return validatedElement;
		}
	}

}
