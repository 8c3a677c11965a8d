/*
 * Edits a date parameter with a single date picker in short-date ("d") format. The picker shows
 * only the date part. The time of day of the loaded value is kept aside and added back on write,
 * so changing the date keeps the original time. An empty picker maps to a null parameter value.
 */
using C1.Win.InputPanel;
using System;

namespace C1.Win.FlexViewer
{
    internal class DateParamSection : BaseParamSection
    {
        private InputDatePicker _datePicker;
        /// <summary>
        /// Holds the time of day from the last loaded DateTime, or zero when the parameter held no
        /// DateTime.
        /// </summary>
        private TimeSpan _ts;
        internal override void CreateBody(InputComponentCollection coll)
        {
            _datePicker = new InputDatePicker();
            // This edition's input components take a .NET format string (no StandardFormat).
            _datePicker.Format = "d";
            _datePicker.ChangeCommitted += new EventHandler((sender, e) => OnValueChanged());
            coll.Add(_datePicker);
        }

        internal override void InternalUpdateWidth(int width)
        {
            _datePicker.Width = width;
        }

        internal override void InternalCopyValueToSection()
        {
            bool done = false;

            if (_p.Value is DateTime)
            {
                DateTime dv = (DateTime)_p.Value;
                _datePicker.Value = dv.Date;
                // For example, a value at 14:30 shows only its date, and 14:30 is added back by
                // InternalCopyValueToParameter.
                _ts = dv.TimeOfDay;
                done = true;
            }

            if (!done)
            {
                _datePicker.ValueIsNull = true;
                _ts = TimeSpan.Zero;
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            if (!_datePicker.ValueIsNull)
                _p.Value = _datePicker.Value.Date.Add(_ts);
            else
                _p.Value = null;
        }

        internal override bool HasValue()
        {
            return !_datePicker.ValueIsNull;
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            // A missing value is reported only through errMsg; the method returns true in both
            // cases.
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
