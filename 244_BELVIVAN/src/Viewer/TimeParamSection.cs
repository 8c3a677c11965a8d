/*
 * Edits the time-of-day part of a DateTime parameter while carrying its date part through
 * unchanged. InternalCopyValueToSection stores the full value in _dt and shows only its TimeOfDay.
 * CopyValueToParameter adds the edited time back onto _dt's date, so the copy-in must have run
 * first. For a nullable parameter, CreateHeader must also run before the checkbox is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;
using BELVIVAN.DateTimeEditors;
using BELVIVAN.Document;

namespace BELVIVAN.Viewer
{
    class TimeParamSection : BaseParamSection
    {
        private C1CheckBox _chkBox;
        /// <summary>
        /// Holds the date that the edited time is recombined with; for a null parameter it is the
        /// moment the section was filled.
        /// </summary>
        private DateTime _dt;

        private C1TimeEditor TimeEditor => (C1TimeEditor)_inputElement;

        /// <summary>
        /// With the box cleared the editor is disabled, so the checkbox receives focus.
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
                Style = (Style) _pView.Resources["rpNullablePromptText"],
                Content = _p.Prompt ?? _p.Name
            };

            chb.Unchecked += (sender, e) => TimeEditor.IsEnabled = false;
            chb.Checked += (sender, e) => TimeEditor.IsEnabled = true;

            _chkBox = chb;
            return _chkBox;
        }

        internal override FrameworkElement CreateInputElement()
        {
            var timeEditor = new C1TimeEditor
            {
                Style = (Style)_pView.Resources["rpDateTime"],
                AllowNull = false,
            };

            timeEditor.ValueChanged += (sender, e) => HideErrText();

            return timeEditor;
        }

        internal override void InternalCopyValueToSection()
        {
            var argWasNull = false;
            if (_p.Value is DateTime)
                _dt = (DateTime)_p.Value;
            else
            {
                argWasNull = true;
                // A null parameter takes the current date and time, so checking the box and saving
                // writes today at the chosen time.
                _dt = DateTime.Now;
            }

            if (_p.Nullable)
            {
                _chkBox.IsChecked = !argWasNull;
                TimeEditor.IsEnabled = !argWasNull;
            }

            TimeEditor.Value = _dt.TimeOfDay;
        }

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
            var t = TimeEditor.Value;

            // Example: loaded as date D at 08:30 and edited to 14:00, the result is D at 14:00; a
            // cleared box writes null instead.
            if (t != null )
                _p.Value = _dt.Date.Add( t.Value );
            else
                _p.Value = null;
        }
    }
}
