/*
 * Presents the check box as a check button whose state carries the tri-state value. The action
 * text names the change a click would make.
 */
using System.Windows.Forms;

namespace C1.Win.Input.Accessibility
{
    internal class CheckBoxAccessibleObject : ButtonBaseAccessibleObject
    {
        private readonly C1CheckBox _owner;
        public CheckBoxAccessibleObject(C1CheckBox ownerControl) : base(ownerControl)
        {
            _owner = ownerControl;
        }

        protected override string DefaultName
        {
            get
            {
                return "CheckBox";
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.CheckButton;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                // Starts from the button state, so Pressed and HotTracked still appear.
                AccessibleStates states = base.State;

                // Unchecked adds no flag, so a cleared box reports only the inherited flags.
                switch (_owner.CheckState)
                {
                    case CheckState.Checked:
                        states |= AccessibleStates.Checked;
                        break;
                    case CheckState.Indeterminate:
                        states |= AccessibleStates.Indeterminate;
                        break;
                }
                return states;
            }
        }

        /// <summary>
        /// Describes the action a click would take, not the current value: a checked box offers
        /// Uncheck.
        /// </summary>
        public override string DefaultAction
        {
            get
            {
                if (_owner.Checked)
                    return "Uncheck";
                return "Check";
            }
        }
    }
}
