/*
 * Adds a toolbar button that deletes the current record on a left-button release. When the
 * navigator's ConfirmDelete is set, a modal prompt must be accepted first.
 */
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// Delete button.
    /// </summary>
    public class NavDeleteButton : NavButton
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavDeleteButton()
        {
            DefaultIcon = Constants.DeleteIcon;
            ToolTip = Strings.ToolTips.Delete;
        }

        /// <summary>
        /// The tooltip is serialized only when it differs from the localized Delete text.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return ToolTip != Strings.ToolTips.Delete;
        }

        protected override void ResetToolTip()
        {
            ToolTip = Strings.ToolTips.Delete;
        }

        protected internal override void OnMouseUp(NavItemMouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!e.Handled && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                // With ConfirmDelete off, the record is deleted at once with no prompt.
                if (e.Navigator.ConfirmDelete)
                {
                    // The dialog is titled with the Delete tooltip text. Any result other than OK,
                    // such as Cancel or closing the box, returns before DeleteRecord is called.
                    if (MessageBox.Show(Strings.UI.ConfirmRecordDelete, Strings.ToolTips.Delete,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        return;
                }
                e.Navigator.DeleteRecord();
            }
        }
    }
}
