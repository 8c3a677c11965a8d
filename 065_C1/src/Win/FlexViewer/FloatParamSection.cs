/*
 * Edits a floating-point parameter in a numeric box using the general ("G") format and the full
 * decimal range. Incoming double, float, decimal, int or long values are converted to decimal for
 * display, and any other type empties the box. On write, the box value always goes back as a
 * double, and an empty box gives null.
 */
using C1.Win.InputPanel;

namespace C1.Win.FlexViewer
{
    internal class FloatParamSection : BaseParamSection
    {
        private InputNumericBox _numBox;
        internal override void CreateBody(InputComponentCollection coll)
        {
            _numBox = new InputNumericBox();
            // This edition's input components take a .NET format string (no StandardFormat).
            _numBox.Format = "G";
            // Using decimal's full range as the bounds means the box itself imposes no practical
            // limit on parameter values.
            _numBox.Minimum = decimal.MinValue;
            _numBox.Maximum = decimal.MaxValue;
            _numBox.ChangeCommitted += new System.EventHandler((sender, e) => OnValueChanged());
            coll.Add(_numBox);
        }

        internal override void InternalUpdateWidth(int width)
        {
            _numBox.Width = width;
        }

        internal override void InternalCopyValueToSection()
        {
            bool done = true;
            if (_p.Value is double)
            {
                // Convert.ToDecimal keeps at most 15 significant digits of a double. For example,
                // 0.30000000000000004 shows as 0.3 and is written back as 0.3.
                _numBox.Value = System.Convert.ToDecimal((double)_p.Value);
            }
            else if (_p.Value is float)
            {
                _numBox.Value = System.Convert.ToDecimal((float)_p.Value);
            }
            else if (_p.Value is decimal)
            {
                _numBox.Value = (decimal)_p.Value;
            }
            else if (_p.Value is int)
            {
                _numBox.Value = (int)_p.Value;
            }
            else if (_p.Value is long)
            {
                _numBox.Value = (long)_p.Value;
            }
            else
                done = false;

            // Types not listed above, including null, leave the box empty.
            if (!done)
            {
                _numBox.ValueIsNull = true;
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            if (!_numBox.ValueIsNull)
                _p.Value = System.Convert.ToDouble(_numBox.Value);
            else
                _p.Value = null;
        }

        internal override bool HasValue()
        {
            return !_numBox.ValueIsNull;
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!_p.Nullable && _numBox.ValueIsNull)
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            return true;
        }

        internal override void InternalFocus()
        {
            _numBox.Focus();
        }
    }
}
