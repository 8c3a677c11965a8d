/*
 * Colour page of the toolbar item editor, binding two colour pickers to the item's ForeColor and
 * BackColor. A picker change goes through the base class's _setPropertyValue, so it joins the
 * form's change transaction and refreshes the page. The reset links and the link states rely on
 * the base property helpers, which are driven by whether each colour is at its default.
 */
using C1.Win.C1PrintPreview;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
  internal partial class ToolBarItemColorForm : ToolBarItemBaseForm
    {
        public ToolBarItemColorForm()
        {
			InitializeComponent();
            // Uses the shared colour image for the caption.
            m_pbxImage.Image = FenleVelDesignerBase.s_imageColor;
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
        }

        public ToolBarItemColorForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
            : this()
        {
            _itemInfo = itemInfo;			
            // Fills the {0} placeholder of the caption text with the item's action name.
            m_lblFormCaption.Text = string.Format(m_lblFormCaption.Text, _itemInfo.PreviewAction.ToString()); 
        }

        /// <summary>
        /// Called by the base reset-to-default link and resets both colours.
        /// </summary>
        protected override void ResetToDefault()
        {
            _resetProperty("ForeColor");
            _resetProperty("BackColor");
        }

        protected override void RefreshControlsState()
        {
            base.RefreshControlsState();

            // The overall reset link is enabled when either colour differs from its default. Each
            // single link follows its own colour.
            m_lblResetToDefault.Enabled = _shouldSerializeProperty("ForeColor") ||
                                _shouldSerializeProperty("BackColor");

            m_lnkResetForeColor.Enabled = _shouldSerializeProperty("ForeColor");
            m_lnkResetBackColor.Enabled = _shouldSerializeProperty("BackColor");
        }
        protected override void RefreshControlsValues()
        {
            base.RefreshControlsValues();

            // Needs _itemInfo, which the parameterless constructor leaves null.
            m_cpikForeColor.Value = _itemInfo.Item.ForeColor;
            m_cpikBackColor.Value = _itemInfo.Item.BackColor;
        }
        private void m_cpikForeColor_ValueChanged(object sender, EventArgs e)
        {
            _setPropertyValue("ForeColor", m_cpikForeColor.Value);
        }

        private void m_cpikBackColor_ValueChanged(object sender, EventArgs e)
        {
            _setPropertyValue("BackColor", m_cpikBackColor.Value);
        }

        /// <summary>
        /// Resets only ForeColor. The base helper ignores failures.
        /// </summary>
        private void m_lnkResetForeColor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _resetProperty("ForeColor");
        }

        private void m_lnkResetBackColor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _resetProperty("BackColor");
        }
    }
}
