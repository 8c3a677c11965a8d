/*
 * Edits a full date-and-time parameter through a date-time picker and, when the parameter is
 * nullable, an enabling checkbox in the header. CreateHeader must run first for a nullable
 * parameter, because Focus, IsNull and InternalCopyValueToSection read the checkbox it creates.
 * InternalCopyValueToSection fills the controls from the parameter, and CopyValueToParameter
 * writes null or the picked value back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;
using BELVIVAN.DateTimeEditors;
using BELVIVAN.Document;

namespace BELVIVAN.Viewer
{
    class DateTimeParamSection : BaseParamSection
    {
        private C1CheckBox _chkBox;

        private C1DateTimePicker DateTimePicker => (C1DateTimePicker)_inputElement;

        /// <summary>
        /// A cleared box means the picker is disabled, so the checkbox takes focus.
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

            // The picker is enabled exactly while the box is checked, which keeps a null choice
            // from being edited.
            chb.Unchecked += (sender, e) => DateTimePicker.IsEnabled = false;
            chb.Checked += (sender, e) => DateTimePicker.IsEnabled = true;

            _chkBox = chb;
            return _chkBox;
        }

        internal override FrameworkElement CreateInputElement()
        {
            var dtPicker = new C1DateTimePicker
            {
                Style = (Style)_pView.Resources["rpDateTime"],
                AllowNull = false,
            };

            dtPicker.DateTimeChanged += (sender, e) => HideErrText();

            return dtPicker;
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
                // For a null value the current moment is shown in the disabled picker. It is
                // stored only if the user checks the box before saving.
                argValue = DateTime.Now;
            }

            if (_p.Nullable)
            {
                _chkBox.IsChecked = !argWasNull;
                DateTimePicker.IsEnabled = !argWasNull;
            }

            // Unlike the date-only section, the whole value, time included, goes to the picker, so
            // a round trip keeps the time of day.
            DateTimePicker.DateTime = argValue;
        }

        /// <summary>
        /// Null only for a nullable parameter whose box is cleared.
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
                return;
            }
            var dt = DateTimePicker.DateTime;

            // A picker with no value still produces null, whatever the parameter's Nullable flag.
            if (dt.HasValue)
                _p.Value = dt.Value;
            else
                _p.Value = null;
        }
    }
}
