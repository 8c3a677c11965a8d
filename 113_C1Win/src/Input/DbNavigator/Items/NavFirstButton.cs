/*
 * Adds a toolbar button that moves the navigator to the first record on a left-button release. The
 * constructor sets its icon and localized tooltip, and that tooltip is the designer default.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// First record button.
    /// </summary>
    public class NavFirstButton : NavButton
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavFirstButton()
        {
            DefaultIcon = Constants.FirstIcon;
            ToolTip = Strings.ToolTips.First;
        }

        /// <summary>
        /// The designer writes the tooltip only when it is not the localized First text.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return ToolTip != Strings.ToolTips.First;
        }

        protected override void ResetToolTip()
        {
            ToolTip = Strings.ToolTips.First;
        }

        protected internal override void OnMouseUp(NavItemMouseEventArgs e)
        {
            base.OnMouseUp(e);
            // This runs after the base handler and only when that handler left the event unhandled
            // and the left button was released.
            if (!e.Handled && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                // Position 0 is the first record, because positions are zero-based: the Last
                // button uses RecordCount - 1.
                e.Navigator.RecordPosition = 0;
            }
        }
    }
}
