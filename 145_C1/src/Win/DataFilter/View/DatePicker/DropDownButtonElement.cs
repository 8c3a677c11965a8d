/*
 * A button element in the date picker that runs the base click handling and then calls the owner's
 * ClickDropDown.
 */
using C1.Framework;

namespace C1.Win.DataFilter.View.DatePicker
{
    internal class DropDownButtonElement : ButtonElement
    {
        DatePickerElement _owner;

        public DropDownButtonElement(DatePickerElement editor): base()
        {
            _owner = editor;
        }

        protected override void OnClick()
        {
            base.OnClick();
            _owner.ClickDropDown();
        }
    }
}
