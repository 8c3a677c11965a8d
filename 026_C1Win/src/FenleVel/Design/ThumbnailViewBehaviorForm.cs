/*
 * Shows a drop-down designer panel that edits the behavior flags of a thumbnail view control: six
 * boolean properties read straight from the control, plus Enabled, which is read through GetValue.
 * RefreshControlsValues copies the current values into the check boxes, and each check box handler
 * writes its value back by property name through SetValue. RefreshControlsState enables the reset
 * link only while at least one flag differs from the default that the reset handler writes. The
 * reset handler wraps all seven assignments in one changing/changed notification pair and then
 * calls FullRefresh, so the boxes and the link match the new values.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design {
	[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
	/// <exclude/>
	internal class ThumbnailViewBehaviorForm : DropDownFormBase {
		public ThumbnailViewBehaviorForm()
		{
			InitializeComponent();
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneBehavior;
			// Localization runs after InitializeComponent because it works on the controls created
			// there.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
		}

		/// <exclude/>
		public FenleVelThumbnailView Control
		{
			get
			{
				return (FenleVelThumbnailView)base.Control;
			}
		}

		protected override void RefreshControlsState()
		{
			// The link is enabled when any flag differs from the values the reset handler assigns
			// (three false, four true). For example, if only Scrollable is cleared, !Scrollable is
			// true and the link becomes clickable.
			m_lblResetToDefault.Enabled =
				Control.HideSelection ||
				Control.HotTracking ||
				Control.HoverSelection ||
				!Control.MultiSelect ||
				!Control.Scrollable ||
				!Control.AutoArrange ||
				!((bool)GetValue("Enabled"));
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			m_chkHideSelection.Checked = Control.HideSelection;
			m_chkHotTracking.Checked = Control.HotTracking;
			m_chkHoverSelection.Checked = Control.HoverSelection;
			m_chkMultiSelect.Checked = Control.MultiSelect;
			m_chkScrollable.Checked = Control.Scrollable;
			m_chkAutoArrange.Checked = Control.AutoArrange;
			// Enabled is read through GetValue and cast to bool, which matches how the reset
			// handler and m_chkEnabled write it through SetValue.
			m_chkEnabled.Checked = (bool)GetValue("Enabled");
		}

		private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Clicks that arrive while an update is locked are ignored.
			if (UpdateLocked)
				return;

			try
			{
				// If the change service refuses the change by throwing, the message is shown and
				// no property is touched.
				Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			// These defaults must stay in step with the comparisons in RefreshControlsState, or
			// the reset link will show the wrong enabled state after a reset.
			Control.HideSelection = false;
			Control.HotTracking = false;
			Control.HoverSelection = false;
			Control.MultiSelect = true;
			Control.Scrollable = true;
			Control.AutoArrange = true;
			SetValue("Enabled", true);

			// A null member reports a change to the component as a whole, which covers all seven
			// properties set above.
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);
			FullRefresh();
		}

		private void m_chkHideSelection_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each handler passes the property name as a string, so the name must match the
			// control's property exactly.
			SetValue("HideSelection", m_chkHideSelection.Checked);
		}

		private void m_chkHotTracking_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("HotTracking", m_chkHotTracking.Checked);
		}

		private void m_chkScrollable_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("Scrollable", m_chkScrollable.Checked);
		}

		private void m_chkEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("Enabled", m_chkEnabled.Checked);
		}

		private void m_chkHoverSelection_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("HoverSelection", m_chkHoverSelection.Checked);
		}

		private void m_chkMultiSelect_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("MultiSelect", m_chkMultiSelect.Checked);
		}

		private void m_chkAutoArrange_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("AutoArrange", m_chkAutoArrange.Checked);
		}

		#region Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox m_chkScrollable;
		private System.Windows.Forms.CheckBox m_chkHideSelection;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox m_chkHotTracking;
		private System.Windows.Forms.CheckBox m_chkEnabled;
		private System.Windows.Forms.CheckBox m_chkHoverSelection;
		private System.Windows.Forms.CheckBox m_chkMultiSelect;
		private System.Windows.Forms.CheckBox m_chkAutoArrange;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_chkEnabled = new System.Windows.Forms.CheckBox();
			this.m_chkScrollable = new System.Windows.Forms.CheckBox();
			this.m_chkHideSelection = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.m_chkHoverSelection = new System.Windows.Forms.CheckBox();
			this.m_chkHotTracking = new System.Windows.Forms.CheckBox();
			this.m_chkMultiSelect = new System.Windows.Forms.CheckBox();
			this.m_chkAutoArrange = new System.Windows.Forms.CheckBox();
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
			this.m_pnlContent.Size = new System.Drawing.Size(298, 228);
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
			this.m_lblResetToDefault.Location = new System.Drawing.Point(9, 209);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 2;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_chkAutoArrange);
			this.groupBox1.Controls.Add(this.m_chkEnabled);
			this.groupBox1.Controls.Add(this.m_chkScrollable);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 120);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(274, 86);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Miscellaneous";
			// 
			// m_chkEnabled
			// 
			this.m_chkEnabled.AutoSize = true;
			this.m_chkEnabled.Location = new System.Drawing.Point(6, 65);
			this.m_chkEnabled.Name = "m_chkEnabled";
			this.m_chkEnabled.Size = new System.Drawing.Size(65, 17);
			this.m_chkEnabled.TabIndex = 2;
			this.m_chkEnabled.Text = "Enabled";
			this.m_chkEnabled.UseVisualStyleBackColor = true;
			this.m_chkEnabled.CheckedChanged += new System.EventHandler(this.m_chkEnabled_CheckedChanged);
			// 
			// m_chkScrollable
			// 
			this.m_chkScrollable.AutoSize = true;
			this.m_chkScrollable.Location = new System.Drawing.Point(6, 19);
			this.m_chkScrollable.Name = "m_chkScrollable";
			this.m_chkScrollable.Size = new System.Drawing.Size(72, 17);
			this.m_chkScrollable.TabIndex = 0;
			this.m_chkScrollable.Text = "Scrollable";
			this.m_chkScrollable.UseVisualStyleBackColor = true;
			this.m_chkScrollable.CheckedChanged += new System.EventHandler(this.m_chkScrollable_CheckedChanged);
			// 
			// m_chkHideSelection
			// 
			this.m_chkHideSelection.AutoSize = true;
			this.m_chkHideSelection.Location = new System.Drawing.Point(6, 19);
			this.m_chkHideSelection.Name = "m_chkHideSelection";
			this.m_chkHideSelection.Size = new System.Drawing.Size(93, 17);
			this.m_chkHideSelection.TabIndex = 0;
			this.m_chkHideSelection.Text = "Hide selection";
			this.m_chkHideSelection.UseVisualStyleBackColor = true;
			this.m_chkHideSelection.CheckedChanged += new System.EventHandler(this.m_chkHideSelection_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.m_chkMultiSelect);
			this.groupBox3.Controls.Add(this.m_chkHoverSelection);
			this.groupBox3.Controls.Add(this.m_chkHotTracking);
			this.groupBox3.Controls.Add(this.m_chkHideSelection);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 6);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(274, 108);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Selection";
			// 
			// m_chkHoverSelection
			// 
			this.m_chkHoverSelection.AutoSize = true;
			this.m_chkHoverSelection.Location = new System.Drawing.Point(6, 65);
			this.m_chkHoverSelection.Name = "m_chkHoverSelection";
			this.m_chkHoverSelection.Size = new System.Drawing.Size(100, 17);
			this.m_chkHoverSelection.TabIndex = 2;
			this.m_chkHoverSelection.Text = "Hover selection";
			this.m_chkHoverSelection.UseVisualStyleBackColor = true;
			this.m_chkHoverSelection.CheckedChanged += new System.EventHandler(this.m_chkHoverSelection_CheckedChanged);
			// 
			// m_chkHotTracking
			// 
			this.m_chkHotTracking.AutoSize = true;
			this.m_chkHotTracking.Location = new System.Drawing.Point(6, 42);
			this.m_chkHotTracking.Name = "m_chkHotTracking";
			this.m_chkHotTracking.Size = new System.Drawing.Size(84, 17);
			this.m_chkHotTracking.TabIndex = 1;
			this.m_chkHotTracking.Text = "Hot tracking";
			this.m_chkHotTracking.UseVisualStyleBackColor = true;
			this.m_chkHotTracking.CheckedChanged += new System.EventHandler(this.m_chkHotTracking_CheckedChanged);
			// 
			// m_chkMultiSelect
			// 
			this.m_chkMultiSelect.AutoSize = true;
			this.m_chkMultiSelect.Location = new System.Drawing.Point(6, 88);
			this.m_chkMultiSelect.Name = "m_chkMultiSelect";
			this.m_chkMultiSelect.Size = new System.Drawing.Size(107, 17);
			this.m_chkMultiSelect.TabIndex = 3;
			this.m_chkMultiSelect.Text = "Multiple selection";
			this.m_chkMultiSelect.UseVisualStyleBackColor = true;
			this.m_chkMultiSelect.CheckedChanged += new System.EventHandler(this.m_chkMultiSelect_CheckedChanged);
			// 
			// m_chkAutoArrange
			// 
			this.m_chkAutoArrange.AutoSize = true;
			this.m_chkAutoArrange.Location = new System.Drawing.Point(6, 42);
			this.m_chkAutoArrange.Name = "m_chkAutoArrange";
			this.m_chkAutoArrange.Size = new System.Drawing.Size(87, 17);
			this.m_chkAutoArrange.TabIndex = 1;
			this.m_chkAutoArrange.Text = "Auto arrange";
			this.m_chkAutoArrange.UseVisualStyleBackColor = true;
			this.m_chkAutoArrange.CheckedChanged += new System.EventHandler(this.m_chkAutoArrange_CheckedChanged);
			// 
			// ThumbnailViewBehaviorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 251);
			this.Name = "ThumbnailViewBehaviorForm";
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
}
