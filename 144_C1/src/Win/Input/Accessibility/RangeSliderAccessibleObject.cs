/*
 * Reports the range slider with the Slider role. Its accessible children are supplied by the
 * owner's view, which serves as the element holder.
 */
using C1.Framework.Accessibility;
using System;

namespace C1.Win.Input.Accessibility
{
    internal class RangeSliderAccessibleObject : C1ControlAccessibleObject
    {
        /// <summary>
        /// The owner's view, taken at construction; ElementsHolder hands it out on every call.
        /// </summary>
        private readonly IAccessibleElementsHolder _holder;

        public RangeSliderAccessibleObject(C1RangeSlider ownerControl) : base(ownerControl)
        {
            _holder = ownerControl.View;
        }

        protected override string DefaultName
        {
            get
            {
                return "Range slider";
            }
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get
            {
                return System.Windows.Forms.AccessibleRole.Slider;
            }
        }

        public override IAccessibleElementsHolder ElementsHolder
        {
            get
            {
                return _holder;
            }
        }
    }
}
