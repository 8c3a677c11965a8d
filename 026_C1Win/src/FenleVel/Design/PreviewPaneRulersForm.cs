/*
 * Edits the ruler settings of the preview control: one visibility bit per axis in the ShowRulers
 * flags, plus mouse-position tracking. RefreshControlsValues copies the control's current settings
 * into the check boxes, and RefreshControlsState enables or disables controls based on those
 * settings. Each handler does nothing while UpdateLocked is true. Otherwise it routes its write
 * through the designer's change notification, so the edit is reported as a component change.
 */
namespace C1.Win.FenleVel.Design
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Preview pane properties page.
	/// <para>Embeddable version.</para>
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class PreviewPaneRulersForm : PreviewPaneFormBase
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		protected System.Windows.Forms.CheckBox m_chkRulerVertVisible;
		protected System.Windows.Forms.CheckBox m_chkTrackMousePosition;
		protected System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.CheckBox m_chkRulerHorzVisible;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;

		#region  Constructor
		/// <summary>
		/// FenleVelPane rulers embeddable hint like UI dialog box Constructor
		/// </summary>
		public PreviewPaneRulersForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Runs after InitializeComponent because both the image box and the controls to be
			// localized must already exist.
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneRulers;
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
		}
		#endregion

		protected override void RefreshControlsState()
		{
			base.RefreshControlsState();

			// Tracking is only editable while at least one ruler bit is set. The reset link stays
			// enabled while ShowRulers is anything other than All or tracking is on; for example,
			// ShowRulers = Horizontal enables it.
			m_chkTrackMousePosition.Enabled = (Control.ShowRulers != ShowRulersFlags.None);
			m_lblResetToDefault.Enabled = ((Control.ShowRulers != ShowRulersFlags.All) ||
				(Control.TrackMousePosition == true));
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			// Each box reflects one bit of the flag set, so the two boxes are independent.
			m_chkRulerHorzVisible.Checked = ((Control.ShowRulers & ShowRulersFlags.Horizontal) != 0);
			m_chkRulerVertVisible.Checked = ((Control.ShowRulers & ShowRulersFlags.Vertical) != 0);
			m_chkTrackMousePosition.Checked = Control.TrackMousePosition;
		}

		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Reset runs in a fixed order: announce the change, write the defaults, redraw the
			// preview, announce completion, then reload the page.
			if (UpdateLocked == true) return;

			// notify designer of property change
			try
			{
				// If the change service refuses, the message is shown and the method returns
				// before any property is touched.
				this.Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			Control.ShowRulers = ShowRulersFlags.All;
			Control.TrackMousePosition = false;

			// update preview
			Control.UpdatePreview();

			// notify designer of property change
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);

			FullRefresh();
		}

		private void m_chkRulersVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked) return;

			// Both visibility boxes share this handler; any sender other than the horizontal box
			// is treated as the vertical one.
			ShowRulersFlags rulerFlags = (sender == m_chkRulerHorzVisible) ?
				ShowRulersFlags.Horizontal : ShowRulersFlags.Vertical;

			// update the ComponentChangeService with this operation
			try
			{
				// Checking ORs the bit in and unchecking clears it with AND NOT. For example,
				// starting from Horizontal|Vertical and unchecking Vertical leaves Horizontal.
				using (Designer.CreateChangePropertySection(Control, "ShowRulers", null))
				{
					// Update the control value(s)
					if (((CheckBox)sender).Checked == true)
						Control.ShowRulers |= rulerFlags;
					else
						Control.ShowRulers &= ~rulerFlags;
				}

				// Only the enabled states are refreshed here, because the box that raised the
				// event already shows the new value.
				RefreshControlsState();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
		}

		private void m_chkTrackMousePosition_CheckedChanged(object sender, System.EventArgs e)
		{
			// Has no UpdateLocked check of its own; the write goes through the base-class SetValue
			// by property name.
			SetValue("TrackMousePosition", m_chkTrackMousePosition.Checked);
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The component container is disposed only on an explicit dispose, before the base
			// class releases its own resources.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.m_chkRulerVertVisible = new System.Windows.Forms.CheckBox();
			this.m_chkTrackMousePosition = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_chkRulerHorzVisible = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(298, 23);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add(this.groupBox1);
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Size = new System.Drawing.Size(298, 119);
			this.m_pnlContent.TabIndex = 0;
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
			this.m_lblFormCaption.Text = "Rulers";
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 99);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 5;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// m_chkRulerVertVisible
			// 
			this.m_chkRulerVertVisible.AutoSize = true;
			this.m_chkRulerVertVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkRulerVertVisible.Location = new System.Drawing.Point(66, 43);
			this.m_chkRulerVertVisible.Name = "m_chkRulerVertVisible";
			this.m_chkRulerVertVisible.Size = new System.Drawing.Size(62, 18);
			this.m_chkRulerVertVisible.TabIndex = 3;
			this.m_chkRulerVertVisible.Text = "Visible";
			this.m_chkRulerVertVisible.UseVisualStyleBackColor = true;
			this.m_chkRulerVertVisible.CheckedChanged += new System.EventHandler(this.m_chkRulersVisible_CheckedChanged);
			// 
			// m_chkTrackMousePosition
			// 
			this.m_chkTrackMousePosition.AutoSize = true;
			this.m_chkTrackMousePosition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkTrackMousePosition.Location = new System.Drawing.Point(66, 67);
			this.m_chkTrackMousePosition.Name = "m_chkTrackMousePosition";
			this.m_chkTrackMousePosition.Size = new System.Drawing.Size(133, 18);
			this.m_chkTrackMousePosition.TabIndex = 4;
			this.m_chkTrackMousePosition.Text = "Track mouse position";
			this.m_chkTrackMousePosition.UseVisualStyleBackColor = true;
			this.m_chkTrackMousePosition.CheckedChanged += new System.EventHandler(this.m_chkTrackMousePosition_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_chkRulerVertVisible);
			this.groupBox1.Controls.Add(this.m_chkTrackMousePosition);
			this.groupBox1.Controls.Add(this.m_chkRulerHorzVisible);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(274, 90);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Rulers";
			// 
			// m_chkRulerHorzVisible
			// 
			this.m_chkRulerHorzVisible.AutoSize = true;
			this.m_chkRulerHorzVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkRulerHorzVisible.Location = new System.Drawing.Point(66, 19);
			this.m_chkRulerHorzVisible.Name = "m_chkRulerHorzVisible";
			this.m_chkRulerHorzVisible.Size = new System.Drawing.Size(62, 18);
			this.m_chkRulerHorzVisible.TabIndex = 1;
			this.m_chkRulerHorzVisible.Text = "Visible";
			this.m_chkRulerHorzVisible.UseVisualStyleBackColor = true;
			this.m_chkRulerHorzVisible.CheckedChanged += new System.EventHandler(this.m_chkRulersVisible_CheckedChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 21);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Horizontal:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(3, 45);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(45, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Vertical:";
			// 
			// PreviewPaneRulersForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 142);
			this.Name = "PreviewPaneRulersForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
