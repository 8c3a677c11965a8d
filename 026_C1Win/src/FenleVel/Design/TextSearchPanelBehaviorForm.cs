/*
 * Provides a designer drop-down page for editing a text search panel's behavior: three result-list
 * flags and the Enabled state. Each checkbox handler writes its new state through SetValue.
 * RefreshControlsValues copies the control's current values back into the checkboxes.
 * RefreshControlsState enables the reset link only when some setting is off its default. The base
 * class narrows the designer's control to the search panel type.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Localization;


using C1.Win.C1Document;
using C1.Win.FenleVel;
using C1.Win.Design;

#endregion

namespace C1.Win.FenleVel.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class TextSearchPanelBehaviorForm : TextSearchPanelFormBase
	{
		#region Fields

		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox m_chkResultListHotTracking;
		private System.Windows.Forms.CheckBox m_chkEnabled;
		private System.Windows.Forms.CheckBox m_chkResultListHoverSelection;
		private System.Windows.Forms.CheckBox m_chkResultListHideSelection;
		#endregion

		#region Constructor

		public TextSearchPanelBehaviorForm()
		{
			InitializeComponent();
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneBehavior;
			// Localization runs after InitializeComponent so that the child controls it updates
			// already exist.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
		}
		#endregion

		#region Properties

		public FenleVelTextSearchPanel Control
		{
			// The base getter yields null when the designer's control is not a search panel, so
			// this cast passes null through rather than throwing.
			get { return (FenleVelTextSearchPanel)base.Control; }
		}
		#endregion

		#region Overrides

		protected override void RefreshControlsState()
		{
			// For example, with all three flags false and Enabled true, the link is disabled;
			// setting any flag to true, or Enabled to false, enables it.
			m_lblResetToDefault.Enabled = Control.ResultListHideSelection ||
				Control.ResultListHotTracking ||
				Control.ResultListHoverSelection ||
				!(bool)GetValue("Enabled");
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();
			m_chkResultListHideSelection.Checked = Control.ResultListHideSelection;
			m_chkResultListHotTracking.Checked = Control.ResultListHotTracking;
			m_chkResultListHoverSelection.Checked = Control.ResultListHoverSelection;
			m_chkEnabled.Checked = (bool)GetValue("Enabled");
		}

		protected override void Dispose(bool disposing)
		{
			// components can be null here because InitializeComponent never creates it.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Event Handlers

		private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (UpdateLocked)
				return;
			try
			{
				// If announcing the change throws, the message is shown and no property is
				// touched, so nothing is left half-reset.
				Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
			// All four resets happen between one changing and one changed notification, so they
			// are reported as a single change of the control.
			Control.ResultListHideSelection = false;
			Control.ResultListHotTracking = false;
			Control.ResultListHoverSelection = false;
			SetValue("Enabled", true);
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);
			FullRefresh();
		}

		/// <summary>
		/// The string must match the panel's property name exactly, since it is the only link
		/// between this checkbox and its property.
		/// </summary>
		private void m_chkHideSelection_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("ResultListHideSelection", m_chkResultListHideSelection.Checked);
		}

		private void m_chkHotTracking_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("ResultListHotTracking", m_chkResultListHotTracking.Checked);
		}

		private void m_chkHoverSelection_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("ResultListHoverSelection", m_chkResultListHoverSelection.Checked);
		}

		private void m_chkEnabled_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Enabled", m_chkEnabled.Checked);
		}
		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_chkEnabled = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.m_chkResultListHoverSelection = new System.Windows.Forms.CheckBox();
			this.m_chkResultListHotTracking = new System.Windows.Forms.CheckBox();
			this.m_chkResultListHideSelection = new System.Windows.Forms.CheckBox();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(298, 23);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add(this.groupBox3);
			this.m_pnlContent.Controls.Add(this.groupBox1);
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Size = new System.Drawing.Size(298, 162);
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
			this.m_lblFormCaption.TabIndex = 0;
			this.m_lblFormCaption.Text = "Behavior";
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(9, 143);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 2;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_chkEnabled);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 99);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(274, 41);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Miscellaneous";
			// 
			// m_chkEnabled
			// 
			this.m_chkEnabled.AutoSize = true;
			this.m_chkEnabled.Location = new System.Drawing.Point(6, 19);
			this.m_chkEnabled.Name = "m_chkEnabled";
			this.m_chkEnabled.Size = new System.Drawing.Size(65, 17);
			this.m_chkEnabled.TabIndex = 0;
			this.m_chkEnabled.Text = "Enabled";
			this.m_chkEnabled.UseVisualStyleBackColor = true;
			this.m_chkEnabled.CheckedChanged += new System.EventHandler(this.m_chkEnabled_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.m_chkResultListHoverSelection);
			this.groupBox3.Controls.Add(this.m_chkResultListHotTracking);
			this.groupBox3.Controls.Add(this.m_chkResultListHideSelection);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 6);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(274, 87);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Result List";
			// 
			// m_chkResultListHoverSelection
			// 
			this.m_chkResultListHoverSelection.AutoSize = true;
			this.m_chkResultListHoverSelection.Location = new System.Drawing.Point(6, 65);
			this.m_chkResultListHoverSelection.Name = "m_chkResultListHoverSelection";
			this.m_chkResultListHoverSelection.Size = new System.Drawing.Size(100, 17);
			this.m_chkResultListHoverSelection.TabIndex = 2;
			this.m_chkResultListHoverSelection.Text = "Hover selection";
			this.m_chkResultListHoverSelection.UseVisualStyleBackColor = true;
			this.m_chkResultListHoverSelection.CheckedChanged += new System.EventHandler(this.m_chkHoverSelection_CheckedChanged);
			// 
			// m_chkResultListHotTracking
			// 
			this.m_chkResultListHotTracking.AutoSize = true;
			this.m_chkResultListHotTracking.Location = new System.Drawing.Point(6, 42);
			this.m_chkResultListHotTracking.Name = "m_chkResultListHotTracking";
			this.m_chkResultListHotTracking.Size = new System.Drawing.Size(84, 17);
			this.m_chkResultListHotTracking.TabIndex = 1;
			this.m_chkResultListHotTracking.Text = "Hot tracking";
			this.m_chkResultListHotTracking.UseVisualStyleBackColor = true;
			this.m_chkResultListHotTracking.CheckedChanged += new System.EventHandler(this.m_chkHotTracking_CheckedChanged);
			// 
			// m_chkResultListHideSelection
			// 
			this.m_chkResultListHideSelection.AutoSize = true;
			this.m_chkResultListHideSelection.Location = new System.Drawing.Point(6, 19);
			this.m_chkResultListHideSelection.Name = "m_chkResultListHideSelection";
			this.m_chkResultListHideSelection.Size = new System.Drawing.Size(93, 17);
			this.m_chkResultListHideSelection.TabIndex = 0;
			this.m_chkResultListHideSelection.Text = "Hide selection";
			this.m_chkResultListHideSelection.UseVisualStyleBackColor = true;
			this.m_chkResultListHideSelection.CheckedChanged += new System.EventHandler(this.m_chkHideSelection_CheckedChanged);
			// 
			// TextSearchPanelBehaviorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 185);
			this.Name = "TextSearchPanelBehaviorForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}


	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class TextSearchPanelFormBase : DropDownFormBase
	{
		public TextSearchPanelFormBase()
		{
		}

		public override Control Control
		{
			// Null is returned both when the designer's control is another type and when reading
			// it throws.
			get { try { return Designer.Control as FenleVelTextSearchPanel; } catch { return null; } }
		}
	}
}
