/*
 * A MonthView day cell that holds appointment elements, shows selection by switching between two
 * styles, and tints its background with the busy status of an all-day or multi-day appointment.
 * CreateDayElement first raises the schedule's BeforeTimeFormat event so a handler can override
 * the day's background. Adding, removing or clearing appointments updates GotFocus subscriptions
 * and calls Refresh, which rebuilds the status-tinted styles and reapplies them through Selected.
 * With the arrow on, layout hides appointments whose line does not fit and shows the arrow; with
 * it off, Calculate sets the height from the lane count.
 */
using System;
using System.Drawing;
using C1.Framework;
using C1.Schedule;

namespace C1.Win.Schedule.UI
{
	// Represents day with appointments in MonthView

	internal class DayElement : CoveredElement
	{
		private BaseView _owner;
		private bool _selected;
		private Style _ordinal, _checked;	// general style
		/// <summary>
		/// Copies of _ordinal and _checked that Selected actually applies; they equal the base
		/// styles until Refresh finds a qualifying busy status.
		/// </summary>
		private Style _ordinalS, _checkedS;	// style with a status background
		private ArrowElement _arrow;

		internal static DayElement CreateDayElement(
			BaseView ownerView,
			ScheduleGroupItem group,
			Style ordinalDay,
			Style activeDay,
			DateTime day,
			bool highlightStatus,
			bool showArrow)
		{
			BeforeTimeFormatEventArgs e = new BeforeTimeFormatEventArgs(group, day, TimeSpan.FromDays(1), ownerView.Schedule.CalendarInfo.IsWorkingDay(day));
			ownerView.Schedule.OnBeforeTimeFormat(e);

			if (e.Background != System.Drawing.Color.Empty)
			{
				// Cloned so the background set by the handler changes only this day, not the
				// caller's style object.
				ordinalDay = ordinalDay.Clone();
				ordinalDay.BackColor = e.Background;
			}

			return new DayElement(ownerView, ordinalDay, activeDay, day, highlightStatus, showArrow);
		}

		private bool _highlightStatus = true;
		private bool _showArrow = true;

		private DayElement(BaseView ownerView, Style ordinalDay, Style activeDay, DateTime day, 
			bool highlightStatus, bool showArrow)
			: base(day, TimeSpan.FromDays(1))
		{
			_owner = ownerView;
			_highlightStatus = highlightStatus;
			_showArrow = showArrow;
			_ordinal = _ordinalS = ordinalDay;
			_checked = _checkedS = activeDay;
			Style = _ordinal;
			Style.HorizontalAlignment = C1.Framework.Alignment.TopRight;

			if (_showArrow)
			{
				_arrow = new ArrowElement(ownerView);
				Children.Add(_arrow);
				// Starts hidden; LayoutChildren shows it only when some appointment does not fit.
				_arrow.Visible = false;
			}
		}

		/// <summary>
		/// Gets or sets value indicating whether element is selected or not. Visual representation depends on value of Selected property. 
		/// </summary>
		internal override bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				// Using the S variants keeps any status tint when selection changes.
				_selected = value;

