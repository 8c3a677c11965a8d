/*
 * Edits a date-and-time parameter with a date picker and a time picker on one row.
 * InternalUpdateWidth splits the given width between them, and the two values are merged into a
 * single DateTime on write. The date picker decides whether a value exists: without a date the
 * parameter becomes null, whatever the time picker holds.
 */
using C1.Win.InputPanel;
using System;

namespace C1.Win.FlexViewer
{
    internal class DateTimeParamSection : BaseParamSection
    {
        /// <summary>
        /// Lower bound for the date picker's width, so it stays usable in narrow layouts.
        /// </summary>
        private const int MinDatePickerWidth = 100;
        /// <summary>
        /// Fixed width of the time picker; the date picker takes the rest of the row.
        /// </summary>
        private const int TimePickerWidth = 96;
        private InputDatePicker _datePicker;
        private InputTimePicker _timePicker;
        internal override void CreateBody(InputComponentCollection coll)
        {
            _datePicker = new InputDatePicker();
            // This edition's input components take a .NET format string (no StandardFormat).
            _datePicker.Format = "d";
            _datePicker.ChangeCommitted += new EventHandler((sender, e) => OnValueChanged());
            // No break after the date picker, so the time picker follows on the same row.
            _datePicker.Break = BreakType.None;
            coll.Add(_datePicker);

            _timePicker = new InputTimePicker();
            _timePicker.Format = "t";
            _timePicker.ChangeCommitted += new EventHandler((sender, e) => OnValueChanged());
            coll.Add(_timePicker);
        }

        internal override void InternalUpdateWidth(int width)
        {
            // Example with a spacing of 4: width 300 gives the date picker 300 - 4 - 96 = 200.
            // Width 150 would give 50, which is raised to 100, so the row then spans 200, wider
            // than requested.
            _datePicker.Width = Math.Max(MinDatePickerWidth, width - InputPanel.ChildSpacing.Width - TimePickerWidth);
            _timePicker.Width = TimePickerWidth;
        }

        internal override void InternalCopyValueToSection()
        {
            bool done = false;

            if (_p.Value is DateTime)
            {
                DateTime dv = (DateTime) _p.Value;
                _datePicker.Value = dv.Date;
                // This edition's time picker holds a DateTime (its time of day is the value).
                _timePicker.Value = dv;
                done = true;
            }

            if(!done)
            {
                _datePicker.ValueIsNull = true;
                _timePicker.ValueIsNull = true;
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            // A time entered without a date is dropped and the parameter becomes null.
            if (_datePicker.ValueIsNull)
            {
                _p.Value = null;
                return;
            }
            DateTime dt = _datePicker.Value.Date;
            // An empty time picker leaves the result at midnight of the chosen date.
            if (!_timePicker.ValueIsNull)
                dt = dt.Add(_timePicker.Value.TimeOfDay);
            _p.Value = dt;
        }

        internal override bool HasValue()
        {
            return !_datePicker.ValueIsNull;
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            // Only the date picker's emptiness is checked, since it alone decides whether a value
            // exists.
            if (!_p.Nullable && _datePicker.ValueIsNull)
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            return true;
        }
        internal override void InternalFocus()
        {
            _datePicker.Focus();
        }
    }
}
