using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Security.Cryptography;

using C1.Schedule;
using C1.Win.Input;
using C1.Win.Schedule;
using C1.Win.Schedule.Editor;
using C1.Win.Schedule.RecurrenceEditor;
using C1.Win.Schedule.Localization;

using C1.Framework;

using C1.Win.Schedule.UI.WindowsMobile;


namespace C1.Win.Schedule.UI
{
	/// <summary>
	/// A view of the schedule in month.
	/// </summary>
    internal abstract class WeekMonthView : BaseView
    {
        /// <summary>
        /// Holds the first date to bring back once layout settles after a height change; null when
        /// no restore is pending.
        /// </summary>
        DateTime? _firstDateToRestore;
        /// <summary>
        /// Non-null while a restore is queued, so at most one restore is posted at a time.
        /// </summary>
        IAsyncResult _layoutingExtras;

		internal WeekMonthView(ScheduleView owner, DayCollection days)
			: base(owner, days)
		{
            HitTestable = true;
		}

		internal override TimeSpan TimeScale
		{
			get { return TimeSpan.FromDays(1); }
		}

        internal int GetValidPosition(DateTime date)
        {
            return ((WeekMonthGrid)Grids[0]).GetValidPosition(date);
        }

        protected abstract void SetFirstDate(DateTime newDate, bool monthStart);

		/// <summary>
		/// Go to specified date.
		/// </summary>
		/// <param name="date">Date to which the schedule should scroll.</param>
		/// <param name="moveSelectionToDate">Indicating whether to move selection to date or not</param>
		internal override void GoToDate(DateTime date, bool moveSelectionToDate)
		{
            // A pending restore is retargeted to the new date so a queued restore does not jump
            // back to the old one.
            if (_firstDateToRestore.HasValue)
                _firstDateToRestore = date;

            // Only a month view aligns to the month start, and only when the selection moves as
            // well.
            SetFirstDate(date, moveSelectionToDate && this is MonthView);

            DateTime dt = date.Date;
            if (moveSelectionToDate)
			    Schedule.UpdateSelectedInterval(dt, dt.AddDays(1));
            else
                UpdateSelection(DayCount - 1);

			// start calculating intervals in groups of days
			foreach (WeekMonthGrid grid in Grids)
            {
				// Only the first selected group checks its days.
				if (grid.ScheduleGroup.IsSelected)
				{
					grid.CheckDays(Schedule.CurrentDate, Schedule.SelectionEnd);
					break;
				}
            }

            SetDirty();
        }

        /// <summary>
        /// Perform additional updating of appointment date time (without moving to another collection item)
        /// </summary>
        /// <param name="app">The appointment being changed</param>
        /// <param name="point">The mouse's pointer location</param>
        /// <param name="newStart">The proposed new start</param>
        /// <returns>Updating OK</returns>
        protected override bool UpdateAppointment(AppElement app, Point point, DateTime newStart)
        {
            bool resultBase = base.UpdateAppointment(app, point, newStart);
            Appointment apt = app.Appointment;
            DateTime oldStart = apt.Start;
            // Additional real updating in case of moving along time
            DateTime moveStart = apt.DragStartValue;
            // Without a recorded drag start, the element's own start is the reference for the
            // offset.
            if (moveStart == DateTime.MinValue)
                moveStart = app.Start;
            // The start moves by the drag offset from the last accepted start, e.g. a start of
            // 10:00 dragged two days later becomes 10:00 two days later.
            apt.Start = apt.LastAcceptedStart.Add(newStart.Subtract(moveStart));
            // return modification flag
            return (resultBase || apt.Start != oldStart);
        }

        internal override void UpdateFirstDate()
        {
            DateTime newFirst = DateTime.MinValue;
            foreach (BaseGrid grid in Grids)
                newFirst = ((WeekMonthGrid)grid).UpdateFirstDate();
            // Only the last grid's result is kept; MinValue means no change.
            if (newFirst != DateTime.MinValue && newFirst != FirstDate)
                SetFirstDate(newFirst, false);
        }

        /// <summary>
        /// Update the selection that is related to the first date of weekmonth view.
        /// It's used when associated grid is scrolled or moved to new date
        /// </summary>
        /// <param name="days">Number of days</param>
        protected void UpdateSelection(int days)
        {
			var begin = Schedule.CurrentDate;
			var last = Schedule.SelectionEnd;
            // When the current date is outside the shown range, the selection keeps its weekday
            // offset and time but moves into the new first week.
            if (begin.Date < FirstDate || begin.Date > FirstDate.AddDays(days))
            {
                int shift = (int)begin.Subtract(_scheduleDays.GetFirstWeekDay(begin)).TotalDays;
                begin = FirstDate.AddDays(shift).Add(begin.TimeOfDay);
                // An end at midnight stands for a whole day, so it becomes the start of the next
                // day.
                last = last.TimeOfDay.Ticks != 0
                    ? FirstDate.AddDays(shift).Add(last.TimeOfDay)
                    : FirstDate.AddDays(shift + 1);
            }

            Schedule.UpdateSelectedInterval(begin, last);
        }

