/*
 * Designer drop-down form that edits the preview control's printing layout flags and its
 * PrintOptions settings. RefreshControlsValues copies the properties into the check boxes and the
 * page scaling combo. RefreshControlsState enables controls from the current values. Each edit is
 * written back to the control by a handler, and a reset link restores a fixed set of defaults.
 * Handlers that touch PrintOptions return early while UpdateLocked is set and show any exception
 * in a message box.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.FenleVel;
using C1.Win.Localization;
using C1.Win.FenleVel.Design;
using SmartAssembly.Attributes;

namespace C1.Win.FenleVel.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class PreviewPanePrintingForm : PreviewPaneFormBase
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.GroupBox m_grpPrintingLayout;
		protected System.Windows.Forms.CheckBox m_chkShowPrintableArea;
		protected System.Windows.Forms.CheckBox m_chkShowPageOutline;
		protected System.Windows.Forms.CheckBox m_chkPrintingLayout;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox m_chkPrnOptAutoPaperSource;
		private System.Windows.Forms.CheckBox m_chkPrnOptAutoRotate;
		private System.Windows.Forms.CheckBox m_chkPrnOptCenterPage;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox m_cmbPrnOptPageScaling;

		public PreviewPanePrintingForm() : base()
		{
			InitializeComponent();

			// set the image for the form
			this.m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPanePrinting;

			StringsManager.LocalizeControl(typeof(DesignStrings), this, GetType());
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			this.m_chkPrintingLayout.Checked = this.Control.PrintingLayout; 
			this.m_chkShowPageOutline.Checked = this.Control.ShowPageOutline;
			this.m_chkShowPrintableArea.Checked = this.Control.ShowPrintableArea;

			m_chkPrnOptAutoPaperSource.Checked = this.Control.PrintOptions.AutoPaperSource;
			m_chkPrnOptAutoRotate.Checked = this.Control.PrintOptions.AutoRotate;
			m_chkPrnOptCenterPage.Checked = this.Control.PrintOptions.CenterPage;
			// Filling the combo and selecting the current PageScaling value of PrintOptions is
			// left to DropDownFormBase.EnumValue_ComboInit.
			DropDownFormBase.EnumValue_ComboInit(this.Control.PrintOptions, m_cmbPrnOptPageScaling, typeof(C1.FenleVel.PageScalingEnum), "PageScaling");
		}

		protected override void RefreshControlsState()
		{
			base.RefreshControlsState();

			// The outline and printable area boxes are only editable while the printing layout box
			// is checked.
			this.m_chkShowPageOutline.Enabled = this.m_chkPrintingLayout.Checked; 
			this.m_chkShowPrintableArea.Enabled = this.m_chkPrintingLayout.Checked; 

			// Enabled when any value differs from what the reset assigns: PrintingLayout false,
			// ShowPrintableArea, ShowPageOutline, AutoRotate and CenterPage true, AutoPaperSource
			// false, PageScaling Auto. With CenterPage false alone, the link is enabled.
			m_lblResetToDefault.Enabled = this.Control.PrintingLayout || 
				!this.Control.ShowPrintableArea || 
				!this.Control.ShowPageOutline || 
				this.Control.PrintOptions.AutoPaperSource ||
				!this.Control.PrintOptions.AutoRotate ||
				!this.Control.PrintOptions.CenterPage ||
				this.Control.PrintOptions.PageScaling != PageScalingEnum.Auto; 
		}

		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (base.UpdateLocked)
				return;

			IComponentChangeService componentChangeService = this.Designer.ComponentChangeService;

			try
			{
				// Called before any property changes; if it throws, the message is shown and the
				// control is left untouched.
				componentChangeService.OnComponentChanging(base.Control, null);
			}
			catch (System.Exception x) 
			{
				MessageBox.Show(x.Message);
				return;
			}

			// These values match the test in RefreshControlsState exactly, so after FullRefresh
			// the link becomes disabled.
			Control.PrintingLayout = false;
			Control.ShowPrintableArea = true;
			Control.ShowPageOutline = true;

			Control.PrintOptions.AutoPaperSource = false;
			Control.PrintOptions.AutoRotate = true;
			Control.PrintOptions.CenterPage = true;
			Control.PrintOptions.PageScaling = PageScalingEnum.Auto;

			Control.UpdatePreview();
			componentChangeService.OnComponentChanged(base.Control, null, null, null);

			this.FullRefresh();
		}

		/// <summary>
		/// The three Preview check boxes pass their property name and new value to the base
		/// SetValue instead of opening a change section themselves.
		/// </summary>
		private void m_chkPrintingLayout_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("PrintingLayout", m_chkPrintingLayout.Checked);
		}

		private void m_chkShowPageOutline_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("ShowPageOutline", m_chkShowPageOutline.Checked);
		}

		private void m_chkShowPrintableArea_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("ShowPrintableArea", m_chkShowPrintableArea.Checked);
		}

		private void m_chkPrnOptAutoPaperSource_CheckedChanged(object sender, System.EventArgs e)
		{
			if (base.UpdateLocked) return;
			try
			{
				// The change section names PrintOptions because the setting lives on that nested
				// object, and FullRefresh then updates both the values and the reset link.
				using (Designer.CreateChangePropertySection(Control, "PrintOptions", null))
				{
					this.Control.PrintOptions.AutoPaperSource = m_chkPrnOptAutoPaperSource.Checked;
				}
				this.FullRefresh();
			}
			catch (System.Exception x) 
			{
				MessageBox.Show(x.Message);
			}
		}

		private void m_chkPrnOptAutoRotate_CheckedChanged(object sender, System.EventArgs e)
		{
			if (base.UpdateLocked) return;
			try
			{
				using (Designer.CreateChangePropertySection(Control, "PrintOptions", null))
				{
					this.Control.PrintOptions.AutoRotate = m_chkPrnOptAutoRotate.Checked;
				}
				this.FullRefresh();
			}
			catch (System.Exception x) 
			{
				MessageBox.Show(x.Message);
			}
		}

		private void m_chkPrnOptCenterPage_CheckedChanged(object sender, System.EventArgs e)
		{
			if (base.UpdateLocked) return;
			try
			{
				using (Designer.CreateChangePropertySection(Control, "PrintOptions", null))
				{
					this.Control.PrintOptions.CenterPage = m_chkPrnOptCenterPage.Checked;
				}
				this.FullRefresh();
			}
			catch (System.Exception x) 
			{
				MessageBox.Show(x.Message);
			}
		}

		private void m_cmbPrnOptPageScaling_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (base.UpdateLocked) return;
			try
			{
				using (Designer.CreateChangePropertySection(Control, "PrintOptions", null))
				{
					// The cast expects the combo items to be PageScalingEnum values; any exception
					// it raises is caught below and shown.
					this.Control.PrintOptions.PageScaling = (PageScalingEnum)m_cmbPrnOptPageScaling.SelectedItem;
				}
				this.FullRefresh();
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
		/// <summary>
		/// Builds the Preview group and the Print Options group above the reset link, and wires
		/// each box and the combo to its own handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_grpPrintingLayout = new System.Windows.Forms.GroupBox();
			this.m_chkShowPrintableArea = new System.Windows.Forms.CheckBox();
			this.m_chkShowPageOutline = new System.Windows.Forms.CheckBox();
			this.m_chkPrintingLayout = new System.Windows.Forms.CheckBox();
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_cmbPrnOptPageScaling = new System.Windows.Forms.ComboBox();
			this.m_chkPrnOptCenterPage = new System.Windows.Forms.CheckBox();
			this.m_chkPrnOptAutoRotate = new System.Windows.Forms.CheckBox();
			this.m_chkPrnOptAutoPaperSource = new System.Windows.Forms.CheckBox();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.m_grpPrintingLayout.SuspendLayout();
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
			this.m_pnlContent.Controls.Add(this.m_grpPrintingLayout);
			this.m_pnlContent.Size = new System.Drawing.Size(298, 245);
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
			this.m_lblFormCaption.Text = "Printing";
			// 
			// m_grpPrintingLayout
			// 
			this.m_grpPrintingLayout.Controls.Add(this.m_chkShowPrintableArea);
			this.m_grpPrintingLayout.Controls.Add(this.m_chkShowPageOutline);
			this.m_grpPrintingLayout.Controls.Add(this.m_chkPrintingLayout);
			this.m_grpPrintingLayout.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpPrintingLayout.Location = new System.Drawing.Point(12, 6);
			this.m_grpPrintingLayout.Name = "m_grpPrintingLayout";
			this.m_grpPrintingLayout.Size = new System.Drawing.Size(274, 94);
			this.m_grpPrintingLayout.TabIndex = 0;
			this.m_grpPrintingLayout.TabStop = false;
			this.m_grpPrintingLayout.Text = "Preview";
			// 
			// m_chkShowPrintableArea
			// 
			this.m_chkShowPrintableArea.AutoSize = true;
			this.m_chkShowPrintableArea.Location = new System.Drawing.Point(6, 65);
			this.m_chkShowPrintableArea.Name = "m_chkShowPrintableArea";
			this.m_chkShowPrintableArea.Size = new System.Drawing.Size(120, 17);
			this.m_chkShowPrintableArea.TabIndex = 2;
			this.m_chkShowPrintableArea.Text = "Show printable area";
			this.m_chkShowPrintableArea.UseVisualStyleBackColor = true;
			this.m_chkShowPrintableArea.CheckedChanged += new System.EventHandler(this.m_chkShowPrintableArea_CheckedChanged);
			// 
			// m_chkShowPageOutline
			// 
			this.m_chkShowPageOutline.AutoSize = true;
			this.m_chkShowPageOutline.Location = new System.Drawing.Point(6, 42);
			this.m_chkShowPageOutline.Name = "m_chkShowPageOutline";
			this.m_chkShowPageOutline.Size = new System.Drawing.Size(114, 17);
			this.m_chkShowPageOutline.TabIndex = 1;
			this.m_chkShowPageOutline.Text = "Show page outline";
			this.m_chkShowPageOutline.UseVisualStyleBackColor = true;
			this.m_chkShowPageOutline.CheckedChanged += new System.EventHandler(this.m_chkShowPageOutline_CheckedChanged);
			// 
			// m_chkPrintingLayout
			// 
			this.m_chkPrintingLayout.AutoSize = true;
			this.m_chkPrintingLayout.Location = new System.Drawing.Point(6, 19);
			this.m_chkPrintingLayout.Name = "m_chkPrintingLayout";
			this.m_chkPrintingLayout.Size = new System.Drawing.Size(121, 17);
			this.m_chkPrintingLayout.TabIndex = 0;
			this.m_chkPrintingLayout.Text = "Show printing layout";
			this.m_chkPrintingLayout.UseVisualStyleBackColor = true;
			this.m_chkPrintingLayout.CheckedChanged += new System.EventHandler(this.m_chkPrintingLayout_CheckedChanged);
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 225);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 2;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.m_cmbPrnOptPageScaling);
			this.groupBox1.Controls.Add(this.m_chkPrnOptCenterPage);
			this.groupBox1.Controls.Add(this.m_chkPrnOptAutoRotate);
			this.groupBox1.Controls.Add(this.m_chkPrnOptAutoPaperSource);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 106);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(274, 116);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Print Options";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 91);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Page scaling:";
			// 
			// m_cmbPrnOptPageScaling
			// 
			this.m_cmbPrnOptPageScaling.FormattingEnabled = true;
			this.m_cmbPrnOptPageScaling.Location = new System.Drawing.Point(117, 88);
			this.m_cmbPrnOptPageScaling.Name = "m_cmbPrnOptPageScaling";
			this.m_cmbPrnOptPageScaling.Size = new System.Drawing.Size(151, 21);
			this.m_cmbPrnOptPageScaling.TabIndex = 3;
			this.m_cmbPrnOptPageScaling.SelectedIndexChanged += new System.EventHandler(this.m_cmbPrnOptPageScaling_SelectedIndexChanged);
			// 
			// m_chkPrnOptCenterPage
			// 
			this.m_chkPrnOptCenterPage.AutoSize = true;
			this.m_chkPrnOptCenterPage.Location = new System.Drawing.Point(6, 65);
			this.m_chkPrnOptCenterPage.Name = "m_chkPrnOptCenterPage";
			this.m_chkPrnOptCenterPage.Size = new System.Drawing.Size(129, 17);
			this.m_chkPrnOptCenterPage.TabIndex = 1;
			this.m_chkPrnOptCenterPage.Text = "Center page on paper";
			this.m_chkPrnOptCenterPage.UseVisualStyleBackColor = true;
			this.m_chkPrnOptCenterPage.CheckedChanged += new System.EventHandler(this.m_chkPrnOptCenterPage_CheckedChanged);
			// 
			// m_chkPrnOptAutoRotate
			// 
			this.m_chkPrnOptAutoRotate.AutoSize = true;
			this.m_chkPrnOptAutoRotate.Location = new System.Drawing.Point(6, 42);
			this.m_chkPrnOptAutoRotate.Name = "m_chkPrnOptAutoRotate";
			this.m_chkPrnOptAutoRotate.Size = new System.Drawing.Size(148, 17);
			this.m_chkPrnOptAutoRotate.TabIndex = 0;
			this.m_chkPrnOptAutoRotate.Text = "Automatically rotate paper";
			this.m_chkPrnOptAutoRotate.UseVisualStyleBackColor = true;
			this.m_chkPrnOptAutoRotate.CheckedChanged += new System.EventHandler(this.m_chkPrnOptAutoRotate_CheckedChanged);
			// 
			// m_chkPrnOptAutoPaperSource
			// 
			this.m_chkPrnOptAutoPaperSource.AutoSize = true;
			this.m_chkPrnOptAutoPaperSource.Location = new System.Drawing.Point(6, 19);
			this.m_chkPrnOptAutoPaperSource.Name = "m_chkPrnOptAutoPaperSource";
			this.m_chkPrnOptAutoPaperSource.Size = new System.Drawing.Size(184, 17);
			this.m_chkPrnOptAutoPaperSource.TabIndex = 0;
			this.m_chkPrnOptAutoPaperSource.Text = "Automatically select paper source";
			this.m_chkPrnOptAutoPaperSource.UseVisualStyleBackColor = true;
			this.m_chkPrnOptAutoPaperSource.CheckedChanged += new System.EventHandler(this.m_chkPrnOptAutoPaperSource_CheckedChanged);
			// 
			// PreviewPanePrintingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 268);
			this.Name = "PreviewPanePrintingForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.m_grpPrintingLayout.ResumeLayout(false);
			this.m_grpPrintingLayout.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
