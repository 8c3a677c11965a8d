/*
 * An 8-pixel strip on an appointment element that forwards clicks, key presses and mouse events to
 * its AppElement. It shows a SizeAll cursor when the host allows dragging, so presses and drags on
 * it reach the owner's mouse handlers.
 */
using System;
using System.Windows.Forms;

using C1.Framework;

using C1.Schedule;

namespace C1.Win.Schedule.UI
{
	internal class AppointmentStatus : TextElement
	{
		private AppElement _owner;

		internal AppointmentStatus(AppElement owner) : base()
		{
			this._owner = owner;
			this.Style = new C1.Framework.Style();
			if (_owner.Owner.Owner.AllowDrag)
			{
				this.Style.Cursor = Cursors.SizeAll;
			}
			this.Text = " ";
			this.Width = 8;
			this.ShowFocusRectangle = false;
			this.Focusable = true;
			this.HitTestable = true;
		}

		public override void OnLostFocus(EventArgs e)
		{
			BaseView sv = _owner.Owner;
			// Deselects the appointment when its view is focused and the right button is not held;
			// unlike AppointmentBorder, it does not check whether focus stayed within the
			// appointment.
			if (sv != null && sv.Focused && (Control.MouseButtons != MouseButtons.Right))
			{
				sv.SelectAppointment(_owner, false);
			}
		}

		public override void OnClick(EventArgs e)
		{
			_owner.OnClick(e);
		}

		public override void OnDoubleClick(EventArgs e)
		{
			_owner.OnDoubleClick(e);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			_owner.OnKeyDown(e);
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			_owner.OnMouseDown(e);
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			_owner.OnMouseMove(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			_owner.OnMouseUp(e);
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			_owner.OnKeyPress(e);
		}
	}
}
