/*
 * Edits an integer parameter in a numeric box with format "0", limited to the int range.
 * InternalCopyValueToSection accepts every built-in integer type; wider types are shown only when
 * the value fits in an int, and everything else empties the box. On write, the box value always
 * goes back as an int, and an empty box gives null.
 */
using C1.Win.InputPanel;

namespace C1.Win.FlexViewer
{
    internal class IntegerParamSection : BaseParamSection
    {
        private InputNumericBox _numBox;
        internal override void CreateBody(InputComponentCollection coll)
        {
            _numBox = new InputNumericBox();
            // This edition's input components take a .NET format string (no StandardFormat).
            _numBox.Format = "0";
            // The int bounds make the box's range match what Convert.ToInt32 accepts on
            // write-back.
            _numBox.Minimum = (decimal)int.MinValue;
            _numBox.Maximum = (decimal)int.MaxValue;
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
            if (_p.Value is int)
            {
                _numBox.Value = (int)_p.Value;
            }
            else if (_p.Value is long)
            {
                // long, uint and ulong values outside the int range are left empty.
                long v = (long)_p.Value;
                // For example, 3000000000 is above int.MaxValue (2147483647), so the box is left
                // empty instead of showing a clamped value.
                if (v >= int.MinValue && v <= int.MaxValue)
                    _numBox.Value = v;
                else
                    done = false;
            }
            else if (_p.Value is uint)
            {
                // uint and ulong cannot be negative, so only the upper bound needs checking.
                if ((uint)_p.Value <= int.MaxValue)
                    _numBox.Value = (uint)_p.Value;
                else
                    done = false;
            }
            else if (_p.Value is ulong)
            {
                if ((ulong)_p.Value <= int.MaxValue)
                    _numBox.Value = (ulong)_p.Value;
                else
                    done = false;
            }
            else if (_p.Value is short)
            {
                // short, ushort, byte and sbyte always fit in an int and need no range check.
                _numBox.Value = (short)_p.Value;
            }
            else if (_p.Value is ushort)
            {
                _numBox.Value = (ushort)_p.Value;
            }
            else if (_p.Value is byte)
            {
                _numBox.Value = (byte)_p.Value;
            }
            else if (_p.Value is sbyte)
            {
                _numBox.Value = (sbyte)_p.Value;
            }
            else
                done = false;

            if (!done)
            {
                _numBox.ValueIsNull = true;
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            if (!_numBox.ValueIsNull)
                _p.Value = System.Convert.ToInt32(_numBox.Value);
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
