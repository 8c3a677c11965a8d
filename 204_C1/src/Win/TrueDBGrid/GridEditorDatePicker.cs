/*
 * Turns a DateTimePicker into an embedded cell editor for the grid, through C1Editor methods that
 * initialize, position, read and finish an edit. The first instance builds a shared static table
 * that maps standard .NET date format names and letters to the patterns of the culture current at
 * that moment. Later instances and GetFormatPattern reuse that table. C1EditorInitialize applies
 * colors, format and the starting date from an attribute dictionary. IsInputKey lets every key
 * reach the control so that KeyDownFinishEdit can spot Tab, Enter and Escape, and the drop-down
 * and close-up overrides together handle one add-new-row case.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Base class for tdbgrid's DateTime embedded editors.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class GridEditorDatePicker : DateTimePicker
    {
        internal int _row;
        internal int _col;
        /// <summary>
        /// The starting date after clamping, or DateTime.MinValue when the edit began with a value
        /// that is not a DateTime.
        /// </summary>
        internal DateTime _originalValue;
        internal bool _inAddNew;
        /// <summary>
        /// Snapshot taken in OnDropDown and compared in OnCloseUp.
        /// </summary>
        DateTime _initialValue;
        /// <summary>
        /// Shared by all instances; its keys are format names and its values are culture patterns.
        /// </summary>
        internal static Hashtable _format;

        internal GridEditorDatePicker()
        {
            _row = _col = -1;
            // Only the first construction builds the table, so its patterns follow the culture
            // current at that time, not later culture changes.
            if (_format != null) return;

            _format = new Hashtable();

            DateTimeFormatInfo dfi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;

            _format.Add("Short Date", dfi.ShortDatePattern);
            _format.Add("d", dfi.ShortDatePattern);
            _format.Add("Long Date", dfi.LongDatePattern);
            _format.Add("D", dfi.LongDatePattern);
            _format.Add("Short Time", dfi.ShortTimePattern);
            _format.Add("t", dfi.ShortTimePattern);
            _format.Add("Long Time", dfi.LongTimePattern);
            _format.Add("T", dfi.LongTimePattern);
            _format.Add("General Date", dfi.LongDatePattern + " " + dfi.ShortTimePattern);
            _format.Add("f", dfi.LongDatePattern + " " + dfi.ShortTimePattern);
            _format.Add("F", dfi.FullDateTimePattern);
            _format.Add("g", dfi.ShortDatePattern + " " + dfi.ShortTimePattern);
            _format.Add("G", dfi.ShortDatePattern + " " + dfi.LongTimePattern);
            _format.Add("M", dfi.MonthDayPattern);
            _format.Add("R", dfi.RFC1123Pattern);
            _format.Add("s", dfi.SortableDateTimePattern);
            _format.Add("u", dfi.UniversalSortableDateTimePattern);
            _format.Add("U", dfi.FullDateTimePattern);
        }

        #region C1EmbeddedEditor

        public void C1EditorInitialize(object value, IDictionary atts)
        {
            ShowUpDown = false;
            ShowCheckBox = false;

            // I need to set the preferences
            CalendarTitleBackColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "HighLightBackColor", CalendarTitleBackColor);
            CalendarTitleForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "HighLightForeColor", CalendarTitleForeColor);
            // Parent supplies the fallback font and colors, so the control must already have a
            // parent when this runs.
            Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", Parent.Font);
            CalendarMonthBackground = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", Parent.BackColor);
            CalendarForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", Parent.ForeColor);
            CalendarFont = Font;
            CalendarTrailingForeColor = CalendarForeColor;

            // A DBNull value counts as add-new mode even without the OnAddNewRow attribute;
            // OnCloseUp depends on this flag.
            _inAddNew = (bool)C1EmbeddedEditor.GetAttribute(atts, "OnAddNewRow", false) || value == DBNull.Value;

            Format = DateTimePickerFormat.Short;
            string f = (string)C1EmbeddedEditor.GetAttribute(atts, "Format", null);
            if (f != null)
            {
                // A known name is replaced by its culture pattern, and any other string is used as
                // a custom pattern as it stands. Example: under a culture whose short time pattern
                // is "h:mm tt", "t" becomes "h:mm tt", which has no d, M or y but does have h and
                // m, so the picker switches to spin buttons.
                if (_format.ContainsKey(f)) f = _format[f].ToString();
                Format = DateTimePickerFormat.Custom;
                CustomFormat = f;
                if (IsOnlyTimeFormat(f)) ShowUpDown = true;
            }
            _originalValue = DateTime.MinValue;
            if (value is DateTime)
            {
                DateTime d = (DateTime)value;
                // Clamping first avoids the exception DateTimePicker throws when Value is set
                // outside MinDate..MaxDate.
                if (d < MinDate) d = MinDate;
                if (d > MaxDate) d = MaxDate;
                Value = d;
                _originalValue = Value;
            }
            else
                Value = DateTime.Today;

        }

        public object C1EditorGetValue()
        {
            // Null only when a checkbox is shown and cleared; Initialize turns the checkbox off,
            // so normally the date is returned.
            return (ShowCheckBox && !Checked) ? null : (object)Value;
        }

        public bool C1EditorValueIsValid()
        {
            return true;
        }

        public void C1EditorUpdateBounds(Rectangle rc)
        {
            // sometimes cp is (0,0,0,0), this is invalid since SetWindowPos will fail,
            // only try resizing in case cp is different from current size.
            if (rc.Width > 0 && rc.Height > 0)
            {
                // Inflating by 2 grows every side, so (10, 10, 100, 20) becomes (8, 8, 104, 24);
                // if Bounds already equals that, nothing moves.
                rc.Inflate(2, 2);
                if (Bounds == rc) return;
                if (rc.Width > 0 && rc.Height > 0)
                {
                    try
                    {
                        Bounds = rc;       // move embedded editor into position
                    }
                    catch
                    {
                        // A failed move or an empty rectangle parks the editor far off screen at
                        // 10 by 10 pixels.
                        Bounds = new Rectangle(-32000, -32000, 10, 10);   // off screen
                    }
                }
                else
                {
                    Bounds = new Rectangle(-32000, -32000, 10, 10);   // off screen
                }

            }
            else
            {
                Bounds = new Rectangle(-32000, -32000, 10, 10);   // off screen
            }

        }

        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            return KeyDownFinishEdit(this, e);
        }

        public string C1EditorFormat(object value, string mask)
        {
            return value.ToString();
        }
        #endregion

        #region static methods

        internal static string GetFormatPattern(string format)
        {
            // Depends on the table that the first constructor call fills; unknown names pass
            // through unchanged.
            if (_format.ContainsKey(format)) return _format[format].ToString();
            return format;
        }

		internal static bool IsOnlyTimeFormat(string format)
		{
			// if it has a date format it is not only a format
			if (format.IndexOf('d') != -1 || format.IndexOf('M') != -1 || format.IndexOf('y') != -1) return false;
			if (format.IndexOf('s') != -1 || format.IndexOf('m') != -1 || format.IndexOf('H') != -1 || format.IndexOf('h') != -1 || format.IndexOf('f') != -1 || format.IndexOf('F') != -1) return true;
			return false;
		}

        internal static bool KeyDownFinishEdit(DateTimePicker ctl, KeyEventArgs e)
        {
            // True tells the caller the key ends the edit; every other key returns false.
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.Enter:
                    // end edition if ShowUpDown is on and there is focus, otherwise move to next control
                    ctl.ShowUpDown = !ctl.ShowUpDown;
                    ctl.ShowUpDown = !ctl.ShowUpDown;
                    return true;

                case Keys.Escape:
                    // if ShowUpDown is on and there is focus, end edition and Escape return it to the original date.
                    e.Handled = true;
                    return true;
            }
            return false;
        }
        #endregion

        #region to control keys sent to the control

        protected override bool IsInputKey(Keys keyData)
        {
            // Returning true for all keys keeps Tab, Enter, Escape and the arrow keys from being
            // taken as dialog navigation, so they reach the key handling.
            return true;
        }

        protected override void OnDropDown(EventArgs eventargs)
        {
            _initialValue = this.Value;
            base.OnDropDown(eventargs);
        }

        protected override void OnCloseUp(EventArgs eventargs)
        {
            // Applies only in add-new mode, and only when the drop-down closed on the same date it
            // opened with.
            if (_inAddNew && _initialValue == this.Value)
            {
                // need to trigger TextChanged event to show one selected day,
                // if user clicks the day on the calendar without changing it during adding new row,
                // TextChanged event will not be fired. (#155681)
                this.OnTextChanged(EventArgs.Empty);
            }
            base.OnCloseUp(eventargs);
        }

        #endregion
    }
}
