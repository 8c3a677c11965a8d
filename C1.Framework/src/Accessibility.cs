using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework.Accessibility
{
    /// <summary>What an element tells accessibility clients about itself.</summary>
    public interface IAccessibleElement
    {
        Element Element { get; }
        AccessibleObject AccessibleObject { get; }
        AccessibleRole Role { get; }
        string Name { get; }
        string Value { get; set; }
        AccessibleStates State { get; }
        List<IAccessibleElement> Children { get; }
        string DefaultAction { get; }
        void DoDefaultAction();
        void Focus();
    }

    /// <summary>Gives the accessible elements of a control or element.</summary>
    public interface IAccessibleElementsHolder
    {
        List<IAccessibleElement> GetAccessibleElements();
    }

    /// <summary>Accessible object of one element, answering from its IAccessibleElement.</summary>
    public class ElementAccessibleObject : AccessibleObject
    {
        private readonly IAccessibleElement _element;

        public ElementAccessibleObject(Element element)
        {
            _element = element as IAccessibleElement;
            Owner = element;
        }

        protected Element Owner { get; }

        public override string Name { get => _element?.Name; set { } }
        public override string Value { get => _element?.Value; set { if (_element != null) _element.Value = value; } }
        public override AccessibleRole Role => _element?.Role ?? AccessibleRole.None;
        public override AccessibleStates State => _element?.State ?? AccessibleStates.None;
        public override string DefaultAction => _element?.DefaultAction;
        public override void DoDefaultAction() => _element?.DoDefaultAction();

        public override Rectangle Bounds
        {
            get
            {
                var host = Owner.HostControl;
                Rectangle r = Owner.GetBounds(null);
                return host == null || !host.IsHandleCreated ? r : host.RectangleToScreen(r);
            }
        }

        public override AccessibleObject Parent => Owner.HostControl?.AccessibilityObject;

        public override int GetChildCount() => _element?.Children?.Count ?? 0;

        public override AccessibleObject GetChild(int index)
        {
            var children = _element?.Children;
            return children != null && index >= 0 && index < children.Count ? children[index].AccessibleObject : null;
        }

        public override void Select(AccessibleSelection flags)
        {
            if ((flags & AccessibleSelection.TakeFocus) != 0)
                _element?.Focus();
        }
    }

    /// <summary>Accessible object of a control whose children are elements.</summary>
    public class C1ControlAccessibleObject : Control.ControlAccessibleObject
    {
        public C1ControlAccessibleObject(Control owner) : base(owner)
        {
        }

        public virtual IAccessibleElementsHolder ElementsHolder => null;

        protected virtual string DefaultName => Owner.GetType().Name;

        public override string Name
        {
            get => string.IsNullOrEmpty(Owner.AccessibleName) ? DefaultName : Owner.AccessibleName;
            set => Owner.AccessibleName = value;
        }

        public override int GetChildCount() => ElementsHolder?.GetAccessibleElements()?.Count ?? 0;

        public override AccessibleObject GetChild(int index)
        {
            var list = ElementsHolder?.GetAccessibleElements();
            return list != null && index >= 0 && index < list.Count ? list[index].AccessibleObject : null;
        }
    }
}
