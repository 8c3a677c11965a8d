// The time and duration pickers of the appointment, recurrence and reminder forms, which no part
// holds; written from the forms' calls: combo boxes listing times of a day by a step, and
// durations, whose typed text is parsed back; and the editable combo box they and the location build on.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.Schedule.Localization;

namespace C1.Win.Schedule.Forms
{
    /// <summary>
    /// An editable combo box (the time and duration pickers, the location) whose open list Escape
    /// closes at its key press, after the form has seen it: Mono closes the list at the key down
    /// already, so the form's Escape (AppointmentForm.CanCloseForm) found no open list and closed
    /// the form too.
    /// </summary>
    [ToolboxItem(false)]
    internal class EditableComboBox : ComboBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && DroppedDown)
                e.Handled = true;
            else
                base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == '\x1b' && DroppedDown)
            {
                DroppedDown = false;
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// A combo box of the times of one day, from <see cref="MinValue"/> by <see cref="Step"/>;
    /// the text may also be typed.
    /// </summary>
    [ToolboxItem(false)]
    internal class TimePicker : EditableComboBox
    {
        private DateTime _minValue = DateTime.Today;
        private DateTime _selectedTime = DateTime.Today;
        private TimeSpan _step = TimeSpan.FromMinutes(30);
        private string _formatString = "t";
        private CultureInfo _culture = CultureInfo.CurrentCulture;

        /// <summary>The culture the times are written and read in.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo Culture
        {
            get { return _culture; }
            set { _culture = value ?? CultureInfo.CurrentCulture; }
        }

        /// <summary>The format of the listed times.</summary>
        public string FormatString
        {
            get { return _formatString; }
            set { _formatString = string.IsNullOrEmpty(value) ? "t" : value; }
        }

        /// <summary>The distance between two listed times.</summary>
        public TimeSpan Step
        {
            get { return _step; }
            set { _step = value > TimeSpan.Zero ? value : TimeSpan.FromMinutes(30); }
        }

        /// <summary>The first listed time; the list runs to the end of its day.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                Initialize();
            }
        }

        /// <summary>The chosen time: the typed text on the day of <see cref="MinValue"/>, or the last one set.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime SelectedTime
        {
            get
            {
                DateTime typed;
                if (DateTime.TryParse(Text, _culture, DateTimeStyles.NoCurrentDateDefault, out typed))
                {
                    return _selectedTime.Date.Add(typed.TimeOfDay);
                }
                return _selectedTime;
            }
            set
            {
                _selectedTime = value;
                Text = value.ToString(_formatString, _culture);
            }
        }

        /// <summary>Fills the list with the times from <see cref="MinValue"/> to the end of its day.</summary>
        public void Initialize()
        {
            string text = Text;
            BeginUpdate();
            Items.Clear();
            DateTime end = _minValue.Date.AddDays(1);
            for (DateTime t = _minValue; t < end; t = t.Add(_step))
            {
                Items.Add(t.ToString(_formatString, _culture));
            }
            EndUpdate();
            Text = text;
        }
    }

    /// <summary>
    /// A combo box of durations ("5 minutes", "1 hour", "2 days", ...); a typed duration is read back.
    /// </summary>
    [ToolboxItem(false)]
    internal class TimeSpanPicker : EditableComboBox
    {
        private static readonly int[] s_minutes = { 0, 5, 10, 15, 30, 60, 120, 180, 240, 480, 720, 1440, 2880, 4320, 10080, 20160 };
        private CultureInfo _culture = CultureInfo.CurrentCulture;
        private TimeSpan _selectedInterval = TimeSpan.FromMinutes(15);

        /// <summary>The culture the durations are written and read in.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo Culture
        {
            get { return _culture; }
            set { _culture = value ?? CultureInfo.CurrentCulture; }
        }

        /// <summary>The chosen duration (the last one read from the text or set).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan SelectedInterval
        {
            get
            {
                TimeSpan typed;
                if (TryParse(Text, out typed))
                    return typed;
                return _selectedInterval;
            }
            set
            {
                _selectedInterval = value;
                Text = ToText(value);
            }
        }

        /// <summary>Fills the list with the usual durations, zero included.</summary>
        public void Initialize()
        {
            Initialize(true);
        }

        /// <summary>Fills the list with the usual durations; without zero when <paramref name="withZero"/> is false.</summary>
        public void Initialize(bool withZero)
        {
            BeginUpdate();
            Items.Clear();
            foreach (int minutes in s_minutes)
            {
                if (minutes == 0 && !withZero)
                    continue;
                Items.Add(ToText(TimeSpan.FromMinutes(minutes)));
            }
            EndUpdate();
        }

        /// <summary>Whether the text is a duration (zero allowed).</summary>
        public new bool Validate()
        {
            return Validate(true);
        }

        /// <summary>Whether the text is a duration; zero counts only when <paramref name="allowZero"/> is true.
        /// A valid text becomes the selected interval.</summary>
        public bool Validate(bool allowZero)
        {
            TimeSpan value;
            if (!TryParse(Text, out value) || (!allowZero && value == TimeSpan.Zero))
                return false;
            _selectedInterval = value;
            return true;
        }

        /// <summary>Writes a duration in its largest whole unit (weeks, days, hours, else minutes).</summary>
        internal string ToText(TimeSpan value)
        {
            int minutes = (int)value.TotalMinutes;
            if (minutes != 0 && minutes % 10080 == 0)
                return Count(minutes / 10080, Strings.TimeSpanStrings.Week, Strings.TimeSpanStrings.Weeks);
            if (minutes != 0 && minutes % 1440 == 0)
                return Count(minutes / 1440, Strings.TimeSpanStrings.Day, Strings.TimeSpanStrings.Days);
            if (minutes != 0 && minutes % 60 == 0)
                return Count(minutes / 60, Strings.TimeSpanStrings.Hour, Strings.TimeSpanStrings.Hours);
            return Count(minutes, Strings.TimeSpanStrings.Minute, Strings.TimeSpanStrings.Minutes);
        }

        private string Count(int count, string one, string many)
        {
            return count.ToString(_culture) + " " + (count == 1 ? one : many);
        }

        /// <summary>
        /// Reads "N unit" (the unit words of the strings, or their first letters), or a bare number of minutes.
        /// </summary>
        internal bool TryParse(string text, out TimeSpan value)
        {
            value = TimeSpan.Zero;
            if (string.IsNullOrEmpty(text))
                return false;
            text = text.Trim();
            int i = 0;
            while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.' || text[i] == ','))
                i++;
            double count;
            if (i == 0 || !double.TryParse(text.Substring(0, i), NumberStyles.Float, _culture, out count) || count < 0)
                return false;
            string unit = text.Substring(i).Trim().ToLower(_culture);
            double minutes;
            if (unit.Length == 0 || IsUnit(unit, Strings.TimeSpanStrings.Minute, Strings.TimeSpanStrings.Minutes))
                minutes = count;
            else if (IsUnit(unit, Strings.TimeSpanStrings.Hour, Strings.TimeSpanStrings.Hours))
                minutes = count * 60;
            else if (IsUnit(unit, Strings.TimeSpanStrings.Day, Strings.TimeSpanStrings.Days))
                minutes = count * 1440;
            else if (IsUnit(unit, Strings.TimeSpanStrings.Week, Strings.TimeSpanStrings.Weeks))
                minutes = count * 10080;
            else
                return false;
            value = TimeSpan.FromMinutes(Math.Round(minutes));
            return true;
        }

        private bool IsUnit(string unit, string one, string many)
        {
            return unit == one.ToLower(_culture) || unit == many.ToLower(_culture) || (unit.Length == 1 && unit[0] == char.ToLower(one[0], _culture));
        }
    }
}
