/*
 * Thin grips at an appointment's start or end that resize it by mouse. Mouse down records the
 * point. A move of more than 5 px, with a button held and the host control focused, starts a drag,
 * which opens an edit on the appointment and notifies the view. During the drag, each valid
 * position moves the start or end and refreshes the appointment, and a ScrollTimer may keep
 * scrolling. Mouse up or a missing left button ends the drag through FinishDragging, where
 * BeforeAppointmentResize decides between commit and rollback; Escape always rolls back.
 * AppointmentBorderVertical uses a SizeWE cursor and moves the end without an offset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;

using C1.Schedule;

namespace C1.Win.Schedule.UI
{
	internal class AppointmentBorder : TextElement, IDisposable
	{
		/// <summary>
		/// True for the start grip, so ApplyDrag moves the start; otherwise it moves the end.
		/// </summary>
		protected bool _first;
		private Style _sSelect;
		protected AppElement _owner;
		private Point _ptDown;
		/// <summary>
		/// True only during a drag; OnMouseMove and OnMouseUp branch on it.
		/// </summary>
		protected bool _changing;
		protected BaseView _view;
		protected ScheduleView _host;
		/// <summary>
		/// Created lazily during a drag and disposed by ClearDragging or Dispose.
		/// </summary>
		protected System.Windows.Forms.Timer _timer;
 		private System.Windows.Forms.Cursor _dragCursor;

		/// <summary>
		/// The public form uses the SizeNS cursor; the vertical subclass passes its own.
		/// </summary>
		internal AppointmentBorder(AppElement owner, bool first) : this(owner, first, System.Windows.Forms.Cursors.SizeNS) {}
		protected Style _hiddenStyle = new Style();

		protected AppointmentBorder(AppElement owner, bool first, System.Windows.Forms.Cursor dragCursor) : base()
		{
			this.Text = " ";
			this._changing = false;
			this._owner = owner;
			this._view = owner.Owner;
			this._host = _view.Owner;
			this._first = first;
			// Both styles are transparent, so Selected only swaps styles; the drag cursor is set
			// only when the host allows dragging.
			this.Style = _hiddenStyle;
			this._sSelect = new Style();
			_hiddenStyle.BackColor = _sSelect.BackColor = Color.Transparent;
			this.Height = 2;
			if (_view.Owner.AllowDrag)
			{
				this._hiddenStyle.Cursor = _sSelect.Cursor = _dragCursor = dragCursor;
			}
			this.ShowFocusRectangle = false;
			this.Focusable = true;
			this.HitTestable = true;
		}

		internal bool Selected
		{
			get
			{
				return this.Style.Equals(_sSelect);
			}
			set
			{
				if (value)
				{
					this.Style = _sSelect;
				}
				else
				{
					this.Style = _hiddenStyle;
				}
			}
		}

		internal C1.Framework.Style StyleSelected
		{
			get
			{
				return _sSelect;
			}
		}

		public override void OnGotFocus(EventArgs e)
		{
			this._owner.OnGotFocus(e);
		}

		public override void OnClick(EventArgs e)
		{
			this._owner.OnClick(e);
		}

		public override void OnDoubleClick(EventArgs e)
		{
			this._owner.OnDoubleClick(e);
		}

		public override void OnLostFocus(EventArgs e)
		{
			// Deselects only when the view is focused, focus has left this appointment, and the
			// right button is not held.
			if ((this._view.Focused && !this._view.IsInFocus(this._owner)) && (Control.MouseButtons != MouseButtons.Right))
			{
				this._view.SelectAppointment(this._owner, false);
			}
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			this._owner.OnKeyDown(e);
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			this._ptDown = new Point(e.X, e.Y);
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			if (_changing)
			{
				// A drag with the left button no longer down is finished as if it were released.
				if (e.Button != MouseButtons.Left)
				{
					FinishDragging();
					return;
				}
				// Invalid points are ignored, so the appointment keeps its last valid size.
				Point pt = _view.GetLocation(e.Location);
				if (_view.IsResizePointValid(pt, _owner))
				{
					UpdateScrollPosition(e);
					ApplyDrag(pt);
					this.Focus();
				}
			}
			else if (this.HostControl != null && this.HostControl.Focused && Control.MouseButtons != MouseButtons.None &&
				(Math.Abs(e.X - _ptDown.X) + Math.Abs(e.Y - _ptDown.Y) > 5))
			{
				StartDragging();
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// The release point is applied when valid before the drag is finished.
			if (!_changing) return;
			Point pt = _view.GetLocation(e.Location);
			if (_view.IsResizePointValid(pt, _owner))
			{
				ApplyDrag(pt);
			}

			FinishDragging();
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			// Character 27 is Escape.
			if (e.KeyChar == (char)27)
			{
				CancelDragging();
			} 
		}

		/// <summary>
		/// Updates the drag cursor and, while the mouse pointer is inside the ScrollableRectangle, the scroll position.
		/// </summary>
		/// <param name="e"></param>
		private void UpdateScrollPosition(MouseEventArgs e)
		{
			Rectangle sr = _host.ScrollableRectangle;

            // set cursor only inside the schedule
            bool forbid = e.X > sr.Right || e.X < sr.X || e.Y > sr.Bottom || e.Y < sr.Y;
            // Keeps the original outside test, so the all-day-area exception can change the cursor
            // but never causes scrolling.
            bool outside = forbid;
            if (forbid && _view is DayView && _owner.Horizontal && _view.Schedule.ShowAllDayArea &&
                _view.IsResizePointValid(_view.GetLocation(e.Location), _owner))
            {
                // allow vertical drag to all-day-area
                forbid = false;
            }
            _host.Cursor = forbid ? Cursors.No : _sSelect.Cursor;

            // to scroll or not to scroll
            if (outside) return;

            // The timer is created only once, the first time the SlotsView reports a scroll, and
            // is then reused.
            if (_view is SlotsView && ((SlotsView)_view).UpdateScrollPosition(e))
            {
                _timer = _timer ?? new ScrollTimer(this);
            }
		}

		protected virtual void ApplyDrag(Point location)
		{
			if (_first) {
				_view.MoveStart(_owner.Appointment, location);
			} else {
				// The end is moved using a point 3 px below the pointer; the vertical subclass
				// passes the point unchanged.
				_view.MoveEnd(_owner.Appointment, new Point(location.X, location.Y + 3));
			}
			_view.RefreshAppointment(_owner.Appointment);
		}

		private void StartDragging()
		{
			// When AllowDrag is off the grip never starts a drag. BeginEdit opens an edit that
			// FinishDragging or CancelDragging later closes.
			if (!_host.AllowDrag) return;
			_changing = true;
			_owner.Drag = true;
			_owner.Appointment.BeginEdit();
			_view.StartResizeAppointment(_owner.Appointment, _first);
		}

		protected void FinishDragging()
		{
			// Cursor and timer are reset before the resize event runs, and _changing is cleared
			// before the edit is committed or rolled back.
			ClearDragging();
			CancelAppointmentEventArgs e = new CancelAppointmentEventArgs( _owner.Appointment );
			_owner.Owner.Schedule.OnBeforeAppointmentResize( this, e );
			_changing = false;
			if( e.Cancel )
			{
				_owner.Appointment.CancelEdit();
				_view.RefreshAppointment(_owner.Appointment);
			}
			else
			{
				_owner.Appointment.EndEdit();
			}
			_view.FinishResizeAppointment();
		}

		internal void ClearDragging()
		{
			_changing = false;
			_owner.Drag = false;
			_host.Cursor = null;
            DisposeTimer();
		}

		protected void DisposeTimer()
		{
			if (_timer != null)
			{
                _timer.Dispose();
				_timer = null;
			}
		}

		protected void CancelDragging()
		{
			ClearDragging();
			_owner.Appointment.CancelEdit();
			_view.RefreshAppointment(_owner.Appointment);
			_view.FinishResizeAppointment();
		}

		internal void ContinueDragging() {
			// Restores the drag state only while the left button is held; it calls neither
			// BeginEdit nor StartResizeAppointment.
			if (!_host.AllowDrag || (System.Windows.Forms.Control.MouseButtons != MouseButtons.Left)) return;
			this._changing = true;
			this._host.Cursor = _dragCursor;
			this._owner.Drag = true;
			this.Focus();
			this._timer = this._timer ?? new ScrollTimer(this);
		}

		#region IDisposable Members

		public void Dispose()
		{
			DisposeTimer();
			GC.SuppressFinalize(this);
		}

		#endregion
	}

	internal class AppointmentBorderVertical : AppointmentBorder
	{
		internal AppointmentBorderVertical(AppElement owner, bool first) : 
			base (owner, first, System.Windows.Forms.Cursors.SizeWE)
		{
			this.Width = 3;
			this.Height = -1;
		}

		protected override void ApplyDrag(Point location)
		{
			if (_first) {
				_view.MoveStart(_owner.Appointment, location);
			} else {
				_view.MoveEnd(_owner.Appointment, location);
			}
			_view.RefreshAppointment(_owner.Appointment);
		}
	}
}
