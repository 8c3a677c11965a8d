/*
 * An element that handles mouse input for the drop-down part of its XInputDropDown owner. A left
 * press toggles the owner's popup through ClickDropDown. State changes in pressed and hot are
 * copied to the owner's ContentElement and reported back through OnPressedChanged and
 * OnHotChanged. When the owner is a split button, hot state moves between this element and the
 * split button's ButtonElement as the mouse enters and leaves.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// The input control part that does not depend on real controls.
    /// </summary>
    internal class InputDropDownElement : InputBaseButtonElement
    {
        protected XInputDropDown _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputDropDownElement"/>.
        /// </summary>
        internal InputDropDownElement(XInputDropDown owner)
            : base(owner.InputComponent)
        {
            _owner = owner; 
        }

        public override void OnMouseEnter(EventArgs e)
        {
            if (this._owner is XInputSplitButton)
            {
                XInputSplitButton ownerSplitButton = (XInputSplitButton)this._owner;
                ownerSplitButton.ButtonElement.IsHot = false;
                ownerSplitButton.UpdateIsHot(ownerSplitButton.IsDroppedDown);
            }
            base.OnMouseEnter(e);
        }

        public override void OnMouseLeave(EventArgs e)
        {
            // Skipped in menu-item mode while the popup is open, so the element stays hot while
            // its menu shows.
            if (!_owner.MenuItemMode || !_owner.IsDroppedDown)
            {
                // singlebutton not focused
                if(!_owner.Focused)
                {
                    base.IsHot = false;   
                }
                // don't dehot dropdownbutton when it's splitbutton, and focused
                else
                {                   
                    // restore the button dehost when mouse is out of the element and
                    // it isn't come over popform
                    if(this._owner is XInputSplitButton && !_owner.IsDroppedDown)
                    {
                        base.IsHot = false;
                        ((XInputSplitButton)this._owner).ButtonElement.IsHot = true;
                    }
                }

            }
        }

        public override void OnMouseEnterHover(EventArgs e)
        {
        }

        public override void OnMouseLeaveHover(EventArgs e)
        {
        }

        /// <summary>
        /// The click fires on the left press itself; OnMouseUp is empty, so a release never toggles
        /// the popup again.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.OnClick();
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
        }

        protected override void OnClick()
        {
            if (CanClick())
            {
                this._owner.ClickDropDown();
                // RaiseClick follows only a toggle that leaves the popup open; closing, or a
                // reopen that ClickDropDown refuses, raises nothing.
                if(this._owner.IsDroppedDown)
                   this._owner.InputComponent.RaiseClick(true);
            }
        }

        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            // The masked bit of oldFlags is the previous pressed state; XOR is true only when it
            // differs from IsPressed.
            if (IsPressed ^ ((int)oldFlags & (int)1024) == (int)1024)
            {
                this._owner.ContentElement.IsPressed = IsPressed;
                this._owner.OnPressedChanged();
            }
            if (IsHot ^ ((int)oldFlags & (int)512) == (int)512)
            {
                this._owner.ContentElement.IsHot = IsHot;
                this._owner.OnHotChanged();
            }
        }
    }
}
