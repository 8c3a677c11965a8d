/*
 * Attribute holding an enum value that the flags drop-down uses to limit which bits it offers.
 */
using System;

namespace C1.Win.TouchToolKit
{
    internal class DropDownValueAttribute : Attribute
    {
        object _value;
        public DropDownValueAttribute(object value)
        {
            _value = (System.Enum)value;
        }
        public object Value
        {
            get { return _value; }
        }
    }

}
