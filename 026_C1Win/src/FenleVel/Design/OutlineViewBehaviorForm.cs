/*
 * A designer drop-down form that shows five boolean properties of an outline view as checkboxes
 * and writes each change back. RefreshControlsValues copies the current property values into the
 * checkboxes. Each checkbox handler passes its state and the property name to SetValue. The reset
 * link writes fixed values for all five properties between the component-changing and
 * component-changed notifications, then calls FullRefresh. RefreshControlsState enables that link
 * only while some property differs from those reset values. Enabled is read and written by name
 * through GetValue and SetValue rather than through the typed Control property.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FenleVel;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Contains the face of <see cref="FenleVelOutlineView"/> BehaviorForm.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class OutlineViewBehaviorForm : DropDownFormBase
    {
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox m_chkScrollable;
		private System.Windows.Forms.CheckBox m_chkHideSelection;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox m_chkHotTracking;
		private System.Windows.Forms.CheckBox m_chkEnabled;
		private System.Windows.Forms.CheckBox m_chkFollowPreviewPage;
        
		public OutlineViewBehaviorForm()
		{
			InitializeComponent();
			this.m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneBehavior;
			// Called after InitializeComponent, so every child control already exists when the
			// form is passed in.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, GetType());
		}

		/// <summary>
		/// Gets the specified <see cref="FenleVelOutlineView"/>.
		/// </summary>
		public FenleVelOutlineView Control
		{
			get
			{
				// A plain cast: it throws InvalidCastException if the base control is not an
				// outline view.
				return (FenleVelOutlineView)base.Control;
			}
		}

		protected override void RefreshControlsState()
		{
			// The link is enabled when any property differs from the values the reset handler
			// writes: HideSelection true, HotTracking false, FollowPreviewPage false, Scrollable
			// true and Enabled true. With all five at those values the expression is false and the
			// link is greyed out.
			m_lblResetToDefault.Enabled = !this.Control.HideSelection || this.Control.HotTracking
				|| this.Control.FollowPreviewPage || !this.Control.Scrollable 
				|| !(bool)this.GetValue("Enabled");
		}
		/// <summary>
		/// Sets controls values to properties values
		/// </summary>
		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues ();
			m_chkHideSelection.Checked = this.Control.HideSelection;
			m_chkHotTracking.Checked = this.Control.HotTracking;
			m_chkFollowPreviewPage.Checked = this.Control.FollowPreviewPage;
			m_chkScrollable.Checked = this.Control.Scrollable;
			// The unboxing cast throws if the stored value is not a bool.
			m_chkEnabled.Checked = (bool)this.GetValue("Enabled");
		}

		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (UpdateLocked)
				return;
			try
			{
				// If the change service refuses, its message is shown and no property is touched.
				Designer.ComponentChangeService.OnComponentChanging(this.Control, null);
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				return;
			}
			// These values must stay in step with the test in RefreshControlsState, or the link
			// would stay enabled after a reset.
			Control.HideSelection = true;
			Control.HotTracking = false;
			Control.FollowPreviewPage = false;
			Control.Scrollable = true;
			this.SetValue("Enabled", true);
			// Sent once, after all five writes, so they are reported together as a single change.
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);
			// Brings the checkboxes and the link state in line with the values just written.
			FullRefresh();
		}
		private void m_chkHideSelection_CheckedChanged(object sender, System.EventArgs e)
		{
			// The string must match the control's property name exactly.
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

		private void m_chkFollowPreviewPage_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("FollowPreviewPage", m_chkFollowPreviewPage.Checked);
		}

		protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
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
			this.m_chkFollowPreviewPage = new System.Windows.Forms.CheckBox();
			this.m_chkHotTracking = new System.Windows.Forms.CheckBox();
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
			this.m_pnlContent.Size = new System.Drawing.Size(298, 183);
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
			this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 164);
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
			this.groupBox1.Controls.Add(this.m_chkScrollable);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 97);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(274, 64);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Miscellaneous";
			// 
			// m_chkEnabled
			// 
			this.m_chkEnabled.AutoSize = true;
			this.m_chkEnabled.Location = new System.Drawing.Point(6, 42);
			this.m_chkEnabled.Name = "m_chkEnabled";
			this.m_chkEnabled.Size = new System.Drawing.Size(65, 17);
			this.m_chkEnabled.TabIndex = 1;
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
			this.groupBox3.Controls.Add(this.m_chkFollowPreviewPage);
			this.groupBox3.Controls.Add(this.m_chkHotTracking);
			this.groupBox3.Controls.Add(this.m_chkHideSelection);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 6);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(274, 85);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Selection";
			// 
			// m_chkFollowPreviewPage
			// 
			this.m_chkFollowPreviewPage.AutoSize = true;
			this.m_chkFollowPreviewPage.Location = new System.Drawing.Point(6, 65);
			this.m_chkFollowPreviewPage.Name = "m_chkFollowPreviewPage";
			this.m_chkFollowPreviewPage.Size = new System.Drawing.Size(123, 17);
			this.m_chkFollowPreviewPage.TabIndex = 2;
			this.m_chkFollowPreviewPage.Text = "Follow preview page";
			this.m_chkFollowPreviewPage.UseVisualStyleBackColor = true;
			this.m_chkFollowPreviewPage.CheckedChanged += new System.EventHandler(this.m_chkFollowPreviewPage_CheckedChanged);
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
			// OutlineViewBehaviorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 206);
			this.Name = "OutlineViewBehaviorForm";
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
