/*
 * Defines an internal button that calls the navigator's ClickMoreButton on a left-button release.
 * It sets separate icons for horizontal and vertical layouts and supplies its own view element
 * instead of the standard one.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;
using C1.Win.Input.DbNavigator.View;

namespace C1.Win.Input.DbNavigator.Items
{
    internal class NavMoreButton : NavButton
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavMoreButton()
        {
            DefaultIcon = Constants.MoreButton;
            // A vertical icon is set here because the horizontal icon alone is not what a vertical
            // layout shows for this button.
            DefaultVerticalIcon = Constants.MoreButtonVertical;
            ToolTip = Strings.ToolTips.MoreButton;
        }

        /// <summary>
        /// The tooltip is serialized only when it differs from the localized MoreButton text.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return ToolTip != Strings.ToolTips.MoreButton;
        }

        protected override void ResetToolTip()
        {
            ToolTip = Strings.ToolTips.MoreButton;
        }

        /// <summary>
        /// This button creates a NavMoreButtonElement for the given orientation, so drawing and
        /// layout for it are handled by that element type.
        /// </summary>
        protected internal override NavElement CreateView(Orientation orientation)
        {
            return new NavMoreButtonElement(orientation, this);
        }

        protected internal override void OnMouseUp(NavItemMouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The action fires only when the base handler left the event unhandled and the left
            // button was released.
            if (!e.Handled && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                e.Navigator.ClickMoreButton();
            }
        }
    }
}
