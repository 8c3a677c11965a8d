/*
 * Changes only the default name of the text box accessible object; role and element holder are
 * inherited.
 */
using C1.Framework.Accessibility;

namespace C1.Win.Input.Accessibility
{
    internal class MaskedTextBoxAccessibleObject : TextBoxBaseAccessibleObject
    {
        public MaskedTextBoxAccessibleObject(C1MaskedTextBox ownerControl) : base(ownerControl)
        {
        }

        protected override string DefaultName
        {
            get
            {
                return "MaskedTextBox";
            }
        }
    }
}
