/*
 * Edits a date-only parameter through a date picker and, when the parameter is nullable, an
 * enabling checkbox in the header. CreateHeader creates that checkbox, so for a nullable parameter
 * it must run before InternalCopyValueToSection, Focus or IsNull read it. Values come in through
 * InternalCopyValueToSection, which keeps only the date part. They go back out through
 * CopyValueToParameter, where a cleared box writes null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;
using BELVIVAN.DateTimeEditors;
using BELVIVAN.Document;

namespace BELVIVAN.Viewer
{
    class DateParamSection : BaseParamSection
    {
        private C1CheckBox _chkBox;

        private C1DatePicker DatePicker => (C1DatePicker)_inputElement;

        /// <summary>
        /// While the box is cleared the picker is disabled, so focus goes to the checkbox instead
        /// of the input.
        /// </summary>
        internal override void Focus()
        {
            if (_p.Nullable)
            {
                if (!_chkBox.IsChecked.Value)
                {
                    _chkBox.Focus();
                    return;
                }
            }

            base.Focus();
        }

        internal override UIElement CreateHeader()
        {
            if (!_p.Nullable)
                return base.CreateHeader();

            var chb = new C1CheckBox
            {
                Style = (Style)_pView.Resources["rpNullablePromptText"],
                Content = _p.Prompt ?? _p.Name
            };

            // These handlers keep the picker enabled only while the box is checked, so a value
            // marked as null cannot be edited.
            chb.Unchecked += (sender, e) => DatePicker.IsEnabled = false;
            chb.Checked += (sender, e) => DatePicker.IsEnabled = true;

            _chkBox = chb;
            return _chkBox;
        }

        internal override FrameworkElement CreateInputElement()
        {
            var datePicker = new C1DatePicker
            {
                Style = (Style)_pView.Resources["rpDateTime"],
                AllowNull = false,
            };

            datePicker.SelectedDateChanged += (sender, e) => HideErrText();

            return datePicker;
        }

        internal override void InternalCopyValueToSection()
        {
            var argWasNull = false;
            DateTime argValue;

            if (_p.Value is DateTime)
            {
                argValue = (DateTime)_p.Value;
            }
            else
            {
                argWasNull = true;
                // A missing value still needs a date to show. Today's date fills the disabled
                // picker and is written back only if the user checks the box.
                argValue = DateTime.Now;
            }

            if (_p.Nullable)
            {
                _chkBox.IsChecked = !argWasNull;
                DatePicker.IsEnabled = !argWasNull;
            }

            // The time part is dropped here: a value of date D at 15:45 is shown as D with its
            // time cleared.
            DatePicker.SelectedDate = argValue.Date;
        }

        /// <summary>
        /// Only a nullable parameter with its box cleared counts as null; a non-nullable one never
        /// does.
        /// </summary>
        internal override bool IsNull => _p.Nullable && _chkBox.IsChecked.Value == false;

        internal override bool InternalCheckValue(ref string errMsg)
        {
            return true;
        }

        internal override void CopyValueToParameter()
        {
            if (IsNull)
            {
                _p.Value = null;
                return ;
            }
            var dt = DatePicker.SelectedDate;

            // An empty selection is still written as null, even for a non-nullable parameter.
            if (dt.HasValue)
                _p.Value = dt.Value;
            else
                _p.Value = null;
        }
    }
}
