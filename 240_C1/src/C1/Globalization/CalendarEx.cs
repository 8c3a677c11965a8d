using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.Globalization
{
	/// <summary>
	/// Represents calendar that are split to time ranges.
	/// </summary>
	public abstract class CalendarEx : Calendar
	{
		/// <summary>
		/// Eras in insertion order; lookups return the first match, so an earlier overlapping entry
		/// wins.
		/// </summary>
		private List<EraInfo> _erasInfo;
		/// <summary>
		/// These defaults apply until the first add or clear, which recompute both bounds from the
		/// era list.
		/// </summary>
		private DateTime _maxSupportedDateTime = new DateTime(2088, 1, 1).AddTicks(-1);
		private DateTime _minSupportedDateTime = new DateTime(1868, 9, 8);
		internal abstract EraInfo[] DefaultErasInfo { get; }

		/// <summary>
		/// Initializes new instance of <see cref="CalendarEx"/>.
		/// </summary>
		public CalendarEx()
		{
			_erasInfo = new List<EraInfo>();
		}
	
		/// <summary>
		/// Provides information about Calendar ERA.
		/// </summary>
		public virtual EraInfo[] ErasInfo
		{
			get
			{
				// A new array is built on each access, so callers cannot change the list through
				// it, but the EraInfo objects themselves are shared.
				return _erasInfo.ToArray();
			}
		}
	
		/// <summary>
		/// Represents the ERAs that are supported by the current calendar.
		/// </summary>
		public override int[] Eras
		{
			get
			{
				// Each ErasInfo access copies the list, so this loop makes one array per
				// iteration.
				int[] eras = new int[this.ErasInfo.Length];

				for (int i = 0; i < this.ErasInfo.Length; i++)
				{
					eras[i] = this.ErasInfo[i].Era;
				}

				return eras;
			}
		}

		/// <summary>
		/// Linear scan; with duplicate era numbers the earliest added entry is returned.
		/// </summary>
		internal virtual EraInfo GetEraInfo(int era)
		{
			foreach (var eraInfo in this.ErasInfo)
			{
				if (eraInfo.Era == era)
				{
					return eraInfo;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the first era whose inclusive range holds the date, or null when the date falls
		/// in no era.
		/// </summary>
		internal virtual EraInfo GetEraInfo(DateTime dateTime)
		{
			foreach (var eraInfo in this.ErasInfo)
			{
				if (eraInfo.IsValid(dateTime))
				{
					return eraInfo;
				}
			}

			return null;
		}

		/// <summary>
		/// Era year 1 is the Gregorian year the era starts in; for example Heisei (start 1989) year
		/// 31 maps to 1989 + 31 - 1 = 2019.
		/// </summary>
		internal virtual int GetGregorianYear(int year, int era, bool throwError)
		{
			EraInfo eraInfo = this.GetEraInfo(era);
			if (eraInfo != null)
			{
				if (throwError)
				{
					// Range is 1 to the number of Gregorian years the era touches, not its exact
					// end date.
					if (year < this.GetMinEraYear(era) || year > this.GetMaxEraYear(era))
					{
						throw new ArgumentOutOfRangeException("year");
					}
				}

				return eraInfo.StartTime.Year + year - 1;
			}
			else if (throwError)
			{
				throw new ArgumentOutOfRangeException("era");
			}
			else
			{
				// Without validation an unknown era passes the year through unchanged as if it
				// were Gregorian.
				return year;
			}
		}

		internal int GetGregorianYear(int year, int era)
		{
			return GetGregorianYear(year, era, true);
		}

		internal virtual bool IsValidYear(int year, int era)
		{
			if (year < 0)
			{
				return false;
			}

			EraInfo eraInfo = this.GetEraInfo(era);
			if (eraInfo == null)
			{
				return false;
			}

			// This compares the argument with Gregorian start and end years, not with era-relative
			// years.
			if (year < eraInfo.StartTime.Year || year > eraInfo.EndTime.Year)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets the maximum era supported by the calendar.
		/// </summary>
		/// <returns>Maximum era number.</returns>
		public virtual int GetMaxEra()
		{
			// Era 0 entries are ignored; 0 is returned when no other era exists.
			int max = int.MinValue;
			foreach (var eraInfo in this.ErasInfo)
			{
				if (eraInfo.Era != 0)
				{
					if (eraInfo.Era > max)
					{
						max = eraInfo.Era;
					}
				}
			}

			if (max != int.MinValue)
			{
				return max;
			}

			return 0;
		}

		/// <summary>
		/// Gets the minimum era supported by the calendar.
		/// </summary>
		/// <returns>Minimum era number.</returns>
		public virtual int GetMinEra()
		{
			int min = int.MaxValue;
			foreach (var eraInfo in this.ErasInfo)
			{
				if (eraInfo.Era != 0)
				{
					if (eraInfo.Era < min)
					{
						min = eraInfo.Era;
					}
				}
			}

			if (min != int.MaxValue)
			{
				return min;
			}

			return 0;
		}

		/// <summary>
		/// Gets the maxiumum year in era for specified era id.
		/// </summary>
		/// <param name="era">Era number.</param>
		/// <returns>Number of years in era. 1 is when this is first year.</returns>
		public virtual int GetMaxEraYear(int era)
		{
			// Era 0 is mapped to era 1 here, so it throws if no era 1 is defined.
			if (era == 0)
			{
				era = 1;
			}

			EraInfo eraInfo = GetEraInfo(era);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("era");
			}

			// Counts the Gregorian years touched, partial ones included; Heisei 1989 to 2019 gives
			// 2019 - 1989 + 1 = 31.
			return eraInfo.EndTime.Year - eraInfo.StartTime.Year + 1;
		}

		/// <summary>
		/// Gets the minimum year in given era.
		/// </summary>
		/// <param name="era">Era number.</param>
		/// <returns>Minimum era year.</returns>
		public virtual int GetMinEraYear(int era)
		{
			if (era == 0)
			{
				era = 1;
			}

			if (GetEraInfo(era) == null)
			{
				throw new ArgumentOutOfRangeException("era");
			}

			return 1;
		}

		/// <summary>
		/// Gets the maxiumum year in era for specified DateTime object.
		/// </summary>
		/// <param name="dateTime">DateTime object.</param>
		/// <returns>Number of years in era. 1 is when this is first year.</returns>
		public virtual int GetMaxEraYear(DateTime dateTime)
		{
			EraInfo eraInfo = this.GetEraInfo(dateTime);
			// Era 0 entries are rejected even when the date falls inside them.
			if (eraInfo == null || eraInfo.Era == 0)
			{
				throw new ArgumentOutOfRangeException("eraInfo");
			}

			return eraInfo.EndTime.Year - eraInfo.StartTime.Year + 1;
		}

		/// <summary>
		/// Gets the minimum number of years in era for specified DateTime object.
		/// </summary>
		/// <param name="dateTime">DateTime object.</param>
		/// <returns>Number of years in era. 1 is when this is first year.</returns>
		public virtual int GetMinEraYear(DateTime dateTime)
		{
			EraInfo eraInfo = this.GetEraInfo(dateTime);
			if (eraInfo == null || eraInfo.Era == 0)
			{
				throw new ArgumentOutOfRangeException("eraInfo");
			}

			return 1;
		}

		/// <summary>
		/// Gets the maximum year supported in era for specified DateTime object.
		/// </summary>
		/// <param name="dateTime">Period of time.</param>
		/// <returns>Year number in Gregorian calendar.</returns>
		public virtual int GetMaxYear(DateTime dateTime)
		{
			EraInfo eraInfo = this.GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			return eraInfo.EndTime.Year;
		}

		/// <summary>
		/// Gets the minimum year supported in era for specified DateTime object.
		/// </summary>
		/// <param name="dateTime">Period of time.</param>
		/// <returns>Year number in Gregorian calendar.</returns>
		public virtual int GetMinYear(DateTime dateTime)
		{
			EraInfo eraInfo = this.GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			return eraInfo.StartTime.Year;
		}

		/// <summary>
		/// Gets the maximum month supported in era for specified DateTime object.
		/// </summary>
		/// <param name="dateTime">Period of time.</param>
		/// <returns>Month number in Gregorian calendar.</returns>
		public virtual int GetMaxMonth(DateTime dateTime)
		{
			EraInfo eraInfo = this.GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			// Only the era's last year is limited; other years return 12, the month of
			// DateTime.MaxValue.
			if (eraInfo.EndTime.Year == dateTime.Year)
			{
				return eraInfo.EndTime.Month;
			}

			return DateTime.MaxValue.Month;
		}

		/// <summary>
		/// Gets the minimum month supported in era for specified DateTime object.
		/// </summary>
		/// <param name="dateTime">Period of time.</param>
		/// <returns>Month number in Gregorian calendar.</returns>
		public virtual int GetMinMonth(DateTime dateTime)
		{
			EraInfo eraInfo = this.GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			// Only the era's first year is limited; other years return 1, the month of
			// DateTime.MinValue.
			if (eraInfo.StartTime.Year == dateTime.Year)
			{
				return eraInfo.StartTime.Month;
			}

			return DateTime.MinValue.Month;
		}

		/// <summary>
		/// Gets the maximum day that is supported in era for given DateTime object.
		/// </summary>
		/// <param name="dateTime">Period of time.</param>
		/// <returns>Day number in Gregorian calendar.</returns>
		public virtual int GetMaxDay(DateTime dateTime)
		{
			EraInfo eraInfo = this.GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			if (eraInfo.EndTime.Year == dateTime.Year)
			{
				if (eraInfo.EndTime.Month == dateTime.Month)
				{
					return eraInfo.EndTime.Day;
				}
			}

			// Uses the derived class's per-year day count for the Gregorian year and month.
			return this.GetDaysInMonth(dateTime.Year, dateTime.Month);
		}

		/// <summary>
		/// Gets the minimum day supported in era for specified DateTime object.
		/// </summary>
		/// <param name="dateTime">Period of time.</param>
		/// <returns>Day number in Gregorian calendar.</returns>
		public virtual int GetMinDay(DateTime dateTime)
		{
			EraInfo eraInfo = this.GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			if (eraInfo.StartTime.Year == dateTime.Year)
			{
				if (eraInfo.StartTime.Month == dateTime.Month)
				{
					return eraInfo.StartTime.Day;
				}
			}

			return DateTime.MinValue.Day;
		}

		/// <summary>
		/// Converts the specified year to a four-digit year by using the specified twoDigitYearMax value to determine the appropriate century.
		/// </summary>
		/// <param name="year">A 2-digit year. </param>
		/// <param name="twoDigitYearMax">The last year of the 100-year range that can be represented by a 2-digit year, from 99 to 9999.</param>
		/// <returns>Four digit equivalent of <paramref name="year"/>.</returns>
		public virtual int ToFourDigitYear(int year, int twoDigitYearMax)
		{
			if (year < 0)
			{
				throw new ArgumentOutOfRangeException("year");
			}

			if (twoDigitYearMax < 99 || twoDigitYearMax > 9999)
			{
				throw new ArgumentOutOfRangeException("twoDigitYearMax");
			}

			if (year < 100)
			{
				// Worked example with twoDigitYearMax 2029: year 30 is above 29, so (20 - 1) * 100
				// + 30 = 1930; year 29 gives 2029.
				return (twoDigitYearMax / 100 - (year > twoDigitYearMax % 100 ? 1 : 0)) * 100 + year;
			}

			// Values of 100 or more are returned unchanged, even when below 1000.
			return year;
		}

		/// <summary>
		/// Represents the latest date and time supported by the current CalendarEx.
		/// </summary>
		public override DateTime MaxSupportedDateTime
		{
			get { return _maxSupportedDateTime; }
		}

		/// <summary>
		/// Represents the earliest date and time supported by the current CalendarEx.
		/// </summary>
		public override DateTime MinSupportedDateTime
		{
			get { return _minSupportedDateTime; }
		}

		/// <summary>
		/// Clears ERAs information, so calendar will have no information about eras.
		/// </summary>
		public void ClearEras()
		{
			_erasInfo.Clear();
			// Clearing makes the supported range the full DateTime span.
			UpdateMinMaxDates();
		}

		internal void AddEraInfo(EraInfo eraInfo)
		{
			// Overlaps and duplicate era numbers are kept as added.
			_erasInfo.Add(eraInfo);
			UpdateMinMaxDates();
		}

		/// <summary>
		/// Later entries take priority: earlier ones with the same era number or fully covered are
		/// dropped, and partly overlapping ones are trimmed to end one tick before or start one
		/// tick after.
		/// </summary>
		private void FixEraCollisions()
		{
			for (int i = _erasInfo.Count - 1; i > 0; i--)
			{
				EraInfo eraInfo = _erasInfo[i];
				for (int j = i - 1; j >= 0; j--)
				{
					if (eraInfo.Era != 0)
					{
						if (eraInfo.Era == _erasInfo[j].Era ||
						   (eraInfo.StartTime <= _erasInfo[j].StartTime && eraInfo.EndTime >= _erasInfo[j].EndTime))
						{
							// Removing index j shifts later items down by one, so i is decremented
							// to keep pointing at the same era.
							_erasInfo.RemoveAt(j);
							i--;
							j--;
							continue;
						}
					}

					if (eraInfo.StartTime >= _erasInfo[j].StartTime && eraInfo.StartTime <= _erasInfo[j].EndTime)
					{
						_erasInfo[j].EndTime = eraInfo.StartTime.AddTicks(-1);
					}
					if (eraInfo.EndTime >= _erasInfo[j].StartTime && eraInfo.StartTime <= _erasInfo[j].EndTime)
					{
						_erasInfo[j].StartTime = eraInfo.EndTime.AddTicks(1);
					}
				}
			}
		}

		private void UpdateMinMaxDates()
		{
			// Seeded with opposite extremes so the first non-zero era always replaces them.
			DateTime maxSupportedDateTime = DateTime.MinValue;
			DateTime minSupportedDateTime = DateTime.MaxValue;
			foreach (var item in this.ErasInfo)
			{
				if (item.Era != 0)
				{
					if (item.StartTime < minSupportedDateTime)
					{
						minSupportedDateTime = item.StartTime;
					}
					if (item.EndTime > maxSupportedDateTime)
					{
						maxSupportedDateTime = item.EndTime;
					}
				}
			}

			// With no non-zero eras the bounds widen to the full DateTime range instead of staying
			// inverted.
			_maxSupportedDateTime = maxSupportedDateTime == DateTime.MinValue ? DateTime.MaxValue : maxSupportedDateTime;
			_minSupportedDateTime = minSupportedDateTime == DateTime.MaxValue ? DateTime.MinValue : minSupportedDateTime;
		}
	}
}
