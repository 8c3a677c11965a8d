/*
 * Reuses the text box accessible object, including its element holder, but reports the SpinButton
 * role and its own default name.
 */
using C1.Framework.Accessibility;
using System.Windows.Forms;

namespace C1.Win.Input.Accessibility
{
    internal class NumericEditAccessibleObject : TextBoxBaseAccessibleObject
    {
        public NumericEditAccessibleObject(C1NumericEdit ownerControl) : base(ownerControl)
        {
        }

        protected override string DefaultName
        {
            get
            {
                return "NumericEdit";
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.SpinButton;
            }
        }
    }
}
