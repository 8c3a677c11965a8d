using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using C1.CalendarView.Extensions;
using System.ComponentModel;

namespace C1.CalendarView {
	/// <summary>
	/// Describes a model of <see cref="System.Globalization.Calendar"/>
	/// </summary>
	internal class CalendarModel : ICalendarProperties {
		#region Fields
		#region Object bound to a model
		private WorkDays _WorkDays;
		#endregion
		private Calendar _calendar;

		private CultureInfo _culture;

		private int _maxSelectionCount;

		private DayOfWeek _weekStart;

		private CalendarWeekRule? _weekRule;

		private List<DateTime> _selectedDates;

		private List<DateTime> _disabledDates;

		private List<DateTime> _boldedDates;

		private List<DayOfYear> _annuallyBoldedDates;

		private DateTime? _minDate;

		private DateTime? _maxDate;

		private DateHelper _dateHelper;

		private int _update;
		#endregion

		#region Constructor
		/// <summary>
		/// Instantiates a new instance of <see cref="CalendarModel"/> class
		/// </summary>
		public CalendarModel() {
			_maxSelectionCount = 1;
			_selectedDates = new List<DateTime>();
			_disabledDates = new List<DateTime>();
			_boldedDates = new List<DateTime>();
			_annuallyBoldedDates = new List<DayOfYear>();

			_dateHelper = new DateHelper(this.CurrentCulture, this.Calendar);
			// The WorkDays setter links the object back to this model.
			this.WorkDays = new WorkDays();
		}
		#endregion
		public event PropertyChangedEventHandler PropertyChanged;
		#region Methods
		protected void OnPropertyChanged(string name) {
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
		internal void FireWorkDaysChanged() {
			OnPropertyChanged("WorkDays");
		}

		#endregion
		#region Public Properties
		#region Object bound to a model
		/// <summary>
		/// Represents an object of <see cref="WorkDays"/> class
		/// </summary>
		public WorkDays WorkDays {
			get {
				return _WorkDays;
			}
			set {
				if (_WorkDays != value) {
					_WorkDays = value;
					if (value != null) {
						_WorkDays.Model = this;
					}
					OnPropertyChanged("WorkDays");
				}
			}
		}

		#endregion
		/// <summary>
		/// Represents an object of <see cref="DateHelper"/> class
		/// </summary>
		public DateHelper DateHelper {
			get {
				return _dateHelper;
			}
		}

		/// <summary>
		/// Represents the earliest date of the <see cref="CalendarModel"/>
		/// </summary>
		public DateTime MinDate {
			get {
				// An unset MinDate falls back to the calendar's earliest supported date.
				return _minDate ?? DateHelper.Calendar.MinSupportedDateTime;
			}
			set {
				DateTime temp = value.DateInRange(DateHelper.Calendar);
				// MinDate can never pass MaxDate. A later value is pinned to MaxDate.
				temp = (temp > this.MaxDate) ? this.MaxDate : temp;
				if (_minDate != temp) {
					_minDate = temp;
					// Update the SelectedDates to ensure the correct time range
					this.UpdateSelectedDates(_selectedDates, true);
					// Fire a MinDate event
					OnPropertyChanged("MinDate");
				}
			}
		}

		/// <summary>
		/// Represents the latest date of the <see cref="CalendarModel"/>
		/// </summary>
		public DateTime MaxDate {
			get {
				return _maxDate ?? DateHelper.Calendar.MaxSupportedDateTime;
			}
			set {
				DateTime temp = value.DateInRange(DateHelper.Calendar);
				// MaxDate can never fall before MinDate.
				temp = (temp < this.MinDate) ? this.MinDate : temp;
				if (_maxDate != temp) {
					_maxDate = temp;
					// Update the SelectedDates to ensure the correct time range
					this.UpdateSelectedDates(_selectedDates, true);
					// Fire a MaxDate event
					OnPropertyChanged("MaxDate");
				}
			}
		}

		/// <summary>
		/// Represent the weeks start day of the <see cref="CalendarModel"/>
		/// </summary>
		public DayOfWeek FirstDayOfWeek {
			get {
				// A stored value one past Saturday means "follow the culture", so the culture's
				// first day of week is returned. A new model holds zero, which is Sunday.
				if (_weekStart == DayOfWeek.Saturday + 1) {
					return this.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
				} else {
					return _weekStart;
				}
			}
			set {
				if ((int)value > ((int)DayOfWeek.Saturday + 1)) {
					throw new Exception(value + C1.Win.Calendar.Localization.Strings.Errors.IncorrectDayOfWeekValue);
				}
				if ((_weekStart != value)) {
					_weekStart = value;
					OnPropertyChanged("FirstDayOfWeek");
				}
			}
		}

		/// <summary>
		/// Represent the calendar week rule of the <see cref="CalendarModel"/>
		/// </summary>
		public CalendarWeekRule CalendarWeekRule {
			get {
				return _weekRule ?? CurrentCulture.DateTimeFormat.CalendarWeekRule;
			}
			set {
				if (_weekRule != value) {
					_weekRule = value;
					OnPropertyChanged("CalendarWeekRule");
				}
			}
		}

		/// <summary>
		/// Represent how much days or weeks can be selected
		/// </summary>
		public int MaxSelectionCount {
			get {
				return _maxSelectionCount;
			}
			set {
				// Values below 1 become 1.
				int temp = value < 1 ? 1 : value;

				if (_maxSelectionCount != temp) {
					// Changes the selection range
					_maxSelectionCount = temp;
					// Keeps the first MaxSelectionCount entries of the current list and drops the
					// rest.
					UpdateSelectedDates(_selectedDates.Take(_maxSelectionCount));
					// Fires a MaxSelectionCount event
					OnPropertyChanged("MaxSelectionCount");
				}
			}
		}
		/// <summary>
		/// List of days of <see cref="CalendarModel"/> which can be selected
		/// </summary>
		public DateTime[] SelectedDates {
			get {
				// Returns a copy, so editing the array does not change the model.
				return _selectedDates.ToArray();
			}
			set {
				UpdateSelectedDates(value);
			}
		}

		/// <summary>
		/// List of days of <see cref="CalendarModel"/> which can be not selected
		/// </summary>
		public DateTime[] DisabledDates {
			get {
				return _disabledDates.ToArray();
			}
			set {
				// Change the disabled range
				if (_disabledDates.SetUniqueSequence(this.AdjustDates(value))) {
					OnPropertyChanged("DisabledDates");

					// Selected days that have just become disabled are removed, and a separate
					// SelectedDates event is raised.
					if ((_selectedDates != null) && (_selectedDates.Count > 0)) {
						IEnumerable<DateTime> selectedDisabled = _disabledDates.Where((DateTime day) => {
							return _selectedDates.Contains(day);
						});

						if (selectedDisabled.Count() > 0) {
							foreach (DateTime date in selectedDisabled) {
								_selectedDates.Remove(date);
							}
							OnPropertyChanged("SelectedDates");
						}
					}
				}
			}
		}
		/// <summary>
		/// List of days of <see cref="CalendarModel"/> which should be bolded
		/// </summary>
		public DateTime[] BoldedDates {
			get {
				return _boldedDates.ToArray();
			}
			set {
				if (_boldedDates.SetUniqueSequence(this.AdjustDates(value))) {
					OnPropertyChanged("BoldedDates");
				}
			}
		}
		/// <summary>
		/// List of days of <see cref="CalendarModel"/> should be bolded every year
		/// </summary>
		public DateTime[] AnnuallyBoldedDates {
			get {
				return _annuallyBoldedDates.Select((DayOfYear item) => (DateTime)item).ToArray();
			}
			set {
				// The year is discarded, and at most 366 distinct day-of-year entries are kept.
				DayOfYear[] dates = (value == null) ? null : Array.ConvertAll(value, (DateTime item) => (DayOfYear)item);
				if (_annuallyBoldedDates.SetUniqueSequence(dates, 366)) {
					OnPropertyChanged("AnnuallyBoldedDates");
				}
			}
		}

		/// <summary>
		/// Represent the type of calendar that <see cref="CalendarModel"/> uses to display it's dates and times
		/// </summary>
		public Calendar Calendar {
			get {
				// Callers always get a new plain JapaneseCalendar in place of the stored
				// JapaneseCalendarEx. Two reads never return the same instance, so reference
				// comparisons between reads fail.
				if (_calendar is C1.Globalization.JapaneseCalendarEx) {
					return new JapaneseCalendar();
				} else {
					return _calendar ?? CurrentCulture.Calendar;
				}
			}
			set {
				if (_calendar != value) {
					_calendar = value;
					// Inside BeginUpdate/EndUpdate the setup is deferred. EndUpdate then runs both
					// culture and calendar setup.
					if (_update == 0) {
						this.SetupCalendar();
					}
				}
			}
		}
		/// <summary>
		/// The property determines whether calendar is default
		/// </summary>
		public bool IsDefaultCalendar {
			get {
				return (_calendar == null);
			}
		}
		/// <summary>
		/// Represent the culture that <see cref="CalendarModel"/> uses to display it's dates and times
		/// </summary>
		public CultureInfo CurrentCulture {
			get {
				return _culture ?? CultureInfo.CurrentCulture;
			}
			set {
				if (_culture != value) {
					_culture = value;

					if (_update == 0) {
						this.SetupCulture();
					}
				}
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adjust a dateTime to make sure the dateTime in the rage of MinDate and MaxDate
		/// </summary>
		/// <param name="date">DateTime will be handled</param>
		/// <returns>Day adjusted</returns>
		public DateTime AdjustDate(DateTime date) {
			if (date < this.MinDate) {
				return this.MinDate;
			} else if (date > this.MaxDate) {
				return this.MaxDate;
			} else {
				return date.Date;
			}
		}
		public int GetWeekOfYear(DateTime date) {
			return DateHelper.Calendar.GetWeekOfYear(date.Date, CalendarWeekRule, FirstDayOfWeek);
		}
		/// <summary>
		/// Return an object that represent a day state and selection
		/// </summary>
		/// <param name="day">DateTime</param>
		/// <returns><see cref="IDay"/> object based on day state and selection</returns>
		public IDay GetDay(DateTime day) {
			return GetDay(new Day(day.Date));
		}
		/// <summary>
		/// Set day state and selection based on the model
		/// </summary>
		/// <param name="day">Will be changed <see cref="IDay"/> object</param>
		/// <returns><see cref="IDay"/> object based on day state and selection</returns>
		public IDay GetDay(IDay day) {
			day.Selected = this._selectedDates.Contains(day.Date);

			// Disabled takes precedence over bolded, and days outside MinDate to MaxDate count as
			// disabled. The Selected flag is set independently of the state.
			if (_disabledDates.Contains(day.Date) || day.Date < this.MinDate || day.Date > this.MaxDate) {
				day.State = DayState.Disabled;
			} else if (_boldedDates.Contains(day.Date) || _annuallyBoldedDates.Contains((DayOfYear)day.Date)) {
				day.State = DayState.Bolded;
			} else {
				day.State = DayState.Ordinary;
			}

			return day;
		}
		/// <summary>
		/// Select a day at the model
		/// </summary>
		/// <param name="day">Day will be selected</param>
		public void SelectDay(DateTime day) {
			this.SelectedDates = new DateTime[] { day };
		}

		/// <summary>
		/// Select a days range at the model
		/// </summary>
		/// <param name="week">Range will be selected</param>
		public void SelectWeek(IWeek week) {
			this.SelectedDates = week.Days;
		}

		public void SelectRange(DateTime first, DateTime last) {
			// The direction comes from the raw arguments, so a reversed range walks backwards. For
			// example, first on the 10th, last on the 5th and a count of 3 select the 10th, 9th
			// and 8th, skipping disabled days.
			int step = first > last ? -1 : 1;
			DateTime start = this.AdjustDate(first);
			DateTime end = this.AdjustDate(last);

			List<DateTime> sequence = new List<DateTime>();
			// The walk stops after MaxSelectionCount dates or when it reaches the end, whichever
			// comes first.
			while (sequence.Count != _maxSelectionCount) {
				if (!_disabledDates.Contains(start)) {
					sequence.Add(start);
				}
				if (start == end) {
					break;
				}
				start = start.AddDays(step);
			}

			this.SelectedDates = sequence.ToArray();
		}

		/// <summary>
		/// Add date to the day collection
		/// </summary>
		/// <param name="day">DateTime to add</param>
		public void AddSelection(DateTime day) {
			// A full selection, an out-of-range day or a disabled day makes this a silent no-op.
			if ((this.SelectedDates.Length == this.MaxSelectionCount) || (day > this.MaxDate) || (day < this.MinDate) || _disabledDates.Contains(day)) {
				return;
			}

			// -1 means nothing was inserted, so no event is raised.
			if (_selectedDates.InsertSorted(day.Date) != -1) {
				OnPropertyChanged("SelectedDates");
			}
		}

		/// <summary>
		/// Add week days to the day collection
		/// </summary>
		/// <param name="week">Week to add</param>
		public void AddSelection(IWeek week) {
			if (week == null) {
				return;
			}

			int index = 0;
			foreach (DateTime day in week.Days.Where((DateTime day) => (day >= this.MinDate) && (day <= this.MaxDate) && !_disabledDates.Contains(day))) {
				if (_maxSelectionCount == _selectedDates.Count) {
					break;
				}

				// Each insertion resumes after the previous insertion point instead of searching
				// from the start.
				int temp = _selectedDates.InsertSorted(day, index);
				if (temp != -1) {
					index = temp + 1;
				}
			}
			// index only moves past 0 when something was inserted, so an unchanged selection
			// raises no event.
			if (index > 0) {
				OnPropertyChanged("SelectedDates");
			}
		}

		/// <summary>
		/// Change selection flag of day
		/// </summary>
		/// <param name="date">DateTime to change</param>
		public void SwitchDaySelection(DateTime date) {
			DateTime day = date.Date;
			if (_selectedDates.Contains(day)) {
				_selectedDates.Remove(day);

				this.OnPropertyChanged("SelectedDates");
				return;
			}
			// Adding goes through AddSelection, so toggling on does nothing when the selection is
			// full or the day is disabled.
			AddSelection(day);
		}
		/// <summary>
		/// Matches by month only. When the years differ, months from start.Month to year end are
		/// taken in start's year, and months up to end.Month in end's year. For example, Nov to Feb
		/// gives 11–12 of the first year and 1–2 of the next.
		/// </summary>
		public DateTime[] GetAnnuallyBoldedDatesInRange(DateTime start, DateTime end) {
			var dates = this._annuallyBoldedDates;

			if (start.Year == end.Year) {
				return dates.Where((DayOfYear item) => item.Month >= start.Month && item.Month <= end.Month && item.Day <= DateTime.DaysInMonth(start.Year, item.Month))
					.Select((DayOfYear item) => new DateTime(start.Year, item.Month, item.Day))
					.ToArray();
			} else {
				var tail = dates.Where((DayOfYear item) => item.Month >= start.Month && item.Day <= DateTime.DaysInMonth(start.Year, item.Month))
					.Select((DayOfYear item) => new DateTime(start.Year, item.Month, item.Day));
				var head = dates.Where((DayOfYear item) => item.Month <= end.Month && item.Day <= DateTime.DaysInMonth(end.Year, item.Month))
					.Select((DayOfYear item) => new DateTime(end.Year, item.Month, item.Day));
				return tail.Concat(head).ToArray();
			}
		}
		#region Technical Timely
		public bool IsBusy {
			get;
			private set;
		}
		#endregion
		#region Technical
		private void UpdateSelectedDates(IEnumerable<DateTime> value, bool keepDay = false) {
			IEnumerable<DateTime> sequence = null;
			if (value != null) {
				// Dates outside MinDate to MaxDate, and disabled dates, are dropped.
				// SetUniqueSequence caps the rest at MaxSelectionCount. A null value leaves the
				// selection unchanged.
				sequence = value.Select((DateTime date) => new { day = date, date = date.Date }).Where((b) =>
					(b.day >= this.MinDate) && (b.day <= this.MaxDate) && !DisabledDates.Contains(b.date)
				).Select((b) => b.date);
				if (keepDay && sequence.Count() == 0 && value.Count() > 0) {
					sequence = new DateTime[] { this.AdjustDate(value.First()) };
				}
			}
			if ((sequence != null) && _selectedDates.SetUniqueSequence(sequence.ToArray(), MaxSelectionCount)) {
				OnPropertyChanged("SelectedDates");
			}
		}

		private DateTime[] CutTime(DateTime[] dates) {
			if (dates != null) {
				for (int i = 0; i < dates.Length; i++) {
					dates[i] = dates[i].Date;
				}
			}
			return dates;
		}
		private DateTime[] AdjustDates(DateTime[] value) {
			IEnumerable<DateTime> dates = null;
			if (value != null) {
				// Out-of-range dates are dropped, not clamped. Null input stays null.
				dates = value.Select((DateTime date) => new { day = date, date = date.Date }).Where((b) => (b.day >= this.MinDate) && (b.day <= this.MaxDate)).Select((b) => b.date);
			}
			return (dates == null) ? null : dates.ToArray();
		}

		private bool IsCalendarSupported(Calendar c) {
			// The extended Japanese calendar is checked as a plain JapaneseCalendar, because only
			// that type appears in a culture's optional calendars.
			Type type = (c is C1.Globalization.JapaneseCalendarEx) ? typeof(JapaneseCalendar) : c.GetType();
			foreach (Calendar optional in CurrentCulture.OptionalCalendars) {
				if (optional.GetType() == type) {
					return true;
				}
			}
			return false;
		}

		private Calendar GetCalendar(Calendar c) {
			if (c is JapaneseCalendar) {
				// The helper gets the era-aware calendar, while the model's Calendar property
				// still reports a plain JapaneseCalendar.
				return C1.Globalization.JapaneseCalendarEx.DefaultInstance;
			} else {
				return c;
			}
		}
		/// <summary>
		/// Setup working culture as <see cref="System.Globalization.Calendar"/>
		/// </summary>
		private void SetupCulture() {
			DateHelper.Culture = this.CurrentCulture;

			// If the new culture does not list the current calendar among its optional calendars,
			// the calendar falls back to the culture's default.
			if (!IsCalendarSupported(this.Calendar)) {
				this.Calendar = null;
			}
			// Fire a CurrentCulture event
			OnPropertyChanged("CurrentCulture");
		}

		/// <summary>
		/// Setup working culture as <see cref="System.Globalization.Calendar"/>
		/// </summary>
		private void SetupCalendar() {
			Calendar calendar = GetCalendar(this.Calendar);
			if (IsCalendarSupported(calendar)) {
				// MinDate and MaxDate may raise their change events while IsBusy is true.
				IsBusy = true;

				DateHelper.Calendar = calendar;

				DateTime minDate = this.DateHelper.Calendar.MinSupportedDateTime;
				DateTime maxDate = this.DateHelper.Calendar.MaxSupportedDateTime;

				// MinDate is pulled in first, because the MaxDate setter clamps against the
				// current MinDate.
				if (MinDate < minDate) {
					MinDate = minDate;
				}
				if (MaxDate > maxDate) {
					MaxDate = maxDate;
				}

				IsBusy = false;
				// Fire a Calendar event
				OnPropertyChanged("Calendar");
			} else {
				this.Calendar = null;
			}
		}
		#endregion
		#region ICalendarSafeUpdate Members
		public void BeginUpdate() {
			_update++;
		}
		public void EndUpdate() {
			if (--_update == 0) {
				// Only the outermost EndUpdate applies the deferred changes. Culture is set up
				// before calendar so that the calendar support check uses the new culture.
				Update();
			}
		}
		private void Update() {
			this.SetupCulture();
			this.SetupCalendar();
		}
		#endregion
		#endregion
	}
}
