/*
 * Edits tooltip settings for the preview pane. The on/off switch lives on the designer (reached by
 * casting Designer to FenleVelPaneDesigner), while colors, balloon style, icon, title and three
 * delays live on Control.ToolTip. RefreshControlsValues loads these into the editors and
 * RefreshControlsState enables the reset link when any setting departs from its default. Each
 * editor handler returns while UpdateLocked is true; otherwise it writes one value inside a
 * designer change section and then calls FullRefresh. Most handlers catch exceptions and report
 * them in a message box. The reset link writes the same defaults that RefreshControlsState tests
 * against.
 */
namespace C1.Win.FenleVel.Design
{
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.Localization;

	/// <summary>
	/// Preview pane properties page.
	/// <para>Embeddable version.</para>
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class PreviewPaneTooltipForm : PreviewPaneFormBase
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox m_chkShowToolTips;
		private C1.Util.Design.ColorPicker m_cpicTtipBackColor;
		private System.Windows.Forms.Label label2;
		private C1.Util.Design.ColorPicker m_cpicTtipForeColor;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox m_chkTipIsBalloon;
		private System.Windows.Forms.ComboBox m_cmbTtipIcon;
		private System.Windows.Forms.Label label4;
		private C1.Util.Design.EscTextBox m_txtTtipTitle;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox1;
		private NumericUpDown m_nudInitialDelay;
		private Label label1;
		private NumericUpDown m_nudReshowDelay;
		private NumericUpDown m_nudAutoPopDelay;
		private Label label7;
		private Label label6;

