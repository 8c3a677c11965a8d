/*
 * Models a calendar exception: a date range that ends either after a count of occurrences or on a
 * finish date, together with a recurrence pattern. From WorkingTimes it inherits interval
 * settings, which are serialized only when Workday is true. The setters normalise input: dates
 * lose their time of day, the start is kept no later than the finish, and the occurrence count is
 * clamped to 1 through 999. Persistence extends the base XML hooks and writes only the limit
 * attributes that apply. ContainsDay decides whether a given day is an occurrence by walking
 * forward from the start date.
 */
using System;
using System.ComponentModel;
using System.Xml;
using C1.Schedule.Localization;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Represents a calendar exception.
    /// </summary>
    /// <remarks>
    /// Calendar exceptions can work as both working times (default) and working days.
    /// To specify a working day, set the <see cref="Workday"/> property to <b>true</b>.
    /// </remarks>
    [TypeConverter(typeof(CalendarExceptionConverter))]
    public class CalendarException : WorkingTimes, ICloneable
    {
        /// <summary>
        /// Owning schedule, assigned by CalendarExceptionCollection on insert or replace and
        /// cleared to null on removal.
        /// </summary>
        private Schedule _schedule;

        private string _name = string.Empty;
        private DateTime _startDate;
        /// <summary>
        /// By default the exception is limited by a count of occurrences rather than by a finish
        /// date.
        /// </summary>
        private ExceptionLimitedBy _limitedBy = ExceptionLimitedBy.NumberOfOccurrences;
        private DateTime _finishDate;
        /// <summary>
        /// Default count. The setter keeps the value within 1 to 999.
        /// </summary>
        private int _numberOfOccurrences = 1;
        private RecurrencePattern _recurrencePattern;
        private bool _workday;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarException"/> class.
        /// </summary>
        public CalendarException()
        {
            // The pattern is created once and exposed read-only; CopyTo and Load fill it in place.
            // The handler attached here therefore lasts for the object's lifetime and re-raises
            // any change to the pattern as a RecurrencePattern change.
            _recurrencePattern = new RecurrencePattern();
            _recurrencePattern.PropertyChanged += delegate
                {
                    RaisePropertyChanged("RecurrencePattern");
                };
            // Both dates start at today's date with no time, so a new exception covers a single
            // day.
            _startDate = DateTime.Today;
            _finishDate = _startDate;
        }

        object ICloneable.Clone()
        {
            // The new object keeps its own generated ID, because CopyTo does not copy ID.
            CalendarException exceptionCopy = new CalendarException();
            CopyTo(exceptionCopy);
            return exceptionCopy;
        }

        internal override void CopyTo(object obj)
        {
            // After the base copy, the pattern is copied into the target's existing pattern object
            // rather than shared. The remaining fields are set directly, so no change events fire
            // on the copy. The schedule is not copied.
            base.CopyTo(obj);
            var ex = (CalendarException)obj;
            _recurrencePattern.CopyTo(ex._recurrencePattern);
            ex._startDate = _startDate;
            ex._limitedBy = _limitedBy;
            ex._finishDate = _finishDate;
            ex._numberOfOccurrences = _numberOfOccurrences;
            ex._name = _name;
            ex._workday = _workday;
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            XmlUtil.Write(writer, "name", Name, string.Empty);
            XmlUtil.Write(writer, "workday", Workday, false);
            XmlUtil.WriteDateTime(writer, "startDate", StartDate);
            XmlUtil.WriteEnum(writer, "limitedBy", LimitedBy, ExceptionLimitedBy.NumberOfOccurrences);
            // The finish date is written only when the exception is limited by finish date. The
            // count is written only when it is limited by occurrences and the count is above 1.
            // The unused limit therefore leaves no attribute behind.
            if (ShouldSerializeFinishDate())
                XmlUtil.WriteDateTime(writer, "finishDate", FinishDate);
            if (ShouldSerializeNumberOfOccurrences())
                XmlUtil.Write(writer, "numberOfOccurrences", NumberOfOccurrences, 1);
            base.SaveAttributes(writer);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            // The setters used here can move the other date. StartDate is assigned before
            // FinishDate, so a stored finish earlier than the stored start pulls the start back to
            // the finish. A missing date attribute leaves the current date unchanged.
            Name = XmlUtil.Read(node, "name", string.Empty);
            Workday = XmlUtil.Read(node, "workday", false);

            if (node.Attributes["startDate"] != null)
                StartDate = XmlUtil.ReadDateTime(node, "startDate");
            LimitedBy = XmlUtil.ReadEnum(node, "limitedBy", ExceptionLimitedBy.NumberOfOccurrences);
            if (node.Attributes["finishDate"] != null)
                FinishDate = XmlUtil.ReadDateTime(node, "finishDate");
            // A missing count reads as 1, and the setter clamps any stored value to 1 through 999.
            NumberOfOccurrences = XmlUtil.Read(node, "numberOfOccurrences", 1);
            base.LoadAttributes(node);
        }

        internal override void SaveElements(XmlWriter writer)
        {
            base.SaveElements(writer);
            if (ShouldSerializeRecurrencePattern())
                RecurrencePattern.Save(writer, "recurrencePattern");
        }

        internal override void LoadElements(XmlNode node)
        {
            base.LoadElements(node);
            RecurrencePattern.Load(XmlUtil.GetSubNode(node, "recurrencePattern"));
        }

        /// <summary>
        /// Gets schedule that own this object.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Schedule Schedule
        {
            get { return _schedule; }
        }

        internal void SetSchedule(Schedule schedule)
        {
            _schedule = schedule;
        }

        /// <summary>
        /// Specifies the name of the calendar exception.
        /// </summary>
        [C1Description("CalendarException.Name", "Specifies the name of the calendar exception.")]
        [DefaultValue("")]
        public string Name
        {
            get { return _name; }
            set
            {
                // Null becomes an empty string. Unlike the other setters, this one raises no
                // change notification.
                _name = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Indicates whether the exception specifies a working day or a nonworking day.
        /// </summary>
        [C1Description("CalendarException.Workday", "Indicates whether the exception specifies a working day or a nonworking day.")]
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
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
        /// Specifies the start date of the calendar exception.
        /// </summary>
        [C1Description("CalendarException.StartDate", "Specifies the start date of the calendar exception.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                // The time of day is dropped before comparing. Moving the start past the finish
                // drags the finish along: with start the 1st and finish the 5th, setting the start
                // to the 10th moves both to the 10th, and only StartDate is announced.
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
        /// Indicates whether the calendar exception ends after the specified number
        /// of occurrences or by the given finish date.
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
        /// Specifies the finish date of the calendar exception.
        /// </summary>
        [C1Description("CalendarException.FinishDate", "Specifies the finish date of the calendar exception.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public DateTime FinishDate
        {
            get { return _finishDate; }
            set
            {
                // Mirrors StartDate. With the start on the 8th, setting the finish to the 3rd
                // moves the start to the 3rd as well.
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

        private bool ShouldSerializeFinishDate()
        {
            return LimitedBy == ExceptionLimitedBy.FinishDate;
        }

        /// <summary>
        /// Specifies the number of occurrences after which the calendar exception ends.
        /// </summary>
        [C1Description("CalendarException.NumberOfOccurrences", "Specifies the number of occurrences after which the calendar exception ends.")]
        public int NumberOfOccurrences
        {
            get { return _numberOfOccurrences; }
            set
            {
                // Clamps the value: 0 or a negative number becomes 1, and 1500 becomes 999.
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

        private bool ShouldSerializeNumberOfOccurrences()
        {
            // A count of 1 is the default and is not written; LoadAttributes reads a missing count
            // back as 1.
            return LimitedBy == ExceptionLimitedBy.NumberOfOccurrences && NumberOfOccurrences > 1;
        }

        /// <summary>
        /// Resets the <see cref="NumberOfOccurrences"/> property to its default value.
        /// </summary>
        public void ResetNumberOfOccurrences()
        {
            NumberOfOccurrences = 1;
        }

        /// <summary>
        /// The recurrence pattern for the calendar exception.
        /// </summary>
        [C1Description("CalendarException.RecurrencePattern", "The recurrence pattern for the calendar exception.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(RecurrencePatternConverter))]
        public RecurrencePattern RecurrencePattern
        {
            get { return _recurrencePattern; }
        }

        private bool ShouldSerializeRecurrencePattern()
        {
            return Util.ShouldSerializeObject(_recurrencePattern);
        }

        /// <summary>
        /// Decides whether the day dt is an occurrence of the exception. The caller supplies
        /// dayOfWeek for dt, and it is used only in the first pattern test; the walk later derives
        /// its own weekdays from the start date. The method checks the date range first, then
        /// whether the pattern matches dt itself, and only when needed walks day by day from the
        /// start date counting pattern matches.
        /// </summary>
        internal bool ContainsDay(DateTime dt, int dayOfWeek)
        {
            DateTime startDate = this._startDate;
            DateTime finishDate;
            int numberOfOccurrences = _numberOfOccurrences;
            // When limited by count there is no end date and the count does the limiting. When
            // limited by finish date the count is set to 0, meaning unlimited.
            if (_limitedBy == ExceptionLimitedBy.NumberOfOccurrences)
            {
                finishDate = DateTime.MaxValue;
            }
            else
            {
                // The exclusive bound is midnight after the finish day, so a finish of the 5th
                // gives the 6th at 00:00 and the whole of the 5th is included.
                finishDate = this._finishDate.AddDays(1);
                numberOfOccurrences = 0;
            }
            if (dt < startDate || dt >= finishDate)
            {
                return false;
            }

            int year = dt.Year;
            int month = dt.Month;
            int daysInMonth = DateTime.DaysInMonth(year, month);
            int day = dt.Day;

            RecurrencePattern rp = _recurrencePattern;

            if (!rp.Intersects(month, daysInMonth, day, dayOfWeek))
                return false;

            // A date-limited exception with interval 1 accepts every matching day in range, so no
            // walk is needed.
            if (numberOfOccurrences == 0 && rp.Interval == 1)
                return true;

            // Drops the time of day, because the walk steps over midnight dates and compares them
            // with dt for equality.
            dt = new DateTime(year, month, day);

            int count = 0;
            int skip = 0;
            year = startDate.Year;
            month = startDate.Month;
            daysInMonth = DateTime.DaysInMonth(year, month);
            day = startDate.Day;
            dayOfWeek = (int)startDate.DayOfWeek;
            // The walk counts pattern matches in skip and accepts a match when skip is 0 (the
            // first match) or equals Interval. With Interval 2, matches 1, 3 and 5 are accepted.
            // Each accepted match increases count, and reaching numberOfOccurrences ends the walk.
            // With Interval 2 and a count of 2, match 3 is the last day that can return true. When
            // limited by date the count is 0, so only passing dt ends the loop.
            while (startDate <= dt)
            {
                if (rp.Intersects(month, daysInMonth, day, dayOfWeek))
                {
                    if (skip == 0 || skip == rp.Interval)
                    {
                        if (startDate == dt)
                            return true;

                        count++;
                        if (numberOfOccurrences == count)
                            break;
                        skip = 0;
                    }
                    skip++;
                }

                // Advances the date parts by hand, rolling day into month and month into year, and
                // keeps the weekday in step modulo 7.
                day++;
                dayOfWeek = (dayOfWeek + 1) % 7;
                if (day > daysInMonth)
                {
                    day = 1;
                    month++;
                    if (month > 12)
                    {
                        month = 1;
                        year++;
                    }
                    daysInMonth = DateTime.DaysInMonth(year, month);
                }
                startDate = new DateTime(year, month, day);
            }
            return false;
        }

        internal override bool ShouldSerializeInterval_1()
        {
            // This and the following overrides write the inherited interval settings only for
            // working-day exceptions.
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