		/// <summary>
		///  Fill array with days to show and add intervals by day
		/// </summary>
		protected internal override void FillDays()
		{
			// calculate days
			_days = new List<DateTime>(DayCount);
			DateTime day = FirstDate;
			for (int i = 0; i < DayCount; i++)
			{
				_days.Add(day);
				day = day.AddDays(1);
			}
			// Days are added in ascending order already; the sort keeps the list ordered.
			_days.Sort();

            // create intervals
            foreach (BaseGrid grid in Grids)
                ((WeekMonthGrid)grid).FillVisibleIntervals();
            // Data is refreshed only when grids exist.
            if (Grids.Count > 0)
                RefreshData(false);
		}

        #region Layout

        protected override void LayoutChildren(Graphics g)
		{
            // first set bounds for focus elements
            var childrenRect = base.ContentBounds;
            Point childrenPoint = childrenRect.Location;
			Size grid_size = Size.Empty;
            int spacing = ChildSpacing;

            foreach (Element child in Children)
            {
                if (child.AutoSize)
                {
					// Auto-sized children are forced to relayout first so grid placement uses
					// their current sizes.
					child.SetFlags(ElementFlags.Dirty, true);
				    child.Layout(g);
                }
            }

			// offset from label on 2016 theme
            if (Theme.GroupTabStyle == GroupTabStyle.Office2016)
            {
                childrenPoint.Offset(4, 0);
            }

            foreach (BaseGrid grid in Grids)
            {
                // grids
                grid.Location = childrenPoint;
                // use existing size
                if (grid.Width > 0)
                    childrenPoint.Offset(grid.Width + spacing, 0);
                // save max size
                if (grid.Height > grid_size.Height)
                    grid_size.Height = grid.Height;
            }
            // set size
            grid_size.Width = childrenPoint.X - childrenRect.X;
            // The loop adds spacing after every sized grid, so the trailing gap is removed.
            grid_size.Width -= spacing;

            // attempt to reduce the size
            SizeToContent(g, false, grid_size); // get grid sizes

			// place appts
            foreach (BaseGrid grid in Grids)
				grid.PositionAppointments();
			
            // lay out grids when appt pos changed
            foreach (BaseGrid grid in Grids)
			{
				// Placing appointments can dirty grids, so those grids lay out again.
				if (grid.IsDirty)
					grid.Layout(g);
			}

            // lay out labels
            foreach (C1.Framework.Element child in Children)
			{
				if (child.IsDirty)
					child.Layout(g);
			}

            // restore scrollposition after layouting like begin of layout was not ready yet
            if (_firstDateToRestore.HasValue && _layoutingExtras == null)
            {
                // The restore is posted to run after this layout pass, when grid positions are
                // final; setting the first date again triggers another layout before extras are
                // refreshed.
                _layoutingExtras = Owner.BeginInvoke((System.Action)(() =>
                    {
                        if (_firstDateToRestore.HasValue && _firstDateToRestore != FirstDate)
                        {
                            SetFirstDate(_firstDateToRestore.Value, false);
                            _firstDateToRestore = null;
                            _layoutingExtras = null;
                        }
                        else
                        {
                            LayoutExtras();
                            _firstDateToRestore = null;
                            _layoutingExtras = null;
                        }
                        }));
            }
        }

        /// <summary>
        /// Layout extras and adjust the scrollposition
        /// </summary>
        protected void LayoutExtras()
        {
            // restore scroll position
            int shift = -GetValidPosition(FirstDate);
            // The scroll offset is negative: the first date's row position moved to the top.
            if (Owner.ScrollPosition.Y != shift)
                Owner.ScrollPosition = new Point(0, shift);
            foreach (BaseGrid grid in Grids)
                grid.RefreshExtras();
        }

        public override Point GetScrollOrigin()
        {
            if (Grids.Count == 0)
                return new Point(0, 0);
            WeekMonthGrid grid = (WeekMonthGrid)Grids[0];
            int height = 0;
            // The scroll origin lies below the fixed rows of the first grid.
            for (int i = 0; i < grid.FixedRowsNumber; i++)
                height += grid.Rows[i].Height;
            return new Point(0, height);
        }

        /// <summary>
        /// For save/restore scroll position
        /// </summary>
        internal override void OnSizeChanged(Size oldSize, Size newSize)
        {
            if (Schedule.IsInitialized && !Schedule.Disposing)
            {
                // Only height changes record a restore point, and an already pending one is kept.
                if (!_firstDateToRestore.HasValue && oldSize.Height != newSize.Height)
                    _firstDateToRestore = FirstDate;
            }
            base.OnSizeChanged(oldSize, newSize);
        }
	    #endregion Layout
    }
}
