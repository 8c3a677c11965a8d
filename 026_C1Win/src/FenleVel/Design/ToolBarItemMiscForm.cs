/*
 * Sends each edit on this properties page back to the toolbar item being designed. The AutoToolTip
 * check box and the Alignment, Overflow and RightToLeft combo boxes each call _setPropertyValue
 * with a property name and the control's current value. RefreshControlsValues fills and syncs
 * these controls from the item.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;

namespace C1.Win.FenleVel.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal partial class ToolBarItemMiscForm : ToolBarItemBaseForm
    {
        private void m_chkAutoToolTip_CheckedChanged(object sender, EventArgs e)
        {
            _setPropertyValue("AutoToolTip", m_chkAutoToolTip.Checked);
        }

        private void m_cmbAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Passes the list entry itself, which EnumValue_ComboInit filled from
            // ToolStripItemAlignment, so the value matches the property's enum type.
            _setPropertyValue("Alignment", m_cmbAlignment.Items[m_cmbAlignment.SelectedIndex]);
        }

        private void m_cmbOverflow_SelectedIndexChanged(object sender, EventArgs e)
        {
            _setPropertyValue("Overflow", m_cmbOverflow.Items[m_cmbOverflow.SelectedIndex]);
        }

        private void m_cmbRightToLeft_SelectedIndexChanged(object sender, EventArgs e)
        {
            _setPropertyValue("RightToLeft", m_cmbRightToLeft.Items[m_cmbRightToLeft.SelectedIndex]);
        }
    }
}
