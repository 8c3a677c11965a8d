/*
 * Accessible object for drop-down controls, reported as a pane. Its accessible children come from
 * the owner's view, which acts as the element holder.
 */
using C1.Framework.Accessibility;
using C1.Win.Input.Base;

namespace C1.Win.Input.Accessibility
{
    internal class DropDownControlBaseAccessibleObject : C1ControlAccessibleObject
    {
        /// <summary>
        /// The owner's view, stored once and returned as ElementsHolder so accessibility clients
        /// can reach the view's inner elements.
        /// </summary>
        private readonly IAccessibleElementsHolder _holder;
        public DropDownControlBaseAccessibleObject(C1DropDownControlBase ownerControl) : base(ownerControl)
        {
            _holder = ownerControl.View;
        }

        protected override string DefaultName
        {
            get
            {
                return "DropDownControl";
            }

        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get
            {
                return System.Windows.Forms.AccessibleRole.Pane;
            }
        }

        public override IAccessibleElementsHolder ElementsHolder => _holder;
    }
}
