/*
 * A text box element that shows a date through DateTimeFields and edits it one field at a time
 * instead of as free text. Keys, mouse clicks and the wheel go to the fields, which change
 * DateInfo; after a change UpdateText rebuilds the text and reselects the current field. The date
 * is written back to the owning DatePickerElement on Enter when Changed is set, and whenever focus
 * is lost. UpdateFormat has to run before the text shows anything, since the field list starts
 * empty.
 */
using C1.Framework;
using C1.Win.DataFilter.Util;
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;


namespace C1.Win.DataFilter.View.DatePicker
{
    internal class DateEditor : TextBoxElement
    {
        private DateTimeFields _fields;
        private DateInfo _dateInfo;

        private bool _mouseDownOccured;
        private bool _initialized;
        private DatePickerElement _owner;
        private DateTime _value = DateTime.Now.Date;
        private string _format = String.Empty;

        public DateEditor(DatePickerElement editor): base()
        {
            _owner = editor;
            Focusable = true;
            HitTestable = true;
            _fields = new DateTimeFields();
            _fields.TextUpdated += _fields_TextUpdated;
            _dateInfo = new DateInfo();
        }

        private void _fields_TextUpdated(object sender, EventArgs e)
        {
            UpdateText();
        }

        /// <summary>
        /// The _initialized flag makes the first call build the fields even when the format equals
        /// the initial empty string, which selects the culture's short date pattern.
        /// </summary>
        public void UpdateFormat(string format)
        {
            if (_format != format || !_initialized)
            {
                _initialized = true;
                _format = format;
                _fields.UpdateFormat(_dateInfo, _format);
                UpdateText();
            }
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                switch (e.KeyData)
                {
                    // The current field is committed first, so DateInfo and Changed include its
                    // input before the owner is updated.
                    case Keys.Enter:
                        {
                            _fields.LeaveField(true);
                            if (_dateInfo.Changed)
                            {
                                _owner.Value = Value;
                            }
                            e.Handled = true;
                            break;
                        }
                    case Keys.Control | Keys.A:
                        {
                            _fields.LeaveField(true);
                            TextBox.SelectAll();
                            e.Handled = true;
                            break;
                        }
                    case Keys.F4:
                    // F4 and Alt+Down open the calendar drop-down; e.Handled is not set for these
                    // keys.
                    case Keys.Alt | Keys.Down:
                        {
                            _owner.IsDroppedDown = true;
                            break;
                        }
                    case Keys.Up:
                        {
                            _fields.IncField();
                            e.Handled = true;
                            break;
                        }
                    case Keys.Down:
                        {
                            _fields.DecField();
                            e.Handled = true;
                            break;
                        }
                    case Keys.Left:
                        {
                            // Left and Right wrap around past the first and last fields.
                            _fields.GoToPrevField(true);
                            UpdateText();
                            e.Handled = true;
                            break;
                        }
                    case Keys.Right:
                        {
                            _fields.GoToNextField(true);
                            UpdateText();
                            e.Handled = true;
                            break;
                        }
                    case Keys.Home:
                        {
                            _fields.LeaveField(true);
                            _fields.GoToFirstField();
                            UpdateText();
                            e.Handled = true;
                            break;
                        }
                    case Keys.End:
                        {
                            _fields.LeaveField(true);
                            _fields.GoToLastField();
                            UpdateText();
                            e.Handled = true;
                            break;
                        }
                }
            }
        }

