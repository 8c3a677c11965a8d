using System;
#if !GRAPECITY
using System.Drawing;
using C1.Framework;
using C1.Schedule;
using System.Windows.Forms;
#else
using System.Drawing;
using GrapeCity.Framework;
using GrapeCity.Schedule;
using System.Windows.Forms;
#endif

#if GRAPECITY
namespace GrapeCity.Win.Schedule.UI
#else
namespace C1.Win.Schedule.UI
#endif
{
	internal class WeekGrid : WeekMonthGrid
	{
		internal WeekGrid(BaseView owner, DayCollection days, DateTime firstDate, DateTime lastDate, ScheduleGroupItem ownerGroup)
			: base (owner, days, firstDate, 1, 1, ownerGroup) // two rows: header + week
		{
			if (_days.Count == 0)
				return;
			
			this.FixedRowsNumber = 1;

			TitleOrdinal = _palette.WeekDayHeader.Clone();
			TitleSelected = _palette.WeekDayHeaderSelected.Clone();

			_slotsGrid = new UniformGrid((((lastDate - firstDate).Days + 1) / 7) * 3, 2); // rows, cols

			_appHost.Children.Add(_slotsGrid);

			this[1, 1].Element = _appHost; // misnomer, but we do not use the week container otherwise
	
			int row = 0;
			while (firstDate <= lastDate)
			{
				_slotsGrid[row, 0].Element = DayCell.CreateWeekCell(this, firstDate, false, _ci.CultureInfo);
				firstDate = firstDate.AddDays(1);
				_slotsGrid[row, 1].Element = DayCell.CreateWeekCell(this, firstDate, false, _ci.CultureInfo);
				firstDate = firstDate.AddDays(1);
				row++;
				_slotsGrid[row, 0].Element = DayCell.CreateWeekCell(this, firstDate, false, _ci.CultureInfo);
				firstDate = firstDate.AddDays(1);
				_slotsGrid[row, 1].Element = DayCell.CreateWeekCell(this, firstDate, false, _ci.CultureInfo);
				firstDate = firstDate.AddDays(1);
				row++;
				_slotsGrid[row, 0].Element = DayCell.CreateWeekCell(this, firstDate, false, _ci.CultureInfo);
				firstDate = firstDate.AddDays(1);
				_slotsGrid[row, 1].Element = DayCell.CreateWeekCell(this, firstDate, true, _ci.CultureInfo); // extra day

				firstDate = firstDate.AddDays(2);
				row++;
			}

			FillVisibleIntervals();

			_owner.Children.Add(this);
			CreateExtras();

			if (_schedule.SelectedGroupItem == null)
			{
				ScheduleGroup.IsSelected = true;
			}
			if (ScheduleGroup.IsSelected)
			{
				CheckDays(_schedule.CurrentDate, _schedule.SelectionEnd);
			}
		}

		protected override DayElement GetDayElement(DateTime time)
		{
			if (time.Date < _firstDate)
				return null;
			int w = (time.Date - _firstDate).Days / 7; // week index
			if (w * 3 < 0 || w * 3 + 3 > _slotsGrid.Rows.Count)
				return null;

			int d = ((int)(time).DayOfWeek - (int)_ci.WeekStart + 7) % 7; // 0..6
			if (d < 6)
			{
				// [0]-title, [1]-day element
				return (DayElement)_slotsGrid[w*3+d/2%3, d%2].Element.Children[1];
			}

			// the cell shared with the extra day: [2]-title, [3]-day element
			return (DayElement)_slotsGrid[w*3+2, 1].Element.Children[3];
		}

		protected override DayTitle GetDayTitle(DateTime time)
		{
			if (time.Date < _firstDate)
				return null;
			int w = (time.Date - _firstDate).Days / 7; // week index
			if (w * 3 < 0 || w * 3 + 3 > _slotsGrid.Rows.Count)
				return null;

			int d = ((int)(time).DayOfWeek - (int)_ci.WeekStart + 7) % 7; // 0..6
			if (d < 6)
			{
				// [0]-title, [1]-day element
				return (DayTitle)_slotsGrid[w*3+d/2%3, d%2].Element.Children[0];
			}

			// the cell shared with the extra day: [2]-title, [3]-day element
			return (DayTitle)_slotsGrid[w*3+2, 1].Element.Children[2];
		}

		internal override Element GetSlotAtPoint(Point location)
		{
			// translate into coordinates relative to the slots grid
			location = new Point(location.X - Left- this._slotsGrid.Left, 
								location.Y - Parent.Top - this.Rows[this.FixedRowsNumber].Top - _slotsGrid.Top);

			return GetSlot(location); 
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			TimeSpan change = new TimeSpan();
			switch(e.KeyCode)
			{
				case Keys.Left:
					change = RightToLeft ? TimeSpan.FromDays(1) : TimeSpan.FromDays(-1);
					break;
				case Keys.Up:
					change = TimeSpan.FromDays(-1);
					break;
				case Keys.Right:
					change = RightToLeft ? TimeSpan.FromDays(-1) : TimeSpan.FromDays(1);
					break;
				case Keys.Down:
					change = TimeSpan.FromDays(1);
					break;
				case Keys.PageDown:
					change = TimeSpan.FromDays(7);
					break;
				case Keys.PageUp:
					change = TimeSpan.FromDays(-7);
					break;
			}
			if(change.Ticks != 0)
			{
				ChangeSelection(change);
				e.Handled = true;
				_owner.ScrollTimeIntoView(null);
			}

		}

		internal override void ScrollTimeIntoView(DateTime time)
		{
			int position = GetValidPosition(time);
			_owner.Owner.ScrollPosition = new Point(0, -position);
			_owner.UpdateFirstDate();
		}

		internal override AppElement CreateAppointmentElement(Appointment app, DateTime start, DateTime end)
		{
			AppElement aapp = new AppElement(_owner, app, true, true, _theme.ShowEndTimeWeekView, start, end);
			_appointments.Add(aapp);
			SetDirty(true);
			return aapp;
		}
	}
}
