/*
 * Date-picker drop-down pane holding one calendar. It exposes no item elements, so base disposal
 * walks nothing, and theme changes go straight to the calendar.
 */
using C1.Framework;

namespace C1.Win.InputPanel
{
    internal class XInputDatePickerPane : XInputDropDownPane
    {
        private XInputCalendar _calendar;

        internal XInputDatePickerPane(XInputDatePicker ownerDatePicker)
            : base(ownerDatePicker)
        {
            _calendar = new XInputCalendar(ownerDatePicker);
            this.Children.Add(_calendar);
        }

        internal XInputCalendar Calendar
        {
            get { return _calendar; }
        }

        internal override ElementList GetElements()
        {
            return InputUtil.EmptyElementList;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            _calendar.ApplyStyleSet(xss);
        }
    }
}
