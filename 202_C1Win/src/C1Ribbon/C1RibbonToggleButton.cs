/*
 * The visual element of a ribbon toggle button passes clicks, checked changes and its pressed and
 * hot state up to the owning XRibbonToggleButton, and a toggle group element lays such buttons out
 * and hit-tests them. A left press on an enabled, hot element sets a flag that mouse move, mouse
 * up and lost capture read to decide the hot look, the pressed look and whether to click; left
 * release or lost capture clears it. Right clicks are prepared on mouse down and performed on
 * mouse up. When the element turns hot, hot is cleared on sibling buttons, drop-downs and
 * toggle-group members in the same container. The group's style depends on whether it is hosted in
 * a menu or a toolbar.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using C1.Util.Localization;
using C1.Framework;
using C1.Framework.Theming;

// Support for Right-Clicking Command Buttons.

namespace C1.Win.C1Ribbon
{
    internal class RibbonToggleButtonElement : CheckButtonElement
    {
        /// <summary>
        /// Set only by a left press on an enabled, hot element; it gates hot and pressed tracking
        /// in OnMouseMove and the click in OnMouseUp.
        /// </summary>
        bool _mouseDownOccured = false;

        /// <summary>
        /// When the parent element reports a custom style, checked is not shown as pressed and no
        /// default checkbox image is drawn.
        /// </summary>
        bool CustomStyle
        {
            get { return ((XRibbonElement)Parent).CustomStyle; }
        }

        /// <summary>
        /// The image comes from the theme of the ribbon control that owns the parent button's item.
        /// </summary>
        public override Image GetCheckboxImage(CheckBoxState state)
        {
            return ((XRibbonToggleButton)Parent).RibbonItem.RibbonControl.Theme.GetCheckBoxImage(state);
        }

        protected override Image GetCheckboxImage()
        {
            if (!CustomStyle)
                return base.GetCheckboxImage();
            return null;
        }
        protected override void OnClick()
        {
            ((XRibbonToggleButton)Parent).DoClick();
        }
        protected override void OnCheckedChanged()
        {
            ((XRibbonToggleButton)Parent).OnCheckedChanged();
            // Base handling runs only without custom style, and only after the parent has been
            // notified.
            if (!CustomStyle)
                base.OnCheckedChanged();
        }
        
        public override void OnMouseLeaveHover(EventArgs e)
        {
            // On leave, the pressed look falls back to the checked state: a checked button without
            // custom style stays pressed, an unchecked one does not.
            IsPressed = Checked && !CustomStyle;
        }
        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_mouseDownOccured)
            {
                bool isHot = RibbonUtil.IsElementHot(this);
                // A checked button keeps its pressed look and only tracks hot; otherwise hot and
                // pressed both follow whether the pointer is still over the element.
                if (CheckState == CheckState.Checked && !CustomStyle)
                    IsHot = isHot; 						// allows RibbonToggleButton referenced by the group to be hot and pressed
                else
                    IsHot = IsPressed = isHot; 				// used in hovering a speedax button when submenu or galley is up
            }
        }
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            XRibbonToggleButton tb = (XRibbonToggleButton)Parent;
            // propagate state to parent
            if ((IsPressed != (((oldFlags & ElementFlags.Pressed) == ElementFlags.Pressed))))
            {
                tb.IsPressed = IsPressed;
                tb.OnPressedChanged();
            }
            if ((IsHot != (((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))))
            {
                tb.IsHot = IsHot;
                tb.OnHotChanged();
                if (IsHot)
                {
                    // If the button sits in a toggle group, the group's parent is scanned instead,
                    // so buttons outside the group are cleared too.
                    Element container = tb.Parent;
                    if (container is XRibbonToggleGroup)
                        container = container.Parent;
                    // Leaves this button as the only hot one: other buttons, drop-down buttons, a
                    // split button's main part and other members of any toggle group are set not
                    // hot.
                    foreach (Element e in container.Children)
                        if (e is XRibbonButton)
                        {
                            if (e != tb)
                                ((XRibbonButton)e).Button.IsHot = false;
                        }
                        else if (e is XRibbonDropDownBase)
                        {
                            XRibbonDropDownBase ddb = (XRibbonDropDownBase)e;
                            ddb.DropDownButton.IsHot = false;
                            if (ddb is XRibbonSplitButton)
                                ((XRibbonSplitButton)ddb).MainButton.IsHot = false;
                        }
                        else if (e is XRibbonToggleGroup)
                            foreach (XRibbonToggleButton tbg in ((XRibbonToggleGroup)e).Children)
                            {
                                if (tbg != tb)
                                    tbg.Button.IsHot = false;
                            }
                }
            }
        }
        public override void OnMouseDown(MouseEventArgs e)
        {
            XRibbonToggleButton button = (XRibbonToggleButton)Parent;

            // The base handler runs only for an enabled, hot element, whatever the mouse button.
            if (IsEnabled && IsHot)
            {
                if (e.Button == MouseButtons.Left)
                {
                    button.CheckFocus();

                    _mouseDownOccured = true;
                }
                base.OnMouseDown(e);
            }
            // The right button is prepared even when the element is disabled or not hot.
            if (e.Button == MouseButtons.Right)
            {
                button.PrepareRightClick(e);
            }
        }
        public override void OnMouseUp(MouseEventArgs e)
        {
            // A disabled element hands the hot state to its nearest enabled ancestor, if there is
            // one.
            if (!IsEnabled)
            {
                Element enabledParent = RibbonUtil.FindEnabledParent(this);
                if (enabledParent != null)
                    enabledParent.IsHot = true;
            }
            else if (IsHot && e.Button == MouseButtons.Left && _mouseDownOccured)
            {
                // The click fires only if the pointer is still over the element at release, so
                // dragging off cancels the toggle.
                if (RibbonUtil.IsElementHot(this))
                    OnClick();
                IsPressed = Checked && !CustomStyle;
            }

            // A left release always disarms the press, even when no click happened.
            if (e.Button == MouseButtons.Left)
                _mouseDownOccured = false;
            else if (e.Button == MouseButtons.Right)
                ((XRibbonElement)Parent).PerformRightClick(e);
        }

        public override void OnMouseLostCapture(MouseEventArgs e)
        {
            // If capture is lost mid-press, the pressed look reverts to the checked state and no
            // click is raised.
            if (_mouseDownOccured)
            {
                IsPressed = Checked && !CustomStyle;
                _mouseDownOccured = false;
            }
        }
    }

    /// <summary>
    /// Container for toggle buttons; only XRibbonToggleButton elements can be dropped into it.
    /// </summary>
    internal class XRibbonToggleGroup : XRibbonElement
    {
        internal XRibbonToggleGroup(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
            AllowAllButtonsUp = true;	// default behavior for toggleGroup in the quick access toolbar
        }
        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.Grouping; }
        }
        internal override bool CanAcceptDrop(XRibbonElement xElement)
        {
            return xElement is XRibbonToggleButton;
        }
        /// <summary>
        /// Outside design mode the base hit test is used; in design mode only XRibbonElement
        /// children are tested, last child first, in the group's own coordinates, so the group
        /// itself is never returned.
        /// </summary>
        public override Element HitTest(Point pt)
        {
            if (!IsDesignMode())
                return base.HitTest(pt);
            if (!Visible)
                return null;
            pt.Offset(-Bounds.X, -Bounds.Y);
            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                Element e = this.Children[i];
                if (e is XRibbonElement)
                {
                    Element hitElement = e.HitTest(pt);
                    if (hitElement != null)
                        return hitElement;
                }
            }
            return null;
        }
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            base.ApplyStyleSet(xss);
            // In a menu or application menu the group stacks vertically; in a toolbar or outer bar
            // it spreads its contents; elsewhere the base style stays. ApplyTheme follows the same
            // cases.
            if (IsHostedInMenu || IsHostedInAppMenu)
            {
                Orientation = Orientation.Vertical;
                Style = xss[XCommonStyles.DropDownToggleGroup];
            }
            else if (IsHostedInToolBar || IsHostedInOuterBar)
                Style = xss[XCommonStyles.SpreadContents];
        }
        internal override void ApplyTheme(RibbonTheme theme)
        {
            base.ApplyTheme(theme);
            if (IsHostedInMenu || IsHostedInAppMenu)
            {
                Orientation = Orientation.Vertical;
                Style = theme[DropDownStyles.ToggleGroup];
            }
            else if (IsHostedInToolBar || IsHostedInOuterBar)
                Style = theme[RibbonStyles.OuterElement];
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // OnHotChanged is raised only when the Hot bit actually changed.
            if ((IsHot != (((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))))
                OnHotChanged();

        }
    }
}
