/*
 * Exposes the navigator control to accessibility clients. Child elements come from the control's
 * View, and a pane role is reported when the control leaves its role at Default.
 */
using System.Windows.Forms;
using C1.Framework.Accessibility;

namespace C1.Win.Input.DbNavigator.Accessibility {
    internal class DbNavigatorAccessibleObject : C1ControlAccessibleObject {
        private readonly IAccessibleElementsHolder _holder;

        public DbNavigatorAccessibleObject(C1DbNavigator ownerControl)
            : base(ownerControl) {            
            this._holder = ownerControl.View;
        }


        /// <summary>
        /// Gets the holder of the accessible child elements.
        /// </summary>
        public override IAccessibleElementsHolder ElementsHolder => this._holder;


        /// <summary>
        /// Gets the role of this accessible object.
        /// </summary>
        public override AccessibleRole Role {
            get {
                AccessibleRole role = base.Owner.AccessibleRole;
                // Default means no role was set on the control, so Pane is reported. Any
                // explicitly set role is passed through unchanged.
                return role == AccessibleRole.Default ? AccessibleRole.Pane : role;
            }
        }

        protected override string DefaultName {
            get {
                // A fixed name handed to the base class as this object's default name.
                return "DbNavigator";
            }
        }
    }
}
