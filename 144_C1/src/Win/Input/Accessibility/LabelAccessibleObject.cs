/*
 * Reports a label as static text whose state is read-only.
 */
using System.Windows.Forms;

namespace C1.Win.Input.Accessibility
{
    internal class LabelAccessibleObject : C1.Framework.Accessibility.C1ControlAccessibleObject
    {
        public LabelAccessibleObject(C1Label ownerControl) : base(ownerControl)
        {
        }

        protected override string DefaultName
        {
            get
            {
                return "Label";
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.StaticText;
            }
        }

        /// <summary>
        /// Replaces base.State instead of adding to it, so only ReadOnly is reported whatever the
        /// control's focus or visibility.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                return AccessibleStates.ReadOnly;
            }
        }
    }
}
