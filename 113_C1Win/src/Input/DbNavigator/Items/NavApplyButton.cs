/*
 * Adds a toolbar button that calls the navigator's Apply on a left-button release. The constructor
 * sets its icon and localized tooltip, and that tooltip is the default the designer compares
 * against.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// Apply button.
    /// </summary>
    public class NavApplyButton : NavButton
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavApplyButton()
        {
            DefaultIcon = Constants.ApplyIcon;
            ToolTip = Strings.ToolTips.Apply;
        }

        /// <summary>
        /// The designer serializes the tooltip only when it no longer equals the localized Apply
        /// text. ResetToolTip below restores exactly that value.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return ToolTip != Strings.ToolTips.Apply;
        }

        protected override void ResetToolTip()
        {
            ToolTip = Strings.ToolTips.Apply;
        }

        protected internal override void OnMouseUp(NavItemMouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Nothing happens if the base handler already marked the event handled, or if the left
            // button is not among the released buttons.
            if (!e.Handled && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                e.Navigator.Apply();
            }
        }
    }
}
