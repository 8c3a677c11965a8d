/*
 * Adds a toolbar button that advances the navigator by one record on a left-button release. The
 * constructor sets its icon and localized tooltip, and that tooltip acts as the designer default.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// Next record button.
    /// </summary>
    public class NavNextButton : NavButton
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavNextButton()
        {
            DefaultIcon = Constants.NextIcon;
            ToolTip = Strings.ToolTips.Next;
        }

        /// <summary>
        /// The tooltip is written to designer code only when it differs from the localized Next
        /// text.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return ToolTip != Strings.ToolTips.Next;
        }

        protected override void ResetToolTip()
        {
            ToolTip = Strings.ToolTips.Next;
        }

        protected internal override void OnMouseUp(NavItemMouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!e.Handled && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                // The increment reads RecordPosition and writes back one more, for example from 2
                // to 3. The button itself does no check against the last record.
                e.Navigator.RecordPosition++;
            }
        }
    }
}
