/*
 * Adds a toolbar button that moves the navigator back one record on a left-button release. The
 * constructor sets its icon and localized tooltip, and that tooltip acts as the designer default.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// Previous record button.
    /// </summary>
    public class NavPrevButton : NavButton
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavPrevButton()
        {
            DefaultIcon = Constants.PrevIcon;
            ToolTip = Strings.ToolTips.Previous;
        }

        /// <summary>
        /// The tooltip is written to designer code only when it differs from the localized Previous
        /// text.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return ToolTip != Strings.ToolTips.Previous;
        }

        protected override void ResetToolTip()
        {
            ToolTip = Strings.ToolTips.Previous;
        }

        protected internal override void OnMouseUp(NavItemMouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!e.Handled && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                // The decrement reads RecordPosition and writes back one less, for example from 3
                // to 2. From position 0 the button would write -1, so any lower bound is up to the
                // setter.
                e.Navigator.RecordPosition--;
            }
        }
    }
}
