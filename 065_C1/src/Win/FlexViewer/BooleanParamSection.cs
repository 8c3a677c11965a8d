/*
 * Shows a boolean parameter as two radio buttons, labelled with the viewer's true and false
 * strings. InternalCopyValueToSection checks the button that matches the parameter, and
 * InternalCopyValueToParameter writes back true or false from whichever button is checked. A click
 * on either button calls OnValueChanged. Width changes are ignored, and HasValue and
 * InternalCheckValue both return true unconditionally, because every path through
 * InternalCopyValueToSection leaves one button checked.
 */
using C1.Win.Document;
using C1.Win.InputPanel;
using System;

namespace C1.Win.FlexViewer
{
    internal class BooleanParamSection : BaseParamSection
    {
        private InputRadioButton _trueItem;
        private InputRadioButton _falseItem;
        internal override bool NeedNullCheck
        {
            get
            {
                // Boolean always not null.
                return true;
            }
        }
        internal override void CreateBody(InputComponentCollection coll)
        {
            _trueItem = new InputRadioButton();
            _trueItem.Text = _fvp.ParameterStrings.TrueLabel;
            // BreakType.None keeps the next component, the false button, on the same row as the
            // true button.
            _trueItem.Break = BreakType.None;
            // Both buttons share one group, so checking one unchecks the other. The parameter name
            // is the group name, so two boolean parameters on one panel do not interfere.
            _trueItem.GroupName = _p.Name;
            _trueItem.Click += new EventHandler((sender, e) => OnValueChanged());
            coll.Add(_trueItem);
            _falseItem = new InputRadioButton();
            _falseItem.Text = _fvp.ParameterStrings.FalseLabel;
            _falseItem.GroupName = _p.Name;
            _falseItem.Click += new EventHandler((sender, e) => OnValueChanged());
            coll.Add(_falseItem);
            // Always show separator.
            SeparatorAlwaysVisible = true;
        }

        internal override void InternalUpdateWidth(int width)
        {
        }

        internal override void InternalCopyValueToSection()
        {
            bool done = false;
            // A value that is not a Boolean, or a section reporting IsNull, falls through to the
            // default below.
            if (!IsNull && _p.Value is Boolean)
            {
                if ((Boolean)_p.Value)
                    _trueItem.Checked = true;
                else
                    _falseItem.Checked = true;
                done = true;
            }

            // The default checks false. When the section is not null, the default is also pushed
            // into the parameter; for example, a parameter holding the string "yes" ends up as
            // false.
            if (!done)
            {
                _falseItem.Checked = true;
                if (!IsNull)
                    CopyValueToParameter();
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            // If neither button is checked, the parameter is left unchanged.
            if (_trueItem.Checked)
                _p.Value = true;
            else if (_falseItem.Checked)
                _p.Value = false;
        }

        internal override bool HasValue()
        {
            return true;
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            return true;
        }

        internal override void UpdateEnabled(bool enabled)
        {
            _trueItem.Enabled = enabled;
            _falseItem.Enabled = enabled;
        }

        internal override void InternalFocus()
        {
            if (_trueItem.Checked)
                _trueItem.Focus();
            else if (_falseItem.Checked)
                _falseItem.Focus();
        }
    }
}
