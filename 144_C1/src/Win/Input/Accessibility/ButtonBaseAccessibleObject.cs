/*
 * Exposes a push-button control to accessibility clients. Role and default action are fixed
 * values. The reported state is the base state plus Pressed and HotTracked flags, read from the
 * owner's view on each query. Performing the default action calls the owner's RaiseClick.
 */
using C1.Framework.Accessibility;
using C1.Win.Input.Base;

namespace C1.Win.Input.Accessibility
{
    internal class ButtonBaseAccessibleObject : C1ControlAccessibleObject
    {
        public ButtonBaseAccessibleObject(C1ButtonBase ownerControl) : base(ownerControl)
        {
            // The view is captured once here, so State reads the same view object on every query.
            View = ownerControl.View;
        }

        protected Base.Views.IButtonBaseView View { get; }

        protected override string DefaultName
        {
            get
            {
                return "Button";
            }
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get
            {
                return System.Windows.Forms.AccessibleRole.PushButton;
            }
        }

        /// <summary>
        /// Adds flags on top of base.State, so base flags such as focus or unavailability are kept.
        /// For example, pressed and hot gives base | Pressed | HotTracked.
        /// </summary>
        public override System.Windows.Forms.AccessibleStates State
        {
            get
            {
                System.Windows.Forms.AccessibleStates states = base.State;

                if (View.IsPressed)
                {
                    states |= System.Windows.Forms.AccessibleStates.Pressed;
                }
                if (View.IsHot)
                {
                    states |= System.Windows.Forms.AccessibleStates.HotTracked;
                }
                return states;
            }
        }

        public override string DefaultAction
        {
            get
            {
                return "Click";
            }
        }

        /// <summary>
        /// Raises the owner's click directly rather than simulating mouse or keyboard input.
        /// </summary>
        public override void DoDefaultAction()
        {
            ((C1ButtonBase)Owner).RaiseClick();
        }
    }
}
