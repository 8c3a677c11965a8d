/*
 * A tool strip drop-down that hosts a calendar view for the date picker and decides when a pick
 * closes it. Each selection is sent to the owner's editor straight away. Closing with Enter, or
 * releasing a click on the calendar element where it was pressed, counts as ItemClicked and keeps
 * the date; any other close restores the date saved when the drop-down opened. Closing is refused
 * while the calendar's own drop-down is open, and the owner is told after each close.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Calendar;

namespace C1.Win.DataFilter.View.DatePicker
{
    internal class DropDownCalendarHost : ToolStripDropDown
    {
        private C1CalendarView _calendar;
        private DatePickerElement _owner;
        private ToolStripControlHost _host;

        private DateTime _prevDate;
        private DateTime _currentDate;

        private bool _selectionChanged;
        private bool _mouseDown;
        private Element _capturedElement;
        private bool _dropDownOpened;

        public DropDownCalendarHost(DatePickerElement owner)
            : base()
        {
            _owner = owner;
            AutoClose = true;
            this.AutoSize = true;
            Margin = Padding.Empty;
            Padding = Padding.Empty;
        }

        public C1CalendarView Calendar
        {
            get { return _calendar; }
            set
            {
                // Moves the event subscriptions from the old calendar to the new one and replaces
                // the single hosted item with a new host for it.
                if (_calendar != value)
                {
                    if (_calendar != null)
                    {
                        _calendar.SelectionChanged -= Calendar_SelectionChanged;
                        _calendar.MouseDown -= Calendar_MouseDown;
                        _calendar.MouseUp -= Calendar_MouseUp;
                        _calendar.KeyDown -= Calendar_KeyDown;
                        _calendar.DropDownOpening -= Calendar_DropDownOpening;
                        _calendar.DropDownClosed -= Calendar_DropDownClosed;
                    }
                    _calendar = value;
                    if (_calendar != null)
                    {
                        _calendar.SelectionChanged += Calendar_SelectionChanged;
                        _calendar.MouseDown += Calendar_MouseDown;
                        _calendar.MouseUp += Calendar_MouseUp;
                        _calendar.KeyDown += Calendar_KeyDown;
                        _calendar.DropDownOpening += Calendar_DropDownOpening;
                        _calendar.DropDownClosed += Calendar_DropDownClosed;
                    }
                    _host = new ToolStripControlHost(_calendar)
                    {
                        Margin = Padding.Empty,
                        Padding = Padding.Empty,
                        AutoSize = false,
                        AutoToolTip = false
                    };
                    Items.Clear();
                    Items.Add(_host);
                }
            }
        }

        private void Calendar_DropDownClosed(object sender, EventArgs e)
        {
            _dropDownOpened = false;
            // When the calendar's inner drop-down closes and focus is no longer inside this host,
            // the host closes too.
            if (!ContainsFocus)
            {
                Close(ToolStripDropDownCloseReason.AppFocusChange);
            }
        }

        private void Calendar_DropDownOpening(object sender, EventArgs e)
        {
            _dropDownOpened = true;
        }

        public DateTime CurrentDate
        {
            get { return _currentDate; }
            set
            {
                // Only a different date updates the calendar's selection.
                if (_currentDate != value)
                {
                    _currentDate = value;
                    UpdateSelectedDay(value);
                }
            }
        }

        private void UpdateSelectedDay(DateTime value)
        {
            this.Calendar.SelectedDates = new DateTime[] { value };
        }

        private XView XView
        {
            // Takes the calendar's first child control as its XView, which is used for focus and
            // hit tracking.
            get { return (XView)_calendar.Controls[0]; }
        }

        private void Calendar_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Enter:
                    Close(ToolStripDropDownCloseReason.ItemClicked);
                    return;
                case Keys.Escape:
                case Keys.F4:
                    Close(ToolStripDropDownCloseReason.Keyboard);
                    return;
            }
        }

        private void Calendar_MouseUp(object sender, MouseEventArgs e)
        {
            if (_mouseDown)
            {
                // A mouse pick closes the drop-down only when the selection changed during this
                // press and the button is released over the element captured at press time.
                if (_selectionChanged && _capturedElement == XView.HoveredElement)
                {
                    Close(ToolStripDropDownCloseReason.ItemClicked);
                }
            }
            _selectionChanged = false;
            _mouseDown = false;
        }

        private void Calendar_MouseDown(object sender, MouseEventArgs e)
        {
            _selectionChanged = false;
            if (e.Button == MouseButtons.Left)
            {
                _mouseDown = true;
                _capturedElement = XView.CapturedElement;
            }
        }

        private void Calendar_SelectionChanged(object sender, EventArgs e)
        {
            // The flag is cleared first and set again only while the left button is held, so a
            // selection made with the keyboard never closes the drop-down on mouse up.
            _selectionChanged = false;
            if (_calendar.SelectedDates.Length > 0)
            {
                if (_mouseDown)
                {
                    _selectionChanged = true;
                }
                _currentDate = _calendar.SelectedDates[0];
                _owner.UpdateEditor(_currentDate);
            }
        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            // The date at opening is saved so that a close other than a pick can restore it.
            _prevDate = CurrentDate;
            UpdateSelectedDay(CurrentDate);
            XView.Focus();
        }

        protected override void OnClosing(ToolStripDropDownClosingEventArgs e)
        {
            if (_dropDownOpened)
            {
                // Refusing to close while the calendar's own drop-down is shown keeps clicks in
                // that inner list from dismissing the host.
                e.Cancel = true;
            }
            base.OnClosing(e);
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            _calendar.FinishEdit();
            base.OnClosed(e);
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
            {
                // Any close other than a pick brings _currentDate back to the date saved at
                // opening; the owner is then told through DropDownClosed.
                _currentDate = _prevDate;
            }
            _owner.DropDownClosed();
        }
    }
}
