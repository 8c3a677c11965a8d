/*
 * Edits one appointment in a dialog. New appointments are edited in place and attached to the
 * storage's appointment collection, while existing ones are edited as a copy, with the original
 * kept in _initialAppointment. OnLoad calls Initialize, which pushes the appointment's values into
 * the controls and then wires the date and time handlers; those handlers keep start, end and
 * _duration consistent under the _changing guard. Save, print, preview and export all first call
 * SetAppointment, which runs CheckTimes and then writes the control values back into the working
 * appointment. Save then copies that working appointment into the original, lets the schedule veto
 * the save, ends the edit and adds a new appointment to the collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Schedule;
using C1.Win.Schedule.Localization;
using SmartAssembly.Attributes;
using C1.Win.Localization;

namespace C1.Win.Schedule.Forms
{
	/// <summary>
	/// Appointment edit form.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[EndUserLocalizeOptions]
	[DoNotObfuscateType]
	public partial class AppointmentForm : Form
	{
		/// <summary>
		/// True until Initialize finishes. While it is set, chkAllDay_CheckedChanged only updates
		/// visibility and the title, because Initialize sets chkAllDay.Checked itself.
		/// </summary>
		private bool _initializing = true;
		[EndUserLocalizeOptions(true)]
		private C1Schedule _schedule;
		private Appointment _appointment;
		/// <summary>
		/// The appointment passed in for editing when it is not new; _appointment is then its copy.
		/// btnSave_Click copies the values back into it. btnRecurrence_Click may replace it with
		/// the appointment that owns the recurrence pattern.
		/// </summary>
		internal Appointment _initialAppointment;
		/// <summary>
		/// The appointment collection of the schedule's storage. It is the ParentCollection of new
		/// appointments, the target of Add on save, and the source of the labels, statuses,
		/// categories, resources and contacts offered in the combos.
		/// </summary>
		private AppointmentCollection _ownerCollection;
		[EndUserLocalizeOptions(true)]
		private string _soundFile;
		private bool _isNew;
		/// <summary>
		/// Set when a constructor was asked to edit recurrence; AppointmentForm_Shown then opens
		/// the recurrence dialog once.
		/// </summary>
		private bool _showRecurrence;
		/// <summary>
		/// Set when the recurrence dialog returns OK, so that btnSave_Click marks the original
		/// appointment dirty even when CopyFrom alone would not.
		/// </summary>
		private bool _patternChanged;
		/// <summary>
		/// Working lists for the multi-select panels. The list dialogs edit them, and
		/// SetAppointment writes them to the appointment only when they differ from it.
		/// </summary>
		private ResourceList _resourceList;
		private ContactList _contactList;
		private CategoryList _categoryList;
		/// <summary>
		/// The span End - Start. Moving the start date or time shifts the end by this amount, for
		/// example a 90 minute span starting at 10:00 moved to 14:00 ends at 15:30.
		/// </summary>
		private TimeSpan _duration;
		/// <summary>
		/// Re-entrancy guard. It is set while code writes to the pickers, so their change handlers
		/// do not recalculate from half-updated values.
		/// </summary>
		private bool _changing;
		private bool _saving;

		/// <summary>
		/// Creates a new instance of C1.Win.Schedule.Forms.AppointmentForm class.
		/// </summary>
		/// <param name="schedule">Related C1Schedule component.</param>
		public AppointmentForm(C1Schedule schedule)
		{
			_isNew = true;
			_schedule = schedule;
			this.RightToLeft = _schedule.RightToLeft;

			// Throws InvalidCastException if DataStorage is not a C1ScheduleStorage. Every
			// constructor that takes a schedule relies on this cast.
			_ownerCollection = ((C1ScheduleStorage)_schedule.DataStorage).AppointmentStorage.Appointments;
			_appointment = new Appointment();
			_appointment.ReminderTimeBeforeStart = _schedule.Settings.ReminderTimeBeforeStart;
			// Opens an edit session that btnSave_Click ends with EndEdit; closing without saving
			// never ends it here.
			_appointment.BeginEdit();
			_appointment.ParentCollection = _ownerCollection;
			_appointment.ReminderSet = _schedule.Settings.SetReminder;
			InitializeComponent();
			// Must follow InitializeComponent, since the controls it localizes only exist
			// afterwards.
			StringsManager.LocalizeControl(typeof(Strings), (Control)this, this.GetType(), _schedule.CalendarInfo.CultureInfo);
		}

		/// <summary>
		/// Creates a new instance of C1.Win.Schedule.Forms.AppointmentForm class.
		/// </summary>
		/// <param name="schedule">Related C1Schedule component.</param>
		/// <param name="start">Initial value of appointment's start date/time.</param>
		/// <param name="end">Initial value of appointment's end date/time.</param>
		/// <param name="allDay">Initial value of AllDayEvent property.</param>
		/// <param name="recurring">Initial condition of appointment recurring pattern editor.</param>
		public AppointmentForm(C1Schedule schedule, DateTime start, DateTime end, bool allDay, bool recurring)
		{
			_isNew = true;
			_schedule = schedule;
			this.RightToLeft = _schedule.RightToLeft;

			_ownerCollection = ((C1ScheduleStorage)_schedule.DataStorage).AppointmentStorage.Appointments;
			_appointment = new Appointment();
			_appointment.ReminderTimeBeforeStart = _schedule.Settings.ReminderTimeBeforeStart;
			_appointment.BeginEdit();
			// Start, End and AllDayEvent are set inside the edit session, after the default
			// reminder values.
			_appointment.Start = start;
			_appointment.End = end;
			_appointment.AllDayEvent = allDay;
			_appointment.ParentCollection = _ownerCollection;
			_appointment.ReminderSet = _schedule.Settings.SetReminder;
			if (recurring)
			{
				// Called for its effect on the appointment and the result is discarded.
				// AppointmentForm_Shown opens the dialog only if the appointment then reports
				// IsRecurring.
				_appointment.GetRecurrencePattern();
				_showRecurrence = true;
			}
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Strings), (Control)this, this.GetType(), _schedule.CalendarInfo.CultureInfo);
		}

		/// <summary>
		/// Creates a new instance of C1.Win.Schedule.Forms.AppointmentForm class.
		/// </summary>
		/// <param name="schedule">Related C1Schedule component.</param>
		/// <param name="appointment">Appointment to edit.</param>
		public AppointmentForm(C1Schedule schedule, Appointment appointment)
			: this(schedule, appointment, false)
		{
		}

		/// <summary>
		/// Creates a new instance of C1.Win.Schedule.Forms.AppointmentForm class.
		/// </summary>
		/// <param name="schedule">Related C1Schedule component.</param>
		/// <param name="appointment">Appointment to edit.</param>
		/// <param name="editRecurrence">Indicates whether recurrence pattern is editing or not.</param>
		public AppointmentForm(C1Schedule schedule, Appointment appointment, bool editRecurrence)
			: this(schedule, appointment, editRecurrence, appointment.ParentCollection == null)
		{
		}

		/// <summary>
		/// Creates a new instance of C1.Win.Schedule.Forms.AppointmentForm class.
		/// </summary>
		/// <param name="schedule">Related C1Schedule component.</param>
		/// <param name="appointment">Appointment to edit.</param>
		/// <param name="editRecurrence">Indicates whether recurrence pattern is editing or not.</param>
		/// <param name="isNew">Indicates whether appointment's parent collection is null or not.</param>
		public AppointmentForm(C1Schedule schedule, Appointment appointment, bool editRecurrence, bool isNew)
		{
			_schedule = schedule;
			this.RightToLeft = _schedule.RightToLeft;

			_ownerCollection = ((C1ScheduleStorage)_schedule.DataStorage).AppointmentStorage.Appointments;
			_isNew = isNew;
			// A new appointment is edited directly and attached to the collection. An existing one
			// is copied, so closing without saving leaves the original untouched.
			if (isNew)
			{
				_appointment = appointment;
				_appointment.ParentCollection = _ownerCollection;
			}
			else
			{
				_initialAppointment = appointment;
				_appointment = appointment.Copy();
			}
			_appointment.BeginEdit();
			if (editRecurrence)
			{
				_appointment.GetRecurrencePattern();
				_showRecurrence = true;
			}
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Strings), (Control)this, this.GetType(), _schedule.CalendarInfo.CultureInfo);
		}

		// use this constructor when inheriting form in VS Designer
		internal AppointmentForm()
		{
			// Leaves _schedule null and localizes without a schedule culture.
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Strings), (Control)this, this.GetType());
		}

		/// <summary>
		///		Overrides the OnLoad method of base Form class.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			// Lets cnt_KeyPress see Enter and Esc before the focused control handles them.
			this.KeyPreview = true;
			Initialize();
			// calc parent panel height
			flowLayoutPanel1.Height = pnPrivate.Location.Y + pnPrivate.Height + 10;

			// Subscribed after Initialize has set panel visibility, so flowLayoutPanel1_Layout
			// runs on later layout passes.
			flowLayoutPanel1.Layout += new LayoutEventHandler(flowLayoutPanel1_Layout);

			base.OnLoad(e);
		}

		private void flowLayoutPanel1_Layout(object sender, LayoutEventArgs e)
		{
			// Lays out two columns: each list panel gets half the panel width minus 10, for
			// example 500 gives 240. Every control in the panel is a Panel, so the cast in the
			// loop holds.
			int resizedWidth = (flowLayoutPanel1.Width / 2) - 10;
			pnCategories.Width = pnCategory.Width = pnContact.Width = pnContacts.Width = pnResource.Width = pnResources.Width = resizedWidth;
			int visibleControlCount = 0;
			foreach (Panel panel in flowLayoutPanel1.Controls)
			{
				if (panel.Visible) visibleControlCount++;
			}
			// pnPrivate is the last panel. With an odd visible count it sits alone in the last row
			// and spans the width; for example two list panels plus pnPrivate gives 3, so it gets
			// 500 - 10 = 490.
			if (visibleControlCount % 2 != 0)
			{
				pnPrivate.Width = flowLayoutPanel1.Width - 10;
			}
			else
			{
				pnPrivate.Width = resizedWidth;
			}
		}

		private void Initialize()
		{
			// Initialize can run again from btnRecurrence_Click after the edited appointment is
			// swapped, so the flag is set on each run.
			_initializing = true;
			if (this._schedule.LargeButtons)
			{
				// Large buttons use 32x32 images, and both the strip and the form grow by 16
				// pixels to fit them.
				this.toolStrip1.SuspendLayout();
				this.toolStrip1.ImageScalingSize = new Size(32, 32);
				this.toolStrip1.Size = new Size(this.toolStrip1.Size.Width, this.toolStrip1.Size.Height + 16);
				this.toolStrip1.ResumeLayout();
				this.toolStrip1.PerformLayout();
				this.Size = new Size(this.Size.Width, this.Size.Height + 16);
				this.ResumeLayout();
			}
			if (!this._schedule.PrintInfo.IsPreviewEnabled)
			{
				this.btnPreview.Visible = false;
			}
			if (!this._schedule.PrintInfo.IsPrintingEnabled)
			{
				this.btnPrint.Visible = false;
			}
			// Dispose removes this handler again.
			this._schedule.ReminderRemove += new EventHandler<ReminderEventArgs>(this._schedule_ReminderRemove);
			this.chkPrivate.Checked = this._appointment.Private;
			// Both date pickers use the calendar's date format converted to a picker pattern; the
			// designer sets Format to Custom so that CustomFormat applies.
			this.dpStart.CustomFormat = this.dpEnd.CustomFormat = Utils.ParseDateFormatIntoDatePattern(this._schedule.CalendarInfo.DateFormatString, this._schedule.CalendarInfo.CultureInfo);
			this.tpStart.Culture = this.tpEnd.Culture = this._schedule.CalendarInfo.CultureInfo;
			this.tpStart.FormatString = this.tpEnd.FormatString = Utils.ParseTimeFormatIntoTimePattern(this._schedule.CalendarInfo.TimeFormatString, this._schedule.CalendarInfo.CultureInfo);
			// Replaces the designer's 30 minute step with the calendar's time scale; the pickers'
			// Initialize calls come after culture, format and step are set.
			this.tpStart.Step = this.tpEnd.Step = this._schedule.CalendarInfo.TimeScale;
			this.tpStart.Initialize();
			this.tpEnd.Initialize();
			this.cmbReminder.Culture = this._schedule.CalendarInfo.CultureInfo;
			this.cmbReminder.Initialize();
			this.chkReminder.Checked = this._appointment.ReminderSet;
			this._soundFile = this._appointment.ReminderSoundFile;
			// Normal importance leaves both buttons unchecked, which SetAppointment reads back as
			// Normal.
			switch (_appointment.Importance)
			{
				case ImportanceEnum.Low:
					btnLowImportance.Checked = true;
					break;
				case ImportanceEnum.High:
					btnHighImportance.Checked = true;
					break;
			}
			// Label and status combos are bound to the collection's lists and drawn by
			// cmb_DrawItem with a colour swatch.
			cmbLabel.DataSource = _ownerCollection.Labels;
			cmbLabel.DisplayMember = "Text";
			cmbLabel.DrawItem += new DrawItemEventHandler(cmb_DrawItem);
			cmbLabel.DrawMode = DrawMode.OwnerDrawFixed;
			cmbStatus.DataSource = _ownerCollection.Statuses;
			cmbStatus.DisplayMember = "Text";
			cmbStatus.DrawItem += new DrawItemEventHandler(cmb_DrawItem);
			cmbStatus.DrawMode = DrawMode.OwnerDrawFixed;
			// Adds the appointment's location to the schedule's list before binding, so
			// FindStringExact below can select it.
			_schedule.AddLocation(_appointment.Location);
			cmbLocation.DataSource = _schedule.Locations;
			// One chain sets chkReminder from ReminderSet and enables the interval picker and
			// sound button to match.
			this.btnSound.Enabled = this.cmbReminder.Enabled = this.chkReminder.Checked = this._appointment.ReminderSet;
			this.cmbReminder.SelectedInterval = this._appointment.ReminderTimeBeforeStart;
			this.UpdateRecurrenceControls();
			this._duration = this.Appointment.Duration;
			// The date range runs from the calendar's first date, or the earlier start date, to
			// its last time. A start or end beyond that last time raises the matching MaxDate so
			// the stored value stays visible.
			var date = this._schedule.CalendarInfo.FirstDate;
			var endTime = this._schedule.CalendarInfo.LastTime;
			if (this._appointment.Start < date)
			{
				date = this._appointment.Start.Date;
			}
			this.dpStart.MinDate = this.dpEnd.MinDate = date;
			this.dpEnd.MaxDate = this.dpStart.MaxDate = endTime;
			if (this._appointment.Start > endTime)
			{
				this.dpStart.MaxDate = this._appointment.Start;
			}
			if (this._appointment.End > endTime)
			{
				this.dpEnd.MaxDate = this._appointment.End;
			}
			// Fires chkAllDay_CheckedChanged, which only toggles the time pickers and the title
			// while _initializing is set.
			this.chkAllDay.Checked = this._appointment.AllDayEvent;
			this.SetUpEndDateTimeControls(this._appointment.Start, this._appointment.End, this.chkAllDay.Checked, true);
			// Handlers are attached only after the controls are filled, so loading values does not
			// trigger recalculation. TextChanged shares the handler so that typed times are
			// processed too.
			this.dpStart.ValueChanged += new EventHandler(this.dpStart_ValueChanged);
			this.tpStart.SelectedIndexChanged += new EventHandler(this.tpStart_SelectedIndexChanged);
			this.tpStart.TextChanged += new EventHandler(this.tpStart_SelectedIndexChanged);
			this.dpEnd.ValueChanged += new EventHandler(this.dpEnd_ValueChanged);
			this.tpEnd.SelectedIndexChanged += new EventHandler(this.tpEnd_SelectedIndexChanged);
			this.tpEnd.TextChanged += new EventHandler(this.tpEnd_SelectedIndexChanged);
			if (this._appointment.Label != null)
			{
				this.cmbLabel.SelectedItem = this._appointment.Label;
			}
			if (this._appointment.BusyStatus != null)
			{
				// A status not found among the combo items, but of a known type, is replaced by
				// the collection's status of the same StatusType.
				if (!this.cmbStatus.Items.Contains(this._appointment.BusyStatus) &&
					this._appointment.BusyStatus.StatusType != StatusTypeEnum.Unknown)
				{
					this.cmbStatus.SelectedItem = this._ownerCollection.Statuses[this._appointment.BusyStatus.StatusType];
				}
				else
				{
					this.cmbStatus.SelectedItem = this._appointment.BusyStatus;
				}
			}
			// FindStringExact returns -1 when the text is absent, which leaves no item selected.
			this.cmbLocation.SelectedIndex = this.cmbLocation.FindStringExact(this._appointment.Location);
			this.txtSubject.Text = this._appointment.Subject;
			this.MakeTitle();
			// A localized "None" entry is placed at index 0 of each single-select combo;
			// SetAppointment treats index 0 as clearing the list.
			var noneLabel = Strings.Labels.Item("None", this._schedule.CalendarInfo.CultureInfo);
			var s = this._schedule.Settings;

			this._categoryList = new CategoryList(this._appointment.Categories.Owner);
			// The multi-select panel (read-only text plus dialog) is used when editing is allowed,
			// or when multi-selection is allowed and items exist. Otherwise a single combo is
			// used, and it is hidden when the collection is empty. The same rule repeats below for
			// resources and contacts.
			if (s.AllowCategoriesEditing || (s.AllowCategoriesMultiSelection && this._ownerCollection.Categories.Count > 0))
			{
				if (this._appointment.Categories != null && this._appointment.Categories.Count > 0)
				{
					// Copies the appointment's categories into the working list, so the dialog
					// changes nothing on the appointment until SetAppointment runs.
					foreach (var category in this._appointment.Categories)
					{
						this._categoryList.Add(category);
					}
					this.txtCategories.Text = this._categoryList.ToString();
				}
				this.pnCategory.Visible = false;
			}
			else
			{
				this.pnCategories.Visible = false;
				if (this._ownerCollection.Categories.Count == 0)
				{
					this.pnCategory.Visible = false;
				}
				else
				{
					var categories = new List<object>();
					categories.Insert(0, noneLabel);
					foreach (var category in this._ownerCollection.Categories)
					{
						categories.Add(category);
					}
					this.cmbCategory.DataSource = categories;
					this.cmbCategory.DisplayMember = "Text";
					if (this._appointment.Categories != null && this._appointment.Categories.Count > 0)
					{
						this.cmbCategory.SelectedItem = this._appointment.Categories[0];
					}
					else
					{
						// Selects the "None" entry when the appointment has no category.
						this.cmbCategory.SelectedIndex = 0;
					}
				}
			}

			this._resourceList = new ResourceList(this._appointment.Resources.Owner);
			if (s.AllowResourcesEditing || (s.AllowResourcesMultiSelection && this._ownerCollection.Resources.Count > 0))
			{
				if (this._appointment.Resources != null && this._appointment.Resources.Count > 0)
				{
					foreach (var resource in this._appointment.Resources)
					{
						this._resourceList.Add(resource);
					}
					this.txtResources.Text = this._resourceList.ToString();
				}
				this.pnResource.Visible = false;
			}
			else
			{
				this.pnResources.Visible = false;
				if (this._ownerCollection.Resources.Count == 0)
				{
					this.pnResource.Visible = false;
				}
				else
				{
					var resources = new List<object>();
					resources.Insert(0, noneLabel);
					foreach (Resource resource in this._ownerCollection.Resources)
					{
						resources.Add(resource);
					}
					this.cmbResource.DataSource = resources;
					this.cmbResource.DisplayMember = "Text";
					if (this._appointment.Resources != null && this._appointment.Resources.Count > 0)
					{
						this.cmbResource.SelectedItem = this._appointment.Resources[0];
					}
					else
					{
						this.cmbResource.SelectedIndex = 0;
					}
				}
			}

			this._contactList = new ContactList(this._appointment.Links.Owner);
			if (s.AllowContactsEditing || (s.AllowContactsMultiSelection && this._ownerCollection.Contacts.Count > 0))
			{
				if (this._appointment.Links != null && this._appointment.Links.Count > 0)
				{
					foreach (Contact contact in this._appointment.Links)
					{
						this._contactList.Add(contact);
					}
					this.txtContacts.Text += this._contactList.ToString();
				}
				this.pnContact.Visible = false;
			}
			else
			{
				this.pnContacts.Visible = false;
				if (this._ownerCollection.Contacts.Count == 0)
				{
					this.pnContact.Visible = false;
				}
				else
				{
					var contacts = new List<object>();
					contacts.Insert(0, noneLabel);
					foreach (Contact contact in this._ownerCollection.Contacts)
					{
						contacts.Add(contact);
					}
					this.cmbContact.DataSource = contacts;
					this.cmbContact.DisplayMember = "Text";
					if (this._appointment.Links != null && this._appointment.Links.Count > 0)
					{
						this.cmbContact.SelectedItem = this._appointment.Links[0];
					}
					else
					{
						this.cmbContact.SelectedIndex = 0;
					}
				}
			}
			this.txtBody.Text = this._appointment.Body;
			// From here on chkAllDay_CheckedChanged adjusts dates.
			this._initializing = false;
		}

		private void _schedule_ReminderRemove(object sender, ReminderEventArgs e)
		{
			if (e.Reminder != null)
			{
				// Matches either the original or the working copy, because the reminder may belong
				// to either. Unchecking makes a later save store ReminderSet false.
				if (e.Reminder.ParentAppointment == _initialAppointment ||
					e.Reminder.ParentAppointment == _appointment)
				{
					chkReminder.Checked = false;
				}
			}
		}

		private void SetUpEndDateTimeControls(DateTime start, DateTime end, bool allDay, bool initialize)
		{
			// Sets the guard for the writes below and clears it at the end, so callers that set it
			// themselves still see it cleared on return.
			_changing = true;
			// Clamps start and end to the pickers' maximum dates before they are displayed.
			if (start > dpStart.MaxDate)
			{
				start = dpStart.MaxDate;
			}
			if (end > dpEnd.MaxDate)
			{
				end = dpEnd.MaxDate;
			}
			DateTime t;
			// Start's date becomes dpStart's value, tpStart's minimum and dpEnd's minimum, so the
			// end date cannot precede the start date.
			dpStart.Value = (tpStart.MinValue = dpEnd.MinDate = t = start.Date);
			// All-day ends are exclusive midnights, so the end picker shows the previous day. For
			// example, 3 Mar 00:00 to 5 Mar 00:00 shows 4 Mar; an end on the start day shows the
			// minimum date instead.
			if (allDay)
			{
				if (end.AddDays(-1) < dpEnd.MinDate)
				{
					dpEnd.Value = dpEnd.MinDate;
				}
				else
				{
					dpEnd.Value = end.AddDays(-1);
				}
				if (initialize)
				{
					// The hidden time pickers get the day's start time, with the end 30 minutes
					// later. For example, with an 08:00 day start and dpEnd on 4 Mar, the start is
					// 08:00 and the end is 4 Mar 08:30, ready for when all-day is cleared.
					TimeSpan delta = _schedule.CalendarInfo.StartDayTime;
					tpStart.SelectedTime = t = start.Add(delta);
					tpEnd.MinValue = t;	
					tpEnd.SelectedTime = (dpEnd.Value.Add(delta)).AddMinutes(30);
				}
				else
				{
					// Keeps the previously chosen times of day and moves them onto the new dates.
					tpEnd.MinValue = tpStart.SelectedTime = t = (dpStart.Value.Date.Add(tpStart.SelectedTime.TimeOfDay));
					tpEnd.SelectedTime = (dpEnd.Value.Date).Add(tpEnd.SelectedTime.TimeOfDay);
				}
			}
			else
			{
				dpEnd.Value = end;
				tpStart.SelectedTime = start;
				// The end time's minimum is midnight of the end day when the end falls on a later
				// day, otherwise the start itself. For example, start 3 Mar 10:00 and end 3 Mar
				// 11:00 gives 10:00, while end 4 Mar 09:00 gives 4 Mar 00:00.
				tpEnd.MinValue = start < end.Date ? end.Date : start;
				tpEnd.SelectedTime = end;
			}
			// Measured from the Start and End properties, so an all-day span counts whole days.
			_duration = End - Start;
			_changing = false;
		}

		private bool SetAppointment()
		{
			// Returns false without changing the appointment when validation fails.
			if (!CheckTimes())
			{
				return false;
			}
			// store text
			_appointment.Private = this.chkPrivate.Checked;
			_appointment.Subject = txtSubject.Text;
			_appointment.Body = txtBody.Text;
			_appointment.BusyStatus = (Status)cmbStatus.SelectedItem;
			// Assigns the label and marks the appointment dirty only when the selection differs.
			if (this.cmbLabel.SelectedIndex >= 0 && !((C1.Schedule.Label)this.cmbLabel.SelectedItem).Equals(this._appointment.Label))
			{
				this._appointment.Label = (C1.Schedule.Label)this.cmbLabel.SelectedItem;
				_appointment.SetDirty();
			}
			// category
			if (pnCategory.Visible)
			{
				// The single combo rewrites the list unless it already holds exactly the selected
				// item. Index 0 is "None", so the list is cleared and left empty.
				if (_appointment.Categories.Count != 1 || _appointment.Categories[0] != cmbCategory.SelectedItem)
				{
					_appointment.Categories.Clear();
					if (cmbCategory.SelectedIndex > 0)
					{
						_appointment.Categories.Add((Category)cmbCategory.SelectedItem);
					}
					_appointment.SetDirty();
				}
			}
			else if (!BaseList<Category>.IsEquals(_categoryList, _appointment.Categories))
			{
				// Multi-select mode assigns the working list when BaseList.IsEquals reports a
				// difference; contacts and resources below follow the same pattern.
				_appointment.Categories = _categoryList;
				_appointment.SetDirty();
			}
			// contact
			if (pnContact.Visible)
			{
				if (_appointment.Links.Count != 1 || _appointment.Links[0] != cmbContact.SelectedItem)
				{
					_appointment.Links.Clear();
					if (cmbContact.SelectedIndex > 0)
					{
						_appointment.Links.Add((Contact)cmbContact.SelectedItem);
					}
					_appointment.SetDirty();
				}
			}
			else if (!BaseList<Contact>.IsEquals(_contactList, _appointment.Links))
			{
				_appointment.Links = _contactList;
				_appointment.SetDirty();
			}
			// resource
			if (pnResource.Visible)
			{
				if (_appointment.Resources.Count != 1 || _appointment.Resources[0] != cmbResource.SelectedItem)
				{
					_appointment.Resources.Clear();
					if (cmbResource.SelectedIndex > 0)
					{
						_appointment.Resources.Add((Resource)cmbResource.SelectedItem);
					}
					_appointment.SetDirty();
				}
			}
			else if (!BaseList<Resource>.IsEquals(_resourceList, _appointment.Resources))
			{
				_appointment.Resources = _resourceList;
				_appointment.SetDirty();
			}
			// store time
			if (chkAllDay.Visible)
			{
				DateTime start, end;
				if (chkAllDay.Checked)
				{
					_appointment.Start = dpStart.Value.Date;
					end = dpEnd.Value.Date;
					// An all-day end is stored as the day after the last shown day. For example,
					// picked days 3 Mar to 4 Mar store 3 Mar 00:00 to 5 Mar 00:00.
					end = end.AddDays(1);
				}
				else
				{
					_appointment.Start = dpStart.Value.Date.Add(tpStart.SelectedTime.TimeOfDay);
					end = dpEnd.Value.Date.Add(tpEnd.SelectedTime.TimeOfDay);
				}
				// Ensures End is never earlier than Start.
				_appointment.End = _appointment.Start > end ? _appointment.Start : end;
				_appointment.AllDayEvent = chkAllDay.Checked;
			}
			else
			{
				var rule = _appointment.GetRecurrencePattern();
				_appointment.Start = rule.StartTime;
				var end = rule.EndTime;
				_appointment.End = _appointment.Start > end ? _appointment.Start : end;
				// For recurring appointments the all-day flag is derived from the appointment, not
				// from the checkbox.
				_appointment.AllDayEvent = _appointment.SatisfyAllDayEventConditions();
			}
			// misk properties
			if (btnLowImportance.Checked)
			{
				_appointment.Importance = ImportanceEnum.Low;
			}
			else if (btnHighImportance.Checked)
			{
				_appointment.Importance = ImportanceEnum.High;
			}
			else
			{
				_appointment.Importance = ImportanceEnum.Normal;
			}
			_appointment.Location = cmbLocation.Text;
			if (chkReminder.Checked)
			{
				// Sound stays on unless the chosen sound file differs from the stored one and is
				// empty.
				_appointment.ReminderPlaySound = true;
				if (cmbReminder.SelectedInterval != _appointment.ReminderTimeBeforeStart)
				{
					_appointment.ReminderTimeBeforeStart = cmbReminder.SelectedInterval;
				}
				if (!_appointment.ReminderSoundFile.Equals(_soundFile))
				{
					if (_soundFile.Length > 0)
					{
						// A non-empty sound file that differs from the stored one overrides the
						// default sound.
						_appointment.ReminderOverrideDefault = true;
						_appointment.ReminderSoundFile = _soundFile;
					}
					else
					{
						_appointment.ReminderPlaySound = false;
					}
				}
				_appointment.ReminderSet = true;
			}
			else
			{
				_appointment.ReminderSet = false;
			}
			return true;
		}

		/// <summary>
		/// Gets an appointment associated with this form.
		/// </summary>
		public Appointment Appointment
		{
			get
			{
				return _appointment;
			}
		}

		internal C1Schedule Schedule
		{
			get
			{
				return this._schedule;
			}
		}

		#region Start/End
		/// <summary>
		/// Read directly from the controls: an all-day start is midnight of the start date,
		/// otherwise the start date plus the start time of day.
		/// </summary>
		private DateTime Start
		{ get { return chkAllDay.Checked ? dpStart.Value.Date : dpStart.Value.Date.Add(tpStart.SelectedTime.TimeOfDay); } }

		/// <summary>
		/// An all-day end is midnight after the end date, for example dpEnd 4 Mar gives 5 Mar
		/// 00:00; otherwise it is the end date plus the end time of day.
		/// </summary>
		private DateTime End
		{ get { return chkAllDay.Checked ? dpEnd.Value.Date.AddDays(1) : dpEnd.Value.Date.Add(tpEnd.SelectedTime.TimeOfDay); } }
		#endregion

		#region Event Handlers
		private void cmb_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Draws a swatch square the height of the row minus 4 pixels, fills it inset by one
			// pixel with the item's brush, and draws the text starting one row-height to the
			// right.
			BaseObject item = (sender as ComboBox).Items[e.Index] as BaseObject;
			e.DrawBackground();
			using (Pen pen = new Pen(Color.Black, 1))
			{
				e.Graphics.DrawRectangle(pen, e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Height - 4, e.Bounds.Height - 4);
			}
			e.Graphics.FillRectangle(((C1Brush)(object)item.Brush).Brush, e.Bounds.X + 3, e.Bounds.Y + 3, e.Bounds.Height - 5, e.Bounds.Height - 5);
			using (Brush brush = new SolidBrush(e.ForeColor))
			{
				e.Graphics.DrawString(item.ToString(), e.Font, brush, e.Bounds.X + e.Bounds.Height, e.Bounds.Y);
			}
			e.DrawFocusRectangle();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// Moves focus away from the editing control, so its leave and validation events run
			// before the values are read.
			toolStrip1.Focus();
			if (!SetAppointment())
			{
				return;
			}

			// Kept so that a vetoed save can return to editing the copy.
			Appointment old = _appointment;
			if (_initialAppointment != null)
			{
				_initialAppointment.BeginEdit();
				// From here on _appointment refers to the original, which now holds the copied
				// values.
				_initialAppointment.CopyFrom(_appointment, true);
				_appointment = _initialAppointment;
				if(this._patternChanged)
				{
					_appointment.SetDirty();
				}
			}

			// The schedule may veto the save; the form then stays open on the subject with the
			// copy restored.
			if (!this._schedule.OnBeforeAppointmentSave(_appointment))
			{
				// cancel edit so _appointment doesn't get assigned to _schedule as dirty
				_appointment.CancelEdit();
				_appointment = old;
				txtSubject.Focus();
				return;
			}

			// Cleared once the save is accepted; btnDelete_Click then only closes the form.
			_initialAppointment = null;

			// finish edit
			_appointment.EndEdit();

			// add new appoinment to owner collection
			if (!_ownerCollection.Contains(_appointment) && _appointment.RecurrenceState != RecurrenceStateEnum.Master &&
				_appointment.RecurrenceState != RecurrenceStateEnum.Exception)
			{
				_ownerCollection.Add(_appointment);
			}

			// Tells the caller that the appointment was saved.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;

			this.Close();
		}

		private void btnPrint_Click(object sender, EventArgs e)
		{
			// Writes the control values into the working appointment first; print and preview do
			// not save it into the original.
			if (SetAppointment())
			{
				_schedule.PrintInfo.Print(_appointment);
			}
		}

		private void btnPrintPreview_Click(object sender, EventArgs e)
		{
			if (SetAppointment())
			{
				_schedule.PrintInfo.Preview(_appointment);
			}
		}

		private void btnRecurrence_Click(object sender, EventArgs e)
		{
			if (!CheckTimes())
			{
				return;
			}
			// A pattern counts as new for a new appointment or one that does not recur yet, and
			// then it is preset from the current pickers.
			bool newPattern = _isNew || _appointment.RecurrenceState == RecurrenceStateEnum.NotRecurring;
			var rule = _appointment.GetRecurrencePattern();
			if (newPattern)
			{
				// preset new recurrence pattern to currently edito moment
				rule.PatternStartDate = dpStart.Value.Date;
				if (chkAllDay.Checked)
				{
					// An all-day pattern runs from midnight of the start date to midnight after
					// the end date.
					rule.StartTime = dpStart.Value.Date;
					rule.EndTime = dpEnd.Value.Date.AddDays(1);
				}
				else
				{

					rule.StartTime = Start;
					rule.EndTime = End;
				}
			}

			// When the returned pattern belongs to another appointment, editing switches to a copy
			// of that appointment. The current edit is cancelled, that appointment becomes the
			// original, and Initialize refills the controls.
			if (!ReferenceEquals(rule.ParentAppointment, _appointment))
			{
				_appointment.CancelEdit();
				_initialAppointment = rule.ParentAppointment;
				_appointment = rule.ParentAppointment.Copy();
				_appointment.BeginEdit();
				rule = _appointment.GetRecurrencePattern();
				Initialize();
			}
			// The dialog edits the rule in place; its result is only read afterwards.
			RecurrenceForm dlg = new RecurrenceForm(_schedule, rule, newPattern);

			dlg.ShowDialog();
			if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				_changing = true;
				_patternChanged = true;
				// change appointment pattern
				// alter start and end dates
				DateTime ps = rule.PatternStartDate;
				// Widens the picker ranges to cover the pattern's start and its start plus
				// duration.
				if (dpStart.MinDate > ps)
				{
					dpStart.MinDate = ps;
				}
				DateTime psDur = rule.PatternStartDate.Add(rule.Duration);
				if (dpStart.MaxDate < psDur)
				{
					dpStart.MaxDate = psDur;
					dpEnd.MaxDate = psDur;
				}
				dpEnd.MinDate = rule.PatternStartDate.Date;
				if (chkAllDay.Checked)
				{
					DateTime endDate = rule.EndTime.Date.AddDays(-1);
					// All-day is kept only when both times are midnights and the end minus a day
					// is not before the start. For example, 3 Mar 00:00 to 4 Mar 00:00 keeps it,
					// while an end at 17:00 clears it.
					if ((rule.EndTime != rule.EndTime.Date) || (rule.StartTime != rule.StartTime.Date) || (endDate < rule.StartTime))
					{
						chkAllDay.Checked = false;
					}
				}
				SetUpEndDateTimeControls(rule.StartTime, rule.EndTime, chkAllDay.Checked, true);
				// Reopening the dialog now treats the pattern as existing.
				_isNew = false;
				_changing = false;
			}
			else if (newPattern)
			{
				// Cancelling a freshly created pattern removes it again.
				_appointment.ClearRecurrencePattern();
			}
			UpdateRecurrenceControls();
		}

		private void UpdateRecurrenceControls()
		{
			// Recurring appointments show the pattern description in place of the date and time
			// panel.
			if (_appointment.IsRecurring)
			{
				btnRecurrence.Checked = pnRecurrence.Visible = true;
				lblRecurrenceMaster.Text = _appointment.GetRecurrencePattern().Description;
				pnTime.Visible = false;
			}
			else
			{
				btnRecurrence.Checked = pnRecurrence.Visible = false;
				pnTime.Visible = true;
			}
		}

		private void btnHighImportance_Click(object sender, EventArgs e)
		{
			// The two importance buttons act as mutually exclusive toggles; with neither checked
			// the importance is Normal.
			btnHighImportance.Checked = !btnHighImportance.Checked;
			if (btnHighImportance.Checked && btnLowImportance.Checked)
			{
				btnLowImportance.Checked = false;
			}
		}

		private void btnLowImportance_Click(object sender, EventArgs e)
		{
			btnLowImportance.Checked = !btnLowImportance.Checked;
			if (btnLowImportance.Checked && btnHighImportance.Checked)
			{
				btnHighImportance.Checked = false;
			}
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			// Nothing stored exists yet, so delete only closes the form.
			if (_isNew || _initialAppointment == null)
			{
				Close();
				return;
			}
			// The schedule may veto the deletion, leaving the form open.
			if (!_schedule.OnBeforeAppointmentDelete(this, _initialAppointment))
			{
				return;
			}
			_initialAppointment.Delete();
			Close();
		}

		private void chkAllDay_CheckedChanged(object sender, EventArgs e)
		{
			// Runs even during Initialize, keeping the time pickers' visibility and the title in
			// step with the checkbox.
			tpEnd.Visible = tpStart.Visible = !chkAllDay.Checked;
			MakeTitle();
			if ((!_initializing)) // do not handle events from initialization
			{
				_changing = true;
				if (chkAllDay.Checked)
				{
					// switching to all day event
					if (tpEnd.SelectedTime == tpEnd.SelectedTime.Date)
					{
						if (dpEnd.Value.AddDays(-1) >= dpEnd.MinDate)
						{
							dpEnd.Value = dpEnd.Value.AddDays(-1);
						}
					}
				}
				else
				{
					// switching from all day event
					if (tpEnd.SelectedTime > dpEnd.MaxDate)
					{
						tpEnd.MinValue = dpEnd.MaxDate.Date;
						tpEnd.SelectedTime = dpEnd.MaxDate;
					}
					if (tpStart.SelectedTime > dpStart.MaxDate)
					{
						tpStart.SelectedTime = dpStart.MaxDate;
					}
					// Cleared before the date change below, so dpEnd_ValueChanged recalculates the
					// controls through SetUpEndDateTimeControls.
					_changing = false;
					if (tpEnd.SelectedTime == tpEnd.SelectedTime.Date)
					{
						// The reverse of the all-day step: a midnight end moves forward a day, so
						// 4 Mar shown with 00:00 becomes 5 Mar 00:00.
						if (dpEnd.Value.AddDays(1) <= dpEnd.MaxDate)
						{
							dpEnd.Value = dpEnd.Value.AddDays(1);
						}
					}
					else
					{
						// The end time's minimum is the start when the start falls on or after the
						// end date, otherwise midnight of the end date.
						tpEnd.MinValue = Start > dpEnd.Value.Date ? Start : dpEnd.Value.Date;
						tpEnd.SelectedTime = End;
					}
				}
				_duration = End - Start;
				_changing = false;
			}
		}

		private void btnSound_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			// Only .wav files are offered; cancelling keeps the previous sound file.
			dlg.Filter = Strings.AppointmentFormStrings.Item("SoundFiles", _schedule.CalendarInfo.CultureInfo) + " (*.wav)|*.wav";
			dlg.Title = Strings.AppointmentFormStrings.Item("Sound", _schedule.CalendarInfo.CultureInfo);
			dlg.RestoreDirectory = true;
			dlg.CheckFileExists = true;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				_soundFile = dlg.FileName;
			}
		}

		private void btnContacts_Click(object sender, EventArgs e)
		{
			// The dialog receives the working list; on OK the read-only text is refreshed from it.
			// The category and resource buttons below work the same way.
			ContactListForm dlg = new ContactListForm(this._schedule, _contactList);
			dlg.ShowDialog();
			if (dlg.DialogResult == DialogResult.OK)
			{
				txtContacts.Text = _contactList.ToString();
			}
		}

		private void btnCategories_Click(object sender, EventArgs e)
		{
			CategoryListForm dlg = new CategoryListForm(this._schedule, _categoryList);
			dlg.ShowDialog();
			if (dlg.DialogResult == DialogResult.OK)
			{
				txtCategories.Text = _categoryList.ToString();
			}
		}

		private void btnResources_Click(object sender, EventArgs e)
		{
			ResourceListForm dlg = new ResourceListForm(this._schedule, _resourceList);
			dlg.ShowDialog();
			if (dlg.DialogResult == DialogResult.OK)
			{
				txtResources.Text = _resourceList.ToString();
			}
		}

		private void chkReminder_CheckedChanged(object sender, EventArgs e)
		{
			cmbReminder.Enabled = btnSound.Enabled = chkReminder.Checked;
		}

		private void dpStart_ValueChanged(object sender, EventArgs e)
		{
			if (!_changing)
			{
				_changing = true;
				DateTime start = this.Start;
				// A new start date keeps the span. For example, 3 Mar 10:00 to 11:30 moved to 5
				// Mar ends on 5 Mar at 11:30.
				SetUpEndDateTimeControls(start, start.Add(this._duration), chkAllDay.Checked, false);
				_changing = false;
			}
		}

		private void dpEnd_ValueChanged(object sender, EventArgs e)
		{
			if (!_changing)
			{
				_changing = true;
				DateTime start = this.Start;
				DateTime end = this.End;
				// Renormalizes the controls from the current End, which also recomputes _duration.
				SetUpEndDateTimeControls(start, end, chkAllDay.Checked, false);
				_changing = false;
			}
		}

		private void tpStart_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_changing)
			{
				_changing = true;
				DateTime start = this.Start;
				// The start is clamped to the start picker's maximum, and the end is the start
				// plus _duration, clamped to the end picker's maximum. For example, a one hour
				// span started at 14:00 ends at 15:00.
				if (start > dpStart.MaxDate)
				{
					start = dpStart.MaxDate;
					tpStart.MinValue = start.Date;
					tpStart.SelectedTime = start;
				}
				DateTime end = start.Add(this._duration);
				if (end > dpEnd.MaxDate)
				{
					end = dpEnd.MaxDate;
				}
				dpEnd.MinDate = start.Date;
				tpEnd.MinValue = start < end.Date ? end.Date : start;
				dpEnd.Value = tpEnd.SelectedTime = end;
				// Changes only when the end was clamped.
				_duration = end - start;
				_changing = false;
			}
		}

		private void tpEnd_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_changing)
			{
				_changing = true;
				// The time picker's SelectedTime carries a full date and time, so it also sets the
				// end date.
				DateTime end = tpEnd.SelectedTime;
				if (end > dpEnd.MaxDate)
				{
					end = dpEnd.MaxDate;
					tpEnd.MinValue = end.Date;
					tpEnd.SelectedTime = end;
				}
				dpEnd.Value = end;
				// The span follows the new end. For example, start 10:00 and end 12:30 give 2:30.
				_duration = end - this.Start;
				_changing = false;
			}
		}

		private void txtSubject_TextChanged(object sender, EventArgs e)
		{
			MakeTitle();
		}

		private void btnSaveAs_Click(object sender, EventArgs e)
		{
			try
			{
				// Returns without exporting while _saving is set or when validation fails.
				if (_saving || !SetAppointment())
				{
					return;
				}
				_saving = true;
				_schedule.Export(_appointment, Strings.AppointmentFormStrings.Item("SaveAppointment", _schedule.CalendarInfo.CultureInfo));
			}
			finally
			{
				_saving = false;
			}
		}

		private void txtBody_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			// Start the browser with the URL:
			Process.Start(new ProcessStartInfo(e.LinkText) { UseShellExecute = true });
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows a localized message and focuses the offending control on the first failure; only
		/// the end-before-start case moves no focus.
		/// </summary>
		private bool CheckTimes()
		{
			// validate timespan picker input
			if (!cmbReminder.Validate())
			{
				MessageBox.Show(
					Strings.RecurrenceFormStrings.Item("IncorrectDuration", _schedule.CalendarInfo.CultureInfo),
					System.Windows.Forms.Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);

				cmbReminder.Focus();
				return false;
			}

			// validate time pickers input
			// start
			try
			{
				// An empty start time is refilled from SelectedTime, whereas an empty end time
				// below is rejected.
				if (string.IsNullOrEmpty(this.tpStart.Text))
				{
					this.tpStart.Text = this.tpStart.SelectedTime.ToString(this.tpStart.FormatString, this.tpStart.Culture);
				}
				// Reading SelectedTime throws on unparsable text, which the catch turns into the
				// IncorrectStart message.
				var time = this.tpStart.SelectedTime;
			}
			catch
			{
				MessageBox.Show(
					Strings.RecurrenceFormStrings.Item("IncorrectStart", _schedule.CalendarInfo.CultureInfo),
					System.Windows.Forms.Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				tpStart.Focus();
				return false;
			}

			// end
			try
			{
				if (string.IsNullOrEmpty(this.tpEnd.Text))
				{
					MessageBox.Show(
					Strings.RecurrenceFormStrings.Item("IncorrectEnd", _schedule.CalendarInfo.CultureInfo),
					System.Windows.Forms.Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
					tpEnd.Focus();
					return false;
				}
				var time = this.tpEnd.SelectedTime;
			}
			catch
			{
				MessageBox.Show(
					Strings.RecurrenceFormStrings.Item("IncorrectEnd", _schedule.CalendarInfo.CultureInfo),
					System.Windows.Forms.Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				tpEnd.Focus();
				return false;
			}

			DateTime start, end;
			// All-day compares dates only, so equal start and end days pass. Otherwise full times
			// are compared, and 3 Mar 10:00 to 3 Mar 09:00 fails.
			if (chkAllDay.Checked)
			{
				start = dpStart.Value.Date;
				end = dpEnd.Value.Date;
			}
			else
			{
				start = dpStart.Value.Date.Add(tpStart.SelectedTime.TimeOfDay);
				end = dpEnd.Value.Date.Add(tpEnd.SelectedTime.TimeOfDay);
			}
			if (end < start)
			{
				MessageBox.Show(
					Strings.AppointmentFormStrings.Item("InvalidTimeError", _schedule.CalendarInfo.CultureInfo),
					System.Windows.Forms.Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}

		private void MakeTitle()
		{
			// The title is the subject or a localized "Untitled", followed by " - " and Event or
			// Appointment depending on all-day.
			if (!string.IsNullOrEmpty(txtSubject.Text))
			{
				this.Text = txtSubject.Text;
			}
			else
			{
				this.Text = Strings.AppointmentFormStrings.Item("Untitled", _schedule.CalendarInfo.CultureInfo);
			}
			if (chkAllDay.Checked)
			{
				this.Text += " - " + Strings.AppointmentFormStrings.Item("Event", _schedule.CalendarInfo.CultureInfo);
			}
			else
			{
				this.Text += " - " + Strings.AppointmentFormStrings.Item("Appointment", _schedule.CalendarInfo.CultureInfo);
			}
		}

		private void cnt_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.Handled)
			{
				return;
			}
			Control c = GetFocusedControl();
			// Enter moves to the next control, except in the body text, where it stays as input.
			if (e.KeyChar == '\r' && // if Enter, but not in TextBox, 
				c != txtBody)    // skip to next control
			{
				SendKeys.Send("{TAB}");
			}
			else if (e.KeyChar == '\x1b')
			{
				// Esc closes the form only when CanCloseForm allows it for the control returned by
				// GetFocusedControl.
				if (CanCloseForm(c))
				{
					Close();
				}
			}
		}

		internal static bool CanCloseForm(Control control)
		{
			// Esc is left to date pickers, to open combo lists, and to DropDownList combos instead
			// of closing the form.
			if (control is DateTimePicker)
			{
				return false;
			}
			ComboBox cb = control as ComboBox;
			if (cb != null)
			{
				if (cb.DroppedDown || cb.DropDownStyle == ComboBoxStyle.DropDownList)
				{
					return false;
				}
			}
			return true;
		}

		private void AppointmentForm_Shown(object sender, EventArgs e)
		{
			if (_schedule != null &&
				!this.DesignMode &&
				_appointment.IsRecurring &&
				_showRecurrence)
			{
				// Opens the recurrence dialog once, on first show, when a constructor requested it
				// and the appointment recurs.
				btnRecurrence_Click(this, null);
			}
		}
		#endregion

		#region Windows Form Designer generated code
		private IContainer components;
		private TimeSpanPicker cmbReminder;
		[EndUserLocalizeOptions(true)]
		private ToolStrip toolStrip1;
		private ToolStripButton btnSave;
		private ToolStripButton btnPrint;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton btnRecurrence;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripButton btnHighImportance;
		private ToolStripButton btnLowImportance;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripButton btnDelete;
		private ComboBox cmbLabel;
		private ComboBox cmbLocation;
		private TextBox txtSubject;
		private System.Windows.Forms.Label lblLabel;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.Label lblSubject;
		private Panel pnTime;
		/// <summary>
		/// Time pickers whose SelectedTime holds a full date and time; the code mostly combines its
		/// TimeOfDay with the date pickers' dates.
		/// </summary>
		private TimePicker tpEnd;
		private TimePicker tpStart;
		private DateTimePicker dpEnd;
		private DateTimePicker dpStart;
		private CheckBox chkAllDay;
		private System.Windows.Forms.Label lblEnd;
		private System.Windows.Forms.Label lblStart;
		private Panel pnProps;
		private TextBox txtContacts;
		private CheckBox chkPrivate;
		private Button btnContacts;
		private Button btnCategories;
		private TextBox txtCategories;
		private RichTextBox txtBody;
		private ComboBox cmbStatus;
		private System.Windows.Forms.Label lblAvailability;
		private Button btnSound;
		private CheckBox chkReminder;
		private TextBox txtResources;
		private Button btnResources;
		[EndUserLocalizeOptions(true)]
		private System.Windows.Forms.Label lblRecurrenceMaster;
		private Panel pnRecurrence;
		private System.Windows.Forms.Label label1;
		private ToolStripButton btnSaveAs;
		private Panel pnSubject;
		private GroupBox groupBox2;
		private GroupBox groupBox1;
		private ToolStripButton btnPreview;
		private Panel pnContacts;
		private Panel pnCategories;
		private Panel pnResources;
		private FlowLayoutPanel flowLayoutPanel1;
		private Panel pnContact;
		private System.Windows.Forms.Label lblContact;
		private ComboBox cmbContact;
		private Panel pnCategory;
		private ComboBox cmbCategory;
		private System.Windows.Forms.Label lblCategory;
		private Panel pnResource;
		private ComboBox cmbResource;
		private System.Windows.Forms.Label lblResource;
		private Panel pnPropsTop;
		private Panel pnPropsBody;
		private Panel pnPrivate;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_schedule != null)
				{
					// A new delegate with the same target and method removes the one added in
					// Initialize.
					_schedule.ReminderRemove -= new EventHandler<ReminderEventArgs>(_schedule_ReminderRemove);
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the control tree and designer layout. Handlers for the date and time pickers are
		/// not attached here but in Initialize, after their values are loaded.
		/// </summary>
		private void InitializeComponent()
		{
			this.RightToLeftLayout = true;
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AppointmentForm));
			this.cmbLabel = new ComboBox();
			this.cmbLocation = new EditableComboBox();
			this.txtSubject = new TextBox();
			this.lblLabel = new System.Windows.Forms.Label();
			this.lblLocation = new System.Windows.Forms.Label();
			this.lblSubject = new System.Windows.Forms.Label();
			this.pnRecurrence = new Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.lblRecurrenceMaster = new System.Windows.Forms.Label();
			this.pnTime = new Panel();
			this.dpEnd = new DateTimePicker();
			this.dpStart = new DateTimePicker();
			this.chkAllDay = new CheckBox();
			this.lblEnd = new System.Windows.Forms.Label();
			this.lblStart = new System.Windows.Forms.Label();
			this.pnProps = new Panel();
			this.pnPropsBody = new Panel();
			this.txtBody = new RichTextBox();
			this.pnPropsTop = new Panel();
			this.chkReminder = new CheckBox();
			this.btnSound = new Button();
			this.cmbStatus = new ComboBox();
			this.lblAvailability = new System.Windows.Forms.Label();
			this.groupBox2 = new GroupBox();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this.pnContacts = new Panel();
			this.btnContacts = new Button();
			this.txtContacts = new TextBox();
			this.pnContact = new Panel();
			this.cmbContact = new ComboBox();
			this.lblContact = new System.Windows.Forms.Label();
			this.pnCategories = new Panel();
			this.btnCategories = new Button();
			this.txtCategories = new TextBox();
			this.pnCategory = new Panel();
			this.cmbCategory = new ComboBox();
			this.lblCategory = new System.Windows.Forms.Label();
			this.pnResources = new Panel();
			this.btnResources = new Button();
			this.txtResources = new TextBox();
			this.pnResource = new Panel();
			this.cmbResource = new ComboBox();
			this.lblResource = new System.Windows.Forms.Label();
			this.pnPrivate = new Panel();
			this.chkPrivate = new CheckBox();
			this.toolStrip1 = new ToolStrip();
			this.btnSave = new ToolStripButton();
			this.btnSaveAs = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.btnPrint = new ToolStripButton();
			this.btnPreview = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.btnRecurrence = new ToolStripButton();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.btnHighImportance = new ToolStripButton();
			this.btnLowImportance = new ToolStripButton();
			this.toolStripSeparator4 = new ToolStripSeparator();
			this.btnDelete = new ToolStripButton();
			this.pnSubject = new Panel();
			this.groupBox1 = new GroupBox();
			this.cmbReminder = new TimeSpanPicker();
			this.tpEnd = new TimePicker();
			this.tpStart = new TimePicker();
			this.pnRecurrence.SuspendLayout();
			this.pnTime.SuspendLayout();
			this.pnProps.SuspendLayout();
			this.pnPropsBody.SuspendLayout();
			this.pnPropsTop.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.pnContacts.SuspendLayout();
			this.pnContact.SuspendLayout();
			this.pnCategories.SuspendLayout();
			this.pnCategory.SuspendLayout();
			this.pnResources.SuspendLayout();
			this.pnResource.SuspendLayout();
			this.pnPrivate.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.pnSubject.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmbLabel
			// 
			resources.ApplyResources(this.cmbLabel, "cmbLabel");
			this.cmbLabel.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbLabel.FormattingEnabled = true;
			this.cmbLabel.Name = "cmbLabel";
			// 
			// cmbLocation
			// 
			resources.ApplyResources(this.cmbLocation, "cmbLocation");
			this.cmbLocation.FormattingEnabled = true;
			this.cmbLocation.Name = "cmbLocation";
			// 
			// txtSubject
			// 
			resources.ApplyResources(this.txtSubject, "txtSubject");
			this.txtSubject.Name = "txtSubject";
			this.txtSubject.TextChanged += new EventHandler(this.txtSubject_TextChanged);
			// 
			// lblLabel
			// 
			resources.ApplyResources(this.lblLabel, "lblLabel");
			this.lblLabel.Name = "lblLabel";
			// 
			// lblLocation
			// 
			resources.ApplyResources(this.lblLocation, "lblLocation");
			this.lblLocation.Name = "lblLocation";
			// 
			// lblSubject
			// 
			resources.ApplyResources(this.lblSubject, "lblSubject");
			this.lblSubject.Name = "lblSubject";
			// 
			// pnRecurrence
			// 
			this.pnRecurrence.Controls.Add(this.label1);
			this.pnRecurrence.Controls.Add(this.lblRecurrenceMaster);
			resources.ApplyResources(this.pnRecurrence, "pnRecurrence");
			this.pnRecurrence.Name = "pnRecurrence";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lblRecurrenceMaster
			// 
			resources.ApplyResources(this.lblRecurrenceMaster, "lblRecurrenceMaster");
			this.lblRecurrenceMaster.Name = "lblRecurrenceMaster";
			// 
			// pnTime
			// 
			this.pnTime.Controls.Add(this.tpEnd);
			this.pnTime.Controls.Add(this.tpStart);
			this.pnTime.Controls.Add(this.dpEnd);
			this.pnTime.Controls.Add(this.dpStart);
			this.pnTime.Controls.Add(this.chkAllDay);
			this.pnTime.Controls.Add(this.lblEnd);
			this.pnTime.Controls.Add(this.lblStart);
			resources.ApplyResources(this.pnTime, "pnTime");
			this.pnTime.Name = "pnTime";
			// 
			// dpEnd
			// 
			this.dpEnd.Format = DateTimePickerFormat.Custom;
			resources.ApplyResources(this.dpEnd, "dpEnd");
			this.dpEnd.Name = "dpEnd";
			// 
			// dpStart
			// 
			this.dpStart.Format = DateTimePickerFormat.Custom;
			resources.ApplyResources(this.dpStart, "dpStart");
			this.dpStart.Name = "dpStart";
			// 
			// chkAllDay
			// 
			resources.ApplyResources(this.chkAllDay, "chkAllDay");
			this.chkAllDay.Name = "chkAllDay";
			this.chkAllDay.UseVisualStyleBackColor = true;
			this.chkAllDay.CheckedChanged += new EventHandler(this.chkAllDay_CheckedChanged);
			// 
			// lblEnd
			// 
			resources.ApplyResources(this.lblEnd, "lblEnd");
			this.lblEnd.Name = "lblEnd";
			// 
			// lblStart
			// 
			resources.ApplyResources(this.lblStart, "lblStart");
			this.lblStart.Name = "lblStart";
			// 
			// pnProps
			// 
			this.pnProps.Controls.Add(this.pnPropsBody);
			this.pnProps.Controls.Add(this.pnPropsTop);
			this.pnProps.Controls.Add(this.groupBox2);
			this.pnProps.Controls.Add(this.flowLayoutPanel1);
			resources.ApplyResources(this.pnProps, "pnProps");
			this.pnProps.Name = "pnProps";
			// 
			// pnPropsBody
			// 
			this.pnPropsBody.Controls.Add(this.txtBody);
			resources.ApplyResources(this.pnPropsBody, "pnPropsBody");
			this.pnPropsBody.Name = "pnPropsBody";
			// 
			// txtBody
			// 
			resources.ApplyResources(this.txtBody, "txtBody");
			this.txtBody.Name = "txtBody";
			this.txtBody.LinkClicked += new LinkClickedEventHandler(this.txtBody_LinkClicked);
			// 
			// pnPropsTop
			// 
			this.pnPropsTop.Controls.Add(this.chkReminder);
			this.pnPropsTop.Controls.Add(this.cmbReminder);
			this.pnPropsTop.Controls.Add(this.btnSound);
			this.pnPropsTop.Controls.Add(this.cmbStatus);
			this.pnPropsTop.Controls.Add(this.lblAvailability);
			resources.ApplyResources(this.pnPropsTop, "pnPropsTop");
			this.pnPropsTop.Name = "pnPropsTop";
			// 
			// chkReminder
			// 
			resources.ApplyResources(this.chkReminder, "chkReminder");
			this.chkReminder.Name = "chkReminder";
			this.chkReminder.UseVisualStyleBackColor = true;
			this.chkReminder.CheckedChanged += new EventHandler(this.chkReminder_CheckedChanged);
			// 
			// btnSound
			// 
			this.btnSound.Image = global::C1.Win.Schedule.Properties.Resources.sound1;
			resources.ApplyResources(this.btnSound, "btnSound");
			this.btnSound.Name = "btnSound";
			this.btnSound.UseVisualStyleBackColor = true;
			this.btnSound.Click += new EventHandler(this.btnSound_Click);
			// 
			// cmbStatus
			// 
			this.cmbStatus.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbStatus.FormattingEnabled = true;
			resources.ApplyResources(this.cmbStatus, "cmbStatus");
			this.cmbStatus.Name = "cmbStatus";
			// 
			// lblAvailability
			// 
			resources.ApplyResources(this.lblAvailability, "lblAvailability");
			this.lblAvailability.Name = "lblAvailability";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.BackColor = SystemColors.Control;
			this.flowLayoutPanel1.Controls.Add(this.pnContacts);
			this.flowLayoutPanel1.Controls.Add(this.pnContact);
			this.flowLayoutPanel1.Controls.Add(this.pnCategories);
			this.flowLayoutPanel1.Controls.Add(this.pnCategory);
			this.flowLayoutPanel1.Controls.Add(this.pnResources);
			this.flowLayoutPanel1.Controls.Add(this.pnResource);
			this.flowLayoutPanel1.Controls.Add(this.pnPrivate);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// pnContacts
			// 
			resources.ApplyResources(this.pnContacts, "pnContacts");
			this.pnContacts.Controls.Add(this.btnContacts);
			this.pnContacts.Controls.Add(this.txtContacts);
			this.pnContacts.Name = "pnContacts";
			// 
			// btnContacts
			// 
			resources.ApplyResources(this.btnContacts, "btnContacts");
			this.btnContacts.Name = "btnContacts";
			this.btnContacts.UseVisualStyleBackColor = true;
			this.btnContacts.Click += new EventHandler(this.btnContacts_Click);
			// 
			// txtContacts
			// 
			resources.ApplyResources(this.txtContacts, "txtContacts");
			this.txtContacts.BackColor = SystemColors.Window;
			this.txtContacts.Name = "txtContacts";
			this.txtContacts.ReadOnly = true;
			// 
			// pnContact
			// 
			this.pnContact.Controls.Add(this.cmbContact);
			this.pnContact.Controls.Add(this.lblContact);
			resources.ApplyResources(this.pnContact, "pnContact");
			this.pnContact.Name = "pnContact";
			// 
			// cmbContact
			// 
			resources.ApplyResources(this.cmbContact, "cmbContact");
			this.cmbContact.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbContact.Name = "cmbContact";
			// 
			// lblContact
			// 
			resources.ApplyResources(this.lblContact, "lblContact");
			this.lblContact.Name = "lblContact";
			// 
			// pnCategories
			// 
			resources.ApplyResources(this.pnCategories, "pnCategories");
			this.pnCategories.Controls.Add(this.btnCategories);
			this.pnCategories.Controls.Add(this.txtCategories);
			this.pnCategories.Name = "pnCategories";
			// 
			// btnCategories
			// 
			resources.ApplyResources(this.btnCategories, "btnCategories");
			this.btnCategories.Name = "btnCategories";
			this.btnCategories.UseVisualStyleBackColor = true;
			this.btnCategories.Click += new EventHandler(this.btnCategories_Click);
			// 
			// txtCategories
			// 
			resources.ApplyResources(this.txtCategories, "txtCategories");
			this.txtCategories.BackColor = SystemColors.Window;
			this.txtCategories.Name = "txtCategories";
			this.txtCategories.ReadOnly = true;
			// 
			// pnCategory
			// 
			this.pnCategory.Controls.Add(this.cmbCategory);
			this.pnCategory.Controls.Add(this.lblCategory);
			resources.ApplyResources(this.pnCategory, "pnCategory");
			this.pnCategory.Name = "pnCategory";
			// 
			// cmbCategory
			// 
			resources.ApplyResources(this.cmbCategory, "cmbCategory");
			this.cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbCategory.Name = "cmbCategory";
			// 
			// lblCategory
			// 
			resources.ApplyResources(this.lblCategory, "lblCategory");
			this.lblCategory.Name = "lblCategory";
			// 
			// pnResources
			// 
			resources.ApplyResources(this.pnResources, "pnResources");
			this.pnResources.Controls.Add(this.btnResources);
			this.pnResources.Controls.Add(this.txtResources);
			this.pnResources.Name = "pnResources";
			// 
			// btnResources
			// 
			resources.ApplyResources(this.btnResources, "btnResources");
			this.btnResources.Name = "btnResources";
			this.btnResources.UseVisualStyleBackColor = true;
			this.btnResources.Click += new EventHandler(this.btnResources_Click);
			// 
			// txtResources
			// 
			resources.ApplyResources(this.txtResources, "txtResources");
			this.txtResources.BackColor = SystemColors.Window;
			this.txtResources.Name = "txtResources";
			this.txtResources.ReadOnly = true;
			// 
			// pnResource
			// 
			this.pnResource.Controls.Add(this.cmbResource);
			this.pnResource.Controls.Add(this.lblResource);
			resources.ApplyResources(this.pnResource, "pnResource");
			this.pnResource.Name = "pnResource";
			// 
			// cmbResource
			// 
			resources.ApplyResources(this.cmbResource, "cmbResource");
			this.cmbResource.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbResource.Name = "cmbResource";
			// 
			// lblResource
			// 
			resources.ApplyResources(this.lblResource, "lblResource");
			this.lblResource.Name = "lblResource";
			// 
			// pnPrivate
			// 
			this.pnPrivate.Controls.Add(this.chkPrivate);
			resources.ApplyResources(this.pnPrivate, "pnPrivate");
			this.pnPrivate.Name = "pnPrivate";
			// 
			// chkPrivate
			// 
			resources.ApplyResources(this.chkPrivate, "chkPrivate");
			this.chkPrivate.Name = "chkPrivate";
			this.chkPrivate.UseVisualStyleBackColor = true;
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new ToolStripItem[] {
				this.btnSave,
				this.btnSaveAs,
				this.toolStripSeparator1,
				this.btnPrint,
				this.btnPreview,
				this.toolStripSeparator2,
				this.btnRecurrence,
				this.toolStripSeparator3,
				this.btnHighImportance,
				this.btnLowImportance,
				this.toolStripSeparator4,
				this.btnDelete});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = ToolStripRenderMode.Professional;
			// 
			// btnSave
			// 
			this.btnSave.Image = global::C1.Win.Schedule.Properties.Resources.save;
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			// 
			// btnSaveAs
			// 
			this.btnSaveAs.DisplayStyle = ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.btnSaveAs, "btnSaveAs");
			this.btnSaveAs.Name = "btnSaveAs";
			this.btnSaveAs.Click += new EventHandler(this.btnSaveAs_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// btnPrint
			// 
			this.btnPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnPrint.Image = global::C1.Win.Schedule.Properties.Resources.print;
			resources.ApplyResources(this.btnPrint, "btnPrint");
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
			// 
			// btnPreview
			// 
			this.btnPreview.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnPreview.Image = global::C1.Win.Schedule.Properties.Resources.Preview;
			this.btnPreview.Name = "btnPreview";
			resources.ApplyResources(this.btnPreview, "btnPreview");
			this.btnPreview.Click += new EventHandler(this.btnPrintPreview_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// btnRecurrence
			// 
			this.btnRecurrence.Image = global::C1.Win.Schedule.Properties.Resources.recc;
			resources.ApplyResources(this.btnRecurrence, "btnRecurrence");
			this.btnRecurrence.Name = "btnRecurrence";
			this.btnRecurrence.Click += new EventHandler(this.btnRecurrence_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// btnHighImportance
			// 
			this.btnHighImportance.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnHighImportance.Image = global::C1.Win.Schedule.Properties.Resources.importance_up;
			resources.ApplyResources(this.btnHighImportance, "btnHighImportance");
			this.btnHighImportance.Name = "btnHighImportance";
			this.btnHighImportance.Click += new EventHandler(this.btnHighImportance_Click);
			// 
			// btnLowImportance
			// 
			this.btnLowImportance.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnLowImportance.Image = global::C1.Win.Schedule.Properties.Resources.importance_down;
			resources.ApplyResources(this.btnLowImportance, "btnLowImportance");
			this.btnLowImportance.Name = "btnLowImportance";
			this.btnLowImportance.Click += new EventHandler(this.btnLowImportance_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// btnDelete
			// 
			this.btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnDelete.Image = global::C1.Win.Schedule.Properties.Resources.delete;
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			// 
			// pnSubject
			// 
			this.pnSubject.Controls.Add(this.cmbLabel);
			this.pnSubject.Controls.Add(this.groupBox1);
			this.pnSubject.Controls.Add(this.lblSubject);
			this.pnSubject.Controls.Add(this.lblLocation);
			this.pnSubject.Controls.Add(this.cmbLocation);
			this.pnSubject.Controls.Add(this.lblLabel);
			this.pnSubject.Controls.Add(this.txtSubject);
			resources.ApplyResources(this.pnSubject, "pnSubject");
			this.pnSubject.Name = "pnSubject";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cmbReminder
			// 
			resources.ApplyResources(this.cmbReminder, "cmbReminder");
			this.cmbReminder.Name = "cmbReminder";
			// 
			// tpEnd
			// 
			this.tpEnd.CausesValidation = false;
			resources.ApplyResources(this.tpEnd, "tpEnd");
			this.tpEnd.MinValue = new DateTime(0L);
			this.tpEnd.Name = "tpEnd";
			this.tpEnd.Step = TimeSpan.Parse("00:30:00");
			// 
			// tpStart
			// 
			this.tpStart.CausesValidation = false;
			resources.ApplyResources(this.tpStart, "tpStart");
			this.tpStart.MinValue = new DateTime(0L);
			this.tpStart.Name = "tpStart";
			this.tpStart.Step = TimeSpan.Parse("00:30:00");
			// 
			// AppointmentForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnProps);
			this.Controls.Add(this.pnTime);
			this.Controls.Add(this.pnRecurrence);
			this.Controls.Add(this.pnSubject);
			this.Controls.Add(this.toolStrip1);
			this.Icon = global::C1.Win.Schedule.Properties.Resources.appointmentIcon;
			this.Name = "AppointmentForm";
			this.Shown += new EventHandler(this.AppointmentForm_Shown);
			this.KeyPress += new KeyPressEventHandler(this.cnt_KeyPress);
			this.pnRecurrence.ResumeLayout(false);
			this.pnRecurrence.PerformLayout();
			this.pnTime.ResumeLayout(false);
			this.pnTime.PerformLayout();
			this.pnProps.ResumeLayout(false);
			this.pnPropsBody.ResumeLayout(false);
			this.pnPropsTop.ResumeLayout(false);
			this.pnPropsTop.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.pnContacts.ResumeLayout(false);
			this.pnContacts.PerformLayout();
			this.pnContact.ResumeLayout(false);
			this.pnContact.PerformLayout();
			this.pnCategories.ResumeLayout(false);
			this.pnCategories.PerformLayout();
			this.pnCategory.ResumeLayout(false);
			this.pnCategory.PerformLayout();
			this.pnResources.ResumeLayout(false);
			this.pnResources.PerformLayout();
			this.pnResource.ResumeLayout(false);
			this.pnResource.PerformLayout();
			this.pnPrivate.ResumeLayout(false);
			this.pnPrivate.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.pnSubject.ResumeLayout(false);
			this.pnSubject.PerformLayout();
			this.ResumeLayout(false);
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.PerformLayout();
		}
		#endregion
	}
}
