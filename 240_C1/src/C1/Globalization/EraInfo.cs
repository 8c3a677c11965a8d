using System;

namespace C1.Globalization
{
	/// <summary>
	/// ERA Information. ERA is time range, it may be used for month or year calendars.
	/// </summary>
	public class EraInfo : ICloneable
	{
		/// <summary>
		/// Era 0 is treated elsewhere as a non-era entry and is skipped by min/max era and
		/// supported-date scans.
		/// </summary>
		private int _era;
		private DateTime _startTime;
		private DateTime _endTime;
		private string _eraName;
		private string _abbreviatedEraName;
		private string _englishEraName;
		private string _symbolEraName;

		/// <summary>
		/// Creates instance of ERA information.
		/// </summary>
		/// <param name="era">ERA number.</param>
		/// <param name="startTime">Start time.</param>
		/// <param name="endTime">End time.</param>
		/// <param name="eraName">Japanese era name.</param>
		/// <param name="abbreviatedEraName">Japanese era name, but abbreviated.</param>
		/// <param name="englishEraName">English name of the era.</param>
		/// <param name="symbolEraName">One letter symbol of era</param>
		public EraInfo(int era, DateTime startTime, DateTime endTime, string eraName, string abbreviatedEraName, string englishEraName, string symbolEraName)
		{
			// Nothing checks that startTime is before endTime, and the names may be null.
			_era = era;
			_startTime = startTime;
			_endTime = endTime;
			_eraName = eraName;
			_abbreviatedEraName = abbreviatedEraName;
			_englishEraName = englishEraName;
			_symbolEraName = symbolEraName;
		}

		/// <summary>
		/// Gets era number.
		/// </summary>
		public int Era
		{
			get
			{
				return _era;
			}
		}

		/// <summary>
		/// Gets or sets the start time of era.
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				return _startTime;
			}
			// Public setters let callers move an era after it was added; the calendar's supported
			// range is only recomputed when eras are added or cleared.
			set
			{
				_startTime = value;
			}
		}

		/// <summary>
		/// Gets or sets the end time of era.
		/// </summary>
		public DateTime EndTime
		{
			get
			{
				return _endTime;
			}
			set
			{
				_endTime = value;
			}
		}

		/// <summary>
		/// Gets or sets era name.
		/// </summary>
		public string EraName
		{
			get
			{
				return _eraName;
			}
			// Internal so the calendar can fill placeholder names from system culture data.
			internal set
			{
				_eraName = value;
			}
		}

		/// <summary>
		/// Gets or sets abbreviated era name.
		/// </summary>
		public string AbbreviatedEraName
		{
			get
			{
				return _abbreviatedEraName;
			}
			internal set
			{
				_abbreviatedEraName = value;
			}
		}

		/// <summary>
		/// Long English era name.
		/// </summary>
		public string EnglishEraName
		{
			get
			{
				return _englishEraName;
			}
		}

		/// <summary>
		/// One letter era name.
		/// </summary>
		public string SymbolEraName
		{
			get
			{
				return _symbolEraName;
			}
			internal set
			{
				_symbolEraName = value;
			}
		}

		/// <summary>
		/// Checks if given date is valid date for this era.
		/// </summary>
		/// <param name="dateTime">DateTime object.</param>
		/// <returns>True, if date is in era, otherwise false.</returns>
		public bool IsValid(DateTime dateTime)
		{
			// Both bounds are inclusive, so end times are stored as the next era's start minus one
			// tick to keep eras from sharing an instant.
			return dateTime >= this.StartTime && dateTime <= this.EndTime;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public object Clone()
		{
			// Shallow copy; the fields are value types and immutable strings, so the copy is
			// independent.
			return MemberwiseClone();
		}

		/// <summary>
		/// Object string representation.
		/// </summary>
		/// <returns>String representation of the object.</returns>
		public override string ToString()
		{
			// Returns null when the era was built without a name.
			return this.EraName;
		}
	}
}
