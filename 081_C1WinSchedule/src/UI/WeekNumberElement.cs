/*
 * Fills column 0 of a month grid, showing a week number or nothing, and selects the whole week
 * starting at its stored date when that cell is clicked or dragged over. It shares drag state with
 * the owning CalendarElement through _mouseDown and _lastPressedDay. A left-button press sets that
 * state and a release clears it.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Schedule.UI
{
    internal class WeekNumberElement : ValueElement
    {
        private DateTime _date;
        private MonthElement _month;
        private CalendarElement _calendar;
        internal WeekNumberElement(Style s, int number, DateTime date)
        {
            _date = date;
            Style = s;
            Value = number;
            HitTestable = true;
            ShowFocusRectangle = false;
        }

        internal WeekNumberElement(Style s, DateTime date)
        {
            _date = date;
            // The blank version keeps only the cursor of the shared style, so it shows no value
            // but still reacts to the mouse.
            Style = new Style();
            Style.Cursor = s.Cursor;
            Value = "";
            HitTestable = true;
            ShowFocusRectangle = false;
        }

        private CalendarElement Calendar
        {
            get
            {
                if (_calendar == null)
                {
                    _month = (MonthElement)GetParentOfType(typeof(MonthElement));
                    _calendar = _month._owner;
                }
                return _calendar;
            }
        }

        public override void OnMouseEnterHover(EventArgs e)
        {
            // Dragging down the column with the left button held extends the selection week by
            // week.
            if (Calendar._mouseDown && ((Control.MouseButtons & MouseButtons.Left) != 0))
            {
                Calendar.SelectWeek(_date, SelectionCommand.Extend);
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Left) != 0)
            {
                Calendar._mouseDown = true;
                Calendar._lastPressedDay = _date;
                SelectionCommand mode = SelectionCommand.Select;
                if ((Control.ModifierKeys & Keys.Control) != 0)
                {
                    mode = SelectionCommand.Toggle;
                }
                // Shift is tested after Control, so Ctrl+Shift extends the selection instead of
                // toggling it.
                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    mode = SelectionCommand.Extend;
                }
                Calendar.SelectWeek(_date, mode);
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            Calendar._mouseDown = false;
            // MinValue marks that no day is pressed.
            Calendar._lastPressedDay = DateTime.MinValue;
            base.OnMouseUp(e);
        }
    }
}
