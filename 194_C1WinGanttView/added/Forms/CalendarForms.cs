// The calendar dialogs of the working time dialog (no part holds them), written from their
// callers in WorkTimeForm: a new calendar (a new base calendar or a copy of a custom one), the
// management of the custom calendars (rename, add, delete) and a recurrence pattern of an exception.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Names a new calendar and chooses whether it copies a custom calendar.
    /// </summary>
    internal class NewCalendarForm : GanttDialogBase
    {
        private readonly TextBox txtName = new TextBox();
        private readonly RadioButton rbNew = new RadioButton();
        private readonly RadioButton rbCopy = new RadioButton();
        private readonly ComboBox cmbCalendars = new ComboBox();

        public NewCalendarForm(RenvaLin view)
            : base(360, 150)
        {
            AttachView(view);
            Text = "New Calendar";
            AddLabel(this, "Name", 12, 12, 80);
            txtName.SetBounds(96, 12, 252, 21);
            txtName.Text = "Calendar";
            rbNew.SetBounds(12, 44, 336, 20);
            rbNew.Text = "Create a new base calendar";
            rbNew.Checked = true;
            rbCopy.SetBounds(12, 70, 120, 20);
            rbCopy.Text = "Make a copy of";
            cmbCalendars.SetBounds(136, 70, 212, 21);
            cmbCalendars.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbCalendars.DisplayMember = "Name";
            cmbCalendars.SelectedIndexChanged += (s, e) => rbCopy.Checked = true;
            Controls.AddRange(new Control[] { txtName, rbNew, rbCopy, cmbCalendars });
        }

        /// <summary>Lists the custom calendars of the working time dialog's calendar list.</summary>
        public void SetCalendarList(ComboBox calendars)
        {
            foreach (object item in calendars.Items)
            {
                if (item is CustomCalendar)
                    cmbCalendars.Items.Add(item);
            }
            rbCopy.Enabled = cmbCalendars.Enabled = cmbCalendars.Items.Count > 0;
            if (calendars.SelectedItem is CustomCalendar)
                cmbCalendars.SelectedItem = calendars.SelectedItem;
            rbNew.Checked = true;
        }

        /// <summary>The name of the new calendar.</summary>
        public string NewName
        {
            get { return txtName.Text; }
        }

        /// <summary>The calendar the new one copies, or null for a new base calendar.</summary>
        public CustomCalendar CalendarToClone
        {
            get { return rbCopy.Checked ? cmbCalendars.SelectedItem as CustomCalendar : null; }
        }
    }

    /// <summary>
    /// Renames, adds and deletes the custom calendars.
    /// </summary>
    internal class CalendarsForm : GanttDialogBase
    {
        /// <summary>A calendar of the list: an existing one, or a new one (CustomCalendar null).</summary>
        internal class CalendarItem
        {
            public CalendarItem(CustomCalendar calendar, string name)
            {
                CustomCalendar = calendar;
                Name = name;
            }

            public CustomCalendar CustomCalendar { get; private set; }

            public string Name { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        private readonly ListBox lstCalendars = new ListBox();
        private readonly TextBox txtName = new TextBox();
        private readonly Button btnAdd = new Button();
        private readonly Button btnDelete = new Button();
        private readonly List<CalendarItem> _items = new List<CalendarItem>();
        private readonly List<int> _deletedIDs = new List<int>();
        private bool _modified;

        public CalendarsForm(RenvaLin view)
            : base(360, 260)
        {
            AttachView(view);
            Text = "Custom Calendars";
            lstCalendars.SetBounds(12, 12, 240, 170);
            lstCalendars.SelectedIndexChanged += (s, e) =>
            {
                CalendarItem item = lstCalendars.SelectedItem as CalendarItem;
                txtName.Text = item != null ? item.Name : string.Empty;
            };
            txtName.SetBounds(12, 188, 240, 21);
            txtName.TextChanged += (s, e) =>
            {
                int i = lstCalendars.SelectedIndex;
                if (i >= 0 && _items[i].Name != txtName.Text)
                {
                    _items[i].Name = txtName.Text;
                    lstCalendars.Items[i] = _items[i];
                    _modified = true;
                }
            };
            btnAdd.SetBounds(262, 12, 86, 25);
            btnAdd.Text = "Add";
            btnAdd.Click += (s, e) =>
            {
                CalendarItem item = new CalendarItem(null, "Calendar " + (_items.Count + 1));
                _items.Add(item);
                lstCalendars.Items.Add(item);
                lstCalendars.SelectedIndex = _items.Count - 1;
                _modified = true;
            };
            btnDelete.SetBounds(262, 42, 86, 25);
            btnDelete.Text = "Delete";
            btnDelete.Click += (s, e) =>
            {
                int i = lstCalendars.SelectedIndex;
                if (i < 0)
                    return;
                if (_items[i].CustomCalendar != null)
                    _deletedIDs.Add(_items[i].CustomCalendar.ID);
                _items.RemoveAt(i);
                lstCalendars.Items.RemoveAt(i);
                _modified = true;
            };
            Controls.AddRange(new Control[] { lstCalendars, txtName, btnAdd, btnDelete });
        }

        /// <summary>Lists the custom calendars of the working time dialog's calendar list.</summary>
        public void SetCalendarList(ComboBox calendars)
        {
            foreach (object o in calendars.Items)
            {
                CustomCalendar cc = o as CustomCalendar;
                if (cc == null)
                    continue;
                CalendarItem item = new CalendarItem(cc, cc.Name);
                _items.Add(item);
                lstCalendars.Items.Add(item);
            }
        }

        /// <summary>Whether a calendar was renamed, added or deleted.</summary>
        public bool Modified
        {
            get { return _modified; }
        }

        /// <summary>The IDs of the deleted calendars.</summary>
        public IList<int> DeletedIDs
        {
            get { return _deletedIDs; }
        }

        /// <summary>The calendars in the list's order.</summary>
        public IList<CalendarItem> CalendarItems
        {
            get { return _items; }
        }
    }

    /// <summary>
    /// Edits the recurrence pattern of a calendar exception: every Nth period, the days of the
    /// week, the week of the month, the day of the month and the month of the year.
    /// </summary>
    internal class RecurrenceForm : GanttDialogBase
    {
        private readonly Label lblName = new Label();
        private readonly NumericUpDown numInterval = new NumericUpDown();
        private readonly CheckBox[] chkDays = new CheckBox[7];
        private readonly ComboBox cmbWeekOfMonth = new ComboBox();
        private readonly NumericUpDown numDayOfMonth = new NumericUpDown();
        private readonly NumericUpDown numMonthOfYear = new NumericUpDown();
        private readonly RecurrencePattern _original = new RecurrencePattern();

        public RecurrenceForm(RenvaLin view)
            : base(420, 230)
        {
            AttachView(view);
            lblName.SetBounds(12, 12, 396, 18);
            AddLabel(this, "Every", 12, 38, 100);
            numInterval.SetBounds(116, 38, 60, 21);
            numInterval.Minimum = 1;
            numInterval.Maximum = 999;
            for (int i = 0; i < 7; i++)
            {
                chkDays[i] = new CheckBox();
                chkDays[i].SetBounds(12 + i * 56, 68, 54, 20);
                Controls.Add(chkDays[i]);
            }
            AddLabel(this, "Week of month", 12, 98, 100);
            cmbWeekOfMonth.SetBounds(116, 98, 120, 21);
            cmbWeekOfMonth.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (WeekOfMonth w in Enum.GetValues(typeof(WeekOfMonth)))
                cmbWeekOfMonth.Items.Add(w);
            AddLabel(this, "Day of month", 12, 128, 100);
            numDayOfMonth.SetBounds(116, 128, 60, 21);
            numDayOfMonth.Minimum = -31;
            numDayOfMonth.Maximum = 31;
            AddLabel(this, "Month", 12, 158, 100);
            numMonthOfYear.SetBounds(116, 158, 60, 21);
            numMonthOfYear.Minimum = 0;
            numMonthOfYear.Maximum = 12;
            Controls.AddRange(new Control[] { lblName, numInterval, cmbWeekOfMonth, numDayOfMonth, numMonthOfYear });
        }

        /// <summary>Shows a pattern; the day names come from the given format.</summary>
        public void SetData(RecurrencePattern pattern, string name, DateTimeFormatInfo dtfi)
        {
            pattern.CopyTo(_original);
            Text = name;
            lblName.Text = name;
            numInterval.Value = Math.Max(1, pattern.Interval);
            for (int i = 0; i < 7; i++)
            {
                chkDays[i].Text = dtfi.AbbreviatedDayNames[i];
                WeekDays day = (WeekDays)(1 << i);
                chkDays[i].Checked = pattern.WeekDays == WeekDays.Everyday || (pattern.WeekDays & day) != 0;
            }
            cmbWeekOfMonth.SelectedItem = pattern.WeekOfMonth;
            numDayOfMonth.Value = pattern.DayOfMonth;
            numMonthOfYear.Value = pattern.MonthOfYear;
        }

        /// <summary>Writes the edited pattern to a pattern.</summary>
        public void GetData(RecurrencePattern pattern)
        {
            pattern.Interval = (int)numInterval.Value;
            WeekDays days = WeekDays.None;
            for (int i = 0; i < 7; i++)
            {
                if (chkDays[i].Checked)
                    days |= (WeekDays)(1 << i);
            }
            pattern.WeekDays = days == WeekDays.None ? WeekDays.Everyday : days;
            pattern.WeekOfMonth = (WeekOfMonth)cmbWeekOfMonth.SelectedItem;
            pattern.DayOfMonth = (int)numDayOfMonth.Value;
            pattern.MonthOfYear = (int)numMonthOfYear.Value;
        }

        /// <summary>Whether the edited pattern differs from the one shown.</summary>
        public bool Modified
        {
            get
            {
                RecurrencePattern edited = new RecurrencePattern();
                GetData(edited);
                return edited.Interval != _original.Interval || edited.WeekDays != _original.WeekDays
                    || edited.WeekOfMonth != _original.WeekOfMonth || edited.DayOfMonth != _original.DayOfMonth
                    || edited.MonthOfYear != _original.MonthOfYear;
            }
        }
    }
}
