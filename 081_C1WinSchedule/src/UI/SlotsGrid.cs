/*
 * Provides the shared base for grids that show one schedule group as a run of time slots across a
 * list of days. Visible slots are kept in a list sorted by slot start time, and a scrollable panel
 * holds the slot elements. Mouse presses are hit-tested through the owning view and handed to the
 * subclass's selection hooks. Time lookups scan the slot keys for the slot whose interval from its
 * start up to start plus the time scale holds the time. The scroll helpers pass the element found,
 * or its rectangle, to the slots panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Schedule;

namespace C1.Win.Schedule.UI
{
	internal abstract class SlotsGrid : BaseGrid
	{
		protected IList<DateTime> _days;
		protected TimeRulerBase _ruler;
		/// <summary>
		/// Taken from the owner at construction and never updated, so SlotsView.BeforeRefreshData
		/// can compare it with the view's current scale to detect a scale change.
		/// </summary>
		private TimeSpan _timeScale;
		/// <summary>
		/// Sorted by slot start, so LastTime reads the last key and every lookup below meets the
		/// earliest matching slot first.
		/// </summary>
		protected SortedList<DateTime, CoveredElement> _visibleSlots = new SortedList<DateTime, CoveredElement>();
		protected ScrollablePanel _slotsPanel = new ScrollablePanel();
		/// <summary>
		/// GetLastSelectedInterval reads the last entry of this list, and SlotsView.GoToDate reads
		/// the time of day of the first entry.
		/// </summary>
		internal List<TimeSlot> _selection = new List<TimeSlot>();

		internal SlotsGrid(BaseView owner, IList<DateTime> days, TimeRulerBase ruler, ScheduleGroupItem ownerGroup, int rows, int cols)
			: base(owner, rows, cols, ownerGroup)
		{
			this._timeScale = owner.TimeScale;
			this._ruler = ruler;
			this._days = days;
			this.Focusable = true;
			this.HitTestable = true;
			this.ShowFocusRectangle = false;
		}

		internal TimeSpan TimeScale
		{
			get { return this._timeScale; }
		}

		internal DateTime LastTime
		{
			get
			{
				// Needs at least one visible slot: with none, the index is -1 and the keys indexer
				// throws.
				IList<DateTime> keys = this._visibleSlots.Keys;
				return keys[keys.Count - 1];
			}
		}

		internal abstract void Select(DateTime dateTime, bool next);

		internal abstract void StartMouseSelection(CoveredElement coveredElement, MouseButtons button);

		internal abstract void ContinueMouseSelection(CoveredElement coveredElement, MouseButtons button);

		public override void OnMouseDown(MouseEventArgs e)
		{
			Point location = e.Location;
			CoveredElement coveredElement = ((Element)this._owner).HitTest(location) as CoveredElement;
			this.StartMouseSelection(coveredElement, e.Button);
			base.OnMouseDown(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// Only a right-button release continues the selection, and only when this grid's group
			// is selected and the view reports this same grid under the pointer.
			if (e.Button == System.Windows.Forms.MouseButtons.Right && this.ScheduleGroup.IsSelected)
			{
				Point location = e.Location;
				BaseGrid selectedGrid = this._owner.GetSelectedGrid(location);
				if (selectedGrid != null && selectedGrid == this)
				{
					CoveredElement coveredElement = ((Element)this._owner).HitTest(location) as CoveredElement;
					this.ContinueMouseSelection(coveredElement, e.Button);
				}
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// In work-time-only mode, hides appointments that fall wholly outside working hours on the
		/// given date. For a normal day such as 9:00 to 18:00, an appointment from 7:00 to 8:30
		/// ends at or before the day start and is hidden.
		/// </summary>
		protected virtual bool IsViewAppointment(Appointment app, DateTime date)
		{
			if (this._ruler.ShowWorkTimeOnly)
			{
				if (this._ci.StartDayTime < this._ci.EndDayTime)
				{
					if ((app.End.Date == date && app.End.TimeOfDay <= this._ci.StartDayTime) || 
						(app.Start.Date == date && app.Start.TimeOfDay >= this._ci.EndDayTime))
						return false;
				}
				else if (app.End.Date == date 
					&& app.End.TimeOfDay < this._ci.StartDayTime 
					&& app.Start.Date == date 
					&& app.Start.TimeOfDay >= this._ci.EndDayTime)
					return false;
			}
			return true;
		}

		internal override DateTime? GetLastSelectedInterval()
		{
			if (this._selection.Count > 0)
				return new DateTime?(this._selection[this._selection.Count - 1].Start);
			// With nothing selected, an empty DateTime? is returned.
			return new DateTime?();
		}

		internal void ClearSelectedSlots()
		{
			// Each slot's Selected flag is cleared before the slot leaves the list, so no slot
			// keeps Selected set after the call.
			while (this._selection.Count > 0)
			{
				this._selection[0].Selected = false;
				this._selection.RemoveAt(0);
			}
		}

		internal int GetSlotsWidth()
		{
			return ((Element)this._slotsPanel).Width;
		}

		internal Rectangle GetTimeRectangle(TimeSpan time)
		{
			CoveredElement timeUi = this.GetTimeUI(time);
			if (timeUi != null)
				return ((Element)timeUi).GetBounds((Element)this._slotsPanel);
			return Rectangle.Empty;
		}

		/// <summary>
		/// Compares only the time of day, so with several days the slot from the earliest day wins.
		/// For example, with a 30-minute scale, 9:45 matches the slot keyed 9:30.
		/// </summary>
		internal virtual CoveredElement GetTimeUI(TimeSpan time)
		{
			TimeSpan timeScale = this._ci.TimeScale;
			foreach (DateTime t in (IEnumerable<DateTime>)this._visibleSlots.Keys)
			{
				TimeSpan timeOfDay = t.TimeOfDay;
				if (time >= timeOfDay && time < timeOfDay.Add(timeScale))
					return this._visibleSlots[t];
			}
			return (CoveredElement)null;
		}

		/// <summary>
		/// Same scan as GetTimeUI but on the full date and time, so it picks the slot of one
		/// specific day.
		/// </summary>
		internal virtual CoveredElement GetDateTimeUI(DateTime time)
		{
			TimeSpan timeScale = this._ci.TimeScale;
			foreach (DateTime t in (IEnumerable<DateTime>)this._visibleSlots.Keys)
			{
				if (time >= t && time < t.Add(timeScale))
					return this._visibleSlots[t];
			}
			return (CoveredElement)null;
		}

		internal override void ScrollTimeIntoView(DateTime time)
		{
			// Lays out first when dirty, so the scan runs over current slots; with no host control
			// this step is skipped. If no slot contains the time, nothing scrolls.
			if (this.IsDirty && this.HostControl != null)
				this.Layout();
			TimeSpan timeScale = this._ci.TimeScale;
			foreach (DateTime t in (IEnumerable<DateTime>)this._visibleSlots.Keys)
			{
				if (time >= t && time < t.Add(timeScale))
				{
					this._slotsPanel.ScrollIntoView((Element)this._visibleSlots[t]);
					break;
				}
			}
		}

		internal override void EnsureVisibleTime(TimeSpan time)
		{
			// When no slot matches, Rectangle.Empty is what reaches ScrollIntoView.
			Rectangle timeRectangle = this.GetTimeRectangle(time);
			this._slotsPanel.ScrollIntoView(timeRectangle);
		}

		internal void SetSlotsScrollPosition(Point point)
		{
			this._slotsPanel.ScrollPosition = point;
		}

		public Size ScrollSize
		{
			get
			{
				return this._slotsPanel.ContentElement.Size;
			}
		}

		public Rectangle ScrollableRectangle
		{
			get
			{
				return this._slotsPanel.ContentBounds;
			}
		}
	}
}
