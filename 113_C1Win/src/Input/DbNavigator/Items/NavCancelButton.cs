/*
 * Adds a toolbar button that calls the navigator's Cancel on a left-button release. The
 * constructor sets its icon and localized tooltip, and that tooltip serves as the designer
 * default.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// Cancel button.
    /// </summary>
    public class NavCancelButton : NavButton
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavCancelButton()
        {
            DefaultIcon = Constants.CancelIcon;
            ToolTip = Strings.ToolTips.Cancel;
        }

        /// <summary>
        /// This method returns true only when the tooltip differs from the localized Cancel text,
        /// so the default value is never written into designer code.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return ToolTip != Strings.ToolTips.Cancel;
        }

        protected override void ResetToolTip()
        {
            ToolTip = Strings.ToolTips.Cancel;
        }

        protected internal override void OnMouseUp(NavItemMouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The action is skipped when the base handler already handled the event, and for any
            // release that does not include the left button.
            if (!e.Handled && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                e.Navigator.Cancel();
            }
        }
    }
}
