/*
 * Records project and schedule settings together in one object. From the project it takes the
 * schedule direction, the start and finish dates and the duration unit masks. From the schedule it
 * takes working times, days off, the first day of the week, the figures for days per month and
 * hours per day and week, the date formats and the fiscal year options. The two-argument
 * constructor first chains to the default constructor, which creates the WorkingTimes object that
 * the schedule's default working times are copied into.
 */
using System;
using C1.Schedule;
using System.Collections.Generic;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    internal class ProjectState
    {
        private ScheduleFrom _scheduleFrom;
        private DateTime _finishDate;
        private DateTime _startDate;
        private WorkingTimes _defaultWorkingTimes;
        private WeekDays _daysOff;
        private DayofWeek _firstDayOfWeek;
        private int _daysPerMonth;
        private double _hoursPerDay;
        private double _hoursPerWeek;
        private string _gridDateFormat;
        private string _chartDateFormat;
        private FirstMonthOfFY _firstMonthOfFY;
        private bool _useStartingYearForFY;
        /// <summary>
        /// Holds whatever dictionary the project's property returns, assigned as is and not rebuilt
        /// here.
        /// </summary>
        private Dictionary<DurationUnits, string> _durationUnitMasks;
        public Dictionary<DurationUnits, string> DurationUnitMasks
        {
            get { return _durationUnitMasks; }
            set { _durationUnitMasks = value; }
        }
        public ScheduleFrom ScheduleFrom
        {
            get { return _scheduleFrom; }
            set { _scheduleFrom = value; }
        }
        public DateTime FinishDate
        {
            get { return _finishDate; }
            set { _finishDate = value; }
        }
        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }
        public WorkingTimes DefaultWorkingTimes
        {
            get { return _defaultWorkingTimes; }
            set { _defaultWorkingTimes = value; }
        }
        public WeekDays DaysOff
        {
            get { return _daysOff; }
            set { _daysOff = value; }
        }
        public DayofWeek FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set { _firstDayOfWeek = value; }
        }
        public int DaysPerMonth
        {
            get { return _daysPerMonth; }
            set { _daysPerMonth = value; }
        }
        public double HoursPerDay
        {
            get { return _hoursPerDay; }
            set { _hoursPerDay = value; }
        }
        public double HoursPerWeek
        {
            get { return _hoursPerWeek; }
            set { _hoursPerWeek = value; }
        }
        public string GridDateFormat
        {
            get { return _gridDateFormat; }
            set { _gridDateFormat = value; }
        }
        public string ChartDateFormat
        {
            get { return _chartDateFormat; }
            set { _chartDateFormat = value; }
        }
        public FirstMonthOfFY FirstMonthOfFY
        {
            get { return _firstMonthOfFY; }
            set { _firstMonthOfFY = value; }
        }
        public bool UseStartingYearForFY
        {
            get { return _useStartingYearForFY; }
            set { _useStartingYearForFY = value; }
        }
        
        public ProjectState() 
        {
            // The instance is created here so that both constructors have a WorkingTimes object to
            // fill. The setter can still replace it, including with null.
            _defaultWorkingTimes = new WorkingTimes();
        }

        public ProjectState(Project prj, Schedule sch) :
            this()
        {
            // Only these four values come from the project; every other field comes from the
            // schedule.
            _durationUnitMasks = prj.DurationUnitMasks;
            _scheduleFrom = prj.ScheduleFrom;
            _startDate = prj.StartDate;
            _finishDate = prj.FinishDate;
            // Util.UpdateWorkingTimes fills this state's own instance instead of assigning
            // sch.DefaultWorkingTimes. This relies on the chained default constructor having
            // created that instance.
            Util.UpdateWorkingTimes(_defaultWorkingTimes, sch.DefaultWorkingTimes);
            _daysOff = sch.DefaultDaysOff;
            _firstDayOfWeek = sch.FirstDayOfWeek;
            // Days per month, hours per day and hours per week are stored as separate values, and
            // nothing here derives one from another.
            _daysPerMonth = sch.DaysPerMonth;
            _hoursPerDay = sch.HoursPerDay;
            _hoursPerWeek = sch.HoursPerWeek;
            _gridDateFormat = sch.GridDateFormat;
            _chartDateFormat = sch.ChartDateFormat;
            _firstMonthOfFY = sch.FirstMonthOfFY;
            _useStartingYearForFY = sch.UseStartingYearForFY;
        }
    }
}
