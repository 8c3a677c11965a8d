using System;
#if !GRAPECITY
using System.Drawing;
using C1.Framework;
using C1.Schedule;
#else
using System.Drawing;
using GrapeCity.Framework;
using GrapeCity.Schedule;
#endif


#if GRAPECITY
namespace GrapeCity.Win.Schedule.UI
#else
namespace C1.Win.Schedule.UI
#endif
{
	internal class WeekView : WeekMonthView
	{
		internal WeekView(ScheduleView owner, DayCollection days, DateTime firstVisibleDate)
			: base(owner, days)
		{
			if (firstVisibleDate > _calendarInfo.LastDate)
			{
				firstVisibleDate = _calendarInfo.LastDate;
			}
			SetFirstDate(firstVisibleDate.Date, false);
			RefreshData(false);
		}

		protected override DateTime GetAppElementEnd(Appointment appointment, DateTime start, DateTime proposedEnd)
		{
			int d = (((int)(start).DayOfWeek - (int)_calendarInfo.WeekStart) + 7) % 7;
			if (proposedEnd.TimeOfDay != TimeSpan.Zero)
			{
				proposedEnd = proposedEnd.Date.AddDays(1);
			}

			if ((d == 0 || d == 2) && (proposedEnd.Date - start.Date).TotalDays >= 2)
			{
				proposedEnd = start.Date.AddDays(2);
			}
			else if (proposedEnd.Date != start.Date)
			{
				proposedEnd = start.Date.AddDays(1);
			}
			return base.GetAppElementEnd(appointment, start, proposedEnd);
		}

		internal override int DayCount
		{
			get { return 7; }
		}

		internal override void ShowDates(DateTime[] dates)
		{
			GoToDate(dates[0], true);
		}

		internal override int GetScrollStep(System.Windows.Forms.MouseEventArgs e)
		{
			return _rowHeight * 3;
		}

		// GoToDate at the end sets FirstDate, whose FillDays asks for RefreshData again: that inner call only adds the
		// appointments to the grids just built, as in MonthView.
		private bool _rebuilding;

		internal override void RefreshData(bool full)
		{
			if (_rebuilding) { base.RefreshData(full); return; }
			_rebuilding = true;
			try {
			// The focus is read before the grids are rebuilt, so it can go to the new grid of the selected group.
			bool focused = !Schedule.IsDesignMode && ContainsFocus;
			Style.BackColor = Schedule.BackColor;
			RightToLeft = Owner.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
			ResetDefaultValues();
			AdjustFirstDate();

			DateTime firstDate = _scheduleDays.GetFirstWeekDay(_calendarInfo.FirstDate);
			DateTime lastDate = _scheduleDays.GetLastWeekDay(_calendarInfo.LastDate);

			foreach (ScheduleGroupItem group in Schedule.VisibleGroupItems)
			{
				Grids.Add(new WeekGrid(this, _scheduleDays, firstDate, lastDate, group));
			}

			Owner.ScrollSize = new System.Drawing.Size(Owner.ScrollableRectangle.Width,
				Owner.ClientSize.Height * (lastDate - firstDate).Days / 7);

			// corresponds to FirstDate and exact time moves to the current date
			GoToDate(FirstDate, false);
			if (focused)
				FocusSelectedGrid();
			} finally { _rebuilding = false; }
		}

		protected override void SetFirstDate(DateTime date, bool monthStart)
		{
			if (date > _calendarInfo.LastDate)
			{
				date = _calendarInfo.LastDate;
			}
			if (date < _calendarInfo.FirstDate)
			{
				date = _calendarInfo.FirstDate;
			}
			FirstDate = _scheduleDays.GetFirstWeekDay(date);
		}

		protected override void MoveUp(Appointment app)
		{
			DateTime start = app.Start;
			if (start.AddDays(1).DayOfWeek == _calendarInfo.WeekStart)
			{
				start = start.AddDays(-1);
			}
			else
			{
				start = start.AddDays(-2);
			}
			if (_days.Contains(start.Date))
			{
				app.Start = start;
			}
		}

		protected override void MoveDown(Appointment app)
		{
			DateTime start = app.Start;
			if (start.AddDays(2).DayOfWeek == _calendarInfo.WeekStart)
			{
				start = start.AddDays(1);
			}
			else
			{
				start = start.AddDays(2);
			}
			if (_days.Contains(start.Date))
			{
				app.Start = start;
			}
		}

		public override void Layout(Graphics g)
		{
			if (Grids.Count == 0)
				return;

			LayoutCommonParts(g);
			int childSpacing = ChildSpacing;
			int max = Owner.ClientSize.Width;

			if (Theme.GroupTabStyle == GroupTabStyle.Office2016)
			{
				max -= 4;
			}

			int childWidth = ((max + childSpacing) / Grids.Count) - childSpacing;
			var element = new TextElement(Theme.WeekDayHeader);
			Size size = element.Measure(g, "12D");
			_dayHeaderHeight = size.Height + Theme.WeekDayHeader.Padding.Height + 2;

			_rowHeight = (int)Math.Ceiling(Owner.ScrollableRectangle.Height / 3.0);

			int weekHeight = ((WeekMonthGrid)Grids[0]).RowCount * _rowHeight;
			// The scroll size follows the rows' height (RefreshData sets it only at a rebuild): a height change lays them out
			// again without a rebuild, and the scroll position that LayoutExtras restores is held to the scroll size.
			Owner.ScrollSize = new Size(Owner.ScrollableRectangle.Width, weekHeight);

			if (childWidth > 0 && _rowHeight > 0)
			{
				foreach (BaseGrid grid in Grids)
				{
					if (max > childWidth && max - childWidth < childWidth)
					{
						childWidth = max;
					}
					if (grid.Width != childWidth)
					{
						grid.SetColumnsWidth(childWidth, -1, 0);
					}
					// subtract from the width of the coverLine the width of this grid column + spacing
					max -= (childWidth + childSpacing);
					grid.Rows[1].Height = weekHeight;

					grid.Layout(g);
				}
			}
			LayoutExtras();
			base.Layout(g);
		}
	}
}
