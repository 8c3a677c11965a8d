/*
 * Sends the edits on the Text page back to the toolbar item. The two text boxes commit on
 * Validated, the four enum combos commit on selection change, and the font picker commits on value
 * change, each through _setPropertyValue. The reset link instead sends null as the Font value.
 * RefreshControlsState enables that link only while _shouldSerializeProperty("Font") is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Reflection;
using C1.Util.Design;

namespace C1.Win.FenleVel.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal partial class ToolBarItemTextForm : ToolBarItemBaseForm
    {
        /// <summary>
        /// Validated fires only after focus leaves the box and validation succeeds, so Text is set
        /// once per edit rather than on every keystroke.
        /// </summary>
        private void m_txtItemText_Validated(object sender, EventArgs e)
        {
            _setPropertyValue("Text", m_txtItemText.Text);
        }

        private void m_txtToolTip_Validated(object sender, EventArgs e)
        {
            _setPropertyValue("ToolTipText", m_txtToolTip.Text);
        }

        private void m_cmbDisplayStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            _setPropertyValue("DisplayStyle", m_cmbDisplayStyle.Items[m_cmbDisplayStyle.SelectedIndex]);
        }

        private void m_cmbTextImageRelation_SelectedIndexChanged(object sender, EventArgs e)
        {
            _setPropertyValue("TextImageRelation", m_cmbTextImageRelation.Items[m_cmbTextImageRelation.SelectedIndex]);
        }

        private void m_cmbTextDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            _setPropertyValue("TextDirection", m_cmbTextDirection.Items[m_cmbTextDirection.SelectedIndex]);
        }

        private void m_cmbTextAlign_SelectedIndexChanged(object sender, EventArgs e)
        {
            _setPropertyValue("TextAlign", m_cmbTextAlign.Items[m_cmbTextAlign.SelectedIndex]);
        }

        private void m_fpicFont_ValueChanged(object sender, EventArgs e)
        {
            _setPropertyValue("Font", m_fpicFont.Value);
        }

        private void m_lnkResetFont_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Sends null as the Font value; this link is enabled only while the font differs from
            // its default.
            _setPropertyValue("Font", null);
        }
    }
}
