/*
 * Root accessibility object for the XView that hosts the rules view. Its children come from the
 * root IRulesView's GetAccChildren list, which is re-read on every query. The name is fixed, and
 * the role is Pane unless the owner control sets its own AccessibleRole.
 */
using System.Collections;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.RulesManager.View;

namespace C1.Win.RulesManager.Accessibility
{
    internal class RulesManagerAccessibleObject : Control.ControlAccessibleObject
    {
        private XView _view;

        public RulesManagerAccessibleObject(XView view) : base(view)
        {
            _view = view;
        }

        public override AccessibleRole Role
        {
            get
            {
                AccessibleRole role = this.Owner.AccessibleRole;
                if (role != AccessibleRole.Default)
                {
                    return role;
                }
                else
                {
                    return AccessibleRole.Pane;
                }
            }
        }

        public override string Name => "RulesManagerPanel";

        /// <summary>
        /// The XView's root Element is cast to IRulesView; a root element of another type makes
        /// this cast throw.
        /// </summary>
        internal IRulesView View => (IRulesView)_view.Element;


        public override AccessibleObject GetChild(int index)
        {
            ArrayList ch = View.GetAccChildren();
            // Indexes outside the current child list return null instead of throwing.
            if (index >= 0 && index < ch.Count)
            {
                return ((IAccessibleElement)ch[index]).AccessibleObject;
            }
            return null;
        }

        public override int GetChildCount()
        {
            return View.GetAccChildren().Count;
        }
    }
}
