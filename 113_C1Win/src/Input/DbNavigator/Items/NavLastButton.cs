/*
 * Adds a toolbar button that moves the navigator to the last record on a left-button release. The
 * constructor sets its icon and localized tooltip, and that tooltip is the designer default.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// Last record button.
    /// </summary>
    public class NavLastButton : NavButton
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavLastButton()
        {
            DefaultIcon = Constants.LastIcon;
            ToolTip = Strings.ToolTips.Last;
        }

        /// <summary>
        /// The tooltip is serialized only when it differs from the localized Last text.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return ToolTip != Strings.ToolTips.Last;
        }

        protected override void ResetToolTip()
        {
            ToolTip = Strings.ToolTips.Last;
        }

        protected internal override void OnMouseUp(NavItemMouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!e.Handled && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                // The last zero-based position is RecordCount - 1: with 5 records it is 4. With no
                // records, -1 is passed and the RecordPosition setter decides what happens.
                e.Navigator.RecordPosition = e.Navigator.RecordCount - 1;
            }
        }
    }
}
