/*
 * Designer drop-down form that edits the preview control's HideMarginsState and HideMargins flags
 * through a horizontal and a vertical row of check boxes. RefreshControlsValues copies the flags
 * into the boxes, and RefreshControlsState enables the reset link. The handlers write one bit back
 * inside a change section, or reset both properties at once, and they show any exception in a
 * message box.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Localization;
using C1.Win.FenleVel.Design;
using SmartAssembly.Attributes;

namespace C1.Win.FenleVel.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class PreviewPaneMarginsForm : PreviewPaneFormBase
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		protected System.Windows.Forms.CheckBox m_chkMarginVertVisible;
		protected System.Windows.Forms.CheckBox m_chkMarginVertAllowHide;
		protected System.Windows.Forms.GroupBox m_grpHorizontal;
		protected System.Windows.Forms.CheckBox m_chkMarginHorzVisible;
		private System.Windows.Forms.Label label1;
		protected System.Windows.Forms.CheckBox m_chkMarginHorzAllowHide;
		private System.Windows.Forms.Label label2;

		public PreviewPaneMarginsForm()
		{
			InitializeComponent();

			// set the image for the form
			this.m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneMargins;	

			StringsManager.LocalizeControl(typeof(DesignStrings), this, GetType());
		}
		
		protected override void RefreshControlsState()
		{
			base.RefreshControlsState();
			// The link is enabled whenever either property differs from what the reset applies,
			// HideMargins equal to All and HideMarginsState zero; HideMargins set to Horizontal
			// alone leaves it enabled.
			this.m_lblResetToDefault.Enabled = 
				base.Control.HideMargins != HideMarginsFlags.All || 
				base.Control.HideMarginsState != 0; 
		}


		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			// A set bit in HideMarginsState means that direction is hidden, so Visible is the
			// inverse of the bit, while a set bit in HideMargins means the user may toggle it.
			m_chkMarginHorzVisible.Checked = (base.Control.HideMarginsState & HideMarginsFlags.Horizontal) == 0;
			m_chkMarginHorzAllowHide.Checked = (this.Control.HideMargins & HideMarginsFlags.Horizontal) != 0;
			m_chkMarginVertVisible.Checked = (this.Control.HideMarginsState & HideMarginsFlags.Vertical) == 0;
			m_chkMarginVertAllowHide.Checked = (this.Control.HideMargins & HideMarginsFlags.Vertical) != 0;
		}

		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (base.UpdateLocked)
				return;

			IComponentChangeService componentChangeService = this.Designer.ComponentChangeService;

			try
			{
				// Announced before anything changes; if this throws, the message is shown and no
				// property is modified.
				componentChangeService.OnComponentChanging(base.Control, null);
			}
			catch (System.Exception x) 
			{
				MessageBox.Show(x.Message);
				return;
			}
	
			this.Control.HideMargins = HideMarginsFlags.All;
			this.Control.HideMarginsState = HideMarginsFlags.None;
			this.Control.UpdatePreview();
			// Member and values are null, so the whole component is reported as changed, covering
			// both properties.
			componentChangeService.OnComponentChanged(base.Control, null, null, null);

			this.FullRefresh();
		}

		private void m_chkMarginsVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			// Both Visible boxes share this handler, so the sender picks which bit is changed.
			HideMarginsFlags mask = (sender == m_chkMarginHorzVisible) ? 
				HideMarginsFlags.Horizontal : HideMarginsFlags.Vertical;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "HideMarginsState", null))
				{
					// Checked clears the hidden bit and unchecked sets it: state Vertical with the
					// Vertical box checked becomes Vertical & ~Vertical, which is None.
					if (((CheckBox)sender).Checked)
						base.Control.HideMarginsState &= ~mask;
					else
						base.Control.HideMarginsState |= mask;
				}

				// Only the state is refreshed, to update the reset link; the boxes already show
				// the new value.
				RefreshControlsState();
			}
			catch (System.Exception x) 
			{
				MessageBox.Show(x.Message);
			}
		}

		private void m_chkMarginsAllowHide_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			// Shared by both User can toggle boxes; here a checked box sets the bit instead of
			// clearing it.
			HideMarginsFlags mask = (sender == m_chkMarginHorzAllowHide) ? 
				HideMarginsFlags.Horizontal : HideMarginsFlags.Vertical;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "HideMargins", null))
				{
					if (((CheckBox)sender).Checked)
						this.Control.HideMargins |= mask;
					else
						this.Control.HideMargins &= ~mask;
				}

				RefreshControlsState();
			}
			catch (System.Exception x) 
			{
				MessageBox.Show(x.Message);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.m_chkMarginVertVisible = new System.Windows.Forms.CheckBox();
			this.m_chkMarginVertAllowHide = new System.Windows.Forms.CheckBox();
			this.m_grpHorizontal = new System.Windows.Forms.GroupBox();
			this.m_chkMarginHorzVisible = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_chkMarginHorzAllowHide = new System.Windows.Forms.CheckBox();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.m_grpHorizontal.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(298, 23);
			// 
			// m_pnlContent
			//
			this.m_pnlContent.Controls.Add(this.m_grpHorizontal);
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Size = new System.Drawing.Size(298, 96);
			this.m_pnlContent.TabIndex = 0;
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
			this.m_lblFormCaption.Text = "Margins";
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 77);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 5;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// m_chkMarginVertVisible
			// 
			this.m_chkMarginVertVisible.AutoSize = true;
			this.m_chkMarginVertVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkMarginVertVisible.Location = new System.Drawing.Point(82, 43);
			this.m_chkMarginVertVisible.Name = "m_chkMarginVertVisible";
			this.m_chkMarginVertVisible.Size = new System.Drawing.Size(62, 18);
			this.m_chkMarginVertVisible.TabIndex = 4;
			this.m_chkMarginVertVisible.Text = "Visible";
			this.m_chkMarginVertVisible.UseVisualStyleBackColor = true;
			this.m_chkMarginVertVisible.CheckedChanged += new System.EventHandler(this.m_chkMarginsVisible_CheckedChanged);
			// 
			// m_chkMarginVertAllowHide
			// 
			this.m_chkMarginVertAllowHide.AutoSize = true;
			this.m_chkMarginVertAllowHide.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkMarginVertAllowHide.Location = new System.Drawing.Point(150, 43);
			this.m_chkMarginVertAllowHide.Name = "m_chkMarginVertAllowHide";
			this.m_chkMarginVertAllowHide.Size = new System.Drawing.Size(107, 18);
			this.m_chkMarginVertAllowHide.TabIndex = 5;
			this.m_chkMarginVertAllowHide.Text = "User can toggle";
			this.m_chkMarginVertAllowHide.UseVisualStyleBackColor = true;
			this.m_chkMarginVertAllowHide.CheckedChanged += new System.EventHandler(this.m_chkMarginsAllowHide_CheckedChanged);
			// 
			// m_grpHorizontal
			// 
			this.m_grpHorizontal.Controls.Add(this.m_chkMarginVertAllowHide);
			this.m_grpHorizontal.Controls.Add(this.m_chkMarginHorzAllowHide);
			this.m_grpHorizontal.Controls.Add(this.m_chkMarginVertVisible);
			this.m_grpHorizontal.Controls.Add(this.m_chkMarginHorzVisible);
			this.m_grpHorizontal.Controls.Add(this.label2);
			this.m_grpHorizontal.Controls.Add(this.label1);
			this.m_grpHorizontal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpHorizontal.Location = new System.Drawing.Point(12, 6);
			this.m_grpHorizontal.Name = "m_grpHorizontal";
			this.m_grpHorizontal.Size = new System.Drawing.Size(274, 68);
			this.m_grpHorizontal.TabIndex = 2;
			this.m_grpHorizontal.TabStop = false;
			this.m_grpHorizontal.Text = "Page Margins";
			// 
			// m_chkMarginHorzVisible
			// 
			this.m_chkMarginHorzVisible.AutoSize = true;
			this.m_chkMarginHorzVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkMarginHorzVisible.Location = new System.Drawing.Point(82, 19);
			this.m_chkMarginHorzVisible.Name = "m_chkMarginHorzVisible";
			this.m_chkMarginHorzVisible.Size = new System.Drawing.Size(62, 18);
			this.m_chkMarginHorzVisible.TabIndex = 1;
			this.m_chkMarginHorzVisible.Text = "Visible";
			this.m_chkMarginHorzVisible.UseVisualStyleBackColor = true;
			this.m_chkMarginHorzVisible.CheckedChanged += new System.EventHandler(this.m_chkMarginsVisible_CheckedChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(45, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Vertical:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(57, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Horizontal:";
			// 
			// m_chkMarginHorzAllowHide
			// 
			this.m_chkMarginHorzAllowHide.AutoSize = true;
			this.m_chkMarginHorzAllowHide.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkMarginHorzAllowHide.Location = new System.Drawing.Point(150, 19);
			this.m_chkMarginHorzAllowHide.Name = "m_chkMarginHorzAllowHide";
			this.m_chkMarginHorzAllowHide.Size = new System.Drawing.Size(107, 18);
			this.m_chkMarginHorzAllowHide.TabIndex = 2;
			this.m_chkMarginHorzAllowHide.Text = "User can toggle";
			this.m_chkMarginHorzAllowHide.UseVisualStyleBackColor = true;
			this.m_chkMarginHorzAllowHide.CheckedChanged += new System.EventHandler(this.m_chkMarginsAllowHide_CheckedChanged);
			// 
			// PreviewPaneMarginsForm
			//			
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 119);
			this.Name = "PreviewPaneMarginsForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.m_grpHorizontal.ResumeLayout(false);
			this.m_grpHorizontal.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
