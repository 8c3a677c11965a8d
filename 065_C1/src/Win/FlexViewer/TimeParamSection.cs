/*
 * Edits a time parameter with a single time picker in short-time ("t") format. The date part of
 * the loaded value is kept aside and combined with the picked time on write, so only the time of
 * day changes. An empty picker maps to a null parameter value.
 */
using C1.Win.InputPanel;
using System;

namespace C1.Win.FlexViewer
{
    internal class TimeParamSection : BaseParamSection
    {
        private InputTimePicker _timePicker;
        /// <summary>
        /// Holds the date carried by the loaded value, or today's date at load time when the
        /// parameter held no DateTime.
        /// </summary>
        private DateTime _dt;
        internal override void CreateBody(InputComponentCollection coll)
        {
            _timePicker = new InputTimePicker();
            // This edition's input components take a .NET format string (no StandardFormat).
            _timePicker.Format = "t";
            _timePicker.ChangeCommitted += new EventHandler((sender, e) => OnValueChanged());
            coll.Add(_timePicker);
        }

        internal override void InternalUpdateWidth(int width)
        {
            _timePicker.Width = width;
        }

        internal override void InternalCopyValueToSection()
        {
            bool done = false;

            if (_p.Value is DateTime)
            {
                _dt = (DateTime)_p.Value;
                // This edition's time picker holds a DateTime (its time of day is the value).
                _timePicker.Value = _dt;
                done = true;
            }

            if (!done)
            {
                _timePicker.ValueIsNull = true;
                // A time entered after loading a non-DateTime value is attached to this date.
                _dt = DateTime.Today;
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            if (!_timePicker.ValueIsNull)
                _p.Value = _dt.Date.Add(_timePicker.Value.TimeOfDay);
            else
                _p.Value = null;
        }

        internal override bool HasValue()
        {
            return !_timePicker.ValueIsNull;
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!_p.Nullable && _timePicker.ValueIsNull)
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            return true;
        }
        internal override void InternalFocus()
        {
            _timePicker.Focus();
        }
    }
}
