/*
 * Drop-down designer form that edits the layout properties of a C1PrintPreviewControl: which
 * panels are visible, how text search is shown, and a link that resets these.
 * RefreshControlsValues copies the control's current values into the check boxes and combo box.
 * The event handlers write user edits back through SetValue and then call FullRefresh, so the UI
 * is re-read from the control. The reset link instead assigns all five properties directly,
 * wrapped in component-change notifications.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using C1.FenleVel;
using C1.Win.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.FenleVel.Design
{
    [DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal class PreviewControlLayoutForm : DropDownFormBase
    {
        private System.ComponentModel.IContainer components;
        protected CheckBox m_chkNavigationVisible;
        protected CheckBox m_chkStatusVisible;
        protected CheckBox m_chkToolbarsVisible;
        protected LinkLabel m_lblResetToDefault;
        private GroupBox m_grpPanelVisibility;
        protected CheckBox m_chkTextSearchVisible;
        private GroupBox m_grpSearchUIStyle;
        protected ComboBox m_comboSearchUIStyle;

        public PreviewControlLayoutForm()
        {
            InitializeComponent();
            m_pbxImage.Image = FenleVelDesignerBase.s_imageItemVisibility;
            // Runs after InitializeComponent because the child controls it localizes must already
            // exist.
            StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(PreviewControlLayoutForm));
        }

        protected override void RefreshControlsState()
        {
            // The link is enabled unless every property already has its default. For example, all
            // defaults except TextSearchPanelVisible = true makes the conjunction false, which
            // enables the link.
            m_lblResetToDefault.Enabled = !(Control.NavigationPanelVisible
                  && Control.StatusBarVisible
                  && Control.AvailablePreviewActions == FenleVelActionFlags.All
                  && !Control.TextSearchPanelVisible
                  && Control.TextSearchUIStyle == TextSearchUIStyle.Panel);
        }

        protected override void RefreshControlsValues()
        {
            base.RefreshControlsValues();
            m_chkNavigationVisible.Checked = Control.NavigationPanelVisible;
            m_chkStatusVisible.Checked = Control.StatusBarVisible;
            // None shows unchecked, All shows checked, and any other flag combination shows the
            // indeterminate state.
            switch (Control.AvailablePreviewActions)
            {
                case FenleVelActionFlags.None:
                    m_chkToolbarsVisible.CheckState = CheckState.Unchecked;
                    break;
                case FenleVelActionFlags.All:
                    m_chkToolbarsVisible.CheckState = CheckState.Checked;
                    break;
                default:
                    m_chkToolbarsVisible.CheckState = CheckState.Indeterminate;
                    break;
            }
            m_chkToolbarsVisible.Checked = (Control.AvailablePreviewActions != FenleVelActionFlags.None);
            TextSearchUIStyle searchStyle = Control.TextSearchUIStyle;
            // The visibility check box is only meaningful for the Panel style. For any other style
            // it is cleared and disabled, though the property value itself is left unchanged.
            if (searchStyle == TextSearchUIStyle.Panel)
            {
                m_chkTextSearchVisible.Checked = Control.TextSearchPanelVisible;
                m_chkTextSearchVisible.Enabled = true;
            }
            else
            {
                m_chkTextSearchVisible.Checked = false;
                m_chkTextSearchVisible.Enabled = false;
            }
            // The enum value is used directly as the list index, so the item order "Panel",
            // "ToolBar" must match the enum order.
            m_comboSearchUIStyle.SelectedIndex = (int)searchStyle;
        }

        public C1PrintPreviewControl Control
        {
            get { return (C1PrintPreviewControl)base.Control; }
        }

        private void m_chkVisible_CheckedChanged(object sender, EventArgs e)
        {
            // The handler returns early while UpdateLocked is set, so nothing is written back in
            // that state.
            if (UpdateLocked) return;
            if (sender == m_chkNavigationVisible)
                SetValue("NavigationPanelVisible", m_chkNavigationVisible.Checked);
            else if (sender == m_chkStatusVisible)
                SetValue("StatusBarVisible", m_chkStatusVisible.Checked);
            else if (sender == m_chkToolbarsVisible)
            {
                // Both Checked and Indeterminate map to All, so clicking the box never preserves a
                // partial set of actions.
                if (m_chkToolbarsVisible.CheckState == CheckState.Unchecked)
                    SetValue("AvailablePreviewActions", FenleVelActionFlags.None);
                else
                    SetValue("AvailablePreviewActions", FenleVelActionFlags.All);
            }
            else if (sender == m_chkTextSearchVisible)
                SetValue("TextSearchPanelVisible", m_chkTextSearchVisible.Checked);
            FullRefresh();
        }

        private void m_comboSearchUIStyle_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            // Only index 0 or 1 sets a value. Any other index writes nothing but still refreshes.
            switch (m_comboSearchUIStyle.SelectedIndex)
            {
                case 0:
                    SetValue("TextSearchUIStyle", TextSearchUIStyle.Panel);
                    break;
                case 1:
                    SetValue("TextSearchUIStyle", TextSearchUIStyle.ToolBar);
                    break;
            }
            FullRefresh();
        }

        private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (UpdateLocked) return;
            try
            {
                // If the change service refuses the change, the message is shown and no property
                // is touched.
                Designer.ComponentChangeService.OnComponentChanging(Control, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            // These are the same five defaults that RefreshControlsState tests against, so after a
            // reset the link becomes disabled.
            Control.NavigationPanelVisible = true;
            Control.StatusBarVisible = true;
            Control.AvailablePreviewActions = FenleVelActionFlags.All;
            Control.TextSearchPanelVisible = false;
            Control.TextSearchUIStyle = TextSearchUIStyle.Panel;

            // Closes the OnComponentChanging call made above, so the designer records the five
            // assignments as one change.
            Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);
            FullRefresh();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. The base form handles its own
            // resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_chkNavigationVisible = new System.Windows.Forms.CheckBox();
            m_chkStatusVisible = new System.Windows.Forms.CheckBox();
            m_chkToolbarsVisible = new System.Windows.Forms.CheckBox();
            m_grpPanelVisibility = new System.Windows.Forms.GroupBox();
            m_chkTextSearchVisible = new System.Windows.Forms.CheckBox();
            m_grpSearchUIStyle = new System.Windows.Forms.GroupBox();
            m_comboSearchUIStyle = new System.Windows.Forms.ComboBox();
            m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
            m_pnlCaption.SuspendLayout();
            m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(m_pbxImage)).BeginInit();
            m_grpPanelVisibility.SuspendLayout();
            m_grpSearchUIStyle.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlCaption
            // 
            m_pnlCaption.Size = new System.Drawing.Size(277, 23);
            // 
            // m_pnlContent
            // 
            m_pnlContent.Controls.Add(this.m_lblResetToDefault);
            m_pnlContent.Controls.Add(this.m_grpSearchUIStyle);
            m_pnlContent.Controls.Add(this.m_grpPanelVisibility);
            m_pnlContent.Size = new System.Drawing.Size(277, 199);
            // 
            // m_lblFormCaption
            // 
            m_lblFormCaption.Size = new System.Drawing.Size(237, 17);
            m_lblFormCaption.TabIndex = 0;
            m_lblFormCaption.Text = "Layout";
            // 
            // m_chkNavigationVisible
            // 
            m_chkNavigationVisible.AutoSize = true;
            m_chkNavigationVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_chkNavigationVisible.Location = new System.Drawing.Point(6, 43);
            m_chkNavigationVisible.Name = "m_chkNavigationVisible";
            m_chkNavigationVisible.Size = new System.Drawing.Size(112, 18);
            m_chkNavigationVisible.TabIndex = 1;
            m_chkNavigationVisible.Text = "Navigation panel";
            m_chkNavigationVisible.UseVisualStyleBackColor = true;
            m_chkNavigationVisible.CheckedChanged += new System.EventHandler(this.m_chkVisible_CheckedChanged);
            // 
            // m_chkStatusVisible
            // 
            m_chkStatusVisible.AutoSize = true;
            m_chkStatusVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_chkStatusVisible.Location = new System.Drawing.Point(6, 67);
            m_chkStatusVisible.Name = "m_chkStatusVisible";
            m_chkStatusVisible.Size = new System.Drawing.Size(80, 18);
            m_chkStatusVisible.TabIndex = 2;
            m_chkStatusVisible.Text = "Status bar";
            m_chkStatusVisible.UseVisualStyleBackColor = true;
            m_chkStatusVisible.CheckedChanged += new System.EventHandler(this.m_chkVisible_CheckedChanged);
            // 
            // m_chkToolbarsVisible
            // 
            m_chkToolbarsVisible.AutoSize = true;
            m_chkToolbarsVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_chkToolbarsVisible.Location = new System.Drawing.Point(6, 19);
            m_chkToolbarsVisible.Name = "m_chkToolbarsVisible";
            m_chkToolbarsVisible.Size = new System.Drawing.Size(73, 18);
            m_chkToolbarsVisible.TabIndex = 0;
            m_chkToolbarsVisible.Text = "Toolbars";
            m_chkToolbarsVisible.UseVisualStyleBackColor = true;
            m_chkToolbarsVisible.CheckedChanged += new System.EventHandler(this.m_chkVisible_CheckedChanged);
            // 
            // m_grpPanelVisibility
            // 
            m_grpPanelVisibility.Controls.Add(this.m_comboSearchUIStyle);
            m_grpPanelVisibility.Controls.Add(this.m_chkTextSearchVisible);
            m_grpPanelVisibility.Controls.Add(this.m_chkStatusVisible);
            m_grpPanelVisibility.Controls.Add(this.m_chkNavigationVisible);
            m_grpPanelVisibility.Controls.Add(this.m_chkToolbarsVisible);
            m_grpPanelVisibility.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_grpPanelVisibility.Location = new System.Drawing.Point(12, 6);
            m_grpPanelVisibility.Name = "m_grpPanelVisibility";
            m_grpPanelVisibility.Size = new System.Drawing.Size(253, 111);
            m_grpPanelVisibility.TabIndex = 0;
            m_grpPanelVisibility.TabStop = false;
            m_grpPanelVisibility.Text = "Panel Visibility";
            // 
            // m_chkTextSearchVisible
            // 
            m_chkTextSearchVisible.AutoSize = true;
            m_chkTextSearchVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_chkTextSearchVisible.Location = new System.Drawing.Point(6, 91);
            m_chkTextSearchVisible.Name = "m_chkTextSearchVisible";
            m_chkTextSearchVisible.Size = new System.Drawing.Size(117, 18);
            m_chkTextSearchVisible.TabIndex = 2;
            m_chkTextSearchVisible.Text = "Text search panel";
            m_chkTextSearchVisible.UseVisualStyleBackColor = true;
            m_chkTextSearchVisible.CheckedChanged += new System.EventHandler(this.m_chkVisible_CheckedChanged);
            // 
            // m_grpSearchUIStyle
            // 
            m_grpSearchUIStyle.Controls.Add(this.m_comboSearchUIStyle);
            m_grpSearchUIStyle.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_grpSearchUIStyle.Location = new System.Drawing.Point(12, 123);
            m_grpSearchUIStyle.Name = "m_grpSearchUIStyle";
            m_grpSearchUIStyle.Size = new System.Drawing.Size(253, 46);
            m_grpSearchUIStyle.TabIndex = 1;
            m_grpSearchUIStyle.TabStop = false;
            m_grpSearchUIStyle.Text = "Text Search UI Style";
            // 
            // m_comboSearchUIStyle
            // 
            m_comboSearchUIStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_comboSearchUIStyle.FormattingEnabled = true;
            m_comboSearchUIStyle.Items.AddRange(new object[] {
            "Panel",
            "ToolBar"});
            m_comboSearchUIStyle.Location = new System.Drawing.Point(6, 18);
            m_comboSearchUIStyle.Name = "m_comboSearchUIStyle";
            m_comboSearchUIStyle.Size = new System.Drawing.Size(202, 21);
            m_comboSearchUIStyle.TabIndex = 4;
            m_comboSearchUIStyle.SelectionChangeCommitted += new System.EventHandler(m_comboSearchUIStyle_SelectionChangeCommitted);
            // 
            // m_lblResetToDefault
            // 
            m_lblResetToDefault.AutoSize = true;
            m_lblResetToDefault.Location = new System.Drawing.Point(12, 172);
            m_lblResetToDefault.Name = "m_lblResetToDefault";
            m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
            m_lblResetToDefault.TabIndex = 2;
            m_lblResetToDefault.TabStop = true;
            m_lblResetToDefault.Text = "Reset properties to default";
            m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
            // 
            // PreviewControlLayoutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(277, 216);
            this.Name = "PreviewControlLayoutForm";
            m_pnlCaption.ResumeLayout(false);
            m_pnlContent.ResumeLayout(false);
            m_pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(m_pbxImage)).EndInit();
            m_grpPanelVisibility.ResumeLayout(false);
            m_grpPanelVisibility.PerformLayout();
            m_grpSearchUIStyle.ResumeLayout(false);
            m_grpSearchUIStyle.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
