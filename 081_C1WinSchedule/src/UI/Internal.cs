/*
 * Places appointment elements into parallel lanes within time slots, so overlapping appointments
 * in a schedule grid are drawn side by side. `CoveredElement` is a slot holding its appointment
 * elements sorted, together with a table of lanes marked free or busy. `CoveredElementsList`
 * groups the slots one appointment covers and picks a lane that is free in all of them.
 * `CollectCoverElements` builds those groups from the visible slots and writes the chosen lane
 * into each element's `LineNumber`. `AppHost` adds and removes appointment elements across every
 * visible slot, and resets lanes to -1.
 */
namespace C1.Win.Schedule.UI
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Schedule;
	using C1.Framework;


	/// <summary>
	/// Holds the slots one appointment spans, so a lane is chosen that is free across all of them.
	/// </summary>
	internal class CoveredElementsList: List<CoveredElement>
	{
		internal CoveredElementsList()
		{
		}
		/// <summary>
		/// Largest lane count among the slots, or -1 when the list is empty.
		/// </summary>
		internal int TotalLanes
		{
			get
			{
				int maxLines = -1;
				for (int i = 0; i < Count; i++)
				{
					int currentLines = this[i].TotalLanes;
					if (currentLines > maxLines)
						maxLines = currentLines;
				}
				return maxLines;
			}
		}
		
		/// <summary>
		/// Marks the chosen lane busy in every slot, so later appointments sharing any of these
		/// slots avoid it.
		/// </summary>
		int AddAppToFreeLane(Appointment app)
		{
			int freeLane = GetFreeLane(app);
			
			for (int i = 0; i < Count; i++)
			{
				this[i].SetBusyLane(freeLane);
			}
			return freeLane;
		}
		
		void AddLaneForApp(Appointment app)
		{
			int freeLane = GetFreeLane(app);
			for (int i = 0; i < Count; i++)
			{
				this[i].AddLane(freeLane);
			}
		}

		/// <summary>
		/// Scans lanes from 0 upward and returns the first one that no slot reports busy for `app`;
		/// if none is free, returns `TotalLanes`, which opens a new lane. Example: three lanes with
		/// lane 0 busy in one slot and lane 1 free everywhere gives 1.
		/// </summary>
		int GetFreeLane(Appointment app)
		{
			int freeLane = TotalLanes;
			for (int i = 0; i < freeLane; i++)
			{
				bool isFree = true;
				for (int j = 0; j < Count; j++)
				{
					if (this[j].IsBusyLane(i, app))
					{
						isFree = false;
						break;
					}
				}
				if (isFree)
				{
					freeLane = i;
					break;
				}
			}
			return freeLane;
		}

		/// <summary>
		/// Pads every slot to the largest lane count in the list; the count is decremented because
		/// `AddLane` takes the highest index. Example: slots with 2 and 4 lanes get `AddLane(3)`,
		/// leaving both with 4.
		/// </summary>
		void AdjustLanes()
		{
			int maxLanes = TotalLanes;

			if (maxLanes > 0)
			{
				int count = this.Count;
				maxLanes--;
				for (int i = 0; i < count; i++)
				{
					this[i].AddLane(maxLanes);
				}
			}
		}

		internal static void CollectCoverElements(
			BaseGrid grid, 
			AppointmentFilterEnum filter, 
			ref SortedList<DateTime, CoveredElement> visibleIntervals, 
			ref Dictionary<Appointment, CoveredElementsList> coverElements)
		{
			// Lanes are cleared first because every assignment below is rebuilt from scratch.
			foreach (CoveredElement slot in visibleIntervals.Values)
			{
				slot.ClearLanes();
				foreach (AppElement appElement in slot.Appointments)
				{
					Appointment app = appElement.Appointment;
					// Appointments shorter than a day are skipped under the `Event` filter, and
					// those a day or longer are skipped under the `Appointment` filter.
					if (app.Duration < TimeSpan.FromDays(1))
					{
						if (filter == AppointmentFilterEnum.Event)
							continue;
					}
					else
					{
						if (filter == AppointmentFilterEnum.Appointment)
							continue;
					}
					CoveredElementsList ced = null;
					if (!coverElements.ContainsKey(app))
					{
						ced = new CoveredElementsList();
						coverElements.Add(app, ced);
					}
					else
					{
						ced = coverElements[app];
					}
					if (!ced.Contains(slot))
					{
						ced.Add(slot);
					}
				}
			}
			CollectAndCountChunks(grid, ref coverElements);
		}
		/// <summary>
		/// dispatch appointment's elements to covered lanes
		/// </summary>
		private static void CollectAndCountChunks(
			BaseGrid grid,
			ref Dictionary<Appointment, CoveredElementsList> coverElements)
		{
			// Only appointments that have elements in the grid are placed in lanes; the others
			// keep their slot lists but receive no `LineNumber`.
			Dictionary<Appointment, List<AppElement>> chunks =
				new Dictionary<Appointment, List<AppElement>>();

			List<Appointment> apps =
				new List<Appointment>(coverElements.Keys);

			for (int i = 0; i < apps.Count; i ++)
			{
				Appointment app = apps[i];
				List<AppElement> elements = grid[app];
				if (elements != null && elements.Count > 0)
				{
					coverElements[app].AddLaneForApp(app);
					chunks.Add(app, elements);
				}
			}

			// All elements of one appointment share the same lane number, so its chunks line up
			// across slots.
			foreach (Appointment app in chunks.Keys)
			{
				int freeLane = coverElements[app].AddAppToFreeLane(app);
				foreach (AppElement element in chunks[app])
				{
					element.LineNumber = freeLane;
				}
			}
			// Slots are shared between lists, so a forward pass followed by a backward pass lets
			// lane counts raised by one list reach the slots of lists handled earlier.
			for (int i = 0; i < apps.Count; i++)
			{
				coverElements[apps[i]].AdjustLanes();
			}
			for (int i = apps.Count - 1; i >= 0; i--)
			{
				coverElements[apps[i]].AdjustLanes();
			}
		}
	}

	internal partial class AppHost: BasePanel
	{
		SortedList<DateTime, CoveredElement> _visibleSlots;
		List<AppElement> _appointments;

		public AppHost(SortedList<DateTime, CoveredElement> visibleSlots, List<AppElement> appointments)
		{
			this.Style = new C1.Framework.Style();
			this.Style.HorizontalAlignment = Alignment.Stretch;
			this.Style.VerticalAlignment = Alignment.Stretch;

			_appointments = appointments;
			_visibleSlots = visibleSlots;
		}
			
		/// <summary>
		/// Each visible slot decides for itself, in `AddAppointment`, whether the appointment
		/// overlaps it.
		/// </summary>
		public void Add(AppElement app)
		{
			if (!Children.Contains(app))
				Children.Add(app);

			foreach (CoveredElement slot in _visibleSlots.Values)
			{
				slot.AddAppointment(app);
			}
		}

		public void Remove(AppElement app)
		{
				Children.Remove(app);
				// -1 marks the element as having no lane until lanes are collected again.
				app.LineNumber = -1;
				foreach (CoveredElement slot in _visibleSlots.Values)
				{
					slot.RemoveAppointment(app);
				}
		}

		/// <summary>
		/// Always empties the slots and resets lanes; the elements are removed from `Children` only
		/// when `allChildren` is true.
		/// </summary>
		internal void Clear(bool allChildren)
		{
			foreach (CoveredElement slot in _visibleSlots.Values)
			{
				slot.ClearAppointments();
			}
			foreach (AppElement app in _appointments)
			{
				app.LineNumber = -1;
			}
			if (allChildren)
			{
				foreach (AppElement app in _appointments)
				{
					Children.Remove(app);
				}
			}
		}
	}

	internal class TimeSlot : CoveredElement
	{
		/// <summary>
		/// Clones the style only when a background color is given, so a shared style is never
		/// changed.
		/// </summary>
		internal static TimeSlot CreateTimeSlot(Color background, 
			C1.Framework.Style style, C1.Framework.Style selected, 
			DateTime start, TimeSpan duration)
		{
			if (background != Color.Empty)
			{
				style = style.Clone();
				style.BackColor = background;
			}
			return new TimeSlot(style, selected, start, duration);
		}

		private TimeSlot(C1.Framework.Style style, C1.Framework.Style selected,
			DateTime start, TimeSpan duration) : base(start, duration)
		{
			this._ordinalS = _ordinal = this.Style = style;
			_selected = selected;
		}

		/// <summary>
		/// Selection is tracked by reference: the slot is selected exactly when its current `Style`
		/// is the selected style.
		/// </summary>
		internal override bool Selected
		{
			get
			{
				return (Style == _selected);
			}
			set
			{
				if (value)
				{
					Style = _selected;
				}
				else
				{
					Style = _ordinalS;
				}
			}
		}

		/// <summary>
		/// `_ordinal` is the base style; `_ordinalS` is the unselected style actually shown, which
		/// carries the status background when a status is set.
		/// </summary>
		C1.Framework.Style _ordinal, _selected, _ordinalS;

		internal void SetStatus(Status status)
		{
			_status = status;
			if (status == null)
			{
				_ordinalS = _ordinal;
			}
			else
			{
				C1.Framework.Style changedStyle = _ordinal.Clone();
				ScheduleTheme.CombineBackground(changedStyle, status, true);
				_ordinalS = changedStyle;
			}
			// Reapplies the current selection state so an unselected slot switches to the new
			// status style at once.
			Selected = Selected;
		}
		
		/// <summary>
		/// A lane counts as busy only if the base table marks it busy and another element in this
		/// slot on that lane overlaps `app`'s element here in time; when `app` has no element in
		/// this slot, the lane is free.
		/// </summary>
		internal override bool IsBusyLane(int laneNumber, Appointment app)
		{
			if (base.IsBusyLane(laneNumber, app))
			{
				AppElement checkAppElement = null;
				foreach (AppElement appElement in this.Appointments)
				{
					if (appElement.Appointment == app)
					{
						checkAppElement = appElement;
						break;
					}
				}
				if (checkAppElement != null)
				{
					foreach (AppElement appElement in this.Appointments)
					{
						if (appElement != checkAppElement &&
							appElement.LineNumber == laneNumber &&
							appElement.End > checkAppElement.Start &&
							appElement.Start < checkAppElement.End)
							return true;
					}
				}
			}
			return false;
		}
	}

	internal abstract class CoveredElement : C1.Framework.BasePanel
	{
		List<AppElement> _appointments;
		SortedList<int, int> _lanes = new SortedList<int, int>();
		/// <summary>
		/// `DateTime.MinValue` in `_end` means the end has not been computed yet; `End` fills it in
		/// on first use.
		/// </summary>
		DateTime _start, _end = DateTime.MinValue;
		TimeSpan _duration;

		internal abstract bool Selected
		{
			get;
			set;
		}

		internal CoveredElement(DateTime start, TimeSpan duration)
		{
			_start = start;
			_duration = duration;
			_appointments = new List<AppElement>();

			this.HitTestable = true;
			this.Focusable = true;
			this.ShowFocusRectangle = false;
		}

		internal DateTime Start
		{
			get
			{
				return _start;
			}
		}

		internal TimeSpan Duration
		{
			get { return _duration; }
		}

		internal DateTime End
		{
			get
			{
				if (_end == DateTime.MinValue)
				{
					_end = _start.Add(_duration);
				}
				return _end;
			}
		}


		internal List<AppElement> Appointments { get { return _appointments; } }

		/// <summary>
		/// Rejects duplicates and appointments outside the slot, then inserts the rest in
		/// `AppElement.Compare` order. A zero-length appointment starting exactly at the slot start
		/// is still accepted. Lanes are cleared because they no longer match the contents.
		/// </summary>
		internal virtual bool AddAppointment(AppElement app)
		{
			if (_appointments.Contains(app))
				return false;

			bool ended = ((app.Start != app.End) && (app.End <= _start));
			ended = ended || (app.End < _start);
			ended = ended || (app.Start >= this.End);
			if (ended)
				return false;

			ClearLanes();

			int count = _appointments.Count;
			for (int i = 0; i < count; i++)
			{
				if (AppElement.Compare(app, _appointments[i]) <= 0)
				{
					_appointments.Insert(i, app);
					return true;
				}
			}
			_appointments.Add(app);
			return true;
		}

		internal virtual void RemoveAppointment(AppElement app)
		{
			if (_appointments.Contains(app))
			{
				ClearLanes();

				_appointments.Remove(app);
			}
		}

		internal virtual void ClearAppointments()
		{
			_appointments.Clear();
			ClearLanes();
		}

		internal bool Contains(AppElement app)
		{
			return _appointments.Contains(app);
		}

		protected C1.Schedule.Status _status;

		public C1.Schedule.Status Status
		{
			get { return _status; }
		}

		internal void ClearLanes()
		{
			_lanes.Clear();
		}

		/// <summary>
		/// Lanes up to `laneNumber` are created on demand, so asking about a new lane reports it
		/// free (0) rather than throwing.
		/// </summary>
		internal virtual bool IsBusyLane(int laneNumber, Appointment app)
		{
			if (!_lanes.ContainsKey(laneNumber))
				AddLane(laneNumber);

			return (_lanes[laneNumber] == 1);
		}

		internal void SetBusyLane(int number)
		{
			if (!_lanes.ContainsKey(number))
				AddLane(number);
			_lanes[number] = 1;
		}

		internal void AddLane()
		{
			_lanes.Add(_lanes.Count, 0);
		}

		/// <summary>
		/// Extends the table so that index `number` exists; when it already does, nothing is added.
		/// </summary>
		internal void AddLane(int number)
		{
			for (int i = _lanes.Count; i <= number; i++)
			{
				_lanes.Add(i, 0);
			}
		}

		internal int TotalLanes
		{
			get
			{
				return _lanes.Count;
			}
		}

		public override void OnDoubleClick(EventArgs e)
		{
			// A slot spanning exactly one whole day from midnight creates an all-day event; any
			// other slot creates an ordinary appointment.
			if (_duration.TotalDays == 1 && _start.TimeOfDay == TimeSpan.Zero)
				((ScheduleView)(this.HostControl)).Schedule.CreateAllDayEvent();
			else
				((ScheduleView)(this.HostControl)).Schedule.CreateAppointment();
			base.OnDoubleClick(e);
		}

		#region mouse events
		public override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				((ScheduleView)(this.HostControl)).Schedule.CreateDefaultAppointment(
					_duration.TotalDays == 1 && _start.TimeOfDay == TimeSpan.Zero);
				e.Handled = true;
			}
			else
			{
				// Keys other than Enter are passed to the enclosing grid, which handles
				// navigation.
				BasePanel pnl = (BasePanel)this.GetParentOfType(typeof(BaseGrid));
				pnl.OnKeyDown(e);
			}
			base.OnKeyDown(e);
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			BasePanel pnl = (BasePanel)this.GetParentOfType(typeof(BaseGrid));
			pnl.OnMouseDown(e);
			base.OnMouseDown(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// Only left-button releases are passed on to the enclosing grid.
			if (e.Button == MouseButtons.Left)
			{
				BasePanel pnl = (BasePanel)this.GetParentOfType(typeof(BaseGrid));
				pnl.OnMouseUp(e);
			}
			base.OnMouseUp(e);
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				BasePanel pnl = (BasePanel)this.GetParentOfType(typeof(BaseGrid));
				pnl.OnMouseUp(e);
			}
			base.OnMouseMove(e);
		}
		#endregion
	}

}