        public override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled)
            {
                int iChar = e.KeyChar;
                switch (iChar)
                {
                    // Ctrl+A (1), Enter (13) and Escape (27) are swallowed here; Ctrl+A and Enter
                    // are already acted on in OnKeyDown.
                    case 1:
                    case 13:
                    case 27:
                        {
                            e.Handled = true;
                            return;
                        }                        
                }
                // Printable characters go to the current field, and to the first field when none
                // is current; a Handled or NextField result marks the date changed. A character
                // the field rejects but that begins the next field, such as the separator typed
                // after a one-digit day, moves the caret to that field instead.
                if (iChar != 3 && !char.IsControl(e.KeyChar))
                {
                    if (_fields.IsCurrentFieldEmpty)
                    {
                        _fields.GoToFirstField();
                    }
                    if (!_fields.IsCurrentFieldEmpty)
                    {
                        var res = _fields.CurrentFieldKeyPress(e);
                        if (res == DateTimeKeyPressResult.Handled)
                        {
                            _dateInfo.Changed = true;
                            e.Handled = true;
                        }
                        else if (res == DateTimeKeyPressResult.NextField)
                        {
                            _dateInfo.Changed = true;
                            _fields.GoToNextField(false);
                            e.Handled = true;
                        }
                        else
                        {
                            if (char.IsControl(e.KeyChar))
                            {
                                if (iChar == 8)
                                {
                                    e.Handled = true;
                                }
                                return;
                            }
                            else if (_fields.CurrentFieldIndex + 1 < _fields.Count && _fields[_fields.CurrentFieldIndex + 1].StartsWith(e.KeyChar))
                            {
                                _fields.GoToNextField(false);
                                e.Handled = true;
                            }
                        }
                    }
                    UpdateText();
                }
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (e.Clicks > 1)
                {
                    // A double click commits the field and selects the whole text instead of one
                    // field.
                    _fields.LeaveField(true);
                    TextBox.SelectAll();
                }
                else
                {
                    // A single click picks the field under the caret position.
                    _fields.AdjustSelection(TextBox.SelectionStart);
                }
            }
            _mouseDownOccured = true;
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_mouseDownOccured && e.Button == MouseButtons.Left)
            {
                // The text is rebuilt on release, which resets the selection to the current field
                // in place of any range dragged with the mouse.
                UpdateText();
            }
            _mouseDownOccured = false;
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            ((XView)HostControl).ScrollIntoView(this);
            Control.Focus();
        }

        public override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Losing focus writes the value back whether or not Changed is set.
            _owner.Value = Value;
        }

        public override bool OnMouseWheel(MouseEventArgs e)
        {
            // A zero delta counts as a decrement, and the wheel event is always reported as
            // handled.
            var delta = e.Delta;
            if (delta > 0)
            {
                _fields.IncField();
            }
            else
            {
                _fields.DecField();
            }
            return true;
        }

        public override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            //if text is incorrect, should revert to previous value
            var dt = _owner.Value;
            var cultureInfo = CultureInfo.CurrentCulture;
            var dateTimeStyles = DateTimeStyles.None;
            // If the shown text doesn't parse as a date in the current culture, the owner pushes
            // its own value back into the editor.
            if (!DateTime.TryParse(Text, cultureInfo, dateTimeStyles, out dt))
            {
                _owner.UpdateEditor(_owner.Value);
            }
        }

        protected override TextBox CreateTextBoxControl()
        {
            return new InnerTextBox();
        }

        public DateTime Value
        {
            get
            {
                // Pending typed input is flushed into DateInfo first, so the result reflects the
                // field being edited; the time part is always zero.
                _fields.UpdateField();
                return _dateInfo.GetDate();
            }
            set
            {
                // Any uncommitted field input is dropped before the new date loads, only the date
                // part is kept, and SetData clears Changed.
                _fields.LeaveField(false);
                _value = value.Date;
                _dateInfo.SetData(_value);
                UpdateText();
            }
        }

        private void UpdateText()
        {
            // Every field renders again so that the Start and Length offsets are current before
            // the selection is taken from them.
            var sb = new StringBuilder();
            for (int i = 0; i < _fields.Count; i++)
            {
                _fields[i].GetText(sb);
            }
            Text = sb.ToString();
            if (!_fields.IsCurrentFieldEmpty)
            {
                TextBox.Select(_fields.SelectionStart, _fields.SelectionCount);
            }
            else
            {
                TextBox.Select(0, 0);
            }
        }
    }
}
