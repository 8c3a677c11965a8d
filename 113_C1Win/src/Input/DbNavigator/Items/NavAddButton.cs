/*
 * Adds a toolbar button that asks the navigator to add a record when the left mouse button is
 * released. The constructor sets the icon and the localized tooltip, and that tooltip is the
 * designer default.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// Add button.
    /// </summary>
    public class NavAddButton : NavButton
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavAddButton()
        {
            DefaultIcon = Constants.AddIcon;
            ToolTip = Strings.ToolTips.Add;
        }

        /// <summary>
        /// The designer writes the tooltip to code only when it differs from the localized default,
        /// so an untouched button keeps following the current localization.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return ToolTip != Strings.ToolTips.Add;
        }

        protected override void ResetToolTip()
        {
            ToolTip = Strings.ToolTips.Add;
        }

        protected internal override void OnMouseUp(NavItemMouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The base handler runs first and may mark the event handled. MouseButtons is a flag
            // set, so the left button is tested with a mask.
            if (!e.Handled && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                e.Navigator.AddRecord();
            }
        }
    }
}
