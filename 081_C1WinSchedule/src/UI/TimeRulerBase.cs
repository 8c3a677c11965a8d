/*
 * Builds and hosts the time ruler shown beside a schedule's time slots. CreateRuler turns the
 * owner view's days and time scale into an ordered list of slot start times, optionally keeping
 * only those that overlap working hours. It appends a final end boundary and passes the list to a
 * vertical ruler for day views or a horizontal one otherwise. The base constructor reads the
 * culture's AM/PM designators and calls the derived Calculate before the slot list is stored, so
 * Calculate cannot rely on the slots. Mouse input becomes a time through the derived GetTime and
 * is forwarded to the owner's first slots grid to drive selection, while scrolling of the inner
 * panel is pushed back to the parent view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;
using C1.Schedule;

namespace C1.Win.Schedule.UI
{
	internal abstract class TimeRulerBase : GridPanel
	{
		#region fields

		bool _showWorkTimeOnly;
		/// <summary>
		/// Default used until a derived Calculate measures the label font and replaces it.
		/// </summary>
		protected int _appointmentMinHeight = 20;
		protected CalendarInfo _calendarInfo;
		/// <summary>
		/// Ordered slot boundaries: each entry but the last starts an interval, and the last ends
		/// the final interval, so there is one more entry than displayed rows.
		/// </summary>
		protected List<DateTime> _slots;
		protected ScheduleView _owner;
		protected BaseView _ownerView;
		/// <summary>
		/// AM/PM designators of the calendar culture, filled before Calculate runs; an empty _am
		/// turns off AM/PM handling in the vertical ruler.
		/// </summary>
		protected string _am = "";
		protected string _pm = "";

		// elements
		protected TextElement _now;
		protected ScrollablePanel _slotsPanel;
		protected GridPanel _slotsGrid;

		// styles
		protected Style _sHour;
		protected Style _sMinute;

		#endregion fields

		#region interface
		internal abstract void Refresh();
		internal abstract DateTime GetTime(Point point);
		internal abstract void CreateNow();
		protected abstract void Calculate();
		internal abstract void SetSlotsSize(int contentSize);

		/// <summary>
		/// Creates a ruler based on the owner view, the calendar`s settings and its internal logic.
		/// </summary>
		/// <param name="owner">The owner ScheduleView.</param>
		/// <returns>Created ruler instance.</returns>
		internal static TimeRulerBase CreateRuler(BaseView owner)
		{
			// create slots collection
			List<DateTime> slots = new List<DateTime>();
			TimeSpan timeScale = owner.TimeScale;
			List<DateTime> days = owner._days;
			// For a day view the slots are built over one fixed day, since later code uses only
			// their time of day.
			if (owner is DayView)
			{
				days = new List<DateTime>();
				days.Add(DateTime.MinValue.AddDays(1)); // 01-01-0001
			}
			CalendarInfo calendarInfo = owner.Owner.CalendarInfo;

			DateTime start = days[0];
			DateTime end = days[days.Count - 1].AddDays(1);

			// Work-time filtering applies only to scales shorter than a day and to a start time
			// that differs from the end time.
			var showWorkTime = owner.Owner.ShowWorkTimeOnly && timeScale.TotalDays < 1 && calendarInfo.StartDayTime != calendarInfo.EndDayTime;
			if (showWorkTime)
			{
				// Working hours are widened to whole hours: a start of 8:30 becomes 8:00 and an
				// end of 17:15 becomes 18:00, so partly worked hours keep their slots.
				TimeSpan s = new TimeSpan(calendarInfo.StartDayTime.Hours, 0, 0);
				TimeSpan e = calendarInfo.EndDayTime;
				e = new TimeSpan(e.Days, (e.Minutes > 0) ? e.Hours + 1 : e.Hours, 0, 0);
				// Days missing from the view's list are skipped by jumping to the next midnight;
				// with an hourly scale and hours 8:00-18:00 this keeps slot starts 8:00 through
				// 17:00.
				while (start < end)
				{
					// ignore non-business days (full cycle)
					if (!days.Contains(start.Date))
					{
						start = start.Date.AddDays(1);
						continue;
					}
					DateTime newStart = start + timeScale;
					if (!TimeRulerBase.IsWorkingInterval(start, newStart, s, e))
					{
						start = newStart;
						continue;
					}
					slots.Add(start);
					start = newStart;
				}
			}
			else
			{
				// Without filtering every interval of each listed day is kept; a 30-minute scale
				// over one day gives 48 starts.
				while (start < end)
				{
					// ignore non-business days (full cycle)
					if (!days.Contains(start.Date))
					{
						start = start.Date.AddDays(1);
						continue;
					}
					DateTime newStart = start + timeScale;
					slots.Add(start);
					start = newStart;
				}
			}
			// add end of the last day
			slots.Add(start);

			// The loop's final position, added just above, closes the last interval; any view that
			// is not a DayView is cast to TimeLineView.
			if (owner is DayView)
				return new VerticalRuler((DayView)owner, slots, showWorkTime);
			return new HorizontalRuler((TimeLineView)owner, slots, showWorkTime);
		}

		/// <summary>
		/// Tests whether [start, end) overlaps working hours. For a same-day range such as
		/// 8:00-18:00, a slot ending at midnight counts as ending at 24:00, and a 7:30-8:00 slot is
		/// excluded because its end does not pass 8:00. When the end is not after the start,
		/// working hours wrap past midnight, and a slot qualifies if it starts at or after the
		/// start or ends by the end.
		/// </summary>
		static bool IsWorkingInterval(DateTime start, DateTime end, TimeSpan startDayTime, TimeSpan endDayTime)
		{
			// reduce start and end time to TimeSpan
			TimeSpan myEnd;
			TimeSpan myStart = start.TimeOfDay;
			if (endDayTime > startDayTime)
			{
				myEnd = end.TimeOfDay;
				if (myEnd.TotalMinutes == 0 && end.Date > start.Date)
					myEnd = myEnd.Add(TimeSpan.FromDays(1));
				return (myEnd > startDayTime && myStart < endDayTime);
			}
			else
				return (myStart >= startDayTime || end.TimeOfDay <= endDayTime);
		}
		#endregion interface

		#region ctor
		/// <summary>
		/// Initialize calls the derived Calculate here, before _slots and _showWorkTimeOnly are set
		/// and before the derived constructor body, so fields Calculate sets, such as column
		/// widths, are ready for that body.
		/// </summary>
		protected TimeRulerBase(BaseView owner, List<DateTime> slots, int rows, int columns, bool showWorkTimeOnly)
			: base(rows, columns)
		{
			// init base fields
			_ownerView = owner;
			_owner = _ownerView.Owner;
			// style
			Style = new Style();
			Style.BackColor = _owner.Schedule.BackColor;
			// calenar
			_calendarInfo = _owner.CalendarInfo;
			this.Initialize();

			_slots = slots;
			_showWorkTimeOnly = showWorkTimeOnly;

			_slotsPanel = new ScrollablePanel();
			// Keeps the parent view's scroll position in step with the inner panel.
			_slotsPanel.ScrollPositionChanged += new EventHandler(_slotsPanel_ScrollPositionChanged);
			Focusable = true;
			HitTestable = true;
			ShowFocusRectangle = false;
		}
		#endregion ctor

		#region properties
		internal DateTime MinTime
		{
			get { return _slots[0]; }
		}

		internal DateTime MaxTime
		{
			get { return _slots[_slots.Count - 1]; }
		}

		// The time of day the ruler ends at: a MaxTime at midnight means the ruler runs to the end of the day.
		internal TimeSpan MaxTimeOfDay
		{
			get { return MaxTime.TimeOfDay == TimeSpan.Zero ? TimeSpan.FromDays(1) : MaxTime.TimeOfDay; }
		}

		internal bool ShowWorkTimeOnly
		{
			get { return _showWorkTimeOnly; }
		}

		internal List<DateTime> Slots
		{
			get { return _slots; }
		}

		internal int AppointmentMinHeight
		{
			get { return _appointmentMinHeight; }
		}
		#endregion properties

		#region overrides
		#region mouse

		public override void OnDoubleClick(EventArgs e)
		{
			this._owner.Schedule.CreateAppointment();
			base.OnDoubleClick(e);
		}

		/// <summary>
		/// Any button starts a selection; only left-button moves and releases extend it.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			HandleMouseSelection(e, false);
			base.OnMouseDown(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
				HandleMouseSelection(e, true);
			base.OnMouseUp(e);
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
				HandleMouseSelection(e, true);
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Casts the owner view to SlotsView and uses its first grid; DateTime.MinValue, returned
		/// when the pointer hits no slot, is ignored. The grid's group is selected so it takes
		/// focus before the selection starts or continues.
		/// </summary>
		private void HandleMouseSelection(MouseEventArgs e, bool continues)
		{
			SlotsGrid grid = ((SlotsView)this._ownerView).Grids[0] as SlotsGrid;
			if (grid != null)
			{
				DateTime time = GetTime(e);
				if (time > DateTime.MinValue)
				{
					CoveredElement cv = grid.GetDateTimeUI(time);
					grid.ScheduleGroup.IsSelected = true; // focus it
					if (continues)
						grid.ContinueMouseSelection(cv, e.Button);
					else
						grid.StartMouseSelection(cv, e.Button);
				}
			}
		}
		#endregion mouse
		#endregion overrides

		#region helpers

		/// <summary>
		/// Designators must be read before Calculate, which measures the AM text to size the
		/// minutes column.
		/// </summary>
		private void Initialize()
		{
			DateTimeFormatInfo info = this._calendarInfo.CultureInfo.DateTimeFormat;
			this._am = info.AMDesignator;
			this._pm = info.PMDesignator;
			#region slots

			this.Calculate();
			#endregion slots
		}

		private DateTime GetTime(MouseEventArgs args)
		{
			Point point = this._ownerView.GetLocation(args.Location);
			return this.GetTime(point);
		}

		/// <summary>
		/// Returns the hour part of a pattern: empty without h or H, two digits for hh, and a
		/// 12-hour value when no uppercase H appears, so 14:00 with "h" gives "2"; with AM/PM
		/// handling, midnight and noon both give "12".
		/// </summary>
		protected string GetHourString(TimeSpan time, string format, bool handleAMPM)
		{
			string hVal = string.Empty;
			if (format.ToLower().Contains("h"))
			{
				string format2 = format.ToLower().Contains("hh") ? "d2" : "d";
				int hours = time.Hours;
				if (!format.Contains("H"))
				{
					// to use AM PM
					if (handleAMPM)
					{
						if (hours == 0 || hours == 12)
							return "12";
					}
					if (hours > 12)
						return (hours - 12).ToString(format2);
				}
				return hours.ToString(format2);
			}
			return hVal;
		}

		/// <summary>
		/// Returns two-digit minutes when the pattern has m, except that with AM/PM handling exact
		/// midnight gives the AM designator and exact noon the PM one; 12:00 gives _pm, 12:30 gives
		/// "30".
		/// </summary>
		protected string GetMinuteString(TimeSpan time, string format, bool handleAMPM)
		{
			if (format.Contains("m"))
			{
				if (handleAMPM)
				{
					double total = time.TotalHours;
					if (total == 0)
						return _am;
					if (total == 12)
						return _pm;
				}
				return time.Minutes.ToString("d2");
			}
			return "";
		}
		#endregion helpers

		#region event handlers
		/// <summary>
		/// Pushes the panel's offset to the parent: the vertical offset for a day view, the
		/// horizontal one otherwise.
		/// </summary>
		void _slotsPanel_ScrollPositionChanged(object sender, EventArgs e)
		{
			if (this.Parent is DayView)
				((DayView)this.Parent).ScrollPosition = this._slotsPanel.ScrollPosition.Y;
			else
				((TimeLineView)this.Parent).ScrollPosition = this._slotsPanel.ScrollPosition.X;
		}

		internal void SetSlotsScrollPosition(Point point)
		{
			this._slotsPanel.ScrollPosition = point;
		}
		#endregion event handlers
	}
}
