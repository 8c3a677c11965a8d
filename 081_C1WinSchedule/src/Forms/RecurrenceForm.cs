/*
 * A modal dialog for editing how an appointment repeats: a daily, weekly, monthly or yearly rule,
 * the time of day and duration, and the range over which it recurs. The constructor copies the
 * given appointment into a working one, and every edit goes to that copy's pattern. Initialize
 * pushes the working pattern into the controls. When the user changes a control, cnt_ValueChanged
 * pulls all controls back into the pattern with SetPatternFromControls and then reruns Initialize,
 * so the other sections stay consistent. On OK, CheckValues validates and SetPattern copies the
 * working pattern onto the original appointment; Remove clears the original's recurrence instead,
 * and the dialog writes nothing to the original on Cancel.
 */
namespace C1.Win.Schedule.Forms
{
    using C1.Schedule;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Forms;
    using Label = System.Windows.Forms.Label; // C1.Schedule.Label is the appointment label
    using SmartAssembly.Attributes;

    /// <summary>
    /// The start time, end time and duration controls are kept in step by their change handlers. A
    /// shared changing flag stops one handler's programmatic update from setting off the others.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    [C1.Win.Localization.EndUserLocalizeOptions]
    public class RecurrenceForm : Form
    {
        /// <summary>
        /// The seven day boxes get their text from the calendar culture in InitializeControls,
        /// which replaces the designer text.
        /// </summary>
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private CheckBox chkFriday;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private CheckBox chkMonday;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private CheckBox chkSaturday;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private CheckBox chkSunday;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private CheckBox chkThursday;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private CheckBox chkTuesday;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private CheckBox chkWednesday;
        private IContainer components;
        /// <summary>
        /// Holds the appointment length; tpEnd is always recomputed as tpStart plus this interval,
        /// and editing tpEnd writes the difference back here.
        /// </summary>
        private C1.Win.Schedule.Forms.TimeSpanPicker cmbDuration;
        /// <summary>
        /// Items are Day, Weekday and Weekend, then the seven day names starting from Sunday, so
        /// index 3 + (int)DayOfWeek picks one day and indexes 0 to 2 pick the combined masks;
        /// cmbWeekDayName has the same layout.
        /// </summary>
        private ComboBox cmbDayOfWeek;
        /// <summary>
        /// Filled with the twelve month names, so SelectedIndex is the month number minus one;
        /// cmbMonths1 is laid out the same way.
        /// </summary>
        private ComboBox cmbMonths;
        private ComboBox cmbMonths1;
        private ComboBox cmbWeekDayName;
        /// <summary>
        /// Filled from WeekOfMonthEnum in value order, so SelectedIndex is the pattern Instance
        /// minus one; cmbWeekNumber1 matches.
        /// </summary>
        private ComboBox cmbWeekNumber;
        private ComboBox cmbWeekNumber1;
        /// <summary>
        /// Reentrancy guard for the time handlers: it is set while one of them writes to another
        /// time control, and each handler returns at once while it is true.
        /// </summary>
        private bool changing;
        /// <summary>
        /// The order of this list does not matter, because each box carries its own DayOfWeek in
        /// Tag, and every loop over the boxes reads that Tag.
        /// </summary>
        private List<CheckBox> _dayOfWeekMaskBoxes = new List<CheckBox>();
        private GroupBox grpRange;
        private GroupBox grpTime;
        private GroupBox grpType;
        private GroupBox groupBox1;
        private Label label1;
        private Label lblDay;
        private Label lblDuration;
        private Label lblEnd;
        private Label lblEvery;
        private Label lblMonth;
        private Label lblMonth1;
        private Label lblOccurrences;
        private Label lblOf;
        private Label lblRecurEvery;
        private Label lblStart;
        private Label lblStart1;
        private Label lblWeek;
        /// <summary>
        /// The four rule panels for daily, weekly, monthly and yearly are moved to one location by
        /// the constructor, and the type radio handlers show only the one that is selected.
        /// </summary>
        private Panel grpDaily;
        private Panel grpMonthly;
        private Panel grpWeekly;
        private Panel grpYearly;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private RadioButton rbDaily;
        private RadioButton rbDayNumber;
        private RadioButton rbEndAfter;
        private RadioButton rbEndBy;
        private RadioButton rbMDayNumber;
        private RadioButton rbMonthly;
        private RadioButton rbNoEndDate;
        private RadioButton rbRecur;
        private RadioButton rbThe;
        private RadioButton rbThe1;
        private RadioButton rbWeekly;
        private RadioButton rbWorkDay;
        private RadioButton rbYearly;
        private Button btnCancel;
        private Button btnOk;
        private Button btnRemove;
        private DateTimePicker dpRecEnd;
        private DateTimePicker dpRecStart;
        /// <summary>
        /// Supplies the culture, date and time formats and right-to-left setting used throughout
        /// the form.
        /// </summary>
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1Schedule _schedule;
        private NumericUpDown txtDayNumber;
        private NumericUpDown txtDayNumber1;
        private NumericUpDown txtEndAfter;
        private NumericUpDown txtMonthNumber;
        private NumericUpDown txtMonthNumber1;
        private NumericUpDown txtMonthDayNumber;
        private NumericUpDown txtWeekNumber;
        private TimePicker tpEnd;
        private TimePicker tpStart;

        /// <summary>
        /// The pattern must belong to an appointment, because its ParentAppointment is read at
        /// once. Edits go to a working copy of that appointment, so the original changes only
        /// through SetPattern or btnRemove_Click.
        /// </summary>
        public RecurrenceForm(C1Schedule schedule, RecurrencePattern pattern, bool isNew)
        {
            this._schedule = schedule;
            this.RightToLeft = _schedule.RightToLeft;
            this._new = isNew;
            this._initialPattern = pattern;
            // Kept so that SetPattern and btnRemove_Click can write back to the appointment the
            // caller passed in.
            this._initialMaster = pattern.ParentAppointment;
            _master = new Appointment();
            this._master.CopyFrom(this._initialMaster, true);
            // The working copy is given the same parent collection as the original.
            this._master.ParentCollection = this._initialMaster.ParentCollection;
            // This pattern belongs to the working copy; the data bindings, Initialize and
            // SetPatternFromControls all act on it.
            this._pattern = this._master.GetRecurrencePattern();

            // The order matters: controls must exist before localization, InitializeControls needs
            // the culture and _pattern for its items and bindings, and Initialize then fills the
            // values.
            this.InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.Schedule.Localization.Strings), this, this.GetType(), _schedule.CalendarInfo.CultureInfo);

            this.InitializeControls();
            // Lets the form see key presses before the focused control, so cnt_KeyPress can close
            // the dialog on Escape.
            this.KeyPreview = true;
            this.Initialize();

            // The time handlers are attached only after the first Initialize, so setting the
            // initial start and end times runs no validation or syncing.
            this.tpEnd.SelectedValueChanged += new EventHandler(this.tpEnd_ValueChanged);
            this.tpEnd.TextChanged += new EventHandler(this.tpEnd_ValueChanged);
            this.tpStart.SelectedValueChanged += new EventHandler(this.tpStart_ValueChanged);
            this.tpStart.TextChanged += new EventHandler(this.tpStart_ValueChanged);

            // A new recurrence has nothing to remove yet.
            if (isNew)
            {
                this.btnRemove.Enabled = false;
            }