		#region  Constructor
		/// <summary>
		/// FenleVelPane tooltips embeddable hint like UI dialog box Constructor
		/// </summary>
		public PreviewPaneTooltipForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Set after InitializeComponent, since the image box and the controls to localize are
			// created there.
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneTooltip;
			StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
		}
		#endregion

		protected override void RefreshControlsState()
		{
			base.RefreshControlsState();

			// The defaults tested here are the same values the reset handler writes: tooltips
			// enabled, Info back color, InfoText fore color, no icon, empty or null title, not
			// balloon, and delays of 500, 5000 and 100. After a reset, therefore, the link becomes
			// disabled. A single difference, such as InitialDelay = 600, enables it.
			m_lblResetToDefault.Enabled = (
				((FenleVelPaneDesigner)(object)Designer).ShowToolTips == false) ||
				(Control.ToolTip.BackColor != SystemColors.Info) ||
				(Control.ToolTip.ForeColor != SystemColors.InfoText) ||
				((int)Control.ToolTip.ToolTipIcon != (int)ToolTipIcon.None) ||
				(string.IsNullOrEmpty(Control.ToolTip.ToolTipTitle) == false) ||
				(Control.ToolTip.IsBalloon == true) ||
				(Control.ToolTip.InitialDelay != 500) ||
				(Control.ToolTip.AutoPopDelay != 5000) ||
				(Control.ToolTip.ReshowDelay != 100);
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			// The enable flag is read from the designer, not from Control.ToolTip.
			m_chkShowToolTips.Checked = ((FenleVelPaneDesigner)(object)Designer).ShowToolTips;
			m_cpicTtipForeColor.Value = Control.ToolTip.ForeColor;
			m_cpicTtipBackColor.Value = Control.ToolTip.BackColor;
			m_chkTipIsBalloon.Checked = Control.ToolTip.IsBalloon;
			EnumValue_ComboInit(Control.ToolTip, m_cmbTtipIcon, typeof(System.Windows.Forms.ToolTipIcon), "ToolTipIcon");
			m_txtTtipTitle.Text = Control.ToolTip.ToolTipTitle;
			// NumericUpDown throws when assigned a value outside Minimum..Maximum. These boxes
			// allow 0 to 100000, so a stored delay beyond that range fails at this line.
			m_nudInitialDelay.Value = Control.ToolTip.InitialDelay;
			m_nudAutoPopDelay.Value = Control.ToolTip.AutoPopDelay;
			m_nudReshowDelay.Value = Control.ToolTip.ReshowDelay;
		}

		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Same order as the change pattern: announce the change first, and abandon the reset
			// without touching anything if that announcement throws.
			if (UpdateLocked == true) return;

			// notify designer of property change
			try
			{
				this.Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			((FenleVelPaneDesigner)(object)Designer).ShowToolTips = true;
			// Every value written here must match the comparisons in RefreshControlsState;
			// otherwise the reset link would stay enabled after a reset.
			Control.ToolTip.BackColor = SystemColors.Info;
			Control.ToolTip.ForeColor = SystemColors.InfoText;
			Control.ToolTip.IsBalloon = false;
			Control.ToolTip.ToolTipIcon = ToolTipIcon.None;
			Control.ToolTip.ToolTipTitle = string.Empty;
			Control.ToolTip.InitialDelay = 500;
			Control.ToolTip.AutoPopDelay = 5000;
			Control.ToolTip.ReshowDelay = 100;
            
			// update preview
			Control.UpdatePreview();

			// notify designer of property change
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);

			FullRefresh();
		}

		private void m_chkShowToolTips_CheckedChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked == true) return;

			// The change is recorded under the name "ShowToolTips", and unlike the other handlers
			// no try/catch surrounds it.
			using (Designer.CreateChangePropertySection(Control, "ShowToolTips", null))
			{
				// Update the control value(s)
				((FenleVelPaneDesigner)(object)Designer).ShowToolTips = m_chkShowToolTips.Checked;
			}
			// A full refresh is needed because the enable flag is one of the conditions for the
			// reset link.
			FullRefresh();
		}

		private void m_cpicTtipBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked == true) return;

			try
			{
				// Every individual tooltip property is recorded as a change of the whole "ToolTip"
				// property.
				using (Designer.CreateChangePropertySection(Control, "ToolTip", null))
				{
					// Update the control value(s)
					Control.ToolTip.BackColor = m_cpicTtipBackColor.Value;
				}
				FullRefresh();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_cpicTtipForeColor_ValueChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked == true) return;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "ToolTip", null))
				{
					// Update the control value(s)
					Control.ToolTip.ForeColor = m_cpicTtipForeColor.Value;
				}
				FullRefresh();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_chkTipIsBalloon_CheckedChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked == true) return;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "ToolTip", null))
				{
					// Update the control value(s)
					Control.ToolTip.IsBalloon = m_chkTipIsBalloon.Checked;
				}
				FullRefresh();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_cmbTtipIcon_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With no selection there is nothing to write. Items are cast straight to ToolTipIcon,
			// so the combo must hold values of that enum.
			if ((UpdateLocked == true) || (m_cmbTtipIcon.SelectedItem == null)) return;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "ToolTip", null))
				{
					// Update the control value(s)
					Control.ToolTip.ToolTipIcon = (ToolTipIcon)m_cmbTtipIcon.SelectedItem;
				}
				FullRefresh();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Hooked to Validated rather than a text-change event, so the title is committed once when
		/// focus leaves the box instead of on every keystroke.
		/// </summary>
		private void m_txtTtipTitle_Validated(object sender, System.EventArgs e)
		{
			if (UpdateLocked == true) return;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "ToolTip", null))
				{
					// Update the control value(s)
					Control.ToolTip.ToolTipTitle = m_txtTtipTitle.Text;
				}
				FullRefresh();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// The decimal value is truncated to int; with a Maximum of 100000 it always fits.
		/// </summary>
		private void m_nudInitialDelay_ValueChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked == true) return;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "ToolTip", null))
				{
					// Update the control value(s)
					Control.ToolTip.InitialDelay = (int)m_nudInitialDelay.Value;
				}
				FullRefresh();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_nudAutoPopDelay_ValueChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked == true) return;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "ToolTip", null))
				{
					// Update the control value(s)
					Control.ToolTip.AutoPopDelay = (int)m_nudAutoPopDelay.Value;
				}
				FullRefresh();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_nudReshowDelay_ValueChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked == true) return;

			try
			{
				using (Designer.CreateChangePropertySection(Control, "ToolTip", null))
				{
					// Update the control value(s)
					Control.ToolTip.ReshowDelay = (int)m_nudReshowDelay.Value;
				}
				FullRefresh();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The component container is disposed only on an explicit dispose, then the base class
			// cleans up.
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
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_nudReshowDelay = new System.Windows.Forms.NumericUpDown();
			this.m_nudAutoPopDelay = new System.Windows.Forms.NumericUpDown();
			this.m_nudInitialDelay = new System.Windows.Forms.NumericUpDown();
			this.m_txtTtipTitle = new C1.Util.Design.EscTextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.m_cmbTtipIcon = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.m_cpicTtipForeColor = new C1.Util.Design.ColorPicker();
			this.label1 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.m_cpicTtipBackColor = new C1.Util.Design.ColorPicker();
			this.label2 = new System.Windows.Forms.Label();
			this.m_chkTipIsBalloon = new System.Windows.Forms.CheckBox();
			this.m_chkShowToolTips = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_nudReshowDelay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudAutoPopDelay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudInitialDelay)).BeginInit();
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
			this.m_pnlContent.Controls.Add(this.groupBox2);
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Size = new System.Drawing.Size(298, 313);
			this.m_pnlContent.TabIndex = 0;
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
			this.m_lblFormCaption.Text = "Tooltips";
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(9, 291);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 2;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_nudReshowDelay);
			this.groupBox2.Controls.Add(this.m_nudAutoPopDelay);
			this.groupBox2.Controls.Add(this.m_nudInitialDelay);
			this.groupBox2.Controls.Add(this.m_txtTtipTitle);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.m_cmbTtipIcon);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.m_cpicTtipForeColor);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.m_cpicTtipBackColor);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.m_chkTipIsBalloon);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(12, 53);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(274, 235);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Tooltip properties";
			// 
			// m_nudReshowDelay
			// 
			this.m_nudReshowDelay.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.m_nudReshowDelay.Location = new System.Drawing.Point(168, 206);
			this.m_nudReshowDelay.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.m_nudReshowDelay.Name = "m_nudReshowDelay";
			this.m_nudReshowDelay.Size = new System.Drawing.Size(100, 20);
			this.m_nudReshowDelay.TabIndex = 14;
			this.m_nudReshowDelay.ValueChanged += new System.EventHandler(this.m_nudReshowDelay_ValueChanged);
			// 
			// m_nudAutoPopDelay
			// 
			this.m_nudAutoPopDelay.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.m_nudAutoPopDelay.Location = new System.Drawing.Point(168, 180);
			this.m_nudAutoPopDelay.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.m_nudAutoPopDelay.Name = "m_nudAutoPopDelay";
			this.m_nudAutoPopDelay.Size = new System.Drawing.Size(100, 20);
			this.m_nudAutoPopDelay.TabIndex = 12;
			this.m_nudAutoPopDelay.ValueChanged += new System.EventHandler(this.m_nudAutoPopDelay_ValueChanged);
			// 
			// m_nudInitialDelay
			// 
			this.m_nudInitialDelay.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.m_nudInitialDelay.Location = new System.Drawing.Point(168, 154);
			this.m_nudInitialDelay.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.m_nudInitialDelay.Name = "m_nudInitialDelay";
			this.m_nudInitialDelay.Size = new System.Drawing.Size(100, 20);
			this.m_nudInitialDelay.TabIndex = 10;
			this.m_nudInitialDelay.ValueChanged += new System.EventHandler(this.m_nudInitialDelay_ValueChanged);
			// 
			// m_txtTtipTitle
			// 
			this.m_txtTtipTitle.Location = new System.Drawing.Point(84, 100);
			this.m_txtTtipTitle.Name = "m_txtTtipTitle";
			this.m_txtTtipTitle.Size = new System.Drawing.Size(184, 20);
			this.m_txtTtipTitle.TabIndex = 7;
			this.m_txtTtipTitle.Validated += new System.EventHandler(this.m_txtTtipTitle_Validated);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(7, 208);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(77, 13);
			this.label7.TabIndex = 13;
			this.label7.Text = "Reshow delay:";
			// 
			// m_cmbTtipIcon
			// 
			this.m_cmbTtipIcon.FormattingEnabled = true;
			this.m_cmbTtipIcon.Location = new System.Drawing.Point(125, 73);
			this.m_cmbTtipIcon.Name = "m_cmbTtipIcon";
			this.m_cmbTtipIcon.Size = new System.Drawing.Size(143, 21);
			this.m_cmbTtipIcon.TabIndex = 5;
			this.m_cmbTtipIcon.SelectedIndexChanged += new System.EventHandler(this.m_cmbTtipIcon_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(7, 182);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(81, 13);
			this.label6.TabIndex = 11;
			this.label6.Text = "Auto pop delay:";
			// 
			// m_cpicTtipForeColor
			// 
			this.m_cpicTtipForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicTtipForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpicTtipForeColor.FormattingEnabled = true;
			this.m_cpicTtipForeColor.Location = new System.Drawing.Point(125, 46);
			this.m_cpicTtipForeColor.Name = "m_cpicTtipForeColor";
			this.m_cpicTtipForeColor.Size = new System.Drawing.Size(143, 21);
			this.m_cpicTtipForeColor.TabIndex = 3;
			this.m_cpicTtipForeColor.ValueChanged += new System.EventHandler(this.m_cpicTtipForeColor_ValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 156);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = "Initial delay:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 103);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(61, 13);
			this.label5.TabIndex = 6;
			this.label5.Text = "Tooltip title:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 76);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(65, 13);
			this.label4.TabIndex = 4;
			this.label4.Text = "Tooltip icon:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 49);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Foreground color:";
			// 
			// m_cpicTtipBackColor
			// 
			this.m_cpicTtipBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicTtipBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpicTtipBackColor.FormattingEnabled = true;
			this.m_cpicTtipBackColor.Location = new System.Drawing.Point(125, 19);
			this.m_cpicTtipBackColor.Name = "m_cpicTtipBackColor";
			this.m_cpicTtipBackColor.Size = new System.Drawing.Size(143, 21);
			this.m_cpicTtipBackColor.TabIndex = 1;
			this.m_cpicTtipBackColor.ValueChanged += new System.EventHandler(this.m_cpicTtipBackColor_ValueChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(94, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Background color:";
			// 
			// m_chkTipIsBalloon
			// 
			this.m_chkTipIsBalloon.AutoSize = true;
			this.m_chkTipIsBalloon.Location = new System.Drawing.Point(10, 131);
			this.m_chkTipIsBalloon.Name = "m_chkTipIsBalloon";
			this.m_chkTipIsBalloon.Size = new System.Drawing.Size(97, 17);
			this.m_chkTipIsBalloon.TabIndex = 8;
			this.m_chkTipIsBalloon.Text = "Balloon tooltips";
			this.m_chkTipIsBalloon.UseVisualStyleBackColor = true;
			this.m_chkTipIsBalloon.CheckedChanged += new System.EventHandler(this.m_chkTipIsBalloon_CheckedChanged);
			// 
			// m_chkShowToolTips
			// 
			this.m_chkShowToolTips.AutoSize = true;
			this.m_chkShowToolTips.Location = new System.Drawing.Point(6, 19);
			this.m_chkShowToolTips.Name = "m_chkShowToolTips";
			this.m_chkShowToolTips.Size = new System.Drawing.Size(165, 17);
			this.m_chkShowToolTips.TabIndex = 0;
			this.m_chkShowToolTips.Text = "Enable preview pane tooltips";
			this.m_chkShowToolTips.UseVisualStyleBackColor = true;
			this.m_chkShowToolTips.CheckedChanged += new System.EventHandler(this.m_chkShowToolTips_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_chkShowToolTips);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(274, 41);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Enable";
			// 
			// PreviewPaneTooltipForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 336);
			this.Name = "PreviewPaneTooltipForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_nudReshowDelay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudAutoPopDelay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudInitialDelay)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
