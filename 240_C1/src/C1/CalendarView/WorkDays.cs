using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace C1.CalendarView
{
	/// <summary>
	/// Represents a set of days of the week that are considered work days.
	/// </summary>
	public class WorkDays
	{
		#region fields

		/// <summary>
		/// One bit per weekday, using the DaysEnum values.
		/// </summary>
		private DaysEnum _days;
		private CalendarModel _model;

		#endregion
		
		#region ctors

		/// <summary>
		/// Creates a new instance of the <see cref="WorkDays"/> class.
		/// </summary>
		public WorkDays()
		{
			// Monday–Friday is the default set. The ShouldSerialize/Reset pairs below assume
			// exactly these five are true and the weekend is false, so change them together.
			Monday		= true;
			Tuesday		= true;
			Wednesday	= true;
			Thursday	= true;
			Friday		= true;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="WorkDays"/> class with specified work days.
		/// </summary>
		/// <param name="days">Work days</param>
		public WorkDays(DayOfWeek[] days)
		{
			// This overload starts from an empty set, so Monday–Friday are not turned on here.
			// Only the listed days are set, duplicates just set the same bit again, and an empty
			// array means no work days.
			foreach(DayOfWeek d in days)
				SetDay(d, true);
		}

		#endregion

		#region properties

		/// <summary>
		/// Set by the owning model so changes raise FireWorkDaysChanged. While it is null, changes
		/// raise nothing and ToString uses the current culture.
		/// </summary>
		internal CalendarModel Model
		{
			get
			{
				return _model;
			}
			set
			{
				_model = value;
			}
		}

		/// <summary>
		/// Gets a list of selected days of the week
		/// </summary>
		[Browsable(false)]
		public List<DayOfWeek> Days
		{
			get
			{
				// Always ordered Sunday to Saturday, whatever the culture's first day of the week.
				List<DayOfWeek> list = new List<DayOfWeek>();
				if(Sunday)
					list.Add(DayOfWeek.Sunday);

				if(Monday)
					list.Add(DayOfWeek.Monday);

				if(Tuesday)
					list.Add(DayOfWeek.Tuesday);

				if(Wednesday)
					list.Add(DayOfWeek.Wednesday);

				if(Thursday)
					list.Add(DayOfWeek.Thursday);

				if(Friday)
					list.Add(DayOfWeek.Friday);

				if(Saturday)
					list.Add(DayOfWeek.Saturday);

				return list;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether Sunday is a work day.
		/// </summary>
		public bool Sunday
		{
			get
			{
				return (_days & DaysEnum.Sunday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Sunday);
			}
		}
		/// <summary>
		/// Determines whether the <see cref="Sunday"/> property has changed from its default value.
		/// </summary>
		protected bool ShouldSerializeSunday() { return Sunday; }
		/// <summary>
		/// Restores the <see cref="Sunday"/> property to its default value.
		/// </summary>
		protected void ResetSunday() { Sunday = false; }
		
		/// <summary>
		/// Gets or sets a value that indicates whether Saturday is a work day.
		/// </summary>
		public bool Saturday
		{
			get
			{
				return (_days & DaysEnum.Saturday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Saturday);
			}
		}
		/// <summary>
		/// Determines whether the <see cref="Saturday"/> property has changed from its default value.
		/// </summary>
		protected bool ShouldSerializeSaturday() { return Saturday; }
		/// <summary>
		/// Restores the <see cref="Saturday"/> property to its default value.
		/// </summary>
		protected void ResetSaturday() { Saturday = false; }

		/// <summary>
		/// Gets or sets a value that indicates whether Monday is a work day.
		/// </summary>
		public bool Monday
		{
			get
			{
				return (_days & DaysEnum.Monday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Monday);
			}
		}
		/// <summary>
		/// Determines whether the <see cref="Monday"/> property has changed from its default value.
		/// </summary>
		protected bool ShouldSerializeMonday() { return !Monday; }
		/// <summary>
		/// Restores the <see cref="Monday"/> property to its default value.
		/// </summary>
		protected void ResetMonday() { Monday = true; }

		/// <summary>
		/// Gets or sets a value that indicates whether Tuesday is a work day.
		/// </summary>
		public bool Tuesday
		{
			get
			{
				return (_days & DaysEnum.Tuesday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Tuesday);
			}
		}
		/// <summary>
		/// Determines whether the <see cref="Tuesday"/> property has changed from its default value.
		/// </summary>
		protected bool ShouldSerializeTuesday() { return !Tuesday; }
		/// <summary>
		/// Restores the <see cref="Tuesday"/> property to its default value.
		/// </summary>
		protected void ResetTuesday() { Tuesday = true; }

		/// <summary>
		/// Gets or sets a value that indicates whether Wednesday is a work day.
		/// </summary>
		public bool Wednesday
		{
			get
			{
				return (_days & DaysEnum.Wednesday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Wednesday);
			}
		}
		/// <summary>
		/// Determines whether the <see cref="Wednesday"/> property has changed from its default value.
		/// </summary>
		protected bool ShouldSerializeWednesday() { return !Wednesday; }
		/// <summary>
		/// Restores the <see cref="Wednesday"/> property to its default value.
		/// </summary>
		protected void ResetWednesday() { Wednesday = true; }

		/// <summary>
		/// Gets or sets a value that indicates whether Thursday is a work day.
		/// </summary>
		public bool Thursday
		{
			get
			{
				return (_days & DaysEnum.Thursday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Thursday);
			}
		}
		/// <summary>
		/// Determines whether the <see cref="Thursday"/> property has changed from its default value.
		/// </summary>
		protected bool ShouldSerializeThursday() { return !Thursday; }
		/// <summary>
		/// Restores the <see cref="Thursday"/> property to its default value.
		/// </summary>
		protected void ResetThursday() { Thursday = true; }

		/// <summary>
		/// Gets or sets a value that indicates whether Friday is a work day.
		/// </summary>
		public bool Friday
		{
			get
			{
				return (_days & DaysEnum.Friday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Friday);
			}
		}
		/// <summary>
		/// Determines whether the <see cref="Friday"/> property has changed from its default value.
		/// </summary>
		protected bool ShouldSerializeFriday() { return !Friday; }
		/// <summary>
		/// Restores the <see cref="Friday"/> property to its default value.
		/// </summary>
		protected void ResetFriday() { Friday = true; }

		#endregion

		#region methods

		/// <summary>
		/// Determines whether a specified day of the week is a work day.
		/// </summary>
		/// <param name="day">The day of the week</param>
		/// <returns>True if the day is a work day, false otherwise</returns>
		public bool IsSelected(DayOfWeek day)
		{
			switch(day)
			{
				case DayOfWeek.Sunday:
					return Sunday;
				case DayOfWeek.Monday:
					return Monday;
				case DayOfWeek.Tuesday:
					return Tuesday;
				case DayOfWeek.Wednesday:
					return Wednesday;
				case DayOfWeek.Thursday:
					return Thursday;
				case DayOfWeek.Friday:
					return Friday;
				case DayOfWeek.Saturday:
					return Saturday;
			}

			// Any value outside the seven DayOfWeek members counts as not a work day.
			return false;
		}

		/// <summary>
		/// Sets work day for a specified day of the week.
		/// </summary>
		/// <param name="day">Day of the week</param>
		/// <param name="value">True to set a specified day as a work day, false otherwise</param>
		public void SetDay(DayOfWeek day, bool value)
		{
			// Values outside the seven DayOfWeek members are ignored.
			switch(day)
			{
				case DayOfWeek.Sunday:
					Sunday = value;
					break;
				case DayOfWeek.Monday:
					Monday = value;
					break;
				case DayOfWeek.Tuesday:
					Tuesday = value;
					break;
				case DayOfWeek.Wednesday:
					Wednesday = value;
					break;
				case DayOfWeek.Thursday:
					Thursday = value;
					break;
				case DayOfWeek.Friday:
					Friday = value;
					break;
				case DayOfWeek.Saturday:
					Saturday = value;
					break;
			}
		}

		private void SetValue(bool bit, DaysEnum day)
		{
			DaysEnum vOld = _days;
			if(bit)
				_days |= day;
			else
				_days &= (DaysEnum)byte.MaxValue ^ day;
            // The model is told only when a bit actually flipped and a model is attached. Setting
            // a day to the value it already has raises no notice.
            if (_model != null && vOld != _days)
                _model.FireWorkDaysChanged();
		}		

		/// <summary>
		/// Gets a string representation of the work days collection.
		/// </summary>
		/// <returns>String representation of the work days collection.</returns>
		public override string ToString()
		{
			char delimiter		= ',';
			CultureInfo culture = _model == null ? CultureInfo.CurrentCulture : _model.CurrentCulture;
			StringBuilder sb	= new StringBuilder();
			
			foreach(DayOfWeek d in Days)
			{
				sb.Append(culture.DateTimeFormat.GetDayName(d));
				sb.Append(delimiter);
			}
			
			// Drops the trailing delimiter. With no work days the result is an empty string.
			if(sb.Length >0)
				sb.Remove(sb.Length - 1, 1);

			return sb.ToString();
		}

		#endregion

		#region DaysEnum
		/// <summary>
		/// Each day owns one bit from 1 to 64. All seven together fit in a byte, which is what
		/// SetValue's byte.MaxValue mask relies on.
		/// </summary>
		internal enum DaysEnum
		{
			Sunday		= 1,
			Monday		= 2,
			Tuesday		= 4,
			Wednesday	= 8,
			Thursday	= 16, 
			Friday		= 32,
			Saturday	= 64
		}
		#endregion
	}
}
