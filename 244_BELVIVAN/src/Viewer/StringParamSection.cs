/*
 * Edits a string parameter in a text box limited to the parameter's maximum length. A parameter
 * that is both nullable and allows blanks gets a checkbox header: unchecked means null, and
 * checked with no text means an empty string. Otherwise there is no checkbox, and empty text is
 * read through the Nullable and AllowBlank flags. Because _chkBox exists only in that case, the
 * other methods test it for null rather than reading Nullable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Input;

namespace BELVIVAN.Viewer
{
    class StringParamSection : BaseParamSection
    {
        private C1CheckBox _chkBox;

        private C1TextBox TextBox => (C1TextBox)_inputElement;

        internal override void Focus()
        {
            if (_chkBox != null)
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
            // Only the combination of both flags needs a checkbox; with just one flag, empty text
            // alone decides between an empty string and null.
            if (!_p.Nullable || !_p.AllowBlank)
                return base.CreateHeader();

            var chb = new C1CheckBox
            {
                Style = (Style)_pView.Resources["rpNullablePromptText"],
                Content = _p.Prompt ?? _p.Name
            };
            
            chb.Unchecked += (sender, e) => TextBox.IsEnabled = false;
            chb.Checked += (sender, e) => TextBox.IsEnabled = true;
            
            _chkBox = chb;
            return _chkBox;
        }

        internal override FrameworkElement CreateInputElement()
        {
            var textBox = new C1TextBox
            {
                MaxLength = this.Parameter.MaxLength,
                Style = (Style)_pView.Resources["rpText"],
                Width = this.Viewer.InputFieldWidth,
            };

            textBox.TextChanged += (sender, e) => HideErrText();

            return textBox;
        }
        internal override void OnUpdateInputFieldWidth(double value)
        {
            this.TextBox.Width = value;
        }
        internal override void InternalCopyValueToSection()
        {
            // A non-string value, null included, shows as empty text and leaves the box unchecked.
            string v = _p.Value as string;
            TextBox.Text = v ?? string.Empty;

            //only set IsChecked if the checkbox is available
            if (_chkBox != null)
            {
                _chkBox.IsChecked = v != null;
                TextBox.IsEnabled = v != null;
            }
        }

        internal override bool IsNull
        {
            get
            {
                // With AllowBlank and a checkbox, null means unchecked. With AllowBlank alone,
                // empty text is a valid blank and never null. With Nullable alone, empty text is
                // null.
                if (_p.AllowBlank)
                {
                    if (_chkBox != null)
                        return _chkBox.IsChecked.Value == false;
                    else return false;
                }
                else if (_p.Nullable)
                    return string.IsNullOrEmpty(TextBox.Text);

                return false;
            }
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            //allow empty strings if allowblank
            if (!_p.Nullable && !_p.AllowBlank && string.IsNullOrEmpty(TextBox.Text))
            {
                // The message is set and the empty entry fails validation.
                errMsg = Resources.Resources.EmptyNotValid;
                return false;
            }

            // Whitespace-only text passes, since only an empty string is rejected. A nullable or
            // blank-allowing parameter also accepts empty text.
            return true;
        }

        internal override void CopyValueToParameter()
        {
            if (_chkBox != null)
            {
                var chk = _chkBox.IsChecked;
                // A checked box stores the text as typed, so checked with nothing typed yields an
                // empty string, not null.
                if (chk.Value)
                    _p.Value = TextBox.Text;
                else
                    _p.Value = null;
            }
            else
            {
                //text box is there
                var t = TextBox;
                var s = t.Text;
                // Blank text becomes an empty string under AllowBlank and null under Nullable
                // alone. With neither flag the value is left unchanged, a case InternalCheckValue
                // rejects.
                if (!string.IsNullOrEmpty(s))
                    _p.Value = s;
                else
                {
                    if (_p.AllowBlank)
                        _p.Value = string.Empty;
                    else if (_p.Nullable)
                        _p.Value = null;
                }
            }
        }
    }
}
