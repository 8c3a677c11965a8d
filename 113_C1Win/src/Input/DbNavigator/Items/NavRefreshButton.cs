/*
 * Adds a toolbar button that calls the navigator's RefreshDataSource on a left-button release. The
 * constructor sets its icon and localized tooltip, and that tooltip is the designer default,
 * restored by ResetToolTip.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// Refresh button.
    /// </summary>
    public class NavRefreshButton : NavButton
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavRefreshButton()
        {
            DefaultIcon = Constants.RefreshIcon;
            ToolTip = Strings.ToolTips.Refresh;
        }

        /// <summary>
        /// The tooltip is serialized only when it differs from the localized Refresh text.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return ToolTip != Strings.ToolTips.Refresh;
        }

        protected override void ResetToolTip()
        {
            ToolTip = Strings.ToolTips.Refresh;
        }

        protected internal override void OnMouseUp(NavItemMouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The refresh is skipped when the base handler already handled the event, or when the
            // left button is not among the released buttons.
            if (!e.Handled && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                // Refresh reloads the data source; pending edits are kept (Cancel drops them).
                e.Navigator.RefreshDataSource();
            }
        }
    }
}
