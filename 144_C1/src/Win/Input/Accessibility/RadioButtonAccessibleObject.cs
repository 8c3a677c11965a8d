/*
 * Exposes the radio button with the RadioButton role. It adds Checked to the inherited pressed and
 * hot flags when the owner is checked.
 */
using System.Windows.Forms;

namespace C1.Win.Input.Accessibility
{
    internal class RadioButtonAccessibleObject : ButtonBaseAccessibleObject
    {
        private readonly C1RadioButton _owner;
        public RadioButtonAccessibleObject(C1RadioButton ownerControl) : base(ownerControl)
        {
            _owner = ownerControl;
        }

        protected override string DefaultName
        {
            get
            {
                return "RadioButton";
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.RadioButton;
            }
        }

        /// <summary>
        /// Keeps Pressed and HotTracked from the button base and only adds Checked. An unchecked
        /// button adds nothing.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                AccessibleStates states = base.State;

                if (_owner.Checked)
                {
                    states |= AccessibleStates.Checked;
                }

                return states;
            }
        }

        /// <summary>
        /// Returns "Check" whether or not the button is already checked.
        /// </summary>
        public override string DefaultAction
        {
            get
            {
                return "Check";
            }
        }
    }
}