				if (value)
					Style = _checkedS;
				else
					Style = _ordinalS;
			}
		}
		internal override bool AddAppointment(AppElement app)
		{
			if (!base.AddAppointment(app))
                return false;
			// Focusing an appointment in this cell lets app_GotFocus select this day's range in
			// the grid.
			app.GotFocus += new EventHandler(app_GotFocus);
			Refresh();
			return true;
		}
		internal override void RemoveAppointment(AppElement app)
		{
			base.RemoveAppointment(app);
			app.GotFocus -= new EventHandler(app_GotFocus);
			Refresh();
		}
		internal override void ClearAppointments()
		{
			// Handlers are detached before the base clears the list, since afterwards the
			// appointments can no longer be reached.
			for (int i = Appointments.Count - 1; i >=0; i--)			
				Appointments[i].GotFocus -= new EventHandler(app_GotFocus);

			base.ClearAppointments();
			Refresh();
		}
		protected override void LayoutChildren(Graphics g)
		{
			// Off-screen cells skip layout, except when the owner is a DayView.
			if (!(_owner is DayView) && !_owner.Owner.IsInView(this))
				return;

			int appHeight = _owner._appHeight;

			if (_showArrow)
			{
				_arrow.Visible = false;

				int maxY = Height - _arrow.Height;


				// loop analyzes how many appointments element can contain and shows ones
				foreach (AppElement app in Appointments)
				{
					Point pos = ContentBounds.Location;
					pos.Offset(0, appHeight * app.LineNumber);

					if (pos.Y + appHeight < maxY)
					{
						app.Visible = true;
					}
					else
					{
						app.Visible = false;
						_arrow.Visible = true;
					}
				}

				// layout arrow, if needed
				if (_arrow.Visible)
				{
					// Left and Top only move the arrow: it lays out its glyph first, which nothing else does.
					_arrow.Layout(g);
					_arrow.Left = Width - 18;
					_arrow.Top = this.Height - Children[Children.Count - 1].Height - 4;
				}
			}
		}

		internal void Calculate()
		{
			// Cells with an arrow keep their height; only cells without one size themselves.
			if (_showArrow) return;

			// Example: _appHeight 20 and no lanes yields 2 lanes, so (20 + 2) * 2 = 44, raised to
			// DayHeaderHeight if that is larger.
			int lanes = (TotalLanes > 0) ? TotalLanes : 2;
			int newHeight = (_owner._appHeight + 2) * lanes;
			if (newHeight < DayView.DayHeaderHeight)
				newHeight = DayView.DayHeaderHeight;
			if (Height != newHeight)
				Height = newHeight;
			
		}

		protected override void AlignChildren(Graphics g)
		{
			if (!_owner.Owner.IsInView(this)) return;

			Size contentSize = ContentBounds.Size;

			// Visible children are widened to the content width, keeping their position and
			// height.
			if (contentSize.Height > 0 && contentSize.Width > 0)
			{
				// do *not* align last child (arrow)
				for (int i = 0; i < Children.Count - 1; i++)
				{
					Element child = Children[i];

					if (child.Visible)
					{
						Rectangle ar = child.Bounds;
						ar.Width = contentSize.Width;
						child.SetBounds(g, ar);
					}
				}
			}
		}

		private void app_GotFocus(object sender, EventArgs e)
		{
			// An already selected day skips the call to CheckDays.
			if (!Selected)
			{
				WeekMonthGrid wmg = (WeekMonthGrid)GetParentOfType(typeof(WeekMonthGrid));
				if (wmg != null)
				{
					wmg.CheckDays(Start, End);
				}
			}
		}

		/// <summary>
		/// Last status applied to the styles, so an unchanged status returns early without cloning
		/// again.
		/// </summary>
		Status _status = null;
		private void Refresh()
		{
			// find busy status, if any
			int count = Appointments.Count;
			for (int i = 0; i < count; i++)
			{
				AppElement app = Appointments[i];
				if (app != null)
				{
					Status st = app.Appointment.BusyStatus;

					// Only all-day or longer-than-a-day appointments tint the cell; the first
					// qualifying one in list order wins.
					if (app.Appointment.AllDayEvent || app.Appointment.Duration.TotalDays > 1)
					{
						if (st != null && st.StatusType != StatusTypeEnum.Free && st.Brush.Style != C1BrushStyleEnum.Empty)
						{
							if (_status == st) return;
							
							_status = st;

							if (_highlightStatus)
							{
								// apply highlighting of busy statuses
								_ordinalS = _ordinal.Clone();
								ScheduleTheme.CombineBackground(_ordinalS, st, false);

								_checkedS = _checked.Clone();
								ScheduleTheme.CombineBackground(_checkedS, st, false);

								// Running the setter again applies the newly built styles.
								Selected = Selected;
							}
							return;
						}
					}
				}
			}

			// ignore busy info
			_status = null;
			// No qualifying appointment was found, so the untinted base styles come back.
			if (_highlightStatus)
			{
				_ordinalS = _ordinal;
				_checkedS = _checked;

				Selected = Selected;
			}
		}
	}
}
