/*
 * Shows a dialog of due reminders for a C1Schedule and lets the user open, dismiss or snooze them.
 * The constructor gathers the active reminders from the schedule's reminder collection. It also
 * subscribes to that collection's snooze, change and remove events and to appointment changes.
 * Initialize must then be called to fill the list and either show or hide the form. Reminders that
 * become due later enter through ReminderFire, and every removal goes through RemoveReminder,
 * which keeps _reminders, the list items and the selection in step. While the form is visible, a
 * 15-second timer rewrites each item's due-in text from TimeTo, and a user close only hides the
 * form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.Schedule.Localization;
using C1.Schedule;
using System.Media;


namespace C1.Win.Schedule.Forms
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  [C1.Win.Localization.EndUserLocalizeOptions]
  class ReminderForm : Form
  {
		/// <summary>
		/// Reminders currently shown; each has a list item whose Tag holds it, and AddReminder and
		/// RemoveReminder update both together so the selection index math in RemoveReminder stays
		/// valid.
		/// </summary>
		internal List<Reminder> _reminders;
		/// <summary>
		/// Collection whose events are subscribed in the constructor and unsubscribed in Dispose;
		/// stays null for the parameterless constructor.
		/// </summary>
		ReminderCollection _collection;
		#region Control variables

		System.ComponentModel.IContainer components;
		TimeSpanPicker cmbReminder;
		private System.Windows.Forms.Button btnSnooze;
		private System.Windows.Forms.Button btnDismiss;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.Button btnDismissAll;
		private System.Windows.Forms.Label lblSnooze;
		[C1.Win.Localization.EndUserLocalizeOptions(true)]
		private System.Windows.Forms.Label lblSubject;
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.Label lblLocation;
		[C1.Win.Localization.EndUserLocalizeOptions(true)]
		private System.Windows.Forms.Label lblStartValue;
		[C1.Win.Localization.EndUserLocalizeOptions(true)]
		private System.Windows.Forms.Label lblLocationValue;
		private System.Windows.Forms.ListView lstReminders;
		private System.Windows.Forms.ColumnHeader colSubject;
		private System.Windows.Forms.ColumnHeader colTime;
		private System.Windows.Forms.Timer timerRefresh;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ContextMenuStrip _cntMenu;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		#endregion

		#region Constructor
		[C1.Win.Localization.EndUserLocalizeOptions(true)]
		C1Schedule _schedule;
    /// <summary>
    /// Only active reminders are copied here; their list items are not created until Initialize
    /// runs.
    /// </summary>
    public ReminderForm(C1Schedule schedule)
    {
      _schedule = schedule;
      Owner = _schedule.ParentForm;
      RightToLeft = _schedule.RightToLeft;
      _collection = _schedule.DataStorage.Reminders;
      _reminders = new List<Reminder>();

      foreach (C1.Schedule.Reminder reminder in _collection)
      {
        if (reminder.IsActive)
        {
          _reminders.Add(reminder);
        }
      }

      // Snooze, change and remove all simply drop the reminder from this form, which keeps the
      // dialog in step with changes made elsewhere.
      _collection.ReminderSnooze += new EventHandler<ReminderEventArgs>(_collection_ReminderSnooze);
      _collection.ReminderChange += new EventHandler<ReminderEventArgs>(_collection_ReminderChange);
      _collection.ReminderRemove += new EventHandler<ReminderEventArgs>(_collection_ReminderRemove);
      _schedule.AppointmentChanged += new EventHandler<AppointmentEventArgs>(_schedule_AppointmentChanged);
      InitializeComponent();
      // Runs after InitializeComponent because localizing needs the controls to exist.
      C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, GetType(), _schedule.CalendarInfo.CultureInfo);
      lblSubject.Font = new Font(Font, FontStyle.Bold);
      cmbReminder.Culture = _schedule.CalendarInfo.CultureInfo;
      // Entry 0 of the picker is the default snooze interval, also restored on every selection
      // change.
      cmbReminder.Initialize(false);
      cmbReminder.SelectedIndex = 0;
      // KeyPreview lets cnt_KeyPress see Escape before the focused control does.
      KeyPreview = true;
    }

    /// <summary>
    /// Leaves _schedule and _collection null and subscribes to nothing, so VisibleChanged never
    /// starts the timer and Dispose skips unsubscribing.
    /// </summary>
    internal ReminderForm()
    {
      InitializeComponent();
      C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, GetType());
      lblSubject.Font = new Font(Font, FontStyle.Bold);
      cmbReminder.Initialize(false);
      cmbReminder.SelectedIndex = 0;
      KeyPreview = true;
    }

    /// <summary>
    /// Please call this methods after Initialize of Schedule control.
    /// </summary>
    public void Initialize()
		{
			// Forces the window handle so InvokeRequired and Invoke in AddReminder and
			// RemoveReminder can marshal calls even before the form is first shown.
			CreateHandle();
			foreach (Reminder reminder in _reminders)
			{
        // The due-in column starts empty; Show raises VisibleChanged, which runs timerRefresh_Tick
        // to fill it.
        ListViewItem item = new ListViewItem(new string[] { reminder.Caption, "" });
				item.Tag = reminder;
				lstReminders.Items.Add(item);
			}
			if (_reminders.Count > 0)
			{
				// Called directly with null arguments to set the title and detail labels, since no
				// selection event has fired yet.
				lstReminders_SelectedIndexChanged(null, null);
				Show();
        timerRefresh.Enabled = true;
			}
			else
				Hide();
		}
		#endregion

		#region Context menu methods

		private void _cntMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The menu's only entry acts on the selection, so the menu is suppressed when nothing
			// is selected.
			if (lstReminders.SelectedIndices.Count == 0)
				e.Cancel = true;
		}

		/// <summary>
		/// Shared by the context menu, the Open button and list double-click; opens an
		/// AppointmentForm for each selected reminder's appointment, but only while the schedule is
		/// enabled and allows appointment editing.
		/// </summary>
		void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (!_schedule.Enabled || (_schedule.EditOptions & EditOptions.AllowAppointmentEdit) == 0)
				return;

			foreach (ListViewItem item in lstReminders.SelectedItems)
			{
				Reminder reminder = (Reminder)item.Tag;

				// Skip appointments whose edit form is already open; that form gets activated instead
				if (_schedule.ActivateOpenedAppointmentForm(reminder.ParentAppointment))
					continue;

				// A false result vetoes showing this appointment; the other selected ones still
				// open.
				if (!_schedule.OnBeforeAppointmentShow(_schedule, reminder.ParentAppointment))
					continue;

        Control control = new AppointmentForm(_schedule, reminder.ParentAppointment);
        control.Show();
        control.BringToFront();
      }
		}

		#endregion

		#region Reminder events and other methods

		void _collection_ReminderRemove(object sender, ReminderEventArgs e)
		{
			RemoveReminder(e.Reminder);
		}

		void _collection_ReminderChange(object sender, ReminderEventArgs e)
		{
			RemoveReminder(e.Reminder);
		}

		void _collection_ReminderSnooze(object sender, ReminderEventArgs e)
		{
			RemoveReminder(e.Reminder);
		}

		/// <summary>
		/// Entry point for reminders that become due after construction; AddReminder handles
		/// threading, duplicates and showing the form.
		/// </summary>
		internal void ReminderFire(Reminder reminder)
		{
			AddReminder(reminder);
		}
		#endregion

		#region Remove\Add reminders
		private delegate bool _removeDelegate(Reminder reminder);
		/// <summary>
		/// Returns true when the reminder was shown and is now removed, false when it was not in
		/// _reminders, so repeat calls for the same reminder do nothing. Off the UI thread the call
		/// is rerun there through Invoke and its result returned.
		/// </summary>
		private bool RemoveReminder(Reminder reminder)
		{
			if (InvokeRequired)
				return (bool)Invoke(new _removeDelegate(RemoveReminder), new object[] { reminder });

			if (_reminders.Contains(reminder))
			{
				// Remembers the first selected position, or 0, so that a neighbouring item can be
				// selected after removal.
				int index = lstReminders.SelectedItems.Count > 0 ? lstReminders.SelectedIndices[0] : 0;

        foreach (ListViewItem item in lstReminders.Items)
				{
					if (item.Tag == reminder)
					{
						lstReminders.Items.Remove(item);
						break;
					}
				}
				_reminders.Remove(reminder);

				// With nothing left the form hides, which stops the timer through VisibleChanged.
				if (_reminders.Count > 0)
				{
					// Selecting an item raises SelectedIndexChanged, which refreshes everything;
					// if other items stay selected, only the title count needs refreshing.
					if (lstReminders.SelectedItems.Count == 0)
					{
						// Clamps to the new last index: with three items and the third selected,
						// index 2 becomes 1, selecting the new last item; removing the second
						// instead selects the former third at index 1.
						index = index > _reminders.Count - 1 ? _reminders.Count - 1 : index;
						lstReminders.Items[index].Selected = true;
					}
					else
						RefreshText();
				}
				else
					Hide();
				return true;
			}
			return false;
		}

		private delegate void _addDelegate(Reminder reminder);
		/// <summary>
		/// Adds a newly due reminder at the top of the list, plays its sound and shows the form; a
		/// reminder already listed is not re-added but the form is still shown. Marshals to the UI
		/// thread like RemoveReminder.
		/// </summary>
		private void AddReminder(Reminder reminder)
		{
			if (InvokeRequired)
			{
				Invoke(new _addDelegate(AddReminder), new object[] { reminder });
				return;
			}

			if (!_reminders.Contains(reminder))
			{
				_reminders.Add(reminder);
        ListViewItem item = new ListViewItem(new string[] { reminder.Caption, "" });
				item.Tag = reminder;
				lstReminders.Items.Insert(0, item);

				// Fills the due-in text now instead of waiting up to 15 seconds for the timer.
				item.SubItems[1].Text = TimeTo(reminder);

				if (reminder.ParentAppointment.ReminderPlaySound)
				{
					// A custom sound plays only when the appointment overrides the default, names
					// a non-empty path and that file exists; otherwise, with sound enabled, the
					// system Exclamation sound plays.
					if (reminder.ParentAppointment.ReminderOverrideDefault && reminder.ParentAppointment.ReminderSoundFile.Length > 0 && File.Exists(reminder.ParentAppointment.ReminderSoundFile))
					{
						try
						{
							SoundPlayer player = new SoundPlayer(reminder.ParentAppointment.ReminderSoundFile);
							player.Play();
						}
						catch
						{
							// If the custom file cannot be loaded or played, a SoundPlayer without
							// a file is played instead.
							new SoundPlayer().Play();
						}
					}
					else
					{
						SystemSounds.Exclamation.Play();
					}
				}
				// Selecting the new item raises SelectedIndexChanged, which updates the title and
				// labels; with an existing selection only the title count changes.
				if (lstReminders.SelectedItems.Count == 0)
					item.Selected = true;
				else
					RefreshText();
			}
			Show();
		}
		#endregion

		#region Button clicks

		private void btnDismissAll_Click(object sender, EventArgs e)
		{
			// Each pass removes _reminders[0] through RemoveReminder, so the list shrinks until
			// empty. Removal precedes Dismiss so that any collection event raised by Dismiss finds
			// the reminder gone and RemoveReminder returns false.
			while (_reminders.Count > 0)
			{
				Reminder reminder = _reminders[0];
				RemoveReminder(reminder);
				reminder.Dismiss();
			}
		}

		private void btnDismiss_Click(object sender, EventArgs e)
		{
			if (lstReminders.SelectedItems.Count > 0)
			{
				// Tags are copied first because RemoveReminder deletes list items, which would
				// change SelectedItems while it is being enumerated.
				List<Reminder> reminders = new List<Reminder>();

        foreach (ListViewItem item in lstReminders.SelectedItems)
				{
					reminders.Add((Reminder)item.Tag);
				}

				foreach (Reminder reminder in reminders)
				{
					RemoveReminder(reminder);
					reminder.Dismiss();
				}
			}
		}

		private void btnSnooze_Click(object sender, EventArgs e)
		{
      if (lstReminders.SelectedItems.Count > 0)
      {
        // Validation runs only when something is selected; an invalid entry shows a localized
        // warning naming the typed text and refocuses the picker without snoozing anything.
        if (!cmbReminder.Validate(false))
        {
          MessageBox.Show(string.Format(Strings.Reminder.Item("InvalidTime", _schedule.CalendarInfo.CultureInfo), cmbReminder.Text),
                        System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          cmbReminder.Focus();
          return;
        }
      }


      if (lstReminders.SelectedItems.Count > 0)
      {
        // Read once so every selected reminder is snoozed by the same span; items are copied
        // before removal as in Dismiss.
        TimeSpan interval = cmbReminder.SelectedInterval;
        List<Reminder> reminders = new List<Reminder>();

        foreach (ListViewItem item in lstReminders.SelectedItems)
        {
          reminders.Add((Reminder)item.Tag);
        }

        foreach (Reminder reminder in reminders)
        {
          RemoveReminder(reminder);
          reminder.Snooze(interval);
        }

			}
		}
		#endregion

		#region Others reminders methods

		/// <summary>
		/// Uses the RemindersNumber format with the count when more than one reminder is shown;
		/// otherwise uses the OneReminder text, also at zero.
		/// </summary>
		private void RefreshText()
		{
			if (_reminders.Count > 1)
				Text = string.Format(Strings.Reminder.Item("RemindersNumber", _schedule.CalendarInfo.CultureInfo), _reminders.Count);
			else
				Text = Strings.Reminder.Item("OneReminder", _schedule.CalendarInfo.CultureInfo);
		}

		/// <summary>
		/// Also called directly with null arguments from Initialize and
		/// _schedule_AppointmentChanged. A selection enables the buttons. One selected item shows
		/// that reminder's subject, start and location; zero or several show the selected count
		/// instead.
		/// </summary>
		private void lstReminders_SelectedIndexChanged(object sender, EventArgs e)
		{
			RefreshText();
			if (lstReminders.SelectedItems.Count != 0)
			{
				btnSnooze.NotifyDefault(true);
				btnDismissAll.Enabled = btnDismiss.Enabled = btnSnooze.Enabled = btnOpen.Enabled = cmbReminder.Enabled = true;
			}

      if (lstReminders.SelectedItems.Count == 1)
			{
				Reminder reminder = (Reminder)lstReminders.SelectedItems[0].Tag;
				// Long texts are cut to 32 characters plus "...", so a 40-character caption shows
				// its first 32 characters followed by the ellipsis.
				if (reminder.Caption.Length > 32)
					lblSubject.Text = reminder.Caption.Substring(0, 32) + "...";
				else
					lblSubject.Text = reminder.Caption;

				// Start is shown as date then time, each using the schedule's format strings and
				// culture.
				lblStartValue.Text = reminder.ParentAppointment.Start.ToString(_schedule.CalendarInfo.DateFormatString, _schedule.CalendarInfo.CultureInfo) + " " +
					reminder.ParentAppointment.Start.ToString(_schedule.CalendarInfo.TimeFormatString, _schedule.CalendarInfo.CultureInfo);

				// The Location caption hides for an empty location, while its value label stays
				// visible with empty text.
				lblLocation.Visible = !String.IsNullOrEmpty(reminder.ParentAppointment.Location);

				if (reminder.ParentAppointment.Location.Length > 32)
					lblLocationValue.Text = reminder.ParentAppointment.Location.Substring(0, 32) + "...";
				else
					lblLocationValue.Text = reminder.ParentAppointment.Location;

				lblStartValue.Visible = true;
				lblLocationValue.Visible = true;
				lblStart.Visible = true;

				lstReminders.Select();
			}
			else
			{
				lblSubject.Text = string.Format(Strings.Reminder.Item("SelectedRemindersNumber", _schedule.CalendarInfo.CultureInfo), lstReminders.SelectedIndices.Count);
				lblStartValue.Visible = false;
				lblLocationValue.Visible = false;
				lblStart.Visible = false;
				lblLocation.Visible = false;
			}
			// Every selection change resets the snooze interval to the picker's first entry.
			cmbReminder.SelectedIndex = 0;
		}

		/// <summary>
		/// A user close only hides the form, so the instance, its subscriptions and its list
		/// survive for later reminders; other close reasons proceed normally.
		/// </summary>
		private void ReminderForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
		}

		/// <summary>
		/// Showing the form refreshes the due-in texts at once and starts the timer; hiding stops
		/// it. The _schedule check keeps an instance built without a schedule from starting it.
		/// </summary>
		private void ReminderForm_VisibleChanged(object sender, EventArgs e)
		{
      if (Visible && _schedule != null)
			{
        timerRefresh_Tick(null, null);
        timerRefresh.Enabled = true;
			}
			else
				timerRefresh.Enabled = false;
		}

		/// <summary>
		/// Rewrites column 1 of every item from TimeTo; runs every 15000 ms while visible.
		/// </summary>
		private void timerRefresh_Tick(object sender, EventArgs e)
		{
			for (int i = 0; i < lstReminders.Items.Count; i++)
			{
        ListViewItem item = lstReminders.Items[i];
				item.SubItems[1].Text = TimeTo((Reminder)item.Tag);
			}
		}

		/// <summary>
		/// Matches the changed appointment's Reminder to each item's Tag by reference, then updates
		/// the subject text and reruns the selection handler so the detail labels show the new
		/// values.
		/// </summary>
		void _schedule_AppointmentChanged(object sender, AppointmentEventArgs e)
		{
			for (int i = 0; i < lstReminders.Items.Count; i++)
			{
        ListViewItem item = lstReminders.Items[i];
				if (e.Appointment.Reminder == item.Tag)
				{
					item.SubItems[0].Text = ((Reminder)item.Tag).Caption;
					lstReminders_SelectedIndexChanged(null, null);
				}
			}
		}
		#endregion

		#region Keys Processing
		/// <summary>
		/// Also attached to the list's KeyPress; Enter acts as a Snooze click, and Escape hides the
		/// form when AppointmentForm.CanCloseForm allows it for the picker.
		/// </summary>
		private void cmbReminder_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Enter)
				btnSnooze.PerformClick();
			else if (e.KeyChar == (char)Keys.Escape)
			{
				if (AppointmentForm.CanCloseForm(cmbReminder))
					Hide();
			}
		}

		/// <summary>
		/// Reached first because of KeyPreview; Escape hides the form if CanCloseForm allows it for
		/// whichever control has focus.
		/// </summary>
		private void cnt_KeyPress(object sender, KeyPressEventArgs e)
		{
			Control focused = AppointmentForm.GetFocusedControl();
			if (e.KeyChar == (char)Keys.Escape)
			{
				if (AppointmentForm.CanCloseForm(focused))
					Hide();
			}
		}
		#endregion

		#region Methods for display time

		/// <summary>
		/// Builds the due-in text in the largest unit that fits, whole days, then hours, then
		/// minutes, truncated by the int casts. Example: with a start of 10:00:00 and a current
		/// time of 09:58:00, the target is 10:00:57 and the delta is 2 min 57 s, so count is 2 and
		/// the NMinutes format receives 2.
		/// </summary>
		private string TimeTo(Reminder reminder)
		{
			bool isExpired = false;
			TimeSpan delta;
			DateTime utcNow = DateTime.UtcNow.ToLocalTime();
			DateTime utcStart = reminder.ParentAppointment.Start.AddSeconds(57);
			int count = 0;
			if (utcStart < utcNow)
			{
				// Once the target has passed, the span is measured from Start itself and the
				// overdue strings are used: a start of 10:00 and a current time of 12:30 give 2 h
				// 30 min, so NHoursOverdue receives 2.
				delta = utcNow - reminder.ParentAppointment.Start;
				isExpired = true;
			}
			else
				delta = utcStart - utcNow;

			string result = "";
			// With a start of 10:00:00 and a current time of 10:00:30, the target 10:00:57 is
			// still ahead by 27 s, so the Now text is returned.
			if (delta <= TimeSpan.FromSeconds(57))
			{
				result = Strings.Reminder.Item("Now", _schedule.CalendarInfo.CultureInfo);
			}
			else
			{
				count = (int)delta.TotalDays;
				if (count > 0)
				{
					if (isExpired)
						result = count == 1 ? Strings.Reminder.Item("OneDayOverdue", _schedule.CalendarInfo.CultureInfo) :
															Strings.Reminder.Item("NDaysOverdue", _schedule.CalendarInfo.CultureInfo);
					else
						result = count == 1 ? Strings.TimeSpanStrings.Item("OneDay", _schedule.CalendarInfo.CultureInfo) :
															Strings.TimeSpanStrings.Item("NDays", _schedule.CalendarInfo.CultureInfo);
				}
				else
				{
					count = (int)delta.TotalHours;
					if (count > 0)
					{
						if (isExpired)
							result = count == 1 ? Strings.Reminder.Item("OneHourOverdue", _schedule.CalendarInfo.CultureInfo) :
																Strings.Reminder.Item("NHoursOverdue", _schedule.CalendarInfo.CultureInfo);
						else
							result = count == 1 ? Strings.TimeSpanStrings.Item("OneHour", _schedule.CalendarInfo.CultureInfo) :
																Strings.TimeSpanStrings.Item("NHours", _schedule.CalendarInfo.CultureInfo);
					}
					else
					{
						count = (int)delta.TotalMinutes;
						if (count > 0)
						{
							if (isExpired)
								result = count == 1 ? Strings.Reminder.Item("OneMinuteOverdue", _schedule.CalendarInfo.CultureInfo) :
																	Strings.Reminder.Item("NMinutesOverdue", _schedule.CalendarInfo.CultureInfo);
							else
								result = count == 1 ? Strings.TimeSpanStrings.Item("OneMinute", _schedule.CalendarInfo.CultureInfo) :
																	Strings.TimeSpanStrings.Item("NMinutes", _schedule.CalendarInfo.CultureInfo);
						}
					}
				}
			}
			// Texts containing {0} get the count formatted in; all others are returned as looked
			// up.
			if (result.Contains("{0}"))
				result = string.Format(result, count);

			return result;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Unsubscribes from the schedule and collection so they no longer reference this form,
		/// then clears the list and disposes the designer components. The guard skips this when
		/// there is no schedule or container, or once the form is disposed. Removing with new
		/// delegate instances works because delegates compare equal by target and method.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null && _schedule != null && !IsDisposed)
				{
					_schedule.AppointmentChanged -= new EventHandler<AppointmentEventArgs>(_schedule_AppointmentChanged);
					_collection.ReminderSnooze -= new EventHandler<ReminderEventArgs>(_collection_ReminderSnooze);
					_collection.ReminderChange -= new EventHandler<ReminderEventArgs>(_collection_ReminderChange);
					_collection.ReminderRemove -= new EventHandler<ReminderEventArgs>(_collection_ReminderRemove);
					_collection = null;
					_reminders.Clear();
					_reminders = null;
					components.Dispose();
					Owner = null;
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer file methods

		/// <summary>
		/// Besides building the controls, routes the Open button and list double-click to
		/// openToolStripMenuItem_Click and the list's KeyPress to cmbReminder_KeyPress, and sets
		/// the refresh timer to 15000 ms.
		/// </summary>
		private void InitializeComponent()
		{
			this.RightToLeftLayout = true;
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReminderForm));
			this.btnSnooze = new System.Windows.Forms.Button();
			this.btnDismiss = new System.Windows.Forms.Button();
			this.btnOpen = new System.Windows.Forms.Button();
			this.btnDismissAll = new System.Windows.Forms.Button();
			this.lblSnooze = new System.Windows.Forms.Label();
			this.lblSubject = new System.Windows.Forms.Label();
			this.lblStart = new System.Windows.Forms.Label();
			this.lblLocation = new System.Windows.Forms.Label();
			this.lblStartValue = new System.Windows.Forms.Label();
			this.lblLocationValue = new System.Windows.Forms.Label();
			this.lstReminders = new System.Windows.Forms.ListView();
			this.colSubject = new System.Windows.Forms.ColumnHeader();
			this.colTime = new System.Windows.Forms.ColumnHeader();
			this._cntMenu = new ContextMenuStrip(this.components);
			this.openToolStripMenuItem = new ToolStripMenuItem();
			this.timerRefresh = new System.Windows.Forms.Timer(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cmbReminder = new TimeSpanPicker();
			this._cntMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnSnooze
			// 
			this.btnSnooze.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSnooze.AutoSize = true;
			this.btnSnooze.Location = new System.Drawing.Point(455, 334);
			this.btnSnooze.Margin = new System.Windows.Forms.Padding(4);
			this.btnSnooze.Name = "btnSnooze";
			this.btnSnooze.Size = new System.Drawing.Size(112, 25);
			this.btnSnooze.TabIndex = 6;
			this.btnSnooze.Text = "&Snooze";
			this.btnSnooze.UseVisualStyleBackColor = true;
			this.btnSnooze.Click += new System.EventHandler(this.btnSnooze_Click);
			// 
			// btnDismiss
			// 
			this.btnDismiss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDismiss.AutoSize = true;
			this.btnDismiss.Location = new System.Drawing.Point(455, 281);
			this.btnDismiss.Margin = new System.Windows.Forms.Padding(4);
			this.btnDismiss.Name = "btnDismiss";
			this.btnDismiss.Size = new System.Drawing.Size(112, 25);
			this.btnDismiss.TabIndex = 3;
			this.btnDismiss.Text = "&Dismiss";
			this.btnDismiss.UseVisualStyleBackColor = true;
			this.btnDismiss.Click += new System.EventHandler(this.btnDismiss_Click);
			// 
			// btnOpen
			// 
			this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOpen.AutoSize = true;
			this.btnOpen.Location = new System.Drawing.Point(335, 281);
			this.btnOpen.Margin = new System.Windows.Forms.Padding(4);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(112, 25);
			this.btnOpen.TabIndex = 2;
			this.btnOpen.Text = "&Open Item";
			this.btnOpen.UseVisualStyleBackColor = true;
			this.btnOpen.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
			// 
			// btnDismissAll
			// 
			this.btnDismissAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDismissAll.AutoSize = true;
			this.btnDismissAll.Location = new System.Drawing.Point(14, 281);
			this.btnDismissAll.Margin = new System.Windows.Forms.Padding(4);
			this.btnDismissAll.Name = "btnDismissAll";
			this.btnDismissAll.Size = new System.Drawing.Size(112, 25);
			this.btnDismissAll.TabIndex = 1;
			this.btnDismissAll.Text = "Dismiss &All";
			this.btnDismissAll.UseVisualStyleBackColor = true;
			this.btnDismissAll.Click += new System.EventHandler(this.btnDismissAll_Click);
			// 
			// lblSnooze
			// 
			this.lblSnooze.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblSnooze.AutoSize = true;
			this.lblSnooze.Location = new System.Drawing.Point(10, 316);
			this.lblSnooze.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblSnooze.Name = "lblSnooze";
			this.lblSnooze.Size = new System.Drawing.Size(185, 13);
			this.lblSnooze.TabIndex = 4;
			this.lblSnooze.Text = "Click Snooze to be reminded again in:";
			// 
			// lblSubject
			// 
			this.lblSubject.AutoSize = true;
			this.lblSubject.Location = new System.Drawing.Point(40, 15);
			this.lblSubject.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblSubject.Name = "lblSubject";
			this.lblSubject.Size = new System.Drawing.Size(51, 13);
			this.lblSubject.TabIndex = 7;
			this.lblSubject.Text = "Meet Joe";
			// 
			// lblStart
			// 
			this.lblStart.AutoSize = true;
			this.lblStart.Location = new System.Drawing.Point(40, 44);
			this.lblStart.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(58, 13);
			this.lblStart.TabIndex = 8;
			this.lblStart.Text = "Start time:";
			// 
			// lblLocation
			// 
			this.lblLocation.AutoSize = true;
			this.lblLocation.Location = new System.Drawing.Point(40, 75);
			this.lblLocation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblLocation.Name = "lblLocation";
			this.lblLocation.Size = new System.Drawing.Size(51, 13);
			this.lblLocation.TabIndex = 9;
			this.lblLocation.Text = "Location:";
			// 
			// lblStartValue
			// 
			this.lblStartValue.AutoSize = true;
			this.lblStartValue.Location = new System.Drawing.Point(112, 44);
			this.lblStartValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblStartValue.Name = "lblStartValue";
			this.lblStartValue.Size = new System.Drawing.Size(52, 13);
			this.lblStartValue.TabIndex = 10;
			this.lblStartValue.Text = "12:00 am";
			// 
			// lblLocationValue
			// 
			this.lblLocationValue.AutoSize = true;
			this.lblLocationValue.Location = new System.Drawing.Point(112, 75);
			this.lblLocationValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblLocationValue.Name = "lblLocationValue";
			this.lblLocationValue.Size = new System.Drawing.Size(36, 13);
			this.lblLocationValue.TabIndex = 11;
			this.lblLocationValue.Text = "Office";
			// 
			// lstReminders
			// 
			this.lstReminders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
			this.lstReminders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSubject,
            this.colTime});
			this.lstReminders.ContextMenuStrip = this._cntMenu;
			this.lstReminders.FullRowSelect = true;
			this.lstReminders.HideSelection = false;
			this.lstReminders.Location = new System.Drawing.Point(14, 106);
			this.lstReminders.Margin = new System.Windows.Forms.Padding(4);
			this.lstReminders.Name = "lstReminders";
			this.lstReminders.Size = new System.Drawing.Size(553, 166);
			this.lstReminders.TabIndex = 0;
			this.lstReminders.UseCompatibleStateImageBehavior = false;
			this.lstReminders.View = System.Windows.Forms.View.Details;
			this.lstReminders.SelectedIndexChanged += new System.EventHandler(this.lstReminders_SelectedIndexChanged);
			this.lstReminders.DoubleClick += new System.EventHandler(this.openToolStripMenuItem_Click);
			this.lstReminders.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbReminder_KeyPress);
			// 
			// colSubject
			// 
			this.colSubject.Text = "Subject";
			this.colSubject.Width = 275;
			// 
			// colTime
			// 
			this.colTime.Text = "Due in";
			this.colTime.Width = 206;
			// 
			// _cntMenu
			// 
			this._cntMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem});
			this._cntMenu.Name = "_cntMenu";
			this._cntMenu.ShowImageMargin = false;
			this._cntMenu.ShowItemToolTips = false;
			this._cntMenu.Size = new System.Drawing.Size(88, 28);
			this._cntMenu.Opening += new System.ComponentModel.CancelEventHandler(this._cntMenu_Opening);
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Size = new System.Drawing.Size(87, 24);
			this.openToolStripMenuItem.Text = "&Open";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
			// 
			// timerRefresh
			// 
			this.timerRefresh.Interval = 15000;
			this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBox1.Image = global::C1.Win.Schedule.Properties.Resources.appSubjectImage;
			this.pictureBox1.Location = new System.Drawing.Point(14, 14);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 18);
			this.pictureBox1.TabIndex = 13;
			this.pictureBox1.TabStop = false;
			// 
			// cmbReminder
			// 
			this.cmbReminder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmbReminder.Location = new System.Drawing.Point(14, 336);
			this.cmbReminder.Margin = new System.Windows.Forms.Padding(4);
			this.cmbReminder.Name = "cmbReminder";
			this.cmbReminder.Size = new System.Drawing.Size(364, 21);
			this.cmbReminder.TabIndex = 5;
			this.cmbReminder.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbReminder_KeyPress);
			// 
			// ReminderForm
			// 
			this.ClientSize = new System.Drawing.Size(581, 374);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lstReminders);
			this.Controls.Add(this.lblLocationValue);
			this.Controls.Add(this.lblStartValue);
			this.Controls.Add(this.lblLocation);
			this.Controls.Add(this.lblStart);
			this.Controls.Add(this.lblSubject);
			this.Controls.Add(this.cmbReminder);
			this.Controls.Add(this.lblSnooze);
			this.Controls.Add(this.btnDismissAll);
			this.Controls.Add(this.btnOpen);
			this.Controls.Add(this.btnDismiss);
			this.Controls.Add(this.btnSnooze);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::C1.Win.Schedule.Properties.Resources.bell;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.Name = "ReminderForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reminder";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReminderForm_FormClosing);
			this.VisibleChanged += new System.EventHandler(this.ReminderForm_VisibleChanged);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cnt_KeyPress);
			this._cntMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.PerformLayout();

		}

		#endregion
	}
}
