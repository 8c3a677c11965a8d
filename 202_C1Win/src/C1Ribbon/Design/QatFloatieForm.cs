/*
 * Edits a quick access toolbar's BelowRibbon and Enabled through two checkboxes. Each checkbox
 * writes its property through a property descriptor as soon as the user toggles it.
 * _internalChange lets RefreshControlsValues load the checkboxes without writing them back, and an
 * InvalidOperationException from either setter is shown as a designer error instead of
 * propagating.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win;

namespace C1.Win.C1Ribbon.Design
{
	internal class QatFloatieForm : BaseFloatieForm
	{
		RibbonQat _qat;
		bool _internalChange;
		private System.ComponentModel.IContainer components;
		private GroupBox groupBox1;
		private CheckBox chkShowBelowRibbon;
		private CheckBox chkEnabled;

		public QatFloatieForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// init strings
			labFormCaption.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.Miscellaneous;
			// The Enabled caption is not localized here and keeps the text set in
			// InitializeComponent.
			groupBox1.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.Properties;
			chkShowBelowRibbon.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.ShowBelowRibbon;
		}

		public QatFloatieForm(RibbonQat qat):this()
		{
			this._qat = qat;
		}

		protected override void RefreshControlsValues()
		{
			// This suppresses the CheckedChanged handlers while the toolbar's values are copied
			// in.
			_internalChange = true;

			chkShowBelowRibbon.Checked = _qat.BelowRibbon;
			chkEnabled.Checked = _qat.Enabled;

			_internalChange = false;
		}

		/// <summary>
		/// InitializeComponent binds this handler to chkShowBelowRibbon.
		/// </summary>
		private void chkRoundButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_internalChange)
			{
				PropertyDescriptor propDesc = _sh.GetDescriptor(_qat, "BelowRibbon");
				try
				{
					propDesc.SetValue(_qat, chkShowBelowRibbon.Checked);
				}
				catch (System.InvalidOperationException ex)
				{
					_sh.RibbonDesigner.ShowError(ex);
				}
			}
		}

		private void chkEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_internalChange)
			{
				PropertyDescriptor propDesc = _sh.GetDescriptor(_qat, "Enabled");
				try
				{
					propDesc.SetValue(_qat, chkEnabled.Checked);
				}
				catch (System.InvalidOperationException ex)
				{
					_sh.RibbonDesigner.ShowError(ex);
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkShowBelowRibbon = new System.Windows.Forms.CheckBox();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(204, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(204, 103);
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Visible = false;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(186, 15);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkShowBelowRibbon);
			this.groupBox1.Controls.Add(this.chkEnabled);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(178, 85);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// chkShowBelowRibbon
			// 
			this.chkShowBelowRibbon.AutoSize = true;
			this.chkShowBelowRibbon.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkShowBelowRibbon.Location = new System.Drawing.Point(20, 24);
			this.chkShowBelowRibbon.Name = "chkShowBelowRibbon";
			this.chkShowBelowRibbon.Size = new System.Drawing.Size(146, 18);
			this.chkShowBelowRibbon.TabIndex = 0;
			this.chkShowBelowRibbon.UseVisualStyleBackColor = true;
			this.chkShowBelowRibbon.CheckedChanged += new System.EventHandler(this.chkRoundButton_CheckedChanged);
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkEnabled.Location = new System.Drawing.Point(20, 49);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(70, 18);
			this.chkEnabled.TabIndex = 1;
			this.chkEnabled.Text = "Enabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
			// 
			// QatFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(204, 122);
			this.Name = "QatFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
