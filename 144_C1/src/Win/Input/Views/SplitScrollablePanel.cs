/*
 * Scrollable stack panel for split-button drop-downs that corrects scrolling and button hot state
 * after each layout. If the scroll buttons appear during a layout while a hot element is set, it
 * scrolls up by one button size, provided that element fits between the two buttons. The hot
 * element is then cleared, so the adjustment applies to one layout only. If a scroll button was
 * hot before layout, the buttons under the mouse are marked hot and pressed again afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Base;
using C1.Win.Input.Utils;
using C1.Win.Input.Base.Views;

namespace C1.Win.Input.Views
{
    internal class SplitScrollablePanel : ScrollableStackPanel
    {
        internal SplitScrollablePanel(IDropDownOwner owner)
        {
            _owner = owner;
        }

        IDropDownOwner _owner;
        Element _hotElement;

        internal void SetHotElement(Element hotElement)
        {
            _hotElement = hotElement;
        }

        public override void Layout(Graphics g)
        {
            XView xView = null;

            var dropDownForm = _owner.DropDownForm as DropDownForms.ISplitDropDownForm;
            if (dropDownForm != null)
            {
                xView = dropDownForm.XView;
            }

            // Both values are read before base.Layout, which may change button visibility and hot
            // state.
            bool wasShowPrevButton = ButtonPrevious.Visible;
            bool isButtonScrollHot = ButtonPrevious.IsHot || ButtonNext.IsHot;

            base.Layout(g);
            if (_hotElement != null && xView != null)
            {
                if (!wasShowPrevButton && ButtonPrevious.Visible && ButtonNext.Visible)
                {
                    int hotElementHeight = _hotElement.Height;
                    // Space left between the two buttons: a Height of 200 with a ButtonSize of 16
                    // leaves 168.
                    int viewHeight = Height - ButtonSize * 2;

                    if (hotElementHeight <= viewHeight)
                    {
                        var scrollablePosition = ScrollablePanel.ScrollPosition;
                        // Scrolls up by one button size when both buttons have just appeared.
                        scrollablePosition.Y -= ButtonSize;
                        ScrollablePanel.ScrollPosition = scrollablePosition;
                    }
                }
                _hotElement = null;
            }

            if (isButtonScrollHot && xView != null)
            {
                // The mouse position is converted into the view's client coordinates to hit-test
                // the buttons.
                var pt = xView.PointToClient(Control.MousePosition);
                CheckButtonHot(xView, ButtonPrevious, pt);
                CheckButtonHot(xView, ButtonNext, pt);
            }
        }

        private static void CheckButtonHot(XView xView, RepeatButtonElement button, Point pt)
        {
            if (button.Visible)
            {
                // Only sets hot and pressed; a button not under the pointer keeps whatever state
                // layout left it with.
                if (xView.GetBounds(button).Contains(pt))
                {
                    button.IsHot = true;
                    button.IsPressed = true;
                }
            }
        }
    }
}
