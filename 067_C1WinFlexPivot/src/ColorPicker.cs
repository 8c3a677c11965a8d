/*
 * Two pickers over PickerBase, typed for Color and nullable Color; each hides the base Value with
 * a typed property that casts the base object value, starting at White or at null respectively.
 */
using System;

namespace C1.Win.FlexPivot
{
internal class ColorPicker : PickerBase
    {
        public ColorPicker()
            : base(typeof(System.Drawing.Color))
        {
            Value = System.Drawing.Color.White;
        }

        public new System.Drawing.Color Value
        {
            get { return (System.Drawing.Color)base.Value; }
            set { base.Value = value; }
        }
    }

internal class NullableColorPicker : PickerBase
    {
        public NullableColorPicker()
            : base(typeof(Nullable<System.Drawing.Color>))
        {
            Value = null;
        }

        public new Nullable<System.Drawing.Color> Value
        {
            get { return (Nullable<System.Drawing.Color>)base.Value; }
            set { base.Value = value; }
        }
    }

}