            //Reset location of groups before setting Visible property,
            //because this property make the group control focused, 
            //and Visible property becomes true in spite of right action.
            foreach (Panel p in new Panel[] { this.grpWeekly, this.grpMonthly, this.grpYearly })
            {
                p.Parent = this.grpDaily.Parent;
                p.Location = this.grpDaily.Location;
            }
            // Fits the form height to the buttons: the OK button's bottom edge, plus half its
            // height as a margin, plus the frame height (outer height minus client height). For
            // example, a button bottom of 305, a height of 25 and a frame of 39 give 305 + 12 + 39
            // = 356.
            this.Height = btnOk.Bounds.Bottom + (btnOk.Height / 2) + (this.Height - this.ClientSize.Height);       
        }

        /// <summary>
        /// Only builds and localizes the controls with the default culture; _schedule and the
        /// pattern fields stay null, so the methods that read them have nothing to work on.
        /// </summary>
        internal RecurrenceForm()
        {
            this.InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.Schedule.Localization.Strings), this, this.GetType());
        }

        /// <summary>
        /// Runs once from the constructor after localization. It sets culture and formats on the
        /// pickers, fills the combo boxes, tags the day boxes, binds the start date and end choice
        /// to the pattern, and routes every detail control to cnt_ValueChanged.
        /// </summary>
        private void InitializeControls()
        {
            CalendarInfo info = _schedule.CalendarInfo;
            // The pickers need the culture before their format strings are parsed and before their
            // Initialize calls.
            this.tpEnd.Culture = this.cmbDuration.Culture = this.tpStart.Culture = info.CultureInfo;
            CultureInfo culture = info.CultureInfo;
            this.dpRecEnd.CustomFormat = this.dpRecStart.CustomFormat =Utils.ParseDateFormatIntoDatePattern(info.DateFormatString, culture);
            this.tpStart.FormatString = this.tpEnd.FormatString =Utils.ParseTimeFormatIntoTimePattern(info.TimeFormatString, culture);

            // Called after Culture and FormatString are set, so the pickers build their content
            // with the final format.
            this.tpStart.Initialize();
            this.tpEnd.Initialize();
            this.cmbDuration.Initialize();

            foreach (WeekOfMonthEnum item in Enum.GetValues(typeof(WeekOfMonthEnum)))
            {
                cmbWeekNumber.Items.Add(CalendarInfo.GetInstanceName(item, culture));
                cmbWeekNumber1.Items.Add(CalendarInfo.GetInstanceName(item, culture));
            }

            //fill week day names
            cmbWeekDayName.Items.Add(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("Day", culture));
            cmbDayOfWeek.Items.Add(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("Day", culture));
            cmbWeekDayName.Items.Add(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("Weekday", culture));
            cmbDayOfWeek.Items.Add(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("Weekday", culture));
            cmbWeekDayName.Items.Add(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("Weekend", culture));
            cmbDayOfWeek.Items.Add(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("Weekend", culture));
            // Enum.GetValues returns DayOfWeek sorted by value, so Sunday comes first and the
            // combo index equals (int)day + 3, which matches UpdatePatternDayOfWeekMask.
            foreach (DayOfWeek item in Enum.GetValues(typeof(DayOfWeek)))
            {
                cmbWeekDayName.Items.Add(CalendarInfo.GetDayOfWeekName(item, culture));
                cmbDayOfWeek.Items.Add(CalendarInfo.GetDayOfWeekName(item, culture));
            }
            // Each box's Tag holds its DayOfWeek; SetPatternFromControls later turns the Tag's
            // name into the WeekDaysEnum member with the same name.
            chkFriday.Tag = DayOfWeek.Friday;
            _dayOfWeekMaskBoxes.Add(chkFriday);
            chkMonday.Tag = DayOfWeek.Monday;
            _dayOfWeekMaskBoxes.Add(chkMonday);
            chkSaturday.Tag = DayOfWeek.Saturday;
            _dayOfWeekMaskBoxes.Add(chkSaturday);
            chkSunday.Tag = DayOfWeek.Sunday;
            _dayOfWeekMaskBoxes.Add(chkSunday);
            chkThursday.Tag = DayOfWeek.Thursday;
            _dayOfWeekMaskBoxes.Add(chkThursday);
            chkWednesday.Tag = DayOfWeek.Wednesday;
            _dayOfWeekMaskBoxes.Add(chkWednesday);
            chkTuesday.Tag = DayOfWeek.Tuesday;
            _dayOfWeekMaskBoxes.Add(chkTuesday);

            // Box text is replaced with the culture's day name, and any check change by the user
            // rebuilds the pattern.
            foreach (CheckBox cb in _dayOfWeekMaskBoxes)
            {
                cb.Text = CalendarInfo.GetDayOfWeekName((DayOfWeek)cb.Tag, culture);
                cb.CheckedChanged += new EventHandler(cnt_ValueChanged);
            }

            // Month numbers 1 to 12 go to GetMonthName, so combo index i means month i + 1.
            for (int i = 0; i < 12; i++)
            {
                cmbMonths.Items.Add(CalendarInfo.GetMonthName(i + 1, culture));
                cmbMonths1.Items.Add(CalendarInfo.GetMonthName(i + 1, culture));
            }

            //start date
            this.dpRecStart.DataBindings.Add(new Binding("Value", _pattern, "PatternStartDate", false, DataSourceUpdateMode.OnPropertyChanged));
            // The binding above already writes a newly picked date into PatternStartDate; this
            // handler also rebuilds the rest of the pattern when the user made the change.
            dpRecStart.ValueChanged += new EventHandler(this.cnt_ValueChanged);

            //end date
            this.dpRecEnd.DataBindings.Add(new Binding("MinDate", _pattern, "PatternStartDate", false, DataSourceUpdateMode.Never));
            //no end date
            this.rbNoEndDate.DataBindings.Add(new Binding("Checked", _pattern, "NoEndDate", false, DataSourceUpdateMode.OnPropertyChanged));
            // The end picker's MinDate follows PatternStartDate in one direction only (the source
            // is never updated), and the "no end date" radio is bound both ways to NoEndDate, so
            // this handler only resets the shown end date.
            this.rbNoEndDate.CheckedChanged += new EventHandler(this.rbNoEndDate_CheckedChanged);

            //end after X occurrences
            this.rbEndAfter.CheckedChanged += new EventHandler(this.rbEndAfter_CheckedChanged);

            //end by date
            this.rbEndBy.CheckedChanged += new EventHandler(this.rbEndBy_CheckedChanged);

            //controls daily
            this.txtDayNumber.Tag = this.rbDayNumber;
            // A control's Tag names the radio button it belongs to; when the user edits the
            // control, cnt_ValueChanged selects that radio so the edited value takes effect.
            this.txtDayNumber.ValueChanged += new EventHandler(this.cnt_ValueChanged);

            //controls monthly
            this.txtMonthDayNumber.Tag = this.txtMonthNumber.Tag = this.rbRecur;
            // Day number and month interval both belong to the "day N of every M months" choice.
            this.txtMonthDayNumber.ValueChanged += new EventHandler(this.cnt_ValueChanged);
            this.txtMonthNumber.ValueChanged += new EventHandler(this.cnt_ValueChanged);

            // Week number, day name and month interval of the second monthly row all select the
            // "the Nth day of every M months" radio.
            this.cmbWeekNumber1.Tag = this.cmbWeekDayName.Tag = this.txtMonthNumber1.Tag = this.rbThe1;
            this.cmbWeekNumber1.SelectedIndexChanged += new EventHandler(this.cnt_ValueChanged);
            this.cmbWeekDayName.SelectedIndexChanged += new EventHandler(this.cnt_ValueChanged);
            this.txtMonthNumber1.ValueChanged += new EventHandler(this.cnt_ValueChanged);

            //controls yearly
            this.cmbMonths.Tag = this.txtDayNumber1.Tag = this.rbMDayNumber;
            // The yearly "every month day" controls select rbMDayNumber; the "the Nth weekday of
            // month" controls select rbThe.
            this.cmbMonths.SelectedIndexChanged += new EventHandler(this.cnt_ValueChanged);
            this.txtDayNumber1.ValueChanged += new EventHandler(this.cnt_ValueChanged);

            this.cmbWeekNumber.Tag = this.cmbDayOfWeek.Tag = this.cmbMonths1.Tag = this.rbThe;
            this.cmbWeekNumber.SelectedIndexChanged += new EventHandler(this.cnt_ValueChanged);
            this.cmbDayOfWeek.SelectedIndexChanged += new EventHandler(this.cnt_ValueChanged);
            this.cmbMonths1.SelectedIndexChanged += new EventHandler(this.cnt_ValueChanged);

            //radio buttons groups
            this.rbDayNumber.CheckedChanged += new EventHandler(this.cnt_ValueChanged);
            // The sub-choice radios have no Tag, so they only trigger the rebuild.
            this.rbWorkDay.CheckedChanged += new EventHandler(this.cnt_ValueChanged);

            this.txtWeekNumber.ValueChanged += new EventHandler(this.cnt_ValueChanged);

            this.rbRecur.CheckedChanged += new EventHandler(this.cnt_ValueChanged);
            this.rbMDayNumber.CheckedChanged += new EventHandler(this.cnt_ValueChanged);
            this.rbThe.CheckedChanged += new EventHandler(this.cnt_ValueChanged);
            this.rbThe1.CheckedChanged += new EventHandler(this.cnt_ValueChanged);
        }

        /// <summary>
        /// Pushes _pattern into every control. It runs once at start and again after each user
        /// edit. Sections for types other than the current one are filled with values taken from
        /// PatternStartDate, so switching the type shows a rule that matches the start date.
        /// </summary>
        private void Initialize()
        {
            // set type
            switch (_pattern.RecurrenceType)
            {
                // Checking one type radio shows its panel through that radio's CheckedChanged
                // handler.
                case RecurrenceTypeEnum.ByDay:
                case RecurrenceTypeEnum.Workday:
                    this.rbDaily.Checked = true;
                    break;
                case RecurrenceTypeEnum.ByMonthDay:
                case RecurrenceTypeEnum.ByMonthWeekday:
                    this.rbMonthly.Checked = true;
                    break;
                case RecurrenceTypeEnum.ByWeek:
                    this.rbWeekly.Checked = true;
                    break;
                case RecurrenceTypeEnum.ByYearDay:
                case RecurrenceTypeEnum.ByYearWeekday:
                    this.rbYearly.Checked = true;
                    break;
            }

            // Each picker's minimum is midnight of the day it shows, so a time can be chosen
            // anywhere on that day.
            this.tpStart.MinValue = _pattern.StartTime.Date;
            this.tpStart.SelectedTime = _pattern.StartTime;
            this.tpEnd.MinValue = _pattern.EndTime.Date;
            this.tpEnd.SelectedTime = _pattern.EndTime;
            this.cmbDuration.SelectedInterval = _pattern.Duration;

            // Counts how many days of the same weekday fall before the start day in its month.
            // This gives the zero-based week instance used below. For example, a start on the 15th
            // whose weekday also fell on the 1st and 8th gives number = 2, the third item.
            DateTime wday = new DateTime(_pattern.PatternStartDate.Year, _pattern.PatternStartDate.Month, 1);
            DayOfWeek day = _pattern.PatternStartDate.DayOfWeek;
            int number = 0;
            for (int i = 1; i < _pattern.PatternStartDate.Day; i++)
            {
                if (wday.DayOfWeek == day)
                    number++;
                wday = wday.AddDays(1);
            }

            List<DayOfWeek> days = _pattern.GetDaysOfWeek();
            // The weekly boxes reflect the stored days only for a weekly pattern with days;
            // otherwise only the start date's weekday is checked, as a default.
            if (days.Count > 0 && _pattern.RecurrenceType == RecurrenceTypeEnum.ByWeek)
            {
                this.txtWeekNumber.Value = (decimal)_pattern.Interval;
                foreach (CheckBox item in _dayOfWeekMaskBoxes)
                {
                    item.Checked = days.Contains((DayOfWeek)item.Tag);
                }
            }
            else
            {
                foreach (CheckBox item in _dayOfWeekMaskBoxes)
                {
                    item.Checked = (DayOfWeek)item.Tag == _pattern.PatternStartDate.DayOfWeek;
                }
            }

            // Monthly patterns restore both monthly rows from the pattern; the month interval goes
            // into both interval boxes so switching rows keeps it.
            if (_pattern.RecurrenceType == RecurrenceTypeEnum.ByMonthDay || _pattern.RecurrenceType == RecurrenceTypeEnum.ByMonthWeekday)
            {
                this.txtMonthNumber.Value = (decimal)_pattern.Interval;
                this.txtMonthDayNumber.Value = (decimal)_pattern.DayOfMonth;
                // Instance is stored one-based, and the combo is zero-based.
                this.cmbWeekNumber1.SelectedIndex = (int)_pattern.Instance - 1;
                // AllDays, or an empty day list, maps to item 0; Workdays to 1; Weekend to 2; any
                // other mask shows its first day at index day + 3.
                if (_pattern.DayOfWeekMask == WeekDaysEnum.AllDays || days.Count == 0)
                    this.cmbWeekDayName.SelectedIndex = 0;
                else if (_pattern.DayOfWeekMask == WeekDaysEnum.Workdays)
                    this.cmbWeekDayName.SelectedIndex = 1;
                else if (_pattern.DayOfWeekMask == WeekDaysEnum.Weekend)
                    this.cmbWeekDayName.SelectedIndex = 2;
                else
                    this.cmbWeekDayName.SelectedIndex = (int)_pattern.GetDaysOfWeek()[0] + 3;
                this.txtMonthNumber1.Value = (decimal)_pattern.Interval;
                if (_pattern.RecurrenceType == RecurrenceTypeEnum.ByMonthDay)
                    this.rbRecur.Checked = true;
                else
                    this.rbThe1.Checked = true;
            }
            else
            {
                // Defaults for non-monthly patterns: the start date's day number, its week
                // instance and its weekday.
                this.txtMonthDayNumber.Value = (decimal)_pattern.PatternStartDate.Day;
                this.cmbWeekNumber1.SelectedIndex = number;
                this.cmbWeekDayName.SelectedIndex = (int)_pattern.PatternStartDate.DayOfWeek + 3;
            }

            // Yearly patterns store the month one-based, and both month combos take index month -
            // 1.
            if (_pattern.RecurrenceType == RecurrenceTypeEnum.ByYearDay || _pattern.RecurrenceType == RecurrenceTypeEnum.ByYearWeekday)
            {
                this.txtDayNumber1.Value = (decimal)_pattern.DayOfMonth;
                this.cmbMonths.SelectedIndex = this.cmbMonths1.SelectedIndex = _pattern.MonthOfYear - 1;
                this.cmbWeekNumber.SelectedIndex = (int)_pattern.Instance - 1;
                if (_pattern.DayOfWeekMask == WeekDaysEnum.AllDays || days.Count == 0)
                    this.cmbDayOfWeek.SelectedIndex = 0;
                else if (_pattern.DayOfWeekMask == WeekDaysEnum.Workdays)
                    this.cmbDayOfWeek.SelectedIndex = 1;
                else if (_pattern.DayOfWeekMask == WeekDaysEnum.Weekend)
                    this.cmbDayOfWeek.SelectedIndex = 2;
                else
                    this.cmbDayOfWeek.SelectedIndex = (int)_pattern.GetDaysOfWeek()[0] + 3;
                if (_pattern.RecurrenceType == RecurrenceTypeEnum.ByYearDay)
                    this.rbMDayNumber.Checked = true;
                else
                    this.rbThe.Checked = true;
            }
            else
            {
                // Defaults for non-yearly patterns, again taken from the start date.
                this.cmbMonths.SelectedIndex = this.cmbMonths1.SelectedIndex = _pattern.PatternStartDate.Month - 1;
                this.cmbWeekNumber.SelectedIndex = number;
                this.cmbDayOfWeek.SelectedIndex = (int)_pattern.PatternStartDate.DayOfWeek + 3;
                this.txtDayNumber1.Value = (decimal)_pattern.PatternStartDate.Day;
            }

            // Only daily types restore the day interval; otherwise txtDayNumber keeps its current
            // value.
            if (_pattern.RecurrenceType == RecurrenceTypeEnum.ByDay || _pattern.RecurrenceType == RecurrenceTypeEnum.Workday)
            {
                this.txtDayNumber.Value = (decimal)_pattern.Interval;
                if (_pattern.RecurrenceType == RecurrenceTypeEnum.Workday)
                    this.rbWorkDay.Checked = true;
                else
                    this.rbDayNumber.Checked = true;
            }

            // A positive count is shown even when another end choice is active, so switching to
            // "end after" keeps it.
            if (_pattern.Occurrences > 0)
            {
                this.txtEndAfter.Value = (decimal)_pattern.Occurrences;
            }
            // With an end, a positive occurrence count means the "end after" choice, otherwise the
            // "end by" date. Without an end, the end picker shows a default of one month after the
            // start.
            if (!_pattern.NoEndDate)
            {
                if (_pattern.Occurrences > 0)
                    this.rbEndAfter.Checked = true;
                else
                    this.rbEndBy.Checked = true;
                this.dpRecEnd.Value = _pattern.PatternEndDate;
            }
            else
            {
                this.dpRecEnd.Value = _pattern.PatternStartDate.AddMonths(1);
            }

        }

        /// <summary>
        /// The reverse of Initialize: reads the checked type and sub-choice radios and writes only
        /// the fields that rule uses, then the times. Fields of other rules are left as they were.
        /// </summary>
        private void SetPatternFromControls()
        {
            //type
            if (rbDaily.Checked)
            {
                // "Every weekday" stores no interval, only the Workday type.
                if (rbDayNumber.Checked)
                {
                    _pattern.RecurrenceType = RecurrenceTypeEnum.ByDay;
                    _pattern.Interval = (int)txtDayNumber.Value;
                }
                else
                    _pattern.RecurrenceType = RecurrenceTypeEnum.Workday;               
            }
            else if (rbMonthly.Checked)
            {
                // The monthly rule writes day-of-month and interval; the "the Nth" rule writes
                // instance, mask and the second interval box.
                if (rbRecur.Checked)
                {
                    _pattern.RecurrenceType = RecurrenceTypeEnum.ByMonthDay;
                    _pattern.Interval = (int)txtMonthNumber.Value;
                    _pattern.DayOfMonth = (int)txtMonthDayNumber.Value;
                }
                else
                {
                    _pattern.RecurrenceType = RecurrenceTypeEnum.ByMonthWeekday;
                    // Converts the zero-based combo index back to the one-based Instance.
                    _pattern.Instance = (WeekOfMonthEnum)(cmbWeekNumber1.SelectedIndex + 1);
                    UpdatePatternDayOfWeekMask(cmbWeekDayName.SelectedIndex);
                    _pattern.Interval = (int)txtMonthNumber1.Value;
                }
            }
            else if (rbWeekly.Checked)
            {
                _pattern.RecurrenceType = RecurrenceTypeEnum.ByWeek;
                _pattern.Interval = (int)txtWeekNumber.Value;
                // Cleared first so that only the currently checked boxes end up in the mask.
                _pattern.DayOfWeekMask = 0;
                foreach (CheckBox item in _dayOfWeekMaskBoxes)
                {
                    // The box's DayOfWeek name is parsed as a WeekDaysEnum member and OR-ed in;
                    // for example, Monday and Friday checked give Monday | Friday.
                    if (item.Checked)
                        _pattern.DayOfWeekMask |= (WeekDaysEnum)Enum.Parse(typeof(WeekDaysEnum), Enum.GetName(typeof(DayOfWeek), item.Tag));
                }
            }
            else if (rbMDayNumber.Checked)
            {
                // Reached only when the yearly radio is checked, since daily, weekly and monthly
                // are tested first.
                _pattern.RecurrenceType = RecurrenceTypeEnum.ByYearDay;
                _pattern.DayOfMonth = (int)txtDayNumber1.Value;
                _pattern.MonthOfYear = cmbMonths.SelectedIndex + 1;
            }
            else
            {
                // The remaining case is yearly with the "the Nth weekday of month" row.
                _pattern.RecurrenceType = RecurrenceTypeEnum.ByYearWeekday;
                _pattern.MonthOfYear = cmbMonths1.SelectedIndex + 1;
                _pattern.Instance = (WeekOfMonthEnum)(this.cmbWeekNumber.SelectedIndex + 1);
                UpdatePatternDayOfWeekMask(cmbDayOfWeek.SelectedIndex);
            }

            //time
            _pattern.StartTime = tpStart.SelectedTime;
            // The end is the start time plus the chosen duration.
            _pattern.EndTime = _pattern.StartTime.Add(cmbDuration.SelectedInterval);
            // Whole days between the picker's date and PatternStartDate; StartTime is moved by
            // that many days, keeping its time of day. For example, a picker date three days
            // before the pattern start gives days = 3.
            int days = (int)_pattern.PatternStartDate.Subtract(_pattern.StartTime.Date).TotalDays;
            _pattern.StartTime = _pattern.StartTime.AddDays(days);
        }

        /// <summary>
        /// Fills the working pattern from the controls, then copies it onto the caller's
        /// appointment.
        /// </summary>
        private void SetPattern()
        {
            this.SetPatternFromControls();
            _initialMaster.CopyPatternFrom(_master);
        }

        /// <summary>
        /// Maps the day combo index to a mask using the layout built in InitializeControls; any
        /// index outside 0 to 9, such as -1 with nothing selected, leaves the mask unchanged.
        /// </summary>
        private void UpdatePatternDayOfWeekMask(int index)
        {
            switch (index)
            {
                case 0:
                    _pattern.DayOfWeekMask = WeekDaysEnum.AllDays;
                    break;
                case 1:
                    _pattern.DayOfWeekMask = WeekDaysEnum.Workdays;
                    break;
                case 2:
                    _pattern.DayOfWeekMask = WeekDaysEnum.Weekend;
                    break;
                case 3:
                    _pattern.DayOfWeekMask = WeekDaysEnum.Sunday;
                    break;
                case 4:
                    _pattern.DayOfWeekMask = WeekDaysEnum.Monday;
                    break;
                case 5:
                    _pattern.DayOfWeekMask = WeekDaysEnum.Tuesday;
                    break;
                case 6:
                    _pattern.DayOfWeekMask = WeekDaysEnum.Wednesday;
                    break;
                case 7:
                    _pattern.DayOfWeekMask = WeekDaysEnum.Thursday;
                    break;
                case 8:
                    _pattern.DayOfWeekMask = WeekDaysEnum.Friday;
                    break;
                case 9:
                    _pattern.DayOfWeekMask = WeekDaysEnum.Saturday;
                    break;
            }
        }


        /// <summary>
        /// Checks the duration, then that both pickers yield a time, then that start plus duration
        /// fits in DateTime. It shows a localized warning, focuses the bad control and returns
        /// false at the first failure.
        /// </summary>
        private bool CheckTimes()
        {
            if (!this.cmbDuration.Validate())
            {
                this.DialogResult = DialogResult.None;
                MessageBox.Show(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("IncorrectDuration", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.cmbDuration.Focus();
                return false;
            }
            // Reading SelectedTime is the test; any exception means the typed text is not a time.
            try
            {
                DateTime tmp = tpStart.SelectedTime;
            }
            catch
            {
                MessageBox.Show(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("IncorrectStart", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tpStart.Focus();
                return false;
            }
            try
            {
                DateTime tmp = tpEnd.SelectedTime;
            }
            catch
            {
                MessageBox.Show(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("IncorrectEnd", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tpEnd.Focus();
                return false;
            }
            // AddMinutes throws when the result falls outside the DateTime range, which is
            // reported as a bad duration; the result itself is not used.
            try
            {
                DateTime tmp = tpStart.SelectedTime;
                tmp.AddMinutes(this.cmbDuration.SelectedInterval.TotalMinutes);
            }
            catch
            {
                this.DialogResult = DialogResult.None;
                MessageBox.Show(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("IncorrectDuration", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.cmbDuration.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// A new start keeps the duration: the end moves to start + duration, and its minimum is
        /// moved to that end's date first so the new value is accepted.
        /// </summary>
        private void tpStart_ValueChanged(object sender, EventArgs e)
        {
            if (changing)
                return;
            if (CheckTimes())
            {
                changing = true;
                DateTime time = tpStart.SelectedTime.Add(this.cmbDuration.SelectedInterval);
                this.tpEnd.MinValue = time.Date;
                this.tpEnd.SelectedTime = time;
                changing = false;
            }
        }

        /// <summary>
        /// A new end keeps the start and changes the duration to the difference; for example, start
        /// 09:00 and end 10:30 give 1:30.
        /// </summary>
        private void tpEnd_ValueChanged(object sender, EventArgs e)
        {
            if (changing)
                return;
            if (CheckTimes())
            {
                changing = true;
                this.cmbDuration.SelectedInterval = tpEnd.SelectedTime - tpStart.SelectedTime;
                changing = false;
            }
        }

        /// <summary>
        /// Attached in InitializeComponent to the duration picker's SelectedIndexChanged and
        /// TextChanged events, so the end time follows each duration change as it happens.
        /// </summary>
        private void cmbDuration_Leave(object sender, EventArgs e)
        {
            if (changing)
                return;
            if (CheckTimes())
            {
                changing = true;
                DateTime time = tpStart.SelectedTime.AddMinutes(cmbDuration.SelectedInterval.TotalMinutes);
                this.tpEnd.MinValue = time.Date;
                this.tpEnd.SelectedTime = time;
                changing = false;
            }
        }

        /// <summary>
        /// Validation run by OK before anything is written back. Time problems come first, then
        /// range, weekly and day-of-month rules. It returns false after showing a message and,
        /// where there is one, focusing the control.
        /// </summary>
        private bool CheckValues()
        {
            if (!CheckTimes())
            {
                return false;
            }
            if (rbEndBy.Checked)
            {
                // An end date on or before the start date is rejected.
                if (dpRecEnd.Value.Date <= dpRecStart.Value.Date)
                {
                    ShowError();
                    dpRecEnd.Focus();
                    return false;
                }
            }
            if (rbWeekly.Checked)
            {
                // A weekly rule needs at least one checked day.
                if (!chkFriday.Checked && !chkMonday.Checked && !chkSaturday.Checked && !chkSunday.Checked && !chkThursday.Checked && !chkTuesday.Checked && !chkWednesday.Checked)
                {
                    ShowError();
                    return false;
                }
            }
            if (rbMonthly.Checked && rbRecur.Checked)
            {
                // Days 29 to 31 are allowed for a monthly rule, but the user is warned and may
                // cancel, because shorter months lack those days.
                if (txtMonthDayNumber.Value > 28)
                {
                    if (MessageBox.Show(String.Format(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("ShortMonthWarning", _schedule.CalendarInfo.CultureInfo), txtMonthDayNumber.Text), Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        return false;
                }
            }
            else if(rbYearly.Checked && rbMDayNumber.Checked)
            {
                // Index 3, 5, 8 and 10 are the 30-day months (April, June, September, November),
                // so day 31 is rejected there.
                switch (cmbMonths.SelectedIndex)
                {
                    case 3: //30 days
                    case 5:
                    case 8:
                    case 10:
                        if (txtDayNumber1.Value > 30)
                        {
                            ShowError();
                            return false;
                        }
                        break;
                    // For February, day 30 or 31 is always rejected, and day 29 is accepted only
                    // if the current UTC year is a leap year in the culture's calendar.
                    case 1: //28\29 days
                        int day = (int)txtDayNumber1.Value;
                        if (day == 29)
                        {
                            if (!(_schedule.CalendarInfo.CultureInfo.Calendar.IsLeapYear(DateTime.UtcNow.Year)))
                            {
                                if (!_schedule.CalendarInfo.CultureInfo.Calendar.IsLeapYear(DateTime.UtcNow.Year))
                                {
                                    ShowError();
                                    return false;
                                }
                            }
                        }
                        else if (day > 29)
                        {
                            ShowError();
                            return false;
                        }
                        break;
                }

            }
            return true;
        }

        /// <summary>
        /// Clears the recurrence on the caller's appointment directly and closes without
        /// validating.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            this._initialMaster.ClearRecurrencePattern();
            this._initialPattern = null;
            this.Close();
        }

        /// <summary>
        /// Editing the pattern drops its exceptions and removed occurrences, so the user confirms
        /// first. Setting DialogResult to None keeps the modal dialog open on any refusal or failed
        /// check.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (_pattern.Exceptions.Count > 0 || _pattern.RemovedOccurrences.Count > 0)
            {
                if (DialogResult.Cancel == MessageBox.Show(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("RemoveExceptionsConfirmation", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OKCancel,MessageBoxIcon.Warning))
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }
            if (CheckValues())
            {
                SetPattern();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// The four type panels overlap at one location, so all others are hidden and the selected
        /// one is brought to the front. The rebuild runs only if the user clicked the radio, since
        /// cnt_ValueChanged ignores unfocused senders.
        /// </summary>
        private void rbDaily_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbDaily.Checked)
            {
                grpYearly.Visible = this.grpWeekly.Visible = this.grpMonthly.Visible = false;
                this.grpDaily.BringToFront();
                this.grpDaily.Visible = true;
                cnt_ValueChanged(sender, null);
            }
        }

        private void rbWeekly_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbWeekly.Checked)
            {
                this.grpMonthly.Visible = this.grpDaily.Visible = this.grpYearly.Visible = false;
                this.grpWeekly.BringToFront();
                this.grpWeekly.Visible = true;
                cnt_ValueChanged(sender, null);
            }
        }

        private void rbMonthly_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbMonthly.Checked)
            {
                grpDaily.Visible = grpYearly.Visible = this.grpWeekly.Visible = false;
                this.grpMonthly.BringToFront();
                this.grpMonthly.Visible = true;
                cnt_ValueChanged(sender, null);
            }
        }

        private void rbYearly_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbYearly.Checked)
            {
                this.grpMonthly.Visible = this.grpWeekly.Visible = this.grpDaily.Visible = false;
                this.grpYearly.BringToFront();
                this.grpYearly.Visible = true;
                cnt_ValueChanged(sender, null);
            }
        }

        /// <summary>
        /// Shared handler for user edits. It does nothing before the form is created or when the
        /// sender is not focused, which filters out the changes Initialize makes itself. It then
        /// selects the radio named in the sender's Tag, rebuilds _pattern from all controls, and
        /// refreshes every control from the result.
        /// </summary>
        private void cnt_ValueChanged(object sender, EventArgs e)
        {
            if (!this.Created || !((Control)sender).Focused)
                return;
            RadioButton btn = ((Control)sender).Tag as RadioButton;
            if (btn != null)
                btn.Checked = true;
            this.SetPatternFromControls();
            this.Initialize();
        }

        /// <summary>
        /// Whether the dialog was opened for a pattern that did not exist yet.
        /// </summary>
        private bool _new;
        /// <summary>
        /// The working copy's pattern; everything the user edits lands here.
        /// </summary>
        private RecurrencePattern _pattern;
        private Appointment _master;
        /// <summary>
        /// The pattern passed in; btnRemove_Click drops this reference after clearing the
        /// recurrence.
        /// </summary>
        private RecurrencePattern _initialPattern;
        private Appointment _initialMaster;

        /// <summary>
        /// Typing a count selects "end after" and stores it; TextChanged with a focus check catches
        /// typed input as well as arrow changes.
        /// </summary>
        private void txtEndAfter_TextChanged(object sender, EventArgs e)
        {
            if (txtEndAfter.Focused)
            {
                this.rbEndAfter.Checked = true;
                this.rbEndAfter_CheckedChanged(sender, null);
            }
        }

        /// <summary>
        /// Stores the occurrence count in the working pattern, then rebuilds if the user made the
        /// choice.
        /// </summary>
        private void rbEndAfter_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbEndAfter.Checked)
            {
                _pattern.Occurrences = (int)this.txtEndAfter.Value;
                cnt_ValueChanged(sender, null);
            }
        }

        /// <summary>
        /// Picking a date selects "end by" and applies it, but only for user changes, because the
        /// code also sets this picker's value.
        /// </summary>
        private void dpRecEnd_ValueChanged(object sender, EventArgs e)
        {
            if (dpRecEnd.Focused)
            {
                this.rbEndBy.Checked = true;
                this.rbEndBy_CheckedChanged(sender, null);
            }
        }

        /// <summary>
        /// An end date on or before the start is not stored; the picker is set back to the
        /// pattern's current end date instead.
        /// </summary>
        private void rbEndBy_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbEndBy.Checked)
            {
                if (dpRecEnd.Value.Date <= dpRecStart.Value.Date)
                {
                    dpRecEnd.Value = this._pattern.PatternEndDate;
                    return;
                }
                this._pattern.PatternEndDate = this.dpRecEnd.Value;
            }
        }

        /// <summary>
        /// NoEndDate itself comes through the data binding; here the end picker only gets a default
        /// a month after the start.
        /// </summary>
        private void rbNoEndDate_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbNoEndDate.Checked)
            {
                this.dpRecEnd.Value = _pattern.PatternStartDate.AddMonths(1);
            }
        }

        /// <summary>
        /// Closes on Escape (character 27) when AppointmentForm.CanCloseForm allows it for the
        /// focused control.
        /// </summary>
        private void cnt_KeyPress(object sender, KeyPressEventArgs e)
        {
            Control control = AppointmentForm.GetFocusedControl();
            if ((e.KeyChar == '\x001b') && AppointmentForm.CanCloseForm(control))
            {
                this.Close();
            }
        }
        /// <summary>
        /// One generic localized warning used by CheckValues for rule and date errors.
        /// </summary>
        private void ShowError()
        {
            MessageBox.Show(C1.Win.Schedule.Localization.Strings.RecurrenceFormStrings.Item("IncorrectPattern", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; the monthly, weekly and yearly panels are placed again by the
        /// constructor. The duration picker's index and text change events both go to
        /// cmbDuration_Leave, and the form's KeyPress goes to cnt_KeyPress.
        /// </summary>
        private void InitializeComponent()
        {
            this.RightToLeftLayout = true;
            this.grpTime = new GroupBox();
            this.lblDuration = new Label();
            this.lblEnd = new Label();
            this.lblStart = new Label();
            this.tpEnd = new TimePicker();
            this.tpStart = new TimePicker();
            this.cmbDuration = new C1.Win.Schedule.Forms.TimeSpanPicker();
            this.grpYearly = new Panel();
            this.panel3 = new Panel();
            this.rbMDayNumber = new RadioButton();
            this.rbThe = new RadioButton();
            this.lblOf = new Label();
            this.cmbMonths1 = new ComboBox();
            this.cmbDayOfWeek = new ComboBox();
            this.cmbWeekNumber = new ComboBox();
            this.cmbMonths = new ComboBox();
            this.txtDayNumber1 = new NumericUpDown();
            this.grpMonthly = new Panel();
            this.panel2 = new Panel();
            this.rbRecur = new RadioButton();
            this.rbThe1 = new RadioButton();
            this.label1 = new Label();
            this.cmbWeekDayName = new ComboBox();
            this.cmbWeekNumber1 = new ComboBox();
            this.lblMonth1 = new Label();
            this.lblEvery = new Label();
            this.lblMonth = new Label();
            this.txtMonthNumber = new NumericUpDown();
            this.txtMonthNumber1 = new NumericUpDown();
            this.txtMonthDayNumber = new NumericUpDown();
            this.grpWeekly = new Panel();
            this.chkWednesday = new CheckBox();
            this.chkSaturday = new CheckBox();
            this.chkFriday = new CheckBox();
            this.chkThursday = new CheckBox();
            this.chkTuesday = new CheckBox();
            this.chkMonday = new CheckBox();
            this.chkSunday = new CheckBox();
            this.txtWeekNumber = new NumericUpDown();
            this.lblWeek = new Label();
            this.lblRecurEvery = new Label();
            this.grpType = new GroupBox();
            this.groupBox1 = new GroupBox();
            this.rbYearly = new RadioButton();
            this.grpDaily = new Panel();
            this.txtDayNumber = new NumericUpDown();
            this.panel1 = new Panel();
            this.rbDayNumber = new RadioButton();
            this.rbWorkDay = new RadioButton();
            this.lblDay = new Label();
            this.rbMonthly = new RadioButton();
            this.rbWeekly = new RadioButton();
            this.rbDaily = new RadioButton();
            this.grpRange = new GroupBox();
            this.panel4 = new Panel();
            this.rbNoEndDate = new RadioButton();
            this.rbEndAfter = new RadioButton();
            this.rbEndBy = new RadioButton();
            this.dpRecStart = new DateTimePicker();
            this.dpRecEnd = new DateTimePicker();
            this.lblOccurrences = new Label();
            this.txtEndAfter = new NumericUpDown();
            this.lblStart1 = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.btnRemove = new Button();
            this.grpTime.SuspendLayout();
            this.grpYearly.SuspendLayout();
            this.panel3.SuspendLayout();
            this.txtDayNumber1.BeginInit();
            this.grpMonthly.SuspendLayout();
            this.panel2.SuspendLayout();
            this.txtMonthNumber.BeginInit();
            this.txtMonthNumber1.BeginInit();
            this.txtMonthDayNumber.BeginInit();
            this.grpWeekly.SuspendLayout();
            this.txtWeekNumber.BeginInit();
            this.grpType.SuspendLayout();
            this.grpDaily.SuspendLayout();
            this.txtDayNumber.BeginInit();
            this.panel1.SuspendLayout();
            this.grpRange.SuspendLayout();
            this.panel4.SuspendLayout();
            this.txtEndAfter.BeginInit();
            base.SuspendLayout();
            this.grpTime.Controls.Add(this.lblDuration);
            this.grpTime.Controls.Add(this.lblEnd);
            this.grpTime.Controls.Add(this.lblStart);
            this.grpTime.Controls.Add(this.tpEnd);
            this.grpTime.Controls.Add(this.tpStart);
            this.grpTime.Controls.Add(this.cmbDuration);
            this.grpTime.Dock = DockStyle.Top;
            this.grpTime.Location = new Point(8, 8);
            this.grpTime.Name = "grpTime";
            this.grpTime.Padding = new Padding(2);
            this.grpTime.Size = new Size(541, 0x30);
            this.grpTime.TabIndex = 0;
            this.grpTime.TabStop = false;
            this.grpTime.Text = "Appointment time";
            this.lblDuration.AutoSize = true;
            this.lblDuration.Location = new Point(0x15a, 20);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new Size(0x34, 13);
            this.lblDuration.TabIndex = 4;
            this.lblDuration.Text = "D&uration:";
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new Point(0xac, 20);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new Size(0x1d, 13);
            this.lblEnd.TabIndex = 2;
            this.lblEnd.Text = "E&nd:";
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new Point(5, 20);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new Size(0x23, 13);
            this.lblStart.TabIndex = 0;
            this.lblStart.Text = "S&tart:";
            this.tpEnd.Location = new Point(0xfb, 0x11);
            this.tpEnd.MinValue = new DateTime(0L);
            this.tpEnd.Name = "tpEnd";
            this.tpEnd.Size = new Size(0x59, 0x15);
            this.tpEnd.Step = TimeSpan.Parse("00:30:00");
            this.tpEnd.TabIndex = 3;
            this.tpStart.Location = new Point(0x4d, 0x11);
            this.tpStart.MinValue = new DateTime(0L);
            this.tpStart.Name = "tpStart";
            this.tpStart.Size = new Size(0x59, 0x15);
            this.tpStart.Step = TimeSpan.Parse("00:30:00");
            this.tpStart.TabIndex = 1;
            this.cmbDuration.Location = new Point(430, 0x11);
            this.cmbDuration.Name = "cmbDuration";
            this.cmbDuration.Size = new Size(0x59, 0x15);
            this.cmbDuration.TabIndex = 5;
            this.cmbDuration.SelectedIndexChanged += new EventHandler(this.cmbDuration_Leave);
            this.cmbDuration.TextChanged += new EventHandler(this.cmbDuration_Leave);
            this.grpYearly.Controls.Add(this.panel3);
            this.grpYearly.Controls.Add(this.lblOf);
            this.grpYearly.Controls.Add(this.cmbMonths1);
            this.grpYearly.Controls.Add(this.cmbDayOfWeek);
            this.grpYearly.Controls.Add(this.cmbWeekNumber);
            this.grpYearly.Controls.Add(this.cmbMonths);
            this.grpYearly.Controls.Add(this.txtDayNumber1);
            this.grpYearly.Location = new Point(0x5f, 0x1f6);
            this.grpYearly.Name = "grpYearly";
            this.grpYearly.Size = new Size(0x1c1, 0x58);
            this.grpYearly.TabIndex = 4;
            this.panel3.Controls.Add(this.rbMDayNumber);
            this.panel3.Controls.Add(this.rbThe);
            this.panel3.Location = new Point(0, 3);
            this.panel3.Margin = new Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(0x47, 80);
            this.panel3.TabIndex = 0;
            this.rbMDayNumber.AutoSize = true;
            this.rbMDayNumber.Checked = true;
            this.rbMDayNumber.Location = new Point(3, 1);
            this.rbMDayNumber.Name = "rbMDayNumber";
            this.rbMDayNumber.Size = new Size(0x35, 0x11);
            this.rbMDayNumber.TabIndex = 0;
            this.rbMDayNumber.TabStop = true;
            this.rbMDayNumber.Text = "E&very";
            this.rbMDayNumber.UseVisualStyleBackColor = true;
            this.rbThe.AutoSize = true;
            this.rbThe.Location = new Point(3, 30);
            this.rbThe.Name = "rbThe";
            this.rbThe.Size = new Size(0x2b, 0x11);
            this.rbThe.TabIndex = 3;
            this.rbThe.Text = "Th&e";
            this.rbThe.UseVisualStyleBackColor = true;
            this.lblOf.AutoSize = true;
            this.lblOf.Location = new Point(0x11e, 0x23);
            this.lblOf.Name = "lblOf";
            this.lblOf.Size = new Size(0x11, 13);
            this.lblOf.TabIndex = 6;
            this.lblOf.Text = "of";
            this.cmbMonths1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMonths1.FormattingEnabled = true;
            this.cmbMonths1.Location = new Point(0x146, 0x21);
            this.cmbMonths1.Name = "cmbMonths1";
            this.cmbMonths1.Size = new Size(0x6d, 0x15);
            this.cmbMonths1.TabIndex = 7;
            this.cmbDayOfWeek.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDayOfWeek.FormattingEnabled = true;
            this.cmbDayOfWeek.Location = new Point(0xa8, 0x20);
            this.cmbDayOfWeek.Name = "cmbDayOfWeek";
            this.cmbDayOfWeek.Size = new Size(0x63, 0x15);
            this.cmbDayOfWeek.TabIndex = 5;
            this.cmbWeekNumber.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbWeekNumber.FormattingEnabled = true;
            this.cmbWeekNumber.Location = new Point(0x54, 0x20);
            this.cmbWeekNumber.Name = "cmbWeekNumber";
            this.cmbWeekNumber.Size = new Size(0x3e, 0x15);
            this.cmbWeekNumber.TabIndex = 4;
            this.cmbMonths.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMonths.FormattingEnabled = true;
            this.cmbMonths.Location = new Point(0x54, 3);
            this.cmbMonths.Name = "cmbMonths";
            this.cmbMonths.Size = new Size(0x6d, 0x15);
            this.cmbMonths.TabIndex = 1;
            this.txtDayNumber1.Location = new Point(0xe2, 3);
            this.txtDayNumber1.Maximum = new decimal(new int[] { 0x1f, 0, 0, 0 });
            this.txtDayNumber1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtDayNumber1.Name = "txtDayNumber1";
            this.txtDayNumber1.Size = new Size(0x27, 0x15);
            this.txtDayNumber1.TabIndex = 2;
            this.txtDayNumber1.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.grpMonthly.Controls.Add(this.panel2);
            this.grpMonthly.Controls.Add(this.label1);
            this.grpMonthly.Controls.Add(this.cmbWeekDayName);
            this.grpMonthly.Controls.Add(this.cmbWeekNumber1);
            this.grpMonthly.Controls.Add(this.lblMonth1);
            this.grpMonthly.Controls.Add(this.lblEvery);
            this.grpMonthly.Controls.Add(this.lblMonth);
            this.grpMonthly.Controls.Add(this.txtMonthNumber);
            this.grpMonthly.Controls.Add(this.txtMonthNumber1);
            this.grpMonthly.Controls.Add(this.txtMonthDayNumber);
            this.grpMonthly.Location = new Point(0x5f, 0x198);
            this.grpMonthly.Name = "grpMonthly";
            this.grpMonthly.Size = new Size(0x1c1, 0x58);
            this.grpMonthly.TabIndex = 3;
            this.panel2.Controls.Add(this.rbRecur);
            this.panel2.Controls.Add(this.rbThe1);
            this.panel2.Location = new Point(0, 2);
            this.panel2.Margin = new Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0x47, 80);
            this.panel2.TabIndex = 0;
            this.rbRecur.AutoSize = true;
            this.rbRecur.Checked = true;
            this.rbRecur.Location = new Point(3, 2);
            this.rbRecur.Name = "rbRecur";
            this.rbRecur.Size = new Size(0x2c, 0x11);
            this.rbRecur.TabIndex = 0;
            this.rbRecur.TabStop = true;
            this.rbRecur.Text = "D&ay";
            this.rbRecur.UseVisualStyleBackColor = true;
            this.rbThe1.AutoSize = true;
            this.rbThe1.Location = new Point(3, 30);
            this.rbThe1.Name = "rbThe1";
            this.rbThe1.Size = new Size(0x2b, 0x11);
            this.rbThe1.TabIndex = 5;
            this.rbThe1.Text = "Th&e";
            this.rbThe1.UseVisualStyleBackColor = true;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0xff, 6);
            this.label1.Name = "label1";
            this.label1.Size = new Size(50, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "month(s)";
            this.cmbWeekDayName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbWeekDayName.FormattingEnabled = true;
            this.cmbWeekDayName.Location = new Point(0x98, 0x20);
            this.cmbWeekDayName.Name = "cmbWeekDayName";
            this.cmbWeekDayName.Size = new Size(0x60, 0x15);
            this.cmbWeekDayName.TabIndex = 7;
            this.cmbWeekNumber1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbWeekNumber1.FormattingEnabled = true;
            this.cmbWeekNumber1.Location = new Point(0x54, 0x20);
            this.cmbWeekNumber1.Name = "cmbWeekNumber1";
            this.cmbWeekNumber1.Size = new Size(0x3e, 0x15);
            this.cmbWeekNumber1.TabIndex = 6;
            this.lblMonth1.AutoSize = true;
            this.lblMonth1.Location = new Point(0x176, 0x22);
            this.lblMonth1.Name = "lblMonth1";
            this.lblMonth1.Size = new Size(50, 13);
            this.lblMonth1.TabIndex = 10;
            this.lblMonth1.Text = "month(s)";
            this.lblEvery.AutoSize = true;
            this.lblEvery.Location = new Point(0xff, 0x22);
            this.lblEvery.Name = "lblEvery";
            this.lblEvery.Size = new Size(0x30, 13);
            this.lblEvery.TabIndex = 8;
            this.lblEvery.Text = "of every";
            this.lblMonth.AutoSize = true;
            this.lblMonth.Location = new Point(0x85, 8);
            this.lblMonth.Name = "lblMonth";
            this.lblMonth.Size = new Size(0x30, 13);
            this.lblMonth.TabIndex = 2;
            this.lblMonth.Text = "of every";
            this.txtMonthNumber.Location = new Point(0xd4, 3);
            this.txtMonthNumber.Maximum = new decimal(new int[] { 0x63, 0, 0, 0 });
            this.txtMonthNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtMonthNumber.Name = "txtMonthNumber";
            this.txtMonthNumber.Size = new Size(0x27, 0x15);
            this.txtMonthNumber.TabIndex = 3;
            this.txtMonthNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtMonthNumber1.Location = new Point(0x146, 0x1f);
            this.txtMonthNumber1.Maximum = new decimal(new int[] { 0x63, 0, 0, 0 });
            this.txtMonthNumber1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtMonthNumber1.Name = "txtMonthNumber1";
            this.txtMonthNumber1.Size = new Size(0x27, 0x15);
            this.txtMonthNumber1.TabIndex = 9;
            this.txtMonthNumber1.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtMonthDayNumber.Location = new Point(0x54, 3);
            this.txtMonthDayNumber.Maximum = new decimal(new int[] { 0x1f, 0, 0, 0 });
            this.txtMonthDayNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtMonthDayNumber.Name = "txtMonthDayNumber";
            this.txtMonthDayNumber.Size = new Size(0x27, 0x15);
            this.txtMonthDayNumber.TabIndex = 1;
            this.txtMonthDayNumber.Value = new decimal(new int[] { 0x10, 0, 0, 0 });
            this.grpWeekly.Controls.Add(this.chkWednesday);
            this.grpWeekly.Controls.Add(this.chkSaturday);
            this.grpWeekly.Controls.Add(this.chkFriday);
            this.grpWeekly.Controls.Add(this.chkThursday);
            this.grpWeekly.Controls.Add(this.chkTuesday);
            this.grpWeekly.Controls.Add(this.chkMonday);
            this.grpWeekly.Controls.Add(this.chkSunday);
            this.grpWeekly.Controls.Add(this.txtWeekNumber);
            this.grpWeekly.Controls.Add(this.lblWeek);
            this.grpWeekly.Controls.Add(this.lblRecurEvery);
            this.grpWeekly.Location = new Point(0x5f, 312);
            this.grpWeekly.Name = "grpWeekly";
            this.grpWeekly.Size = new Size(0x1c1, 0x58);
            this.grpWeekly.TabIndex = 2;
            this.chkWednesday.AutoSize = true;
            this.chkWednesday.Location = new Point(0x152, 0x1d);
            this.chkWednesday.Name = "chkWednesday";
            this.chkWednesday.Size = new Size(0x53, 0x11);
            this.chkWednesday.TabIndex = 6;
            this.chkWednesday.Text = "Wednesday";
            this.chkWednesday.UseVisualStyleBackColor = true;
            this.chkSaturday.AutoSize = true;
            this.chkSaturday.Location = new Point(0xe4, 0x34);
            this.chkSaturday.Name = "chkSaturday";
            this.chkSaturday.Size = new Size(70, 0x11);
            this.chkSaturday.TabIndex = 9;
            this.chkSaturday.Text = "Saturday";
            this.chkSaturday.UseVisualStyleBackColor = true;
            this.chkFriday.AutoSize = true;
            this.chkFriday.Location = new Point(0x75, 0x34);
            this.chkFriday.Name = "chkFriday";
            this.chkFriday.Size = new Size(0x38, 0x11);
            this.chkFriday.TabIndex = 8;
            this.chkFriday.Text = "Friday";
            this.chkFriday.UseVisualStyleBackColor = true;
            this.chkThursday.AutoSize = true;
            this.chkThursday.Location = new Point(6, 0x34);
            this.chkThursday.Name = "chkThursday";
            this.chkThursday.Size = new Size(0x47, 0x11);
            this.chkThursday.TabIndex = 7;
            this.chkThursday.Text = "Thursday";
            this.chkThursday.UseVisualStyleBackColor = true;
            this.chkTuesday.AutoSize = true;
            this.chkTuesday.Location = new Point(0xe4, 0x1d);
            this.chkTuesday.Name = "chkTuesday";
            this.chkTuesday.Size = new Size(0x43, 0x11);
            this.chkTuesday.TabIndex = 5;
            this.chkTuesday.Text = "Tuesday";
            this.chkTuesday.UseVisualStyleBackColor = true;
            this.chkMonday.AutoSize = true;
            this.chkMonday.Location = new Point(0x75, 0x1d);
            this.chkMonday.Name = "chkMonday";
            this.chkMonday.Size = new Size(0x40, 0x11);
            this.chkMonday.TabIndex = 4;
            this.chkMonday.Text = "Monday";
            this.chkMonday.UseVisualStyleBackColor = true;
            this.chkSunday.AutoSize = true;
            this.chkSunday.Location = new Point(6, 0x1d);
            this.chkSunday.Name = "chkSunday";
            this.chkSunday.Size = new Size(0x3e, 0x11);
            this.chkSunday.TabIndex = 3;
            this.chkSunday.Text = "Sunday";
            this.chkSunday.UseVisualStyleBackColor = true;
            this.txtWeekNumber.Location = new Point(0x61, 3);
            this.txtWeekNumber.Maximum = new decimal(new int[] { 0x63, 0, 0, 0 });
            this.txtWeekNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtWeekNumber.Name = "txtWeekNumber";
            this.txtWeekNumber.Size = new Size(0x27, 0x15);
            this.txtWeekNumber.TabIndex = 1;
            this.txtWeekNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.lblWeek.AutoSize = true;
            this.lblWeek.Location = new Point(0xa6, 6);
            this.lblWeek.Name = "lblWeek";
            this.lblWeek.Size = new Size(0x40, 13);
            this.lblWeek.TabIndex = 2;
            this.lblWeek.Text = "week(s) on:";
            this.lblRecurEvery.AutoSize = true;
            this.lblRecurEvery.Location = new Point(3, 6);
            this.lblRecurEvery.Name = "lblRecurEvery";
            this.lblRecurEvery.Size = new Size(0x42, 13);
            this.lblRecurEvery.TabIndex = 0;
            this.lblRecurEvery.Text = "Re&cur every";
            this.grpType.Controls.Add(this.groupBox1);
            this.grpType.Controls.Add(this.rbYearly);
            this.grpType.Controls.Add(this.grpDaily);
            this.grpType.Controls.Add(this.rbMonthly);
            this.grpType.Controls.Add(this.rbWeekly);
            this.grpType.Controls.Add(this.rbDaily);
            this.grpType.Dock = DockStyle.Top;
            this.grpType.Location = new Point(8, 0x38);
            this.grpType.Name = "grpType";
            this.grpType.Padding = new Padding(2);
            this.grpType.Size = new Size(541, 0x73);
            this.grpType.TabIndex = 1;
            this.grpType.TabStop = false;
            this.grpType.Text = "Recurrence pattern";
            this.groupBox1.Location = new Point(0x51, 0x10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(2, 0x59);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.rbYearly.AutoSize = true;
            this.rbYearly.Location = new Point(8, 0x58);
            this.rbYearly.Name = "rbYearly";
            this.rbYearly.Size = new Size(0x37, 0x11);
            this.rbYearly.TabIndex = 3;
            this.rbYearly.Text = "&Yearly";
            this.rbYearly.UseVisualStyleBackColor = true;
            this.rbYearly.CheckedChanged += new EventHandler(this.rbYearly_CheckedChanged);
            this.grpDaily.Controls.Add(this.txtDayNumber);
            this.grpDaily.Controls.Add(this.panel1);
            this.grpDaily.Controls.Add(this.lblDay);
            this.grpDaily.Location = new Point(0x57, 0x12);
            this.grpDaily.Name = "grpDaily";
            this.grpDaily.Size = new Size(0x1c1, 0x58);
            this.grpDaily.TabIndex = 4;
            this.txtDayNumber.Location = new Point(0x75, 5);
            this.txtDayNumber.Maximum = new decimal(new int[] { 0x3e7, 0, 0, 0 });
            this.txtDayNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtDayNumber.Name = "txtDayNumber";
            this.txtDayNumber.Size = new Size(0x2e, 0x15);
            this.txtDayNumber.TabIndex = 1;
            this.txtDayNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.panel1.Controls.Add(this.rbDayNumber);
            this.panel1.Controls.Add(this.rbWorkDay);
            this.panel1.Location = new Point(2, 2);
            this.panel1.Margin = new Padding(2, 2, 0, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x70, 80);
            this.panel1.TabIndex = 0;
            this.rbDayNumber.AutoSize = true;
            this.rbDayNumber.Checked = true;
            this.rbDayNumber.Location = new Point(3, 3);
            this.rbDayNumber.Name = "rbDayNumber";
            this.rbDayNumber.Size = new Size(0x35, 0x11);
            this.rbDayNumber.TabIndex = 0;
            this.rbDayNumber.TabStop = true;
            this.rbDayNumber.Text = "E&very";
            this.rbDayNumber.UseVisualStyleBackColor = true;
            this.rbWorkDay.AutoSize = true;
            this.rbWorkDay.Location = new Point(3, 30);
            this.rbWorkDay.Name = "rbWorkDay";
            this.rbWorkDay.Size = new Size(0x63, 0x11);
            this.rbWorkDay.TabIndex = 1;
            this.rbWorkDay.Text = "Every wee&kday";
            this.rbWorkDay.UseVisualStyleBackColor = true;
            this.lblDay.AutoSize = true;
            this.lblDay.Location = new Point(0xa9, 7);
            this.lblDay.Name = "lblDay";
            this.lblDay.Size = new Size(0x26, 13);
            this.lblDay.TabIndex = 2;
            this.lblDay.Text = "day(s)";
            this.rbMonthly.AutoSize = true;
            this.rbMonthly.Location = new Point(8, 0x41);
            this.rbMonthly.Name = "rbMonthly";
            this.rbMonthly.Size = new Size(0x3f, 0x11);
            this.rbMonthly.TabIndex = 2;
            this.rbMonthly.Text = "&Monthly";
            this.rbMonthly.UseVisualStyleBackColor = true;
            this.rbMonthly.CheckedChanged += new EventHandler(this.rbMonthly_CheckedChanged);
            this.rbWeekly.AutoSize = true;
            this.rbWeekly.Location = new Point(8, 0x2a);
            this.rbWeekly.Name = "rbWeekly";
            this.rbWeekly.Size = new Size(60, 0x11);
            this.rbWeekly.TabIndex = 1;
            this.rbWeekly.Text = "&Weekly";
            this.rbWeekly.UseVisualStyleBackColor = true;
            this.rbWeekly.CheckedChanged += new EventHandler(this.rbWeekly_CheckedChanged);
            this.rbDaily.AutoSize = true;
            this.rbDaily.Location = new Point(8, 0x13);
            this.rbDaily.Name = "rbDaily";
            this.rbDaily.Size = new Size(0x30, 0x11);
            this.rbDaily.TabIndex = 0;
            this.rbDaily.Text = "&Daily";
            this.rbDaily.UseVisualStyleBackColor = true;
            this.rbDaily.CheckedChanged += new EventHandler(this.rbDaily_CheckedChanged);
            this.grpRange.Controls.Add(this.panel4);
            this.grpRange.Controls.Add(this.dpRecStart);
            this.grpRange.Controls.Add(this.dpRecEnd);
            this.grpRange.Controls.Add(this.lblOccurrences);
            this.grpRange.Controls.Add(this.txtEndAfter);
            this.grpRange.Controls.Add(this.lblStart1);
            this.grpRange.Dock = DockStyle.Top;
            this.grpRange.Location = new Point(8, 0xab);
            this.grpRange.Name = "grpRange";
            this.grpRange.Padding = new Padding(2);
            this.grpRange.Size = new Size(541, 0x62);
            this.grpRange.TabIndex = 5;
            this.grpRange.TabStop = false;
            this.grpRange.Text = "Range of recurrence";
            this.panel4.Controls.Add(this.rbNoEndDate);
            this.panel4.Controls.Add(this.rbEndAfter);
            this.panel4.Controls.Add(this.rbEndBy);
            this.panel4.Location = new Point(0xed, 10);
            this.panel4.Margin = new Padding(2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(0x79, 0x56);
            this.panel4.TabIndex = 2;
            this.rbNoEndDate.AutoSize = true;
            this.rbNoEndDate.Checked = true;
            this.rbNoEndDate.Location = new Point(12, 11);
            this.rbNoEndDate.Name = "rbNoEndDate";
            this.rbNoEndDate.Size = new Size(0x54, 0x11);
            this.rbNoEndDate.TabIndex = 0;
            this.rbNoEndDate.TabStop = true;
            this.rbNoEndDate.Text = "N&o end date";
            this.rbNoEndDate.UseVisualStyleBackColor = true;
            this.rbEndAfter.AutoSize = true;
            this.rbEndAfter.Location = new Point(12, 0x22);
            this.rbEndAfter.Name = "rbEndAfter";
            this.rbEndAfter.Size = new Size(0x4a, 0x11);
            this.rbEndAfter.TabIndex = 1;
            this.rbEndAfter.Text = "End a&fter:";
            this.rbEndAfter.UseVisualStyleBackColor = true;
            this.rbEndBy.AutoSize = true;
            this.rbEndBy.Location = new Point(12, 60);
            this.rbEndBy.Name = "rbEndBy";
            this.rbEndBy.Size = new Size(0x3e, 0x11);
            this.rbEndBy.TabIndex = 2;
            this.rbEndBy.Text = "End &by:";
            this.rbEndBy.UseVisualStyleBackColor = true;
            this.dpRecStart.Format = DateTimePickerFormat.Custom;
            this.dpRecStart.Location = new Point(0x4e, 0x13);
            this.dpRecStart.Name = "dpRecStart";
            this.dpRecStart.Size = new Size(150, 0x15);
            this.dpRecStart.TabIndex = 1;
            this.dpRecEnd.Format = DateTimePickerFormat.Custom;
            this.dpRecEnd.Location = new Point(0x16b, 0x42);
            this.dpRecEnd.Name = "dpRecEnd";
            this.dpRecEnd.Size = new Size(0x94, 0x15);
            this.dpRecEnd.TabIndex = 4;
            this.dpRecEnd.ValueChanged += new EventHandler(this.dpRecEnd_ValueChanged);
            this.lblOccurrences.AutoSize = true;
            this.lblOccurrences.Location = new Point(0x1ab, 0x2e);
            this.lblOccurrences.Name = "lblOccurrences";
            this.lblOccurrences.Size = new Size(0x41, 13);
            this.lblOccurrences.TabIndex = 5;
            this.lblOccurrences.Text = "occurrences";
            this.txtEndAfter.Location = new Point(0x16b, 0x2a);
            this.txtEndAfter.Maximum = new decimal(new int[] { 0x3e7, 0, 0, 0 });
            this.txtEndAfter.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtEndAfter.Name = "txtEndAfter";
            this.txtEndAfter.Size = new Size(0x30, 0x15);
            this.txtEndAfter.TabIndex = 3;
            this.txtEndAfter.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.txtEndAfter.TextChanged += new EventHandler(this.txtEndAfter_TextChanged);
            this.lblStart1.AutoSize = true;
            this.lblStart1.Location = new Point(4, 0x16);
            this.lblStart1.Name = "lblStart1";
            this.lblStart1.Size = new Size(0x23, 13);
            this.lblStart1.TabIndex = 0;
            this.lblStart1.Text = "&Start:";
            this.btnOk.Location = new Point(70, 280);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(80, 0x19);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0xa5, 280);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 0x19);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnRemove.Location = new Point(0x108, 280);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(0x88, 0x19);
            this.btnRemove.TabIndex = 8;
            this.btnRemove.Text = "&Remove Recurrence";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            base.ClientSize = new Size(0x22d, 0x252);
            base.Controls.Add(this.grpWeekly);
            base.Controls.Add(this.grpMonthly);
            base.Controls.Add(this.btnRemove);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.grpRange);
            base.Controls.Add(this.grpType);
            base.Controls.Add(this.grpTime);
            base.Controls.Add(this.grpYearly);
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "RecurrenceForm";
            base.Padding = new Padding(8);
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Appointment Recurrence";
            base.KeyPress += new KeyPressEventHandler(this.cnt_KeyPress);
            this.grpTime.ResumeLayout(false);
            this.grpYearly.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.txtDayNumber1.EndInit();
            this.grpMonthly.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.txtMonthNumber.EndInit();
            this.txtMonthNumber1.EndInit();
            this.txtMonthDayNumber.EndInit();
            this.grpWeekly.ResumeLayout(false);
            this.txtWeekNumber.EndInit();
            this.grpType.ResumeLayout(false);
            this.grpDaily.ResumeLayout(false);
            this.txtDayNumber.EndInit();
            this.panel1.ResumeLayout(false);
            this.grpRange.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.txtEndAfter.EndInit();
            base.ResumeLayout(false);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.PerformAutoScale();
        }
        #endregion
    }
}
