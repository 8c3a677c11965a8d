/*
 * Provides the base for views built from slot grids, holding the time ruler, the work-time-only
 * flag and the slots scrollbar. FillDays and the subclass's CheckDates fill _days and set
 * FirstDate to the earliest day. Every RefreshData re-arms _needScroll. The next
 * HandleInitialScrolling, which TimeLineView calls while aligning children, then scrolls once in
 * this order of preference: to a time saved before a time-scale change, to the first visible
 * appointment, or to the FirstVisibleTime setting. Subclasses call BeforeRefreshData at the start
 * of their refresh so that this saved time is read from the old grids before they are replaced.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.Framework;
using C1.Schedule;
using C1.Win.Schedule;

namespace C1.Win.Schedule.UI
{
	internal abstract class SlotsView : BaseView
	{
		internal TimeRulerBase _ruler;
		private bool _needScroll = true;
		/// <summary>
		/// DateTime.MinValue means no saved time is pending.
		/// </summary>
		private DateTime _firstTimeToScroll = DateTime.MinValue;
		private bool _showWorkTimeOnly;
		protected ScrollBarElement _slotsScroll;
		private bool _isInitialized;

		internal SlotsView(ScheduleView owner, DayCollection days)
			: base(owner, days)
		{
			((C1.Framework.ScrollableControl)owner).ScrollBars = System.Windows.Forms.ScrollBars.None;
			this._showWorkTimeOnly = owner.ShowWorkTimeOnly;
		}

		internal bool ShowWorkTimeOnly
		{
			get { return this._showWorkTimeOnly; }
			set
			{
				// Refreshes only on an actual change, with a full refresh.
				if (this._showWorkTimeOnly != value)
				{
					this._showWorkTimeOnly = value;
					this.RefreshData(true);
				}
			}
		}

		internal abstract bool UpdateScrollPosition(MouseEventArgs e);

		protected abstract void CheckDates(DateTime date);

		/// <summary>
		/// The negation of the scrollbar value: a bar moved 100 pixels along reads as -100, and
		/// setting -100 puts the bar back at 100.
		/// </summary>
		public int ScrollPosition
		{
			get
			{
				return -((ScrollBarElement)this._slotsScroll).Value;
			}
			set
			{
				((ScrollBarElement)this._slotsScroll).Value = -value;
			}
		}

		public Size ScrollSize
		{
			get
			{
				// Takes the first grid's content size and replaces one dimension with the view's
				// content bounds: the width for a DayView, the height otherwise.
				Size scrollSize = ((SlotsGrid)this.Grids[0]).ScrollSize;
				if (this is DayView)
					return new Size(this.ContentBounds.Width, scrollSize.Height);

				return new Size(scrollSize.Width, this.ContentBounds.Height);
			}
		}

		public Rectangle ScrollableRectangle
		{
			get
			{
				Rectangle scrollableRectangle = ((SlotsGrid)this.Grids[0]).ScrollableRectangle;
				if (this is DayView)
					return new Rectangle(scrollableRectangle.X, scrollableRectangle.Y, this.ContentBounds.Width, scrollableRectangle.Height);

				return new Rectangle(scrollableRectangle.X, scrollableRectangle.Y, scrollableRectangle.Width, this.ContentBounds.Height);
			}
		}

		protected void HandleInitialScrolling()
		{
			// Acts only once grids exist and the first has been given a height, because slot
			// rectangles are not known before that.
			if ((this._needScroll || !this._isInitialized) && (this.Grids.Count != 0 && this.Grids[0].Bounds.Height > 0))
			{
				// True for the time line, which scrolls horizontally and may also target all-day
				// or multi-day appointments.
				bool flag = this is TimeLineView;
				if (this._needScroll)
				{
					if (this._firstTimeToScroll != DateTime.MinValue)
					{
						// Scrolls to one minute before the last time and then to the saved time,
						// so the second call always moves back from the far end of the range.
						this.Grids[0].ScrollTimeIntoView(this.LastTime.AddMinutes(-1.0));
						this.Grids[0].ScrollTimeIntoView(this._firstTimeToScroll);
						this._firstTimeToScroll = DateTime.MinValue;
						this._needScroll = false;
						return;
					}
					// Stays armed until the view has been initialized once, so the fallback below
					// can still run.
					this._needScroll = !this._isInitialized;
					if (this.Schedule.Settings.AutoScrollToFirstAppointment && this._appointments.Count > 0)
					{
						// Sorted with AppElement.Compare, so the first visible appointment in that
						// order becomes the scroll target.
						this._appointments.Sort(new Comparison<AppElement>(AppElement.Compare));
						for(int i=0; i< this._appointments.Count; ++i) 
						{
							AppElement index1 = this._appointments[i];
							if (index1.Visible && (flag || !index1.Appointment.IsAllDayOrMultiDay))
							{
								this.Grids[0].ScrollTimeIntoView(index1.Appointment.Start);
								this._needScroll = false;
								this._isInitialized = true;
								return;
							}
						}
					}
				}
				if (!this._isInitialized && this._needScroll)
				{
					this._needScroll = false;
					// ScrollPosition is the negated offset. In right-to-left mode with a slots
					// width of 2000 and a target at left 450 with width 50, the position becomes
					// -1500.
					if (this.Schedule.Settings.FirstVisibleTime.TotalMinutes > 0.0)
					{
						Rectangle rectangle = ((SlotsGrid)this.Grids[0]).GetTimeRectangle(this.Schedule.Settings.FirstVisibleTime);
						if (flag)
						{
							if (this.RightToLeft)
							{
								this.ScrollPosition = -((SlotsGrid)this.Grids[0]).GetSlotsWidth() + rectangle.Left + rectangle.Width;
							}
							else
							{
								this.ScrollPosition = -rectangle.Left;
							}
						}
						else
						{
							this.ScrollPosition = -rectangle.Top;
						}
					}
					else
						this.ScrollTimeIntoView(null);
					// Initialization is marked on either branch.
					this._isInitialized = true;
				}
			}
		}

		/// <summary>
		/// Keeps only the dates within the calendar's first and last dates. For a DayView whose
		/// scale is under a day, it stops once DayCount reaches 14. If nothing is kept, the
		/// calendar's last date is used instead, so _days is never empty when FirstDate is read.
		/// </summary>
		protected void FillDays(DateTime[] dates)
		{
			this._days = new List<DateTime>();
			for(int i = 0; i < dates.Length; ++i)
			{
				DateTime index=dates[i];
				DateTime date = index.Date;
				if (date >= this._calendarInfo.FirstDate && date <= this._calendarInfo.LastDate)
				{
					this._days.Add(date);
					if (this.DayCount >= 14 && (this.TimeScale.TotalDays < 1.0 && this is DayView))
						break;
				}
			}
			if (this.DayCount == 0)
				this._days.Add(this._calendarInfo.LastDate);
			this._days.Sort();
			this.FirstDate = this._days[0];
		}

		internal virtual void ApplyScrollBarElementsStyles()
		{
			this.Owner.ScrollBarElementStyles.ApplyScrollBarElementStyles(this._slotsScroll, true);
		}

		internal override void RefreshData(bool full)
		{
			// Every refresh re-arms the one-time initial scroll.
			base.RefreshData(full);
			this._needScroll = true;
		}

		internal override void UpdateFirstDate()
		{
			this._ruler.Refresh();
		}

		internal override void ShowDates(DateTime[] dates)
		{
			this.FillDays(dates);
			this.RefreshData(false);
		}

		internal override void GoToDate(DateTime date, bool moveSelectionToDate)
		{
			date = date.Date;
			this.FirstDate = date;
			this.RefreshData(true);
			// Only when the target day is shown does the selection move. For each grid of a
			// selected group, the time of day of its first selected slot is added to the date
			// before Select is called.
			if (moveSelectionToDate && this._days.Contains(date))
				{
				for(int i = 0; i < this.Grids.Count; ++i)
				{
					SlotsGrid index = (SlotsGrid)this.Grids[i];
					if (index.ScheduleGroup.IsSelected)
					{
						if (index._selection.Count > 0)
							date = date.Add(index._selection[0].Start.TimeOfDay);
						index.Select(date, true);
					}
				}
			}
		}

		protected void BeforeRefreshData()
		{
			// Saves the first visible time only if a grid exists, its captured scale differs from
			// the view's, and the view has a height.
			if (this.Grids.Count > 0 && !((SlotsGrid)this.Grids[0]).TimeScale.Equals(this.TimeScale) && this.Bounds.Height > 0)
				this._firstTimeToScroll = this.GetFirstVisibleTime();
			this.Style.BackColor = ((Control)this.Schedule).BackColor;
			this.RightToLeft = ((Control)this.Owner).RightToLeft == System.Windows.Forms.RightToLeft.Yes;
		}

		/// <summary>
		/// Probes a point 5 pixels inside the top-left corner of the first grid, shifted by the
		/// scroll origin, and returns the start of the slot found there, or FirstDate if none.
		/// </summary>
		private DateTime GetFirstVisibleTime()
		{
			BaseGrid baseGrid = this.Grids[0];
			if (baseGrid != null)
			{
				Rectangle bounds = ((Element)baseGrid).GetBounds((Element)this);
				if (bounds.Width > 0 && bounds.Height > 0)
				{
					Point offset = new Point(bounds.Left + 5, bounds.Top + 5);
					offset.Offset(this.GetScrollOrigin());
					CoveredElement slotAtPoint = baseGrid.GetSlotAtPoint(offset) as CoveredElement;
					if (slotAtPoint != null)
						return slotAtPoint.Start;
				}
			}
			return this.FirstDate;
		}
	}
}
