/*
 * Extends the button accessible object with the SplitButton role. The view doubles as the element
 * holder when it implements that interface.
 */
using C1.Framework.Accessibility;
using System.Windows.Forms;

namespace C1.Win.Input.Accessibility
{
    internal class SplitButtonAccessibleObject : ButtonBaseAccessibleObject
    {
        private readonly IAccessibleElementsHolder _holder;

        public SplitButtonAccessibleObject(C1SplitButton ownerControl) : base(ownerControl)
        {
            // Uses the View already stored by the base constructor. The `as` cast leaves the
            // holder null when the view does not implement IAccessibleElementsHolder.
            _holder = View as IAccessibleElementsHolder;
        }

        public override IAccessibleElementsHolder ElementsHolder
        {
            get
            {
                return _holder;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.SplitButton;
            }
        }

        protected override string DefaultName
        {
            get
            {
                return "Split button";
            }
        }
    }
}
