/*
 * Represents one day cell in a month grid and turns mouse and keyboard input on it into calendar
 * selection changes. Mouse events go straight to the owning CalendarElement. Keys compute a target
 * date, clamp it to the calendar's date range, select it and move focus to the cell showing it.
 * The parent MonthElement and its owner are found lazily by walking up the element tree, so the
 * cell must sit inside a MonthElement before any of these members run. The tooltip text comes from
 * an event raised on the calendar's Owner.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Schedule.UI
{
    internal class CalendarDayElement : ValueElement, IToolTipElement
    {
        private MonthElement _month;
        private CalendarElement _calendar;

        /// <summary>
        /// A header day is neither hit-testable nor focusable, so it takes no mouse or keyboard
        /// input. Ordinary day cells use the single-argument constructor, which passes false.
        /// </summary>
        internal CalendarDayElement(DateTime day, bool header)
        {
            Value = day;
            HitTestable = Focusable = !header;
            ShowFocusRectangle = false;
        }

        internal CalendarDayElement(DateTime day) : this(day, false)
        {
        }

        internal DateTime Day
        {
            get
            {
                return (DateTime)Value;
            }
            set
            {
                Value = value;
                // Changing the date restyles the cell through the parent month's GetStyle, because
                // the trailing, selected, bolded and today looks all depend on the date.
                Style = Month.GetStyle(this);
            }
        }

        private CalendarElement Calendar
        {
            get
            {
                // Both lookups fill _month and _calendar together, so whichever property is read
                // first caches the pair.
                if (_calendar == null)
                {
                    _month = (MonthElement)GetParentOfType(typeof(MonthElement));
                    _calendar = _month._owner;
                }
                return _calendar;
            }
        }

        private MonthElement Month
        {
            get
            {
                if (_month == null)
                {
                    _month = (MonthElement)GetParentOfType(typeof(MonthElement));
                    _calendar = _month._owner;
                }
                return _month;
            }
        }

        public override void OnMouseEnterHover(EventArgs e)
        {
            Calendar.MouseEnterHover(this);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            Calendar.MouseDown(this);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            Calendar.MouseUp();
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            DateTime date;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    // In right-to-left layout the horizontal keys are mirrored: Left on the 10th
                    // moves to the 11th, and Right moves to the 9th.
                    date = Day.AddDays(((Element)Calendar).RightToLeft ? 1 : -1);
                    break;
                case Keys.Right:
                    date = Day.AddDays(((Element)Calendar).RightToLeft ? -1 : 1);
                    break;
                case Keys.Up:
                    // Up and Down move a whole week, which is one row of the seven-column grid.
                    date = Day.AddDays(-7);
                    break;
                case Keys.Down:
                    date = Day.AddDays(7);
                    break;
                case Keys.PageUp:
                    // Ctrl+PageUp and Ctrl+PageDown step a year instead of a month. AddMonths
                    // keeps the day but clamps it, so March 31 minus one month gives the last day
                    // of February.
                    if ((Control.ModifierKeys & Keys.Control) != 0)
                    {
                        date = Day.AddYears(-1);
                    }
                    else
                    {
                        date = Day.AddMonths(-1);
                    }
                    break;
                case Keys.PageDown:
                    if ((Control.ModifierKeys & Keys.Control) != 0)
                    {
                        date = Day.AddYears(1);
                    }
                    else
                    {
                        date = Day.AddMonths(1);
                    }
                    break;
                case Keys.Home:
                    date = DateTime.Today;
                    break;
                // End and every unlisted key return early, leaving e.Handled unset.
                case Keys.End:
                    return;
                default:
                    return;
            }
            // The target is clamped to the calendar's allowed date range. This reads Calendar,
            // which resolves the owner on first use.
            if (date < Calendar.CalendarInfo.FirstDate)
            {
                date = Calendar.CalendarInfo.FirstDate;
            }
            if (date > Calendar.CalendarInfo.LastDate)
            {
                date = Calendar.CalendarInfo.LastDate;
            }

            SelectionCommand command = SelectionCommand.Select;
            // Shift turns the move into an Extend command instead of a plain Select.
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                command = SelectionCommand.Extend;
            }
            Calendar.Select(date, command);
            // If the calendar finds no cell for the date, focus is left unchanged.
            CalendarDayElement de = Calendar.GetDayElement(date);
            if (de != null)
            {
                de.Focus();
            }
            e.Handled = true;
        }

        #region IToolTipElement Members

        public string ToolTipText
        {
            get
            {
                // Handlers of BeforeDayTooltipShow may set Text or Cancel. A cancelled request
                // yields an empty string instead of the event's text.
                BeforeDayTooltipShowEventArgs e = new BeforeDayTooltipShowEventArgs(Day);
                Calendar.Owner.OnBeforeDayTooltipShow(e);
                if (e.Cancel != false)
                {
                    return string.Empty;
                }
                return e.Text;
            }
        }

        #endregion
    }
}
