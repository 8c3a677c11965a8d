/*
 * A single-line text box laid over an AppText to edit an appointment's subject in place. It opens
 * with the current subject, limited to 255 characters. Enter moves focus to the owner's parent,
 * and Escape restores the subject first. On losing focus it writes changed text to Subject, then
 * calls StopEdit and the owner's OnLostFocus so the owner removes it.
 */
using System;
using System.Windows.Forms;

using C1.Framework;

using C1.Schedule;

namespace C1.Win.Schedule.UI
{
	internal class AppointmentEditor : TextBoxElement
	{
		private AppText _owner;
		private Appointment _appointment;

		internal AppointmentEditor( AppText owner )
			: base()
		{
			this.TextBox.Multiline = false;
			this.TextBox.MaxLength = 255;
			this.TextBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
			this.Style = owner.Style.Hot;
			this._owner = owner;
			this._appointment = _owner.Appointment;
			this.Text = _appointment.Subject;
			this.Focusable = true;
			this.ShowFocusRectangle = false;
			this.SetFlags(ElementFlags.Editing, true);
		}

		private void TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				_owner.Parent.Focus();
			}
			else if (e.KeyCode == Keys.Escape)
			{
				Text = _appointment.Subject;
				_owner.Parent.Focus();
			}
		}

		public override void OnLostFocus(EventArgs e)
		{
			if (!Text.Equals(_appointment.Subject))
			{
				_appointment.Subject = Text;
			}
			this._owner.StopEdit();
			this._owner.OnLostFocus(e);
		}

		public override void OnGotFocus(EventArgs e)
		{
			this.TextBox.Focus();
			// Places the caret at the start with nothing selected.
			this.TextBox.Select(0, 0);
		}
	}
}
