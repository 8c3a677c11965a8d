/*
 * Adapts an IAccessibleElement to the WinForms AccessibleObject model so accessibility clients can
 * query and drive individual rules-manager elements. Name, value, role, state, default action and
 * focus requests are forwarded to the wrapped element. Bounds are measured through the hosting
 * XView and converted to screen coordinates. The parent is found by walking up the element tree to
 * the nearest accessible ancestor, falling back to the host control. Children are exposed by index
 * from the element's Children list.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.RulesManager.Accessibility
{
    internal class ElementAccessibleObject : AccessibleObject
    {
        protected IAccessibleElement _element;

        public ElementAccessibleObject(IAccessibleElement element)
        {
            _element = element;
        }

        public override string Name
        {
            get { return _element.Name; }
            // Writes from accessibility clients are ignored; the name always comes from the
            // wrapped element.
            set { }
        }

        public override string Value
        {
            get
            {
                return _element.Value;
            }
            set
            {
                _element.Value = value;
            }
        }

        public override AccessibleRole Role
        {
            get { return _element.Role; }
        }

        public override AccessibleStates State
        {
            get { return _element.State; }
        }

        public override Rectangle Bounds
        {
            get
            {
                Element el = _element.Element;
                // A hidden element, or one with no host control, reports Rectangle.Empty;
                // otherwise the rectangle from XView.GetBounds is converted with
                // RectangleToScreen, because accessibility clients expect screen coordinates.
                if (el.IsVisible)
                {
                    XView xView = (XView)el.HostControl;
                    if (xView != null)
                    {
                        return xView.RectangleToScreen(xView.GetBounds(el));
                    }
                }
                return Rectangle.Empty;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                Element parent;
                // Ancestors that do not implement IAccessibleElement are skipped, so the reported
                // parent is the closest one that does.
                for (parent = _element.Element.Parent;
                    parent != null;
                    parent = parent.Parent)
                {
                    IAccessibleElement accElement = parent as IAccessibleElement;

                    if (accElement != null)
                    {
                        return accElement.AccessibleObject;
                    }
                }

                // When no ancestor is accessible, the host control's accessibility object becomes
                // the parent; an element with no host control has no parent.
                Control ctl = _element.Element.HostControl;
                if (ctl != null)
                {
                    return ctl.AccessibilityObject;
                }
                return null;
            }
        }

        public override string DefaultAction
        {
            get { return _element.DefaultAction; }
        }

        public override AccessibleObject GetChild(int index)
        {
            var ch = _element.Children;
            // A null list or an out-of-range index returns null rather than throwing; each child
            // must implement IAccessibleElement, or the cast throws.
            if (ch != null && index >= 0 && index < ch.Count)
            {
                return ((IAccessibleElement)ch[index]).AccessibleObject;
            }
            return null;
        }

        public override void Select(AccessibleSelection flags)
        {
            // When TakeFocus is set, the element takes focus and the method returns without
            // calling base, so any other flags combined with it are not passed on.
            if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
            {
                _element.Focus();
                return;
            }
            base.Select(flags);
        }

        public override int GetChildCount()
        {
            // Null Children count as zero, which matches GetChild returning null for every index.
            return _element.Children?.Count ?? 0;
        }

        public override void DoDefaultAction()
        {
            _element.DoDefaultAction();
        }
    }

}
