/*
 * Models a calendar exception: a date range, bounded either by a finish date or by a number of
 * occurrences, over which a recurrence pattern picks the days that are marked as working or
 * non-working, with working-time intervals inherited from the base. Setters normalize their input
 * and raise change notifications, and changes inside the owned recurrence pattern are re-raised as
 * a RecurrencePattern change. Persistence runs through the base Save and Load, which call the
 * attribute hooks here (own attributes first, then the base ones) and the element hooks (base
 * elements first, then the pattern). ContainsDay is the query side and decides whether a given day
 * is covered.
 */
using System;
using System.ComponentModel;
using System.Xml;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
	/// <summary>
	/// CalendarException is member of the Schedule.CalendarExceptions collection
	/// and represent specific considerations within a Calendar.
	/// </summary>
    [TypeConverter(typeof(CalendarExceptionConverter))]
    public class CalendarException : WorkingTimes, ICloneable
	{
		#region Fields

        /// <summary>
        /// Set only through SetSchedule, which the owning collection calls on insert and clears on
        /// removal or replacement; CopyTo does not copy it.
        /// </summary>
        private Schedule _schedule;
		private string _name = string.Empty;
		private DateTime _startDate;
		private ExceptionLimitedBy _limitedBy = ExceptionLimitedBy.NumberOfOccurrences;
		private DateTime _finishDate;
		private int _numberOfOccurrences = 1;
		
		private RecurrencePattern _recurrencePattern;

		private bool _workday;

		#endregion Fields

		#region Constructor

		/// <summary> 
		/// CalendarException default class constructor. 
		/// </summary> 
		public CalendarException()
		{
			// The pattern is created once and the field is never reassigned, so this single
			// subscription keeps forwarding its changes; for the same reason CopyTo fills the
			// target's existing pattern instead of handing over this one.
			_recurrencePattern = new RecurrencePattern();
			_recurrencePattern.PropertyChanged += (s, e) =>
			{
				RaisePropertyChanged("RecurrencePattern");
			};

			// Start and finish both begin today, so a new exception covers one day; on load
			// StartDate keeps this value when the XML has no startDate attribute.
			_startDate = DateTime.Today;
			_finishDate = _startDate;
		}

		#endregion Constructor

		#region ICloneable Members

		object ICloneable.Clone()
		{
			// A fresh instance has no custom field values, which the base CopyTo needs because it
			// adds each key to the target's dictionary with Add, and Add throws on a duplicate
			// key.
			CalendarException clone = new CalendarException();
			this.CopyTo(clone);
			return clone;
		}

		internal override void CopyTo(object obj)
		{
			base.CopyTo(obj);
			CalendarException dest = (CalendarException)obj;
			this._recurrencePattern.CopyTo(dest._recurrencePattern);
			dest._startDate = this._startDate;
			dest._limitedBy = this._limitedBy;
			dest._finishDate = this._finishDate;
			dest._numberOfOccurrences = this._numberOfOccurrences;
			dest._name = this._name;
			dest._workday = this._workday;
		}

		#endregion ICloneable Members

		#region Serialization

		internal override void SaveAttributes(XmlWriter writer)
		{
			XmlUtil.Write(writer, "name", this.Name, string.Empty);
			XmlUtil.Write(writer, "workday", this.Workday, false);
			XmlUtil.WriteDateTime(writer, "startDate", this.StartDate);
			XmlUtil.WriteEnum(writer, "limitedBy", this.LimitedBy, ExceptionLimitedBy.NumberOfOccurrences);
            // The finish date is written only in finish-date mode, and the occurrence count only
            // in count mode when it is above 1; the loader reads a missing count back as 1.
            if (ShouldSerializeFinishDate())
            {
                XmlUtil.WriteDateTime(writer, "finishDate", this.FinishDate);
            }
            if(ShouldSerializeNumberOfOccurrences())
            {
                XmlUtil.Write(writer, "numberOfOccurrences", this.NumberOfOccurrences, 1);
            }

			base.SaveAttributes(writer);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			this.Name = XmlUtil.Read(node, "name", string.Empty);
			this.Workday = XmlUtil.Read(node, "workday", false);
            // StartDate is applied before FinishDate so the setters' range fixing follows file
            // order: a start of today+10 first pushes the default finish to today+10, and then a
            // finish of today+12 is taken as is.
            if (node.Attributes["startDate"] != null)
            {
                this.StartDate = XmlUtil.ReadDateTime(node, "startDate");
            }
			this.LimitedBy = (ExceptionLimitedBy)XmlUtil.ReadEnum(node, "limitedBy", ExceptionLimitedBy.NumberOfOccurrences);
            if (node.Attributes["finishDate"] != null)
            {
                this.FinishDate = XmlUtil.ReadDateTime(node, "finishDate");
            }
            this.NumberOfOccurrences = XmlUtil.Read(node, "numberOfOccurrences", 1);
			base.LoadAttributes(node);
		}

		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			if (ShouldSerializeRecurrencePattern())
				this.RecurrencePattern.Save(writer, "recurrencePattern");
		}

		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);
			this.RecurrencePattern.Load(XmlUtil.GetSubNode(node, "recurrencePattern"));
		} 

		#endregion Serialization

		#region Properties

        /// <summary>
        /// Gets the Schedule containing the object.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Schedule Schedule
        {
            get { return _schedule; }
        }

        /// <summary>
        /// Sets the Schedule containing this object.
        /// </summary>
        /// <param name="schedule">A reference to the schedule containing this object. Can be null.</param>
        /// <remarks>
        /// This member is provided for use by GanttView and is not meant for external use.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSchedule(Schedule schedule)
        {
            _schedule = schedule;
        }

		/// <summary>
		/// Gets or sets calendar exception name. 
		/// </summary>
		[C1Description("CalendarException.Name", "Specifies the name of the calendar exception.")]
		[DefaultValue("")]
		public string Name
		{
			get { return _name; }
			// Null becomes an empty string; unlike the other setters, this one raises no change
			// notification.
			set { _name = value ?? string.Empty; }
		}

		/// <summary> 
		/// Gets or sets whether calendar exception specify working or non-working day. 
		/// </summary>
		[C1Description("CalendarException.Workday", "Indicates whether the exception specifies a working day or a nonworking day.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		public bool Workday
		{
			get { return _workday; }
			set
			{
				if (_workday != value)
				{
					_workday = value;
					RaisePropertyChanged("Workday");
				}
			}
		}

		/// <summary>
		/// Gets or sets calendar exception start date. 
		/// </summary>
		[C1Description("CalendarException.StartDate", "Specifies the start date of the calendar exception.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public DateTime StartDate
		{
			get { return _startDate; }
			set 
			{
				// Time of day is dropped, and a start later than the finish drags the finish along
				// so start <= finish always holds; a finish on day 5 with a start set to day 9
				// gives day 9 to day 9.
				value = value.Date;
				if (_startDate != value)
				{
					_startDate = value;
					if (value > _finishDate)
					{
						_finishDate = value;
					}
					RaisePropertyChanged("StartDate");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether calendar exception
		/// is limited by exceptions number or a finish date. 
		/// </summary>
		[C1Description("CalendarException.LimitedBy", "Indicates whether the calendar exception ends after the specified number of occurrences or by the given finish date.")]
		[DefaultValue(ExceptionLimitedBy.NumberOfOccurrences)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ExceptionLimitedBy LimitedBy
		{
			get { return _limitedBy; }
			set
			{
				if (_limitedBy != value)
				{
					_limitedBy = value;
					RaisePropertyChanged("LimitedBy");
				}
			}
		}

		/// <summary>
		/// Gets or sets calendar exception finish date. 
		/// </summary>
		[C1Description("CalendarException.FinishDate", "Specifies the finish date of the calendar exception.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public DateTime FinishDate
		{
			get{ return _finishDate; }
			set 
			{
				// Mirrors StartDate: a finish earlier than the start pulls the start back to the
				// same day.
				value = value.Date;
				if (_finishDate != value)
				{
					_finishDate = value;
					if (value < _startDate)
					{
						_startDate = value;
					}
					RaisePropertyChanged("FinishDate");
				}
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFinishDate()
        {
            return LimitedBy == ExceptionLimitedBy.FinishDate;
        }

		/// <summary>
		/// Gets or sets calendar exception exceptions number. 
		/// </summary>
		[C1Description("CalendarException.NumberOfOccurrences", "Specifies the number of occurrences after which the calendar exception ends.")]
		public int NumberOfOccurrences
		{
			get { return _numberOfOccurrences; }
			set 
			{
				// Clamped to 1..999, so 0 becomes 1 and 1500 becomes 999.
				if (value < 1)
				{
					value = 1;
				}
				if (value > 999)
				{
					value = 999;
				}
				if (_numberOfOccurrences != value)
				{
					_numberOfOccurrences = value;
					RaisePropertyChanged("NumberOfOccurrences");
				}
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeNumberOfOccurrences()
        {
            // A count of 1 is left out because LoadAttributes reads a missing count back as 1.
            return LimitedBy == ExceptionLimitedBy.NumberOfOccurrences && NumberOfOccurrences > 1;
        }
        /// <summary>
        /// Pairs with ShouldSerializeNumberOfOccurrences for the property grid's reset command and
        /// restores the default of 1.
        /// </summary>
        public void ResetNumberOfOccurrences()
        {
            NumberOfOccurrences = 1;
        }

        /// <summary>
		/// Gets calendar exception recurrence pattern. 
		/// </summary>
		[C1Description("CalendarException.RecurrencePattern", "The recurrence pattern for the calendar exception.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(RecurrencePatternConverter))]
		public RecurrencePattern RecurrencePattern
		{
			get{ return _recurrencePattern; }
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeRecurrencePattern()
        {
            return Util.ShouldSerializeObject(_recurrencePattern);
        }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Determines whether a CalendarException represents a calendar exception
		/// for the specific date and time
		/// </summary> 
		/// <param name="dt">Date and time to check whether this instance contains it</param> 
		/// <returns>true if a CalendarException represent a calendar exception
		/// for the specific date and time; otherwise, false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ContainsDay(DateTime dt, int dayOfWeek)
		{
			// dt may carry a time of day; the range check compares it with the start date's
			// midnight and with the day after the finish date, so any time on either boundary day
			// passes.
			DateTime occCheckStart = _startDate;
			DateTime stopCalclDate;
			int occCount = _numberOfOccurrences;
			// In count mode the range is open-ended and the count caps the walk; in finish-date
			// mode the cap is set to 0, which the walk's running count never equals after an
			// increment.
			if (_limitedBy == ExceptionLimitedBy.NumberOfOccurrences)
			{
				stopCalclDate = DateTime.MaxValue;
			}
			else
			{
				stopCalclDate = _finishDate.AddDays(1);
				occCount = 0;
			}

			if (dt < occCheckStart || dt >= stopCalclDate)
			{
				return false;
			}
			
			int year = dt.Year;
			int month = dt.Month;
			int daysInMonth = DateTime.DaysInMonth(year, month);
			int day = dt.Day;
			RecurrencePattern rp = _recurrencePattern;

			// The caller's dayOfWeek for dt is used only in this first check; the walk below takes
			// its own from the start date's DayOfWeek.
			if (!rp.Intersects(month, daysInMonth, day, dayOfWeek))
			{
				return false;
			}

			// With no occurrence cap and every matching day counted, matching the pattern is
			// enough and the day-by-day walk is skipped.
			if (occCount == 0 && rp.Interval == 1)
			{
				return true;
			}
			
			// Truncating dt to midnight lets it compare equal to the walk's dates, which start
			// from the date-only start date and stay at midnight.
			dt = new DateTime(year, month, day);

			int curOccCount = 0;
			int curInterval = 0;

			year = occCheckStart.Year;
			month = occCheckStart.Month;
			daysInMonth = DateTime.DaysInMonth(year, month);
			day = occCheckStart.Day;
			dayOfWeek = (int)occCheckStart.DayOfWeek;
			// Walks one day at a time from the start date to dt and counts every rp.Interval-th
			// matching day, beginning with the first: with Interval 2 and matching days A, B, C, A
			// counts (curInterval 0), B is skipped (curInterval 1) and C counts (curInterval 2).
			// dt is covered only if it lands on a counted day before the cap is reached; with
			// NumberOfOccurrences 2, A and C count, the loop breaks, and any later day returns
			// false.
			while (occCheckStart <= dt)
			{
				if (rp.Intersects(month, daysInMonth, day, dayOfWeek))
				{
					if (curInterval == 0 || curInterval == rp.Interval)
					{
						if (occCheckStart == dt)
						{
							return true;
						}
						curOccCount++;
						if (occCount == curOccCount)
						{
							break;
						}
						curInterval = 0;
					}
					curInterval++;
				}

				// Day, month and year are advanced by hand, and the day of week wraps modulo 7,
				// keeping them in step with the DateTime rebuilt at the end of each step.
				day++;
				dayOfWeek = (dayOfWeek + 1) % 7;

				if (day > daysInMonth)
				{
					day = 1;
					if (++month > 12)
					{
						month = 1;
						year++;
					}
					daysInMonth = DateTime.DaysInMonth(year, month);
				}

				occCheckStart = new DateTime(year, month, day);
			}

			return false;
		}

        #endregion Methods

        /// <summary>
        /// The inherited working-time intervals are serialized only for workday exceptions, and
        /// then only when the base also asks for them.
        /// </summary>
        internal override bool ShouldSerializeInterval_1()
        {
            return _workday && base.ShouldSerializeInterval_1();
        }

        internal override bool ShouldSerializeInterval_2()
        {
            return _workday && base.ShouldSerializeInterval_2();
        }

        internal override bool ShouldSerializeInterval_3()
        {
            return _workday && base.ShouldSerializeInterval_3();
        }

        internal override bool ShouldSerializeInterval_4()
        {
            return _workday && base.ShouldSerializeInterval_4();
        }

        internal override bool ShouldSerializeInterval_5()
        {
            return _workday && base.ShouldSerializeInterval_5();
        }
    }
}
