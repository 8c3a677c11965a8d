/*
 * Gives the combo box the ComboBox role and its own default name, and otherwise inherits
 * everything from the drop-down accessible object, including its element holder.
 */
using System.Windows.Forms;

namespace C1.Win.Input.Accessibility
{
    internal class ComboBoxAccessibleObject : DropDownControlBaseAccessibleObject
    {
        public ComboBoxAccessibleObject(C1ComboBox ownerControl) : base(ownerControl)
        {
        }

        protected override string DefaultName
        {
            get
            {
                return "ComboBox";
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.ComboBox;
            }
        }
    }
}
