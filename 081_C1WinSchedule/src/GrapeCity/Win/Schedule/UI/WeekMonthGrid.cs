using System;
using System.Collections.Generic;
#if !GRAPECITY
using C1.Win.Schedule.Extensions;
using C1.Framework;
using System.Drawing;
using C1.Schedule;
using System.Windows.Forms;
#else
using GrapeCity.Win.Schedule.Extensions;
using GrapeCity.Win.Schedule.Extensions;
using GrapeCity.Framework;
using System.Drawing;
using GrapeCity.Schedule;
using System.Windows.Forms;
#endif

#if GRAPECITY
namespace GrapeCity.Win.Schedule.UI
#else
namespace C1.Win.Schedule.UI
#endif
{

	/// <summary>
	/// Abstract class for Grids that have DayElements as cells: Week and Month
	/// </summary>
	internal abstract class WeekMonthGrid : BaseGrid
	{
		#region fields
		protected DayCollection		_days;
		protected List<DateTime>	_selection;
		protected DateTime			_firstDate;

		#region light-weight style objects
		// we are using Format for collapsing/extending days, and colors are always the same.
		private	Style				_titleToday;
		#endregion
		#endregion
		
		#region abstract methods
		protected abstract DayElement	GetDayElement(DateTime time);
		protected abstract DayTitle		GetDayTitle(DateTime time);
		#endregion

		#region properties
		#region style of day cell
		internal Style DayOrdinal { get; set; }
		internal Style DaySelected { get; set; }
		internal Style DayToday { get; set; }
		internal Style DayTodaySelected { get; set; }
		#endregion

		#region title style
		internal Style TitleOrdinal { get; set; }
		internal Style TitleSelected { get; set; }

		internal Style TitleToday
		{
			get
			{
				if (_titleToday == null)
				{
					_titleToday = _palette.TodayHeader.Clone();
					_titleToday.Format = TitleOrdinal.Format;
					Thickness b = TitleOrdinal.Border;
					_titleToday.Border = new Thickness(Math.Max(b.Left, _titleToday.Border.Left),
						Math.Max(b.Top, _titleToday.Border.Top),
						Math.Max(b.Right, _titleToday.Border.Right), b.Bottom);
					if (_titleToday.Hot != null)
					{
						_titleToday.Hot.Border = _titleToday.Border;
						_titleToday.Hot.BorderEdges = _titleToday.BorderEdges;
					}
				}
				return _titleToday;
			}
		}

		internal Style TitleTodaySelected
		{
			get
			{
				if (TitleSelected.BackColor != TitleOrdinal.BackColor)
				{
					Style style = TitleToday.Clone();
					style.BackColor = TitleSelected.BackColor;
					style.ForeColor = TitleSelected.ForeColor;
					return style;
				}
				return TitleToday;
			}
		}
		#endregion
		#endregion

		internal WeekMonthGrid(BaseView owner, DayCollection days, DateTime firstDate, int rows, int cols, ScheduleGroupItem ownerGroup)
			: base(owner, rows + 1, cols + 2, ownerGroup)
		{
			_firstDate = firstDate;
			_days = days;
			_selection = new List<DateTime>();

			DayOrdinal = _palette.GetDayStyle();
			DaySelected = DayOrdinal.Clone();
			DayToday = DayOrdinal.Clone();

			if (_theme.ShowTodayBorder)
			{
				Thickness tb = _theme.Today.Border;
				int left = Math.Max(Math.Max(1, tb.Left), DayToday.Border.Left);
				int right = Math.Max(Math.Max(1, tb.Right), DayToday.Border.Right);
				int bot = Math.Max(Math.Max(1, tb.Bottom), DayToday.Border.Bottom);
				DayToday.Border = new Thickness(left, DayToday.Border.Top, right, bot);
				DayToday.BorderColor = _palette.GetTodayColor();
			}
			DayTodaySelected = DayToday.Clone();

			if (_palette.SelectedDay != Color.Empty)
			{
				DaySelected.BackColor = DayTodaySelected.BackColor = _palette.SelectedDay;
			}

			_visibleDays = new SortedList<DateTime, CoveredElement>(); // there are no days for extra slots
			_appHost = new AppHost(_visibleDays, _appointments);

		}

		#region properties
		/// <summary>
		/// Gets or sets the number of fixed rows.
		/// </summary>
		internal int FixedRowsNumber { get; set; }

		/// <summary>
		/// Gets total rows count (including fixed rows).
		/// </summary>
		internal int RowCount
		{
			get { return _slotsGrid.Rows.Count; }
		}
		#endregion

		private int GetRowAtPostition(int position)
		{
			if (_slotsGrid.Rows.Count < 1 || _owner._rowHeight == 0)
				return 0;

			int row = position / _owner._rowHeight;

			// in the week grid rows go in groups of three (a week is 3x2 slot cells)
			if (this is WeekGrid)
			{
				while (row % 3 != 0)
					row++;
			}
			return Math.Max(0, Math.Min(row, _slotsGrid.Rows.Count - 1));
		}

		#region overrides
		internal override DateTime? GetLastSelectedInterval()
		{
			return _selection.Count > 0 ? _selection[_selection.Count - 1] : (DateTime?)null;
		}

		internal override int GetValidPosition(int position)
		{
			if (Rows.Count <= FixedRowsNumber || _owner._rowHeight == 0)
				return 0;

			return _slotsGrid.Rows[GetRowAtPostition(position)].Top; // not including fixed rows
		}

		/// <summary>
		/// Used for scroll position in the derived classes
		/// </summary>
		internal int GetValidPosition(DateTime date)
		{
			// date -> first week day
			date = _owner._scheduleDays.GetFirstWeekDay(date);
			DayTitle title = GetDayTitle(date);
			if (title == null)
				return (-Rows[FixedRowsNumber].Top);    // if it is not on the screen then scroll to first visible day

			// not including fixed rows
			return title.GetParentOfType(typeof(GridRow)).Top; 
		}

		internal DateTime UpdateFirstDate()
		{
			if (Height == 0)
				return DateTime.MinValue;

			SetDirty();

			var row = GetRowAtPostition(-_owner.Owner.ScrollPosition.Y);
			Element title = _slotsGrid[row, 0].Element; // first "DockPanel"
			if (title != null && title.Children.Count > 0)
			{
				DayTitle firstVisibleTitle = (DayTitle)title.Children[0];
				if (firstVisibleTitle != null)	// from the left - the first day
				{
					firstVisibleTitle.SetDirty(true);
					return firstVisibleTitle.Date;
				}
			}
			return DateTime.MinValue;
		}

		internal void FillVisibleIntervals()
		{
			_visibleDays.Clear();
			foreach (DateTime date in _owner._days)
			{
				DayElement day = GetDayElement(date);
				if (day != null)
				{
					day.ClearAppointments();
					_visibleDays.Add(date, day);
				}
			}
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			Point p = _owner.GetLocation(e.Location);
			DateTime cell = _owner.GetDateTime(p);

			var shiftIsDown = System.Windows.Forms.Control.ModifierKeys == Keys.Shift;
			if (shiftIsDown)
			{
				if (cell >= _schedule.CurrentDate)
					CheckDays(_schedule.CurrentDate, cell.AddDays(1));
				else
					CheckDays(cell, _schedule.SelectionEnd);
			}
			else
			{
				var isLeftButton = e.Button == MouseButtons.Left;
				var isRightButtonButCellIsNotSelected = e.Button == MouseButtons.Right && !_schedule.SelectedInterval.Contains(cell);
				if (isLeftButton || isRightButtonButCellIsNotSelected)
					CheckDays(cell, cell.AddDays(1));
			}

			base.OnMouseDown(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && System.Windows.Forms.Control.ModifierKeys != Keys.Shift && ScheduleGroup.IsSelected)
			{
				Point p = _owner.GetLocation(e.Location);
				BaseGrid grid = _owner.GetSelectedGrid(p);
				if (grid != null && grid == this)
				{
					// select interval
					DateTime cell = _owner.GetDateTime(p);
					if (cell != DateTime.MinValue)
					{
						if (cell >= _schedule.CurrentDate)
							CheckDays(_schedule.CurrentDate, cell.AddDays(1));
						else
							CheckDays(_schedule.CurrentDate, cell);
					}
				}
			}
			base.OnMouseUp(e);
		}

		internal void CheckDays(DateTime start, DateTime end)
		{
			ClearSelection();

			DateTime s, e;
			if (end <= start)
			{
				s = end;
				e = start.AddDays(1); // Date to Date
			}
			else
			{
				s = start;
				e = end;
			}

			// do not go beyond calendar
			if (s < _schedule.CalendarInfo.FirstDate)
			{
				s = _schedule.CalendarInfo.FirstDate;
				if (e < s)
					e = s.AddDays(1);
				start = s;
				end = e;
			}
			if (e > _schedule.CalendarInfo.LastTime)
			{
				e = _schedule.CalendarInfo.LastTime;
				if (s >= e)
					s = e.AddDays(-1);
				start = s;
				end = e;
			}

			for (DateTime i = s; i < e; i = i.AddDays(1))
			{
				DayTitle title = GetDayTitle(i); // null if extra
				DayElement day = GetDayElement(i);
				if (day != null)
				{
					_selection.Add(i);
					day.Selected = true;
					if (title != null)
						title.Selected = true;
				}
			}

			// event
			if (_selection.Count > 0)
			{
				_schedule.UpdateSelectedInterval(start, end);
			}
		}
		#endregion

		#region keyboard stuff
		protected void ChangeSelection(TimeSpan increment)
		{
			if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0)
			{
				// resize
				DateTime start = _schedule.CurrentDate;
				DateTime end = _schedule.SelectionEnd.Add(increment);
				if (end == start)
				{
					end = increment.Ticks > 0 ? end.AddDays(1) : end.AddDays(-1);
				}
				else if (end < start && start <= _schedule.SelectionEnd)
				{
					end = end.AddDays(-1);
				}
				CheckDays(start, end);
			}
			else
			{
				DateTime start = _schedule.CurrentDate.Add(increment);
				CheckDays(start, start.AddDays(1));
			}
		}
		#endregion

		internal override void ClearSelection()
		{
			while (_selection.Count > 0)
			{
				DateTime i = _selection[0];
				DayTitle title = GetDayTitle(i);
				DayElement day = GetDayElement(i);
				if (day != null)
				{
					day.Selected = false;
					if (title != null)
						title.Selected = false;
				}
				_selection.RemoveAt(0);
			}
		}

		internal override void PositionAppointments()
		{
			if (_owner.IsInUpdate || _visibleDays.Count == 0)
				return;

			ClearSlotsAndAppHost(false);
			foreach (AppElement app in _appointments)
				_appHost.Add(app);

			Dictionary<Appointment, CoveredElementsList> coverElementsSlots = new Dictionary<Appointment, CoveredElementsList>();
			CoveredElementsList.CollectCoverElements(this, AppointmentFilterEnum.All, ref _visibleDays, ref coverElementsSlots);
			LayoutAppointments(coverElementsSlots);
			RefreshExtras();
			SetDirty(true);
		}

		private void LayoutAppointments(Dictionary<Appointment, CoveredElementsList> coverElementsSlots)
		{
			if (Bounds.Height == 0)
				return;

			// Where does the top line of the appointment start.
			int top = 0;
			foreach (CoveredElement day in _visibleDays.Values)
			{
				if (top == 0)
					top = day.Height;
			}
			// subtract the height of app.line := on top + at the bottom - border area
			top -= 10;

			// In the right-to-left mode, the items should be traversed in a descending order.
			bool isR2L = RightToLeft;

			for (int i = 0; i < _appointments.Count; i++)
			{
				AppElement appElement = _appointments[i];
				Appointment app = appElement.Appointment;

				// coverElementsSlots.Count can be 0.
				if (coverElementsSlots.ContainsKey(app))
				{
					// 1. find the slot that contains begining of the appointment, and the slot, that contains its end
					CoveredElement first = null;	// in final order - that in the left side
					CoveredElement last = null;		// in final order - that in the right side

					foreach (CoveredElement cell in coverElementsSlots[app])
					{
						if (cell.Contains(appElement))
						{
							if (first == null)	// we are checking from the Start of the app. - so contains this elem
								first = cell;
							last = cell;
						}
						else if (first != null)
						{
							// break cycle only if the first needed item was found 
							// (otherwise - essential data can be behind the visible area)
							break;
						}
					}

					// 2. define its left and right positions
					if (first != null)
					{
						// In r2l the appointment should be laid in the opposite direction.
						if (isR2L)
						{
							CoveredElement swap = first;
							first = last;
							last = swap;
						}

						GridRow row = first.GetParentOfType(typeof(GridRow)) as GridRow;

						int left = GetSlotLeft(first);
						int right = GetSlotLeft(last) + last.Width;

						// 3. Layout
						appElement.Left = left;
						appElement.Width = right - left;

						int lineHeight = _owner._appHeight;

						appElement.Top = lineHeight * appElement.LineNumber;	
						if (row != null)
							appElement.Top += row.Top + GetSlotTop(first);

						appElement.Height = lineHeight;
						appElement.SetDirty(true);
					}
				}
			}
		}

		private static int GetSlotLeft(CoveredElement slot)
		{
			int left = slot.Left;
			DockPanel panel = slot.GetParentOfType(typeof(DockPanel)) as DockPanel;
			if (panel != null)
				left += panel.Left;
			return left;
		}

		private static int GetSlotTop(CoveredElement slot)
		{
			int top = slot.Top;
			DockPanel panel = slot.GetParentOfType(typeof(DockPanel)) as DockPanel;
			if (panel != null)
				top += panel.Top;
			return top;
		}
	}
}
