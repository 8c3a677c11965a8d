/*
 * Repeat button inside a ribbon element that presents itself to accessibility as a push button and
 * reports its owner's state. A left press first lets the owner check focus. Right presses and
 * releases go to the owner's right-click preparation and execution. While the left button is held,
 * moving the mouse keeps the hot and pressed flags equal to whether the pointer is still over the
 * element. The click override lets a click through only if the left button is still down over the
 * element.
 */
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal class RibbonRepeatButtonElement : C1.Framework.RepeatButtonElement, IRibbonAccessibleElement
    {
        XRibbonElement _owner;
        string _name;
        ElementAccessibleObject _accObject;
        /// <summary>
        /// True only while base.OnMouseDown runs, so OnClick accepts a click raised during the
        /// press itself whether or not IsPressed is already set.
        /// </summary>
        bool _inMouseDown;

        /// <summary>
        /// Raised only for left-button releases, after the base release handling.
        /// </summary>
        public event MouseEventHandler MouseUp;

        internal RibbonRepeatButtonElement(XRibbonElement owner, string name)
        {
            _owner = owner;
            _name = name;
        }

        #region IRibbonAccessibleElement Members

        C1.Framework.Element IRibbonAccessibleElement.Element
        {
            get { return this; }
        }

        AccessibleObject IRibbonAccessibleElement.AccessibleObject
        {
            get 
            {
                if (_accObject == null)
                    _accObject = new ElementAccessibleObject(this);
                return _accObject;
            }
        }

        AccessibleRole IRibbonAccessibleElement.Role
        {
            get { return AccessibleRole.PushButton; }
        }

        string IRibbonAccessibleElement.Name
        {
            get { return _name; }
        }

        string IRibbonAccessibleElement.Value
        {
            get { return string.Empty; }
            set { }
        }

        AccessibleStates IRibbonAccessibleElement.State
        {
            get { return ((IRibbonAccessibleElement)_owner).State; }
        }

        ArrayList IRibbonAccessibleElement.Children
        {
            get { return null; }
        }

        string IRibbonAccessibleElement.DefaultAction
        {
            get { return "Press"; }
        }

        /// <summary>
        /// Goes straight to the base click, so the pointer checks in OnClick are skipped. An
        /// auto-hidden owner counts as visible here.
        /// </summary>
        void IRibbonAccessibleElement.DoDefaultAction()
        {
            if (IsEnabled && (IsVisible || _owner.AutoHidden))
                base.OnClick();
        }

        void IRibbonAccessibleElement.Focus()
        {
        }
        #endregion

        #region mouse events
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                _owner.CheckFocus();
            _inMouseDown = true;
            base.OnMouseDown(e);
            _inMouseDown = false;
            if (e.Button == MouseButtons.Right)
                _owner.PrepareRightClick(e);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                if (MouseUp != null)
                    MouseUp(this, e);
            }
            else if (e.Button == MouseButtons.Right)
                _owner.PerformRightClick(e);
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
                IsHot = IsPressed = RibbonUtil.IsElementHot(this);
        }

        protected override void OnClick()
        {
            // A click that arrives outside a press is dropped. Within a press, it is also dropped
            // if the left button is up or the pointer has left the element, and the pressed look
            // is then cleared.
            if (_inMouseDown || IsPressed)
            {
                if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left
                    && RibbonUtil.IsElementHot(this))
                    base.OnClick();
                else
                    IsPressed = false;
            }
        }
        #endregion
    }
}
