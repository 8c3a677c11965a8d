/*
 * Base accessible object for text-input editors. It reports a pane and passes the owner's view out
 * as the element holder, so its children come from the view.
 */
using C1.Framework.Accessibility;
using C1.Win.Input.Base;
using System.Windows.Forms;

namespace C1.Win.Input.Accessibility
{
    internal class TextBoxBaseAccessibleObject : C1ControlAccessibleObject
    {
        private readonly IAccessibleElementsHolder _holder;
        public TextBoxBaseAccessibleObject(C1TextBoxBase ownerControl): base(ownerControl)
        {
            _holder = ownerControl.View;
        }

        protected override string DefaultName
        {
            get
            {
                return "TextBox";
            }
        }

        public override IAccessibleElementsHolder ElementsHolder => _holder;

        /// <summary>
        /// A pane role; subclasses such as the numeric editor override it.
        /// </summary>
        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Pane;
            }
        }
    }
}
